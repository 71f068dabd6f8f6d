/*
 * Member menu with a greeting and three buttons: one opens the uye_bilgileri scene, one requests
 * tickets and waits for them in Update, and one opens a logout confirmation window. The integer
 * pencere selects between the menu (0) and that window (1), and message_win's flag hides both
 * while a message is shown.
 */
using UnityEngine;

public class uye_menu : MonoBehaviour {
	public GUISkin genelSTY;
	public GUIStyle geriSTY, btnSTY, labelSTY, logoutSTY;
	public services serv = new services();
	public static services.UserInfoResult lres = new services.UserInfoResult();
	public bool getTickets = false;
	private int pencere = 0;

	void Start () {
		lres = new services.UserInfoResult();
		btnSTY.fontSize  = Screen.width / 20;
		logoutSTY.fontSize  = Screen.width / 18;
		labelSTY.fontSize  = Screen.width / 20;
		genelSTY.box.fontSize  = Screen.width / 25;
	}
	
	void OnGUI() {
		if (Event.current != null) { 
			if (Event.current.isKey && Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp) {
				// While the confirmation window is open, Escape is ignored instead of returning to
				// main_menu.
				if(pencere == 1)
					return;
				Application.LoadLevel ("main_menu");
				return;
			} 
		} 
	
		if(GUI.Button(new Rect(Screen.width / 20, Screen.height / 20f, Screen.width / 5f, Screen.height / 15), string.Empty, geriSTY)){
			Application.LoadLevel ("main_menu");
		}
		
		if(message_win.pencere == true)
			return;
		if(pencere == 0){
			// Each menu element is centred horizontally: at width 1080 it is about 831 wide and
			// starts at about x 125.
			GUI.Label(new Rect (Screen.width / 2f - (Screen.width / 1.3f) / 2f, Screen.height / 3.6f, Screen.width / 1.3f, Screen.height / 10f), "Sn. " + User_menu.lres.ADISOYADI, labelSTY);
			if (GUI.Button (new Rect (Screen.width / 2f - (Screen.width / 1.3f) / 2f, Screen.height / 3.2f, Screen.width / 1.3f, Screen.height / 10f), "PUANLARIM", btnSTY)) {
				loading_win.pencere = true;
				Application.LoadLevel("uye_bilgileri");
			}
			if (GUI.Button (new Rect (Screen.width / 2f - (Screen.width / 1.3f) / 2f, Screen.height / 2.4f, Screen.width / 1.3f, Screen.height / 10f), "BİLETLERİM", btnSTY)) {
				loading_win.pencere = true;
				StartCoroutine(serv.GetTicketsRequest());
				getTickets = true;
			}
			if (GUI.Button (new Rect (Screen.width / 2f - (Screen.width / 1.3f) / 2f, Screen.height / 1.18f, Screen.width / 1.3f, Screen.height / 10f), "OTURUMU KAPAT", logoutSTY)) {
				pencere = 1;
			}
		}
		else if(pencere == 1){
			GUI.Window (1, new Rect (0, 0, Screen.width, Screen.height), MyWindow, "", genelSTY.window);
		}
	}
	
	void Update () {
		if(getTickets){
			// Update waits while the loading flag is still set and no ticket has arrived. Any
			// ticket loads the biletlerim scene, and an empty list once the flag is cleared shows
			// a not-found message instead.
			if(loading_win.pencere && services.tickets.Count == 0)
				return;
			else if(services.tickets.Count > 0){
				getTickets = false;
				Application.LoadLevel("biletlerim");
			}
			else{
				getTickets = false;
				message_win.showMessage("Bilet kaydı bulunamadı.");
			}
		}
	}
	
	void MyWindow(int winID) {
		if(winID == 1){
			GUI.Label(new Rect(Screen.width / 3.8f, Screen.height / 2.4f,  Screen.width / 2,  Screen.height / 10), "Kullanıcı Oturumunuz Kapatılacaktır. Devam Etmek İstediğinizden Emin Misiniz?", genelSTY.box);
			if(GUI.Button (new Rect (Screen.width / 8, Screen.height / 1.8f, Screen.width / 3, Screen.height / 20), "Tamam", genelSTY.customStyles[5])){
				// Logging out clears the member flag and rewrites the account file from
				// User_menu's login result with IsLoggedIn set to false. The fields follow the
				// same order as in uye_bilgi, but there are ten of them and no trailing password.
				generalInfo.uye = false;
				User_menu.lres.IsLoggedIn = "false";
				generalInfo.SaveContents(User_menu.lres.ADISOYADI + "|" + User_menu.lres.CEPTELEFON + "|" + User_menu.lres.EMAIL + "|" + User_menu.lres.TCKIMLIK + "|" + User_menu.lres.CINSIYETI + "|" + User_menu.lres.TOPLAMPUAN + "|" + User_menu.lres.KULLANILAN + "|" + User_menu.lres.BEKLEYEN + "|" + User_menu.lres.KULLANILABILIR + "|" + User_menu.lres.IsLoggedIn, generalInfo.AC_FILE_PATH);
				Application.LoadLevel("main_menu");
			}
			if(GUI.Button (new Rect (Screen.width / 1.8f, Screen.height / 1.8f, Screen.width / 3, Screen.height / 20), "İptal", genelSTY.customStyles[5])){
				pencere = 0;
			}
		}
	}
}
