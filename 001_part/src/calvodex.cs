using UnityEngine;

public class calvodex : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// GetKey is true every frame while Escape is held, not only on press.
		if(Input.GetKey(KeyCode.Escape)){
			Application.LoadLevel("main_menu");
		}
	}
}
