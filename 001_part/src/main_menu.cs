/*
 * Runs the main menu. The cikis state makes OnGUI draw either the button column or one of three
 * full-screen dialogs, and Escape moves between these states. The ticket and branch buttons start
 * a services request as a coroutine and set a flag. Update then polls the static result lists and
 * loads the next scene once data arrives.
 */
using UnityEngine;

public class main_menu : MonoBehaviour {

	public GUISkin genelSTY;
	
	public Texture2D telno;
	
	public GUIStyle buttonSTY, sb_buttonSTY;
	/// <summary>
	/// Menu state: 0 shows the buttons, 1 the quit dialog, 2 the guest warning and 3 the logout
	/// dialog. As an unset int it starts at 0.
	/// </summary>
	int cikis;
	
	public services serv = new services();
	
	public bool gotobranches, gototickets;
	
	bool okuma;
	
	void Start(){
		// The flag is static and so survives scene loads; clearing it here stops a loading window
		// left over from a previous scene.
		loading_win.pencere = false;
		// Font sizes scale with screen width; for example, a screen 1080 pixels wide gives 1080 /
		// 25 = 43 in integer division.
		genelSTY.box.fontSize = Screen.width / 25;
		genelSTY.customStyles[5].fontSize = Screen.width / 25;
		
		genelSTY.customStyles[18].fontSize = Screen.width / 10;
		
		genelSTY.customStyles[20].fontSize = Screen.width / 20;
		genelSTY.customStyles[20].padding.top = Screen.height / 40;
	}
	
	void OnGUI(){
		if(Event.current != null)
			if (Event.current.isKey && Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp)
		{
				// Escape closes the topmost layer first: an open message, then nothing while
				// loading, then the home_button window. Otherwise 0 goes to 1, 2 or 3 goes back to
				// 0, and 1 stays as it is. Every branch returns, so nothing is drawn for that key
				// event.
				if(message_win.pencere){
					message_win.pencere = false;
					return;	
				}else{
					if(loading_win.pencere){
						return;
					}else if(home_button.pencere){
						home_button.pencere = false;
						return;
					}else if(cikis == 1){
						return;	
					}else if(cikis != 0){
						cikis = 0;
						return;	
					}else if(cikis == 0){
						cikis = 1;
						return;
					}
				}
				
		}
		
		// While a message is shown, nothing of the menu is drawn under it.
		if(message_win.pencere) return;
		
		if(GUI.Button(new Rect(Screen.width/2-Screen.width/2/2, Screen.height/1.1f, Screen.width/2, Screen.height/15), string.Empty, genelSTY.customStyles[18] )) Application.OpenURL("tel://08500000000");
		
		if(cikis == 0){
			
			// Members get a logout button, a greeting and a points button; guests get a sign-in
			// button, with the area placed lower. Both branches open the area that is closed after
			// the last button.
			if(generalInfo.uye){
				GUILayout.BeginArea(new Rect(Screen.width/2f - Screen.width/1.33f/2, Screen.height/3.8f, Screen.width/1.33f, Screen.height));
				
		    	GUILayout.BeginHorizontal();
		    	if(GUILayout.Button(string.Empty, sb_buttonSTY, GUILayout.Width(Screen.width/8), GUILayout.Height(Screen.width/8))){
					cikis = 3;
				}
		    	GUILayout.Label("Sn. " + User_menu.lres.ADISOYADI, genelSTY.customStyles[20]
					,GUILayout.Height(Screen.height/30), GUILayout.Width(Screen.width/10));
		    	GUILayout.EndHorizontal();
		    	
		    	GUILayout.Space(5);

				if(GUILayout.Button( string.Empty, genelSTY.customStyles[17]
					,GUILayout.Width(Screen.width/1.33f), GUILayout.Height(Screen.height/10f))){
					Application.LoadLevel("uye_puan_bilet");
				}
			}else{
				GUILayout.BeginArea(new Rect(Screen.width/2f - Screen.width/1.33f/2, Screen.height/3f, Screen.width/1.33f, Screen.height));
				if(GUILayout.Button( string.Empty, genelSTY.customStyles[0]
					,GUILayout.Width(Screen.width/1.33f), GUILayout.Height(Screen.height/10f))){
					Application.LoadLevel("user_sign_in");
				}
			}			
			
            GUILayout.Space(Screen.height/250);
			
			if(GUILayout.Button( string.Empty, genelSTY.customStyles[1]
				,GUILayout.Width(Screen.width/1.33f), GUILayout.Height(Screen.height/10f))){
				// The guest warning (cikis 2) is skipped for members, or once the user has ticked
				// its do-not-show toggle.
				if(generalInfo.uye || generalInfo.dontShowWarning){
					gototickets = true;
					
					bilet_sorgula._dep.Clear();
					
					StartCoroutine(serv.GetDeparturesRequest());
				}else{
					cikis = 2;
				}
				
			}

            GUILayout.Space(Screen.height/200);
			
			if(GUILayout.Button( string.Empty, genelSTY.customStyles[2]
				,GUILayout.Width(Screen.width/1.33f), GUILayout.Height(Screen.height/10f))){
				
				gotobranches = true;
				bayilikler._city.Clear();
				
	            StartCoroutine(serv.GetCitiesRequest());
			}
			
            GUILayout.Space(Screen.height/250);
			
			if(GUILayout.Button(string.Empty,genelSTY.customStyles[3],
				GUILayout.Width(Screen.width/1.33f), GUILayout.Height(Screen.height/10f))){
			
				Application.LoadLevel("oneriler");
			}
			
            GUILayout.Space(Screen.height/200);
			
			if(GUILayout.Button(string.Empty,genelSTY.customStyles[4],
				GUILayout.Width(Screen.width/1.33f), GUILayout.Height(Screen.height/7f))){
			
				Application.LoadLevel("kurumsal");
			}
			
			GUILayout.EndArea();	
		}else if(cikis == 1){
			
			GUI.Window(0, new Rect(0f, 0f, Screen.width, Screen.height), 
				Mywindow, "", genelSTY.window);
			
		}else if(cikis == 2){
			
			GUI.Window(1, new Rect(0f, 0f, Screen.width, Screen.height), 
				Mywindow, "", genelSTY.customStyles[14]);
			
		}else if(cikis == 3){
			
			GUI.Window(2, new Rect(0f, 0f, Screen.width, Screen.height), 
				Mywindow, "", genelSTY.window);
			
		}
	}
	
	void Update(){
		// Waits each frame until the cities request has added at least one city, and only then
		// loads the scene.
		if(gotobranches && services.cities.Count > 0){
			gotobranches = false;
			Application.LoadLevel("bayilikler");	
		}
		if(gototickets){
			// An empty list while loading means still waiting, so Update returns and checks again next frame.
			if(services.departures.Count == 0 && loading_win.pencere) return;
			// Once the loading window is down, a non-empty list loads the ticket scene; an empty
			// one is reported as a failed request through message_win.
			if(services.departures.Count > 0){
				gototickets = false;
				Application.LoadLevel("1_Sefer_sorgula");	
			}else{
				gototickets = false;
				message_win.showMessage("Bir hata ile karşılaşıldı. Bağlantınızı kontrol edin.");
			}
		}
	}
	
	/// <summary>
	/// Window IDs 0, 1 and 2 are the ones drawn for cikis 1, 2 and 3.
	/// </summary>
	void Mywindow(int windowID){
		if(windowID == 0){
			GUI.Label(new Rect(Screen.width/3.8f, Screen.height/2.4f, Screen.width/2, Screen.height/10), "Uygulamayı Kapat.", genelSTY.box);
			
			if(GUI.Button(new Rect(Screen.width/8, Screen.height/1.8f, Screen.width/3, Screen.height/20), "Tamam", genelSTY.customStyles[5])){
				Application.Quit();
			}
			
			if(GUI.Button(new Rect(Screen.width/1.8f, Screen.height/1.8f, Screen.width/3, Screen.height/20), "İptal", genelSTY.customStyles[5])){
				cikis = 0;	
			}
		}else if(windowID == 1){
			
			GUI.Label(new Rect(Screen.width / 2f - Screen.width / 1.3f / 2, Screen.height / 5f, Screen.width / 1.3f, Screen.height / 2), 
				"UYARI !\n\nCalvodex üyelik girişi yapmadan ilerliyorsunuz.\nCalvodex üyeliği, size her yolculuğunuzda Briratix’lar kazandırıyor.\nBiriken Briratixlar bedelsiz biletlere dönüşüyor.", genelSTY.box);
			
			if(GUI.Button(new Rect(Screen.width/1.8f, Screen.height/1.5f, 
				Screen.width/3, Screen.height/20), "Devam Et", genelSTY.customStyles[5])){
				
				// Starts the same request as the main ticket button, but cikis is not reset, so
				// the warning stays drawn until Update acts.
				gototickets = true;
				
				bilet_sorgula._dep.Clear();
					
				StartCoroutine(serv.GetDeparturesRequest());

			}
			
			if(GUI.Button(new Rect(Screen.width/8, Screen.height/1.5f, 
				Screen.width/3, Screen.height/20), "Üye Girişi", genelSTY.customStyles[5])){
				
				Application.LoadLevel("user_sign_in");
			}
			
			// Each OnGUI pass writes the toggle straight into the shared flag, so a tick takes
			// effect on the next ticket button press.
			generalInfo.dontShowWarning = GUI.Toggle(new Rect(Screen.width/4.2f, Screen.height/1.675f, Screen.width/17, Screen.width/17), generalInfo.dontShowWarning, string.Empty,
				genelSTY.toggle);
			
			GUI.Label(new Rect(Screen.width/2.8f, Screen.height/1.698f, Screen.width/4, Screen.width/10), "Tekrar gösterme", genelSTY.customStyles[5]);
			
		}else if(windowID == 2){
			GUI.Label(new Rect(Screen.width/3.8f, Screen.height/2.4f, Screen.width/2, Screen.height/10), "Kullanıcı Oturumunuz Kapatılacaktır. Devam Etmek İstediğinizden Emin Misiniz?", genelSTY.box);
			
			if(GUI.Button(new Rect(Screen.width/8, Screen.height/1.8f, Screen.width/3, Screen.height/20), "Tamam", genelSTY.customStyles[5])){
				
				// Marks the session as logged out, then saves the user fields pipe-joined in a
				// fixed order with IsLoggedIn last. Reloading main_menu recreates this component,
				// so cikis starts at 0 and the guest layout shows.
				generalInfo.uye = false;
				User_menu.lres.IsLoggedIn = "false";
				generalInfo.SaveContents(User_menu.lres.ADISOYADI+"|"
								+User_menu.lres.CEPTELEFON+"|"
								+User_menu.lres.EMAIL+"|"
								+User_menu.lres.TCKIMLIK+"|"
								+User_menu.lres.CINSIYETI+"|"
								+User_menu.lres.TOPLAMPUAN+"|"
								+User_menu.lres.KULLANILAN+"|"
								+User_menu.lres.BEKLEYEN+"|"
								+User_menu.lres.KULLANILABILIR+"|"
								+User_menu.lres.IsLoggedIn, generalInfo.AC_FILE_PATH);
				
				Application.LoadLevel("main_menu");
			}
			
			if(GUI.Button(new Rect(Screen.width/1.8f, Screen.height/1.8f, Screen.width/3, Screen.height/20), "İptal", genelSTY.customStyles[5])){
				cikis = 0;	
			}
		}
	}
}
