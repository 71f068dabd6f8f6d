/*
 * Runs a contact-form screen that collects a request and submits it through `services`, for both
 * guest and logged-in users. `OnGUI` draws the guest form, the member form or a full-screen
 * window, depending on `generalInfo.uye` and `pencere` (0 = form, 1 = type picker, 2 = thank-you).
 * On submit it starts `serv.GetDemandRequest` as a coroutine and sets `sendComment`. `Update` then
 * polls `serv.GetDemandResult` every frame until a result code arrives. When a named `_txt` field
 * gains focus, the touch keyboard opens preloaded with that field's text. Escape and the back
 * button drop field focus first, then close overlays, then load `main_menu`.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class oneriler : MonoBehaviour {

	public GUISkin genelSTY;
	public GUIStyle textField_orta;
	public GUIStyle textField_buyuk;
	public GUIStyle label;
	public GUIStyle buttonSTY;
	public GUIStyle geriSTY;

	string isimTXT = string.Empty;
	string TcTXT = string.Empty;
	string cepTXT = string.Empty;
	string mailTXT = string.Empty;
	string baslikTXT = string.Empty;
	string mesajTXT = string.Empty;
	/// <summary>
	/// "Seçiniz" is the sentinel for "no type chosen": both submit branches compare against this
	/// exact literal, so changing it here means changing those checks too.
	/// </summary>
	string iletTXT  = "Seçiniz";
	string msg_txt = string.Empty;
	
	Vector2 scrollPos = new Vector2();

	/// <summary>
	/// 0 shows a form, 1 the transmission-type list, 2 the thank-you message; both Escape handling
	/// and the drawing branches switch on this value.
	/// </summary>
	private int pencere = 0;

	/// <summary>
	/// Assigned only when focus moves to a named `_txt` control; from then on it is closed by
	/// setting `active` to false whenever focus is cleared.
	/// </summary>
	TouchScreenKeyboard keyboard;
	TouchScreenKeyboardType tskt;

	/// <summary>
	/// Key of the chosen `generalInfo.iletimTuru` entry, which is sent to the service, while
	/// `iletTXT` holds only the displayed value.
	/// </summary>
	string iletKOD = string.Empty;
	/// <summary>
	/// True from a passed submit until the first non-null result code; `Update` polls the service
	/// only while it is set.
	/// </summary>
	bool sendComment = false;
	public services serv = new services();
	/// <summary>
	/// Static, so it outlives this component; `Awake` replaces it with an empty result each time an
	/// instance wakes.
	/// </summary>
	public static services.DemandResult dres = new services.DemandResult();

	void Awake () {
		dres = new services.DemandResult();
	}

	void Start () {
		TouchScreenKeyboard.hideInput = true;
		addtext = string.Empty;
		selectedInput = string.Empty;
		
		// All sizes scale with screen width: at 720 px wide, fonts are 36 and the left padding of
		// styles 8 and 9 is 24.
		genelSTY.customStyles[9].fontSize = Screen.width / 20;
		genelSTY.customStyles[8].fontSize = Screen.width / 20;
		genelSTY.customStyles[9].padding.left = Screen.width / 30;
		genelSTY.customStyles[8].padding.left = Screen.width / 30;
		textField_orta.fontSize = Screen.width / 20;
		textField_orta.padding.left = Screen.width / 20;
		textField_buyuk.fontSize = Screen.width / 20;
		textField_buyuk.padding.left = Screen.width / 40;
		textField_buyuk.padding.right = Screen.width / 40;
		textField_buyuk.padding.top = Screen.width / 40;
		textField_buyuk.padding.bottom = Screen.width / 40;
		label.fontSize = Screen.width / 20;
		buttonSTY.fontSize = Screen.width / 20;
		genelSTY.customStyles[13].fontSize = Screen.width / 20;
		genelSTY.box.fontSize = Screen.width / 25;

		if(!generalInfo.uye){
		// Centres a field of width Screen.width/1.3: at 720 px this is 360 − 276.9, truncated to
		// 83.
		textField_orta.margin.left = (int)(Screen.width/2f - (Screen.width/1.3f)/2f);
		textField_buyuk.margin.left = (int)(Screen.width/2f - (Screen.width/1.3f)/2f);
		label.margin.left = (int)(Screen.width/2f - (Screen.width/1.3f)/2f);
		genelSTY.customStyles[13].margin.left = (int)(Screen.width/2f - (Screen.width/1.3f)/2f);
		}
	}
	void OnGUI(){
		// Escape is handled on key-up only, and each press performs just the first applicable
		// action below, then returns.
		if (Event.current != null && Event.current.isKey && 
		    Event.current.keyCode == KeyCode.Escape &&
		    Event.current.type == EventType.keyUp) {
			
			// The first Escape only drops field focus and the keyboard; a later press goes on to
			// the overlay checks.
			if(GUI.GetNameOfFocusedControl() != string.Empty){
				keyboard.active = false;
				GUI.FocusControl(string.Empty);
				selectedInput = string.Empty;
				addtext = string.Empty;
			}else{
				
				if(message_win.pencere){
					message_win.pencere = false;
					return;
				}
				if(loading_win.pencere){
					// A loading window or the thank-you window (pencere 2) swallows Escape, so
					// navigation cannot happen mid-request or before acknowledging.
					return;
				}
				if(pencere == 1){
					pencere = 0;
					return;
				}
				if(pencere == 2){
					return;
				}
				
				if(GUI.GetNameOfFocusedControl() == string.Empty){
					Application.LoadLevel("main_menu");
					return;
				}
				
			}
		}
		// While a message box is open, nothing else is drawn, so no button or field underneath
		// reacts.
		if(message_win.pencere){
			return;
		}
		//GERİ BUTONU
		if(GUI.Button(new Rect(Screen.width/20, Screen.height/20f,Screen.width/5f,Screen.height/15),
		              "",geriSTY)){
			if(GUI.GetNameOfFocusedControl() != string.Empty){
				keyboard.active = false;
				GUI.FocusControl(string.Empty);
				selectedInput = string.Empty;
				addtext = string.Empty;
			}
			Application.LoadLevel("main_menu");
		}
		//UYE OLMAYAN (LOGIN OLMAYAN) KULLANICI//
		if(!generalInfo.uye && pencere == 0){
			GUI.BeginGroup(new Rect(0,(Screen.height/7.6f),Screen.width,Screen.height/1.5f));
			scrollPos = 
				GUILayout.BeginScrollView(scrollPos, false, false, genelSTY.box, genelSTY.verticalScrollbar, genelSTY.box,GUILayout.Width(Screen.width),GUILayout.Height( Screen.height/1.5f));
			
			GUILayout.BeginVertical();
			GUILayout.Label("TC Kimlik No:" , label,GUILayout.Width(Screen.width/2.5f),GUILayout.Height(Screen.height/20f));
			GUI.SetNextControlName("tc_txt");
			// Limited to 11 characters; the submit check rejects anything shorter, so only exactly
			// 11 passes.
			TcTXT  = GUILayout.TextField(TcTXT,11,textField_orta,GUILayout.Width(Screen.width/1.3f),GUILayout.Height(Screen.height/12f));
			
			GUILayout.Label("Ad Soyad:" , label,GUILayout.Width(Screen.width/2.5f),GUILayout.Height(Screen.height/20f));
			GUI.SetNextControlName("isim_txt");
			isimTXT  = GUILayout.TextField(isimTXT,50,textField_orta,GUILayout.Width(Screen.width/1.3f),GUILayout.Height(Screen.height/12f));
			
			GUILayout.Label("Cep Telefonu (Örn: 5XXXXXXXXX):" , label,GUILayout.Width(Screen.width/2.5f),GUILayout.Height(Screen.height/20f));
			GUI.SetNextControlName("cep_txt");
			// Ten digits without the leading zero; the guest submit prepends "0", so 5321234567 is
			// sent as 05321234567.
			cepTXT  = GUILayout.TextField(cepTXT,10,textField_orta,GUILayout.Width(Screen.width/1.3f),GUILayout.Height(Screen.height/12f));
			
			GUILayout.Label("Email:" , label,GUILayout.Width(Screen.width/2.5f),GUILayout.Height(Screen.height/20f));
			GUI.SetNextControlName("mail_txt");
			mailTXT  = GUILayout.TextField(mailTXT,50,textField_orta,GUILayout.Width(Screen.width/1.3f),GUILayout.Height(Screen.height/12f));
			
			GUILayout.Label("İletim Türü:" , label,GUILayout.Width(Screen.width/2.5f),GUILayout.Height(Screen.height/20f));
			if(GUILayout.Button(iletTXT,genelSTY.customStyles[13],
			                    GUILayout.Width(Screen.width/2.5f),GUILayout.Height(Screen.height/12f))){
				pencere = 1;
			}
			
			GUILayout.Label("İletim Başlığı:" , label,GUILayout.Width(Screen.width/2.5f),GUILayout.Height(Screen.height/20f));
			GUI.SetNextControlName("baslik_txt");
			baslikTXT  = GUILayout.TextField(baslikTXT,50,textField_orta,GUILayout.Width(Screen.width/1.3f),GUILayout.Height(Screen.height/12f));
			
			GUILayout.Label("Açıklama:" , label,GUILayout.Width(Screen.width/2.5f),GUILayout.Height(Screen.height/20f));
			GUI.SetNextControlName("mesaj_txt");
			mesajTXT  = GUILayout.TextField(mesajTXT,200,textField_buyuk,GUILayout.Width(Screen.width/1.3f),GUILayout.Height(Screen.height/3f));
			
			
			GUILayout.EndVertical();
			GUILayout.EndScrollView();
			GUI.EndGroup();
		
			//cevap gonder butonu
			if(GUI.Button(new Rect(Screen.width/2f - (Screen.width/1.3f) /2f, 
			                       Screen.height/1.23f,Screen.width/1.3f, Screen.height/10f),
			              "GÖNDER",buttonSTY)){	
				
				if(GUI.GetNameOfFocusedControl() != string.Empty){
					keyboard.active = false;
					GUI.FocusControl(string.Empty);
					selectedInput = string.Empty;
					addtext = string.Empty;
				}
				
				// `CheckFields` shows its own message and clears the bad fields, so submission
				// stops here before the emptiness checks.
				if(!CheckFields()){return;}
				
				if(TcTXT == string.Empty || cepTXT == string.Empty||
				   mailTXT == string.Empty || baslikTXT == string.Empty || mesajTXT == string.Empty){
					message_win.showMessage("Lütfen Eksik Bilgileri Tamamlayınız");
				}else if(TcTXT.Length < 11){
					message_win.showMessage("TC Kimlik No alanı 11 karakterden oluşmalıdır.");
				}else if(cepTXT.Length < 10){
					message_win.showMessage("Telefon Numaranızı Eksik Yada Hatalı Girdiniz.");
				}else if(iletTXT == "Seçiniz"){
					message_win.showMessage("İletim türü seçiniz.");
				}else{
					sendComment = true;
					StartCoroutine(serv.GetDemandRequest(TcTXT,iletKOD,mailTXT,isimTXT,"0"+cepTXT,baslikTXT,mesajTXT));
				}
				
				
			}
			// Runs only when the focused control's name changes, so the keyboard is not reopened
			// every frame.
			if(selectedInput != GUI.GetNameOfFocusedControl()){
				selectedInput = GUI.GetNameOfFocusedControl();
				// Only controls named with the `_txt` suffix open the keyboard: "tc_txt" has
				// length 6, and Substring(2) gives "_txt".
				if(selectedInput.Length > 4 && 
				   selectedInput.Substring(selectedInput.Length - 4) == "_txt"){
					addtext = string.Empty;
					if(selectedInput == "tc_txt"){
						if(TcTXT != string.Empty){
							addtext = TcTXT;
						}
						// Each field picks its own keyboard type: number pad for TC and phone,
						// e-mail layout for mail, default for the rest.
						tskt = TouchScreenKeyboardType.NumberPad;
					}else if(selectedInput == "isim_txt"){
						if(isimTXT != string.Empty){addtext = isimTXT;}
						tskt = TouchScreenKeyboardType.ASCIICapable;
					}else if(selectedInput == "cep_txt"){
						if(cepTXT != string.Empty){addtext = cepTXT;}
						tskt = TouchScreenKeyboardType.NumberPad;
					}else if(selectedInput == "mail_txt"){
						if(mailTXT != string.Empty){addtext = mailTXT;}
						tskt = TouchScreenKeyboardType.EmailAddress;
					}else if(selectedInput == "baslik_txt"){
						if(baslikTXT != string.Empty){addtext = baslikTXT;}
						tskt = TouchScreenKeyboardType.Default;
					}else if(selectedInput == "mesaj_txt"){
						if(mesajTXT != string.Empty){addtext = mesajTXT;}
						tskt = TouchScreenKeyboardType.Default;
					}
					
					// Opened with empty text and then given `addtext`, so the keyboard starts with
					// the field's current value; its input line is hidden in `Start`.
					keyboard = TouchScreenKeyboard.Open(string.Empty,tskt,false,false,false,false,string.Empty);
					keyboard.text = addtext;
				}else if(GUI.GetNameOfFocusedControl() == string.Empty){
					keyboard.active = false;
					GUI.FocusControl(string.Empty);
					selectedInput = string.Empty;
					addtext = string.Empty;
				}
				
			}
			if(selectedInput == "cep_txt" || selectedInput == "tc_txt"){
				// Every frame while a numeric field is focused, any non-digit character is
				// stripped from the keyboard text.
				keyboard.text = Regex.Replace(keyboard.text, @"[^\d]", string.Empty);
			}
		}else if(generalInfo.uye && pencere == 0){
			//UYELIK //
			
			services.LoginResult lRES = User_menu.lres;
			
			// For members, identity fields are overwritten from `User_menu.lres` every frame, so
			// only the title and message are user-editable here.
			isimTXT = lRES.ADISOYADI;
			TcTXT = lRES.TCKIMLIK;
			cepTXT = lRES.CEPTELEFON;
			mailTXT = lRES.EMAIL;
			
			GUI.BeginGroup(new Rect(0,(Screen.height/7.6f),Screen.width,Screen.height/1.5f));
			scrollPos = 
				GUILayout.BeginScrollView(scrollPos, false, false, genelSTY.box, genelSTY.verticalScrollbar, genelSTY.box,GUILayout.Width(Screen.width),GUILayout.Height( Screen.height/1.3f));
			// Unlike the guest form, this one uses fixed `GUI` rects inside the scroll view, so
			// the positions are hand-tuned fractions of the screen height.
			GUI.Label(new Rect(Screen.width/9,0,Screen.width/2.5f,Screen.height/12),
			          "İletim Türü:",label);
			if(GUI.Button(new Rect(Screen.width/9, Screen.height/17f,Screen.width/2.5f,Screen.height/12),
			              iletTXT,
			              genelSTY.customStyles[13])){
				pencere = 1;
			}
			
			GUI.Label(new Rect(Screen.width/9,Screen.height/8f,Screen.width/2.5f,Screen.height/12),
			          "İletim Başlığı:",label);
			GUI.SetNextControlName("baslik_txt");
			baslikTXT = GUI.TextField(new Rect(Screen.width/9,Screen.height/5.4f,Screen.width/1.3f,Screen.height/12),
			                          baslikTXT,50,textField_orta);
			
			
			GUI.Label(new Rect(Screen.width/9,Screen.height/4f,Screen.width/2.5f,Screen.height/12),
			          "Açıklama:",label);
			GUI.SetNextControlName("mesaj_txt");
			mesajTXT = GUI.TextField(new Rect(Screen.width/9,Screen.height/3.23f,Screen.width/1.3f,Screen.height/3),
			                         mesajTXT,200,textField_buyuk);
			GUILayout.EndScrollView();
			GUI.EndGroup();
			
			if(GUI.Button(new Rect(Screen.width/2f - (Screen.width/1.3f) /2f, 
			                       Screen.height/1.23f, Screen.width/1.3f, Screen.height/10f),
			              "GÖNDER",buttonSTY)){	
				
				if(GUI.GetNameOfFocusedControl() != string.Empty){
					keyboard.active = false;
					GUI.FocusControl(string.Empty);
					selectedInput = string.Empty;
					addtext = string.Empty;
				}
				
				if(baslikTXT == string.Empty || mesajTXT == string.Empty){
					message_win.showMessage("Tüm alanları doldurun.");
				}else if(iletTXT == "Seçiniz"){
					message_win.showMessage("İletim türü seçiniz.");
				}else{
					sendComment = true;
					// The member's stored phone number is sent unchanged, with no "0" prefix
					// added.
					StartCoroutine(serv.GetDemandRequest(TcTXT,iletKOD,mailTXT,isimTXT,cepTXT,baslikTXT,mesajTXT));
				}
				
				
			}
			
			if(selectedInput != GUI.GetNameOfFocusedControl()){
				selectedInput = GUI.GetNameOfFocusedControl();
				if(selectedInput.Length > 4 && 
				   selectedInput.Substring(selectedInput.Length - 4) == "_txt"){
					addtext = string.Empty;
					
					if(selectedInput == "baslik_txt"){
						if(baslikTXT != string.Empty){addtext = baslikTXT;}
						tskt = TouchScreenKeyboardType.Default;
					}else if(selectedInput == "mesaj_txt"){
						if(mesajTXT != string.Empty){addtext = mesajTXT;}
						tskt = TouchScreenKeyboardType.Default;
					}
					
					keyboard = TouchScreenKeyboard.Open(string.Empty,tskt,false,false,false,false,string.Empty);
					keyboard.text = addtext;
				}else if(GUI.GetNameOfFocusedControl() == string.Empty){
					keyboard.active = false;
					GUI.FocusControl(string.Empty);
					selectedInput = string.Empty;
					addtext = string.Empty;
				}
				
			}
		}else if(pencere == 1){
			// Both overlays are full-screen windows drawn by `MyWindow`; the window ID decides
			// their content.
			GUI.Window (1, new Rect (0, 0, Screen.width, Screen.height), MyWindow,string.Empty,genelSTY.window);	
		}else if(pencere == 2){
			GUI.Window (2, new Rect (0, 0, Screen.width, Screen.height), MyWindow,string.Empty,genelSTY.window);	
		}
		
	}
	
	/// <summary>
	/// Multiplier for touch scrolling: a 10 px drag moves the scroll position by 20.
	/// </summary>
	float speed = 2f;

	void Update () {
		
		// Scrolling is driven by hand from the first touch, because dragging the form must move
		// `scrollPos` directly.
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Moved){
				Vector2 tD = Input.GetTouch(0).deltaPosition;
				scrollPos.y += tD.y * speed;
			}
		}
		
		if(sendComment){
			dres = serv.GetDemandResult();
			// A null code means no response yet, so polling continues next frame. "0" means
			// success, and any other code is reported as a failure.
			if(dres.hatakodu == null){return;}
			if(dres.hatakodu == "0"){
				sendComment = false;
				pencere = 2;
				msg_txt = "TEŞEKKÜRLER\n\nİletişim Formunuz Tarafımıza Ulaştı.\nEn Kısa Sürede Size Dönüş Yapacağız.";
			}else{
				sendComment = false;
				message_win.showMessage("İletim formu kaydınız alınamadı. Bağlantınızı kontrol edin.");
			}
		}
	}
	
	string selectedInput = string.Empty;
	string addtext = string.Empty;
	
	
	/// <summary>
	/// Window 1 lists the transmission types to pick from; window 2 shows `msg_txt` with an OK
	/// button.
	/// </summary>
	void MyWindow(int winID){
		if(winID == 1){
			int i = 0;
			GUI.BeginGroup(new Rect(0,Screen.height/7.8f,Screen.width,Screen.height));
			foreach(KeyValuePair<string,string> item in generalInfo.iletimTuru){
				GUIStyle tGstyle = new GUIStyle();
				// Rows alternate between custom styles 8 and 9: even indices use 8, odd use 9.
				tGstyle = genelSTY.customStyles[8];
				if(i%2 == 1){
					tGstyle = genelSTY.customStyles[9];
				}
				// A click stores both the display text and the key, then returns to the form by
				// setting `pencere` to 0.
				if(GUILayout.Button(item.Value,tGstyle,GUILayout.Height(Screen.height/13))){
					iletTXT = item.Value;
					pencere = 0;
					iletKOD = item.Key;
				}
				i++;
			}
			GUI.EndGroup();
			
		}else if(winID == 2){
			GUI.Label(new Rect(Screen.width/2f - (Screen.width/1.4f)/2f, Screen.height/2.5f,
			                   Screen.width/1.4f,Screen.height/8),msg_txt,genelSTY.box);
			
			if(GUI.Button(new Rect(Screen.width/2 - (Screen.width/3.1f/2),
			                       Screen.height/1.8f, Screen.width/3,Screen.height/20),
			              "Tamam",genelSTY.customStyles[5])){
				// Acknowledging the thank-you message leaves the screen entirely.
				pencere = 0;
				Application.LoadLevel("main_menu");
			}
		}
	}

	/// <summary>
	/// Runs every check rather than stopping at the first failure; each failing check shows its
	/// message and clears its field. An empty e-mail passes here but is rejected later by the
	/// caller's emptiness check.
	/// </summary>
	bool CheckFields(){
		bool isValid = true;
		
		if(!generalInfo.CheckIfText(isimTXT)){
			message_win.showMessage("Adı Soyadı Alanı Alfabetik Karakterlerden Oluşmalıdır.");
			isimTXT = string.Empty;
			isValid = false;
		}
		
		if(!generalInfo.CheckIfNum(TcTXT)){
			message_win.showMessage("TC Kimlik No Nümerik Karakterlerden Oluşmalıdır.");
			TcTXT = string.Empty;
			isValid = false;
		}
		
		if(!generalInfo.CheckIfNum(cepTXT)){
			message_win.showMessage("Telefon Numaranızı Eksik Yada Hatalı Girdiniz.");
			cepTXT = string.Empty;
			isValid = false;
		}
		
		if(!generalInfo.CheckIfEmail(mailTXT) && mailTXT != string.Empty){
			message_win.showMessage("Mail adresinizi hatalı girdiniz.\nLütfen kontrol ediniz.");
			mailTXT = string.Empty;
			isValid = false;
		}
		return isValid;
	}
	
	
}
