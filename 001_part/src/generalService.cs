/*
 * Empty component: Start and Update have no body.
 */
using UnityEngine;

public class generalService : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
