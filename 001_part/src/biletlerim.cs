/*
 * Fetches the ticket list into the static _t when the scene wakes and draws it as a scrolling
 * list. Each row's button switches the screen to a full-screen window with the details of that
 * ticket. Escape closes the topmost open overlay in a fixed order (message_win, home_button,
 * loading_win, then this script's own window), and otherwise leaves for scene "uye_puan_bilet".
 * While the home_button or message_win static flags are set, this script draws nothing. Update
 * scrolls the list by touch drag.
 */
using UnityEngine;
using System.Collections.Generic;

public class biletlerim : MonoBehaviour {

	public GUISkin genelSTY;
	public GUIStyle geriSTY;
	public GUIStyle winSTY;
	public GUIStyle bos;
	public GUIStyle winLblSTY;
	public GUIStyle winLblSTY_small;
	public GUIStyle winLblSTY_bold;
	public GUIStyle winBtnSTY;

	public GUIStyle liste_sty1;
	public GUIStyle liste_sty2;

	public GUIStyle btn_sty1;
	public GUIStyle btn_sty2;

	public Vector2 scrollPosition;
	/// <summary>
	/// True while the detail window replaces the list. A row button sets it; TAMAM or Escape clears
	/// it.
	/// </summary>
	private bool pencere;
	/// <summary>
	/// Index into _t of the ticket shown by pencereFNC, set when that row's button is pressed.
	/// </summary>
	public int selected_voy;
	/// <summary>
	/// Static, so the list outlives this component and other scripts can read it; Awake replaces it
	/// with the list returned by serv.GetTickets.
	/// </summary>
	public static List<services.Ticket> _t=new List<services.Ticket>();
	private System.DateTime newDate;
	public bool getseats;
	public services serv = new services();
	
	
	private void Awake() {
		// Static flags survive scene loads, so the loading overlay flag is cleared here; otherwise
		// the first Escape would only close it.
		loading_win.pencere = false;
		_t=serv.GetTickets();
	}
	private void Start() {
		// Sizes use integer division of the width, e.g. a 1080-pixel-wide screen gives 1080/25 =
		// 43 and 1080/35 = 30.
		winLblSTY.fontSize=Screen.width/25;
		winLblSTY_small.fontSize=Screen.width/35;
		winLblSTY_bold.fontSize=Screen.width/25;
		winBtnSTY.fontSize=Screen.width/20;
		
		liste_sty1.fontSize= Screen.width/25;
		liste_sty2.fontSize= Screen.width/25;
		
		liste_sty1.padding.left= Screen.width/15;
		liste_sty2.padding.left= Screen.width/15;

		// Indices refer to positions in the skin's customStyles array, so reordering that array in
		// the skin changes which styles get resized.
		genelSTY.customStyles[15].fontSize = Screen.width/15;
		genelSTY.customStyles[28].fontSize = Screen.width/20;
		genelSTY.customStyles[19].padding.bottom = Screen.width/12;
		genelSTY.customStyles[10].fontSize = Screen.width/23;
		genelSTY.customStyles[19].fontSize = Screen.width/18;
	}
	private void OnGUI() {
		
		// Handled only on KeyUp. Each press closes one layer and returns, so the order of these
		// checks sets which overlay closes first.
		if((Event.current != null)&&(Event.current.isKey)&&(Event.current.keyCode == KeyCode.Escape) && (Event.current.type == EventType.KeyUp))
		{
			if(message_win.pencere)
			{
				message_win.pencere = false;
				return;
			}
			if(home_button.pencere)
			{
				home_button.pencere = false;
				return;
			}
			if(loading_win.pencere)
			{
				loading_win.pencere = false;
				return;
			}
			if(pencere)
			{
				pencere = false;
				return;
			}
			// Leaves the scene only when the name of the focused control is empty.
			if(GUI.GetNameOfFocusedControl() == string.Empty)
			{
				Application.LoadLevel("uye_puan_bilet");
				return;
			}
		}
		
		// Both overlays draw themselves from their own scripts; returning here keeps this list
		// from drawing under them.
		if(home_button.pencere)
		{
			return;
		}
		if(message_win.pencere)
		{
			return;
		}
		
		if(!pencere) {
			// Same destination as the Escape path above.
			if(GUI.Button(new Rect((int)(Screen.width/20),Screen.height/20f, Screen.width/5f,(int)(Screen.height/15)),string.Empty, geriSTY)) {

				Application.LoadLevel("uye_puan_bilet");
			}
			// On a 1920-pixel-tall screen the group starts near y = 251 and the scroll view is
			// about 1670 tall, together reaching the bottom edge.
			GUI.BeginGroup(new Rect(0,Screen.height/7.65f,Screen.width , Screen.height )) ;
			scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, false,genelSTY.box,genelSTY.box,genelSTY.box, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height/1.15f));

			for(int i=0; i<_t.Count; i++) {
				GUILayout.BeginHorizontal();
				// The new GUIStyle is replaced at once by the field, so S and D refer to the
				// shared styles. Even rows use the *1 styles and odd rows the *2 styles, giving
				// alternating stripes.
				GUIStyle S = new GUIStyle();
				S = liste_sty1;
				
				GUIStyle D = new GUIStyle();
				D = btn_sty1;
				if(i%2 ==1) {
					S = liste_sty2;
					D = btn_sty2;
				}
				if(GUILayout.Button(string.Empty,D,GUILayout.Width(Screen.width /6.5f), GUILayout.Height(Screen.height/9))) {
					// The detail window appears on the next OnGUI pass, because the check that
					// chooses it ran before this button.
					selected_voy=i;
					pencere = true;
				}
				// Three lines: date, then time with departure and arrival, then seat.
				GUILayout.Label(_t[i].SeferTarih + '\n' +_t[i].SeferSaat + " "+ _t[i].Kalkis + " - " + _t[i].Varis + '\n' + "Koltuk: " + _t[i].Koltuk,S,GUILayout.Width(Screen.width /1.1f), GUILayout.Height(Screen.height/9));
				GUILayout.EndHorizontal();
			}
			GUILayout.EndScrollView();
			GUI.EndGroup();
		}else {
			// The window covers the whole screen and pencereFNC draws its contents.
			GUI.Window(0,new Rect(0, 0, Screen.width, Screen.height),pencereFNC,string.Empty,winSTY);
		}
	}
	private void Update() {
		// Drag scrolling is off while the detail window is open. With scrollSpeed 5, a 10-pixel
		// drag moves scrollPosition.y by 10 × 5 × 2 = 100.
		if(Input.touchCount > 0 && !pencere)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				Vector2 delta = Input.GetTouch(0).deltaPosition;
				scrollPosition.y = scrollPosition.y + (delta.y*generalInfo.scrollSpeed*2);

			}		
		}
	}
	
	/// <summary>
	/// Draws caption and value pairs for _t[selected_voy] at fixed fractions of the screen height.
	/// The two date/time values start at width/2.1 and the other values at width/2.9, leaving room
	/// for the longer captions.
	/// </summary>
	private void pencereFNC(int winID) {
		// Centered: on a 1080-wide screen the button is about 348 wide and starts near x = 366.
		if(GUI.Button(new Rect(Screen.width/2 - (Screen.width/3.1f)/2,Screen.height/1.2f,Screen.width/3.1f,Screen.height/18f),"TAMAM",winBtnSTY)) {
			pencere = false;
		}
		GUI.Label(new Rect(Screen.width/25,Screen.height/4.6f,Screen.width/2,Screen.height/15),"SEFER TARİHİ / SAATİ:",winLblSTY_bold);
		GUI.Label(new Rect(Screen.width/2.1f,Screen.height/4.6f,Screen.width/2.2f,Screen.height/15),_t[selected_voy].SeferTarih + " " + _t[selected_voy].SeferSaat,winLblSTY);
		GUI.Label(new Rect(Screen.width/25,Screen.height/3.8f,Screen.width/2,Screen.height/15),"KALKIŞ:",winLblSTY_bold);
		GUI.Label(new Rect(Screen.width/2.9f,Screen.height/3.8f,Screen.width/1.8f,Screen.height/15),_t[selected_voy].Kalkis,winLblSTY);
		GUI.Label(new Rect(Screen.width/25,Screen.height/3.2f,Screen.width/2,Screen.height/15),"VARIŞ:",winLblSTY_bold);
		GUI.Label(new Rect(Screen.width/2.9f,Screen.height/3.2f,Screen.width/1.8f,Screen.height/15),_t[selected_voy].Varis,winLblSTY);
		GUI.Label(new Rect(Screen.width/25,Screen.height/2.75f,Screen.width/2,Screen.height/15),"AD SOYAD:",winLblSTY_bold);
		GUI.Label(new Rect(Screen.width/2.9f,Screen.height/2.75f,Screen.width/2.2f,Screen.height/15),_t[selected_voy].AdSoyad,winLblSTY);
		GUI.Label(new Rect(Screen.width/25,Screen.height/2.4f,Screen.width/2,Screen.height/15),"CİNSİYET:",winLblSTY_bold);
		GUI.Label(new Rect(Screen.width/2.9f,Screen.height/2.4f,Screen.width/2.2f,Screen.height/10),_t[selected_voy].Cinsiyet,winLblSTY);
		GUI.Label(new Rect(Screen.width/25,Screen.height/2.12f,Screen.width/2,Screen.height/15),"KOLTUK:",winLblSTY_bold);
		GUI.Label(new Rect(Screen.width/2.9f,Screen.height/2.12f,Screen.width/2,Screen.height/15),_t[selected_voy].Koltuk,winLblSTY);
		GUI.Label(new Rect(Screen.width/25,Screen.height/1.9f,Screen.width/2,Screen.height/15),"TUTAR:",winLblSTY_bold);
		GUI.Label(new Rect(Screen.width/2.9f,Screen.height/1.9f,Screen.width/2,Screen.height/15),_t[selected_voy].Tutar + " TL",winLblSTY);
		GUI.Label(new Rect(Screen.width/25,Screen.height/1.715f,Screen.width/2f,Screen.height/15),"İŞLEM TARİHİ / SAATİ:",winLblSTY_bold);
		GUI.Label(new Rect(Screen.width/2.1f,Screen.height/1.715f,Screen.width/2.2f,Screen.height/15),_t[selected_voy].IslemTarihi,winLblSTY);
		GUI.Label(new Rect(Screen.width/25,Screen.height/1.57f,Screen.width/2,Screen.height/15),"SERVİS:",winLblSTY_bold);
		GUI.Label(new Rect(Screen.width/2.9f,Screen.height/1.57f,Screen.width/2.2f,Screen.height/15),_t[selected_voy].Servis,winLblSTY);
		GUI.Label(new Rect(Screen.width/25,Screen.height/1.44f,Screen.width/2,Screen.height/15),"İŞLEM:",winLblSTY_bold);
		GUI.Label(new Rect(Screen.width/2.9f,Screen.height/1.44f,Screen.width/2.2f,Screen.height/15),_t[selected_voy].Islem,winLblSTY);
	}
}
