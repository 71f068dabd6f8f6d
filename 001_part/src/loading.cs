/*
 * Draws a "Hello World" label and a 64-pixel texture at the screen centre. The texture is rotated
 * about the centre by an angle that FixedUpdate raises by 5 degrees each physics step.
 */
using UnityEngine;

public class loading : MonoBehaviour {

	public Texture2D myRotatingTexture;
	private static float rotationAngle = 0;

	void OnGUI(){
		GUI.Label(new Rect(0, 0, Screen.width, 100), "Hello World");
		
		GUI.BeginGroup(new Rect(0f, 0f, Screen.width, Screen.height));
		GUIUtility.RotateAroundPivot(rotationAngle, new Vector2(Screen.width / 2, Screen.height / 2));
		
		GUI.DrawTexture(new Rect(Screen.width / 2 - 64 / 2, Screen.height / 2 - 64 / 2, 64, 64), myRotatingTexture);
		GUI.EndGroup();
	}
	
	void FixedUpdate()
	{
		rotationAngle = rotationAngle + 5;
	}
}
