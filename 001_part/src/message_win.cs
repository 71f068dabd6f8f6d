/*
 * Shows a full-screen message with an OK button while the static pencere flag is set. Any script
 * can call showMessage to set the text and raise the flag, and the button lowers it again. Start
 * loads the skin and sizes its fonts to the screen width, which windowFNC relies on.
 */
using UnityEngine;

public class message_win : MonoBehaviour {
	private GUISkin genelSTY;
	
	public static bool pencere = false;

	public static string msg = string.Empty;
	
	void Start(){
		genelSTY =(GUISkin)Resources.Load("genelSTY");

		genelSTY.box.fontSize = Screen.width / 25;
		genelSTY.customStyles[5].fontSize = Screen.width / 25;
	}
	
	void OnGUI(){
		if(pencere){
			GUI.Window(0, new Rect(0f, 0f, Screen.width, Screen.height), windowFNC,  string.Empty, genelSTY.window);
		}
	} 
	
	void windowFNC(int winID){
		
		GUI.Label(new Rect(Screen.width / 2f - Screen.width / 1.4f / 2, 
			Screen.height / 2.5f, Screen.width / 1.4f, Screen.height / 8), msg, genelSTY.box);
		
		if(GUI.Button(new Rect(Screen.width / 2 - Screen.width / 3.1f / 2, 
			Screen.height / 1.8f, Screen.width / 3, Screen.height / 20), "Tamam", genelSTY.customStyles[5])){
        	pencere = false;
        }
	}
	
	public static void showMessage(string str){
		pencere = true;
		msg = str;
	}
}
