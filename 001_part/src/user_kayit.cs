/*
 * Drives a three-step screen with the integer pencere. Step 0 shows two text fields and a button;
 * pressing the button relabels it and opens a full-screen window (step 1) with a code field. That
 * window's button moves to step 2, where the same fields reappear and the button loads the
 * user_sign_in scene. Escape loads that scene from any step.
 */
using UnityEngine;

public class user_kayit : MonoBehaviour {
	public GUIStyle msg_labelSTY, MSGButtonSTY, msg_fieldSTY, pencereSTY, UserSTY, MobilSTY, Button;
	private int pencere = 0;
	private string User_name = string.Empty;
	private string GSMnumber = string.Empty;
	private string girisTXT = "Mesaj Gönder";
	public string sifreTXT = string.Empty;
	
	void Start () {
		// Sizes scale with screen width; at 1080 pixels wide the two fields get font size 72 and
		// left padding 270.
		UserSTY.fontSize = Screen.width / 15;
		UserSTY.padding.left = Screen.width / 4;
		
		MobilSTY.fontSize = Screen.width / 15;
		MobilSTY.padding.left = Screen.width / 4;
		
		Button.fontSize = Screen.width / 20;
		
		MSGButtonSTY.fontSize = Screen.width / 20;
		msg_labelSTY.fontSize = Screen.width / 25;
		msg_fieldSTY.fontSize = Screen.width / 20;
	}
	
	void OnGUI() {
		// Steps 0 and 2 share one layout; only what the button does differs between them.
		if(pencere == 0 || pencere == 2){
			User_name = GUI.TextField (new Rect (Screen.width / 11, Screen.height/2.1f, Screen.width / 1.2f,  Screen.height / 10), User_name, UserSTY);
			GSMnumber = GUI.TextField (new Rect (Screen.width / 11, Screen.height/1.73f, Screen.width / 1.2f,  Screen.height / 10), GSMnumber, MobilSTY);
			if (GUI.Button (new Rect (Screen.width/11,Screen.height/1.47f, Screen.width/1.2f , Screen.height/10), girisTXT, Button)) {
				if(pencere == 0){
					girisTXT = "Devam";
					pencere = 1;
				}
				else if(pencere == 2){
					Application.LoadLevel ("user_sign_in");
				}
			}
		}
		else if(pencere == 1){
			GUI.Window (0, new Rect (0, 0, Screen.width, Screen.height), MyWindow, string.Empty, pencereSTY);
		}
	}

	void Update () {
		if (Input.GetKey (KeyCode.Escape)) {
			Application.LoadLevel ("user_sign_in");
		}
	}
	
	void MyWindow(int winID){
		GUI.Label (new Rect (Screen.width / 4.5f, Screen.height/2.6f, Screen.width / 2,  Screen.height / 10), "Cep telefonunuza gelen \n şifreyi girin", msg_labelSTY);
		// The code field accepts at most 10 characters.
		sifreTXT = GUI.TextField (new Rect (Screen.width / 3f, Screen.height/2.16f, Screen.width / 2f,  Screen.height / 10f), sifreTXT, 10, msg_fieldSTY);
		if (GUI.Button (new Rect (Screen.width/4,Screen.height/1.63f, Screen.width/2f, Screen.height/10f), "Tamam", MSGButtonSTY)) {
			pencere = 2;
		}
	}
}
