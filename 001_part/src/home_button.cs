/*
 * Draws a home button each GUI pass. Pressing it sets the static pencere, which opens a
 * full-screen confirmation window. Tamam clears the flag and loads main_menu, and İptal only
 * clears it. Other scripts read the static flag; biletlerim skips drawing while it is set.
 */
using UnityEngine;

public class home_button : MonoBehaviour {

	public static bool pencere=false;
	private GUISkin genelSTY;
	public GUIStyle home;
	public GUIStyle winLblSTY;
	public GUIStyle winBtnSTY;
	public GUIStyle winSTY;


	private void Start() {
		// Loads the skin by name from Resources and sizes the box and custom style 5 that
		// windowFNC uses.
		genelSTY = (GUISkin)Resources.Load("genelSTY");
		genelSTY.box.fontSize = Screen.width/25;
		genelSTY.customStyles[5].fontSize = Screen.width/25;

	}
	
	private void OnGUI() {
		
		if(GUI.Button(new Rect(Screen.width/2.5f, Screen.height/23f,Screen.width/9,Screen.height/15f),string.Empty, home)) {	
			pencere = true;
		}
		// Checked after the button, so the window opens in the same pass as the press.
		if(pencere) 
			GUI.Window(0,new Rect(0, 0, Screen.width, Screen.height),windowFNC,string.Empty,winSTY);
		
	}
	
	private void windowFNC(int winID) {
		
		GUI.Label(new Rect(Screen.width/3.8f,Screen.height/2.4f,Screen.width/2,Screen.height/10),"Ana menüye dönmek istediğinizden emin misiniz ?",genelSTY.box);
	
		if(GUI.Button(new Rect(Screen.width/8,Screen.height/1.8f,Screen.width/3,Screen.height/20),"Tamam",genelSTY.customStyles[5])) {
			pencere = false;
			Application.LoadLevel("main_menu");
		}
		if(GUI.Button(new Rect(Screen.width/1.8f,Screen.height/1.8f,Screen.width/3,Screen.height/20),"İptal",genelSTY.customStyles[5])) {
			pencere = false;
		}
	}
}
