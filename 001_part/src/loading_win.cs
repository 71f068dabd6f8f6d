/*
 * Draws a full-screen loading window with a label, a styled frame and a spinning texture, but only
 * while the static pencere flag is set. Other scripts raise and lower the flag. Start must load
 * the skin first, because OnGUI reads genelSTY.
 */
using UnityEngine;

public class loading_win : MonoBehaviour {
	private GUISkin genelSTY;
	
	public static bool pencere = false;

	public Texture2D myRotatingTexture;
	private static float rotationAngle = 0;
	
	void Start(){
		genelSTY =(GUISkin)Resources.Load("genelSTY");
		genelSTY.box.fontSize = Screen.width / 25;
	}
	
	void FixedUpdate()
	{
		// The angle grows by 2 degrees per fixed step, so the spin speed follows the physics rate
		// rather than the frame rate.
		rotationAngle = rotationAngle + 2f;
	}
	
	void OnGUI(){
		if(pencere){
			GUI.Window(0, new Rect(0f, 0f, Screen.width, Screen.height), windowFNC,  string.Empty, genelSTY.window);
		}
	} 
	
	void windowFNC(int winID){
		GUI.BeginGroup(new Rect(0f, -Screen.height / 40, Screen.width, Screen.height));
		GUI.Label(new Rect(0f, Screen.height/9f, Screen.width, Screen.height), "Yükleniyor.", genelSTY.box);
		
		GUI.Label(new Rect(Screen.width / 2 - Screen.width / 3.5f / 2, Screen.height / 2 - Screen.width / 3.5f / 2, Screen.width / 3.5f, Screen.width / 3.5f), string.Empty, genelSTY.customStyles[25]);
		
		GUIUtility.RotateAroundPivot(rotationAngle, new Vector2(Screen.width / 2, Screen.height / 2));
		
		GUI.DrawTexture(new Rect(Screen.width / 2 - Screen.width / 4/2, Screen.height / 2 - Screen.width / 4/2, Screen.width / 4, Screen.width / 4), myRotatingTexture);
		GUI.EndGroup();
	}
}
