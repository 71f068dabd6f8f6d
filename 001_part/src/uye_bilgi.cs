/*
 * Shows a member's account details in a vertically scrollable list after fetching them from the
 * service. Awake raises the shared loading flag and starts the request, and Update polls the
 * service's result every frame until a name arrives, then fills the display strings. OnGUI draws
 * the list only when neither loading_win nor message_win has its pencere flag set. When the
 * password is confirmed, the full record is written back to the account file with the password as
 * its eleventh pipe-separated field.
 */
using UnityEngine;

public class uye_bilgi : MonoBehaviour {
	public GUISkin genelSTY;
	public GUIStyle textField_orta, textField_kucuk, label;
	public GUIStyle buttonSTY;
	public services serv = new services();
	public static services.UserInfoResult lres = new services.UserInfoResult();
	
	private float scrollPos = 0;
	private int pencere = 0;
	private bool getInfo = false;
	private string isimTXT = string.Empty;
	private string toplampuanTXT = string.Empty;
	private string cepTXT = string.Empty;
	private string kullanilanTXT = string.Empty;
	private string kullanilabilirTXT = string.Empty;
	private string mesajTXT = string.Empty;
	private string bekleyenTXT = string.Empty;
	private string msg_txt = string.Empty;
	private string iletKOD = string.Empty;
	private float speed = 2;
	public GUIStyle geriSTY;

	private void Awake () {
		loading_win.pencere = true;
		// The id comes from User_menu's static login result. When generalInfo.pass is empty, the
		// password falls back to the eleventh field (index 10) of the saved account file, the same
		// position Update writes it to.
		string tc = User_menu.lres.TCKIMLIK;
		string sifre = generalInfo.pass;
		if(sifre == string.Empty)
			sifre = generalInfo.ReadContents(generalInfo.AC_FILE_PATH).Split('|')[10];
		getInfo = true;
		lres = new services.UserInfoResult();
		StartCoroutine(serv.GetUserInfoRequest(tc, sifre));
	}
	
	void Start () {
		genelSTY.customStyles[9].fontSize = Screen.width / 20;
		genelSTY.customStyles[8].fontSize = Screen.width / 20;
		genelSTY.customStyles[9].padding.left = Screen.width / 30;
		genelSTY.customStyles[8].padding.left = Screen.width / 30;
		textField_orta.fontSize = Screen.width / 20;
		textField_orta.padding.left = Screen.width / 20;
		textField_kucuk.fontSize = Screen.width / 20;
		textField_kucuk.padding.left = Screen.width / 40;
		label.fontSize = Screen.width / 20;
		buttonSTY.fontSize = Screen.width / 20;
		genelSTY.customStyles[13].fontSize = Screen.width / 20;
		genelSTY.box.fontSize = Screen.width / 25;
		genelSTY.customStyles[5].fontSize = Screen.width / 25;

	}
	
	void OnGUI() {
		// Escape on key release in state 0 leaves for the uye_puan_bilet scene; in state 1 it only
		// ends this GUI pass.
		if (Event.current != null) { 
			if (Event.current.isKey && Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp) {
				if(pencere == 0){
					Application.LoadLevel("uye_puan_bilet");
					return;
				}
				else if(pencere == 1){
					return;
				}
			}
		}
		// The back button is drawn before the loading and message checks, so it still works while
		// either overlay is shown.
		if(GUI.Button(new Rect(Screen.width / 20, Screen.height / 20f, Screen.width / 5f, Screen.height / 15), string.Empty, geriSTY)){
			Application.LoadLevel("uye_puan_bilet");
		}
		if(loading_win.pencere == true)
			return;
		if(message_win.pencere == true)
			return;
		// The outer group clips the list to the area below the header. The inner group, 1.2 screen
		// heights tall, is shifted by scrollPos to scroll its labels.
		GUI.BeginGroup (new Rect (0, Screen.height / 7.6f, Screen.width, Screen.height / 1.1f));
		GUI.BeginGroup (new Rect (0, scrollPos, Screen.width, Screen.height * 1.2f));
		
		GUI.Label(new Rect(Screen.width / 9, 0, Screen.width / 2.5f, Screen.height / 12), "GSM Numaranız:", label);
		GUI.Label(new Rect(Screen.width / 9, Screen.height / 17f, Screen.width / 1.3f, Screen.height / 12), cepTXT, textField_orta);
		
		GUI.Label(new Rect(Screen.width / 9, Screen.height / 8f, Screen.width / 2.5f, Screen.height / 12), "Adınız Soyadınız:", label);
		GUI.Label(new Rect(Screen.width / 9, Screen.height / 5.4f, Screen.width / 1.3f, Screen.height / 12), isimTXT, textField_orta);
		
		GUI.Label(new Rect(Screen.width / 9, Screen.height / 4f, Screen.width / 2.5f, Screen.height / 12), "Toplam Briratixınız:", label);
		GUI.Label(new Rect(Screen.width / 9, Screen.height / 3.23f, Screen.width / 2.5f, Screen.height / 12), toplampuanTXT, textField_kucuk);
		
		GUI.Label(new Rect(Screen.width / 9, Screen.height / 2.65f, Screen.width / 2.5f, Screen.height / 12), "Kullanılan Briratixınız:", label);
		GUI.Label(new Rect(Screen.width / 9, Screen.height / 2.30f, Screen.width / 2.5f, Screen.height / 12), kullanilanTXT, textField_kucuk);
		
		GUI.Label(new Rect(Screen.width / 9, Screen.height / 2.02f, Screen.width / 2.5f, Screen.height / 12), "Bekleyen Briratixınız:", label);
		GUI.Label(new Rect(Screen.width / 9, Screen.height / 1.80f, Screen.width / 2.5f, Screen.height / 12), bekleyenTXT, textField_kucuk);
		
		GUI.Label(new Rect(Screen.width / 9, Screen.height / 1.60f, Screen.width / 2.5f, Screen.height / 12), "Kullanılabilir Briratixınız:", label);
		GUI.Label(new Rect(Screen.width / 9, Screen.height / 1.46f, Screen.width / 2.5f, Screen.height / 12), kullanilabilirTXT, textField_kucuk);
		GUI.EndGroup ();
		GUI.EndGroup ();
	}
	
	void Update () {
		if (Input.touchCount > 0) {
			if(Input.GetTouch(0).phase == TouchPhase.Moved){
				Vector2 delta = Input.GetTouch(0).deltaPosition;
				// A finger dragged 10 pixels up gives delta.y 10, so scrollPos falls by 20 and the
				// list moves 20 pixels up.
				scrollPos += -delta.y * speed;
			}
		}
		// scrollPos is kept between -Screen.height / 2.5 and 0; on a 1920-pixel-high screen the
		// list can move up at most 768 pixels.
		if(scrollPos > 0)
			scrollPos = 0;
		if(scrollPos < -Screen.height / 2.5f)
			scrollPos = -Screen.height / 2.5f;
		// Polling continues every frame until the returned name is non-empty. getInfo is cleared
		// in both branches, so the display strings are filled only once.
		if(getInfo){
			lres.ADISOYADI = null;
			lres = serv.GetUserInfoResult();
			if(( lres.ADISOYADI != null && lres.ADISOYADI != "" && lres.ADISOYADI != string.Empty)){
				services.UserInfoResult res = lres;
				// SIFREDOGRU equal to "1" marks the member as logged in and rewrites the account
				// file from the fresh result. Any other value leaves the file untouched and shows
				// the values from User_menu's login result instead.
				if(res.SIFREDOGRU == "1"){
					getInfo = false;
					generalInfo.uye = true;
					res.IsLoggedIn = "true";
					generalInfo.SaveContents(res.ADISOYADI + "|" + res.CEPTELEFON + "|" + res.EMAIL + "|" + res.TCKIMLIK + "|" + res.CINSIYETI + "|" + res.TOPLAMPUAN + "|" + res.KULLANILAN + "|" + res.BEKLEYEN + "|" + res.KULLANILABILIR + "|" + res.IsLoggedIn + "|" + generalInfo.pass, generalInfo.AC_FILE_PATH);
					isimTXT = res.ADISOYADI;
					cepTXT = res.CEPTELEFON;
					toplampuanTXT = res.TOPLAMPUAN;
					kullanilanTXT = res.KULLANILAN;
					bekleyenTXT = res.BEKLEYEN;
					kullanilabilirTXT = res.KULLANILABILIR;
				}
				else{
					getInfo = false;
					services.LoginResult res2 = User_menu.lres;
					isimTXT = res2.ADISOYADI;
					cepTXT = res2.CEPTELEFON;
					toplampuanTXT = res2.TOPLAMPUAN;
					kullanilanTXT = res2.KULLANILAN;
					bekleyenTXT = res2.BEKLEYEN;
					kullanilabilirTXT = res2.KULLANILABILIR;
				}
			}
		}
	}
}
