/*
 * Draws a top-left button each GUI pass that loads the scene named in level_name.
 */
using UnityEngine;

public class geri_buton : MonoBehaviour {

	public GUIStyle geriSTY;
	public string level_name=string.Empty;

	private void OnGUI() {
			if(GUI.Button(new Rect((int)(Screen.width/20),Screen.height/20f, Screen.width/5f,(int)(Screen.height/15)),string.Empty, geriSTY)) {
				Application.LoadLevel(level_name);
			}		
	}
}
