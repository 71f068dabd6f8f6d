/*
 * Runs a Unity bus-ticket payment screen. It lists the reserved seats from
 * koltuk_secimi._reservations and collects the card holder, card number, security code, expiry
 * month and card brand, then starts a payment coroutine on serv. OnGUI draws one of six screens
 * chosen by the integer pencere: 0 is the form, and 1 to 5 are full-screen windows drawn by
 * windowFNC. Update scrolls the form by touch and, once payed is set, polls serv.GetPaymentResult
 * every frame until a result arrives. Focus changes on fields named "*_txt" open a touch keyboard
 * whose text is filtered and dash-formatted each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System;


public class ucretlendirme : MonoBehaviour {
	
	public GUISkin genelSTY;
	public Texture2D ssl_ico;
	public GUIStyle geriSTY,kapatSTY,kartSTY,date_win_STY,date_baslik_sty,date_labelSTY,Takvim_Style,bilet_yaziSTY,soruSTY,toogleSTY,toogleSTY2,sozlesmeSTY,sozlesmeSTY1,winSTY,winSTY2,winLblSTY,winBtnSTY,label,buttonSTY,textField_kucuk,textField_orta,textField_buyuk,kirmizi_STY,kirmizi_STY1,seritSTY;
	public string sozlesmeTXT;
	
	/// <summary>
	/// Screen selector: 0 form, 1 success message, 2 security code help, 3 expiry picker, 4
	/// contract text, 5 seat cancel confirmation.
	/// </summary>
	private int
		pencere;
	private string 
		kartsahibi= string.Empty,
		kartno1= string.Empty,
		kartno2= string.Empty,
		kartno3= string.Empty,
		kartno4= string.Empty,
		cvcTXT= string.Empty,
		msgTXT;
	/// <summary>
	/// The two brand toggles are kept exclusive in OnGUI, and Update turns Visa back on whenever
	/// both are off.
	/// </summary>
	private bool 
		visaToogle=true,
		masterToogle,
		sozToggle;
	
	/// <summary>
	/// Opened anew each time focus lands on a "_txt" field, and its text is rewritten at the end of
	/// every OnGUI pass.
	/// </summary>
	TouchScreenKeyboard keyboard;
	TouchScreenKeyboardType tskt;
	
	//KAYDIRMA
	public Vector2 scrollPosition;
	
	/// <summary>
	/// tasi is the vertical offset of the form's inner group, clamped by Update to the range -380
	/// to -30. scrollPosition2 scrolls the contract window and is clamped to the range -1.7 ×
	/// Screen.height to 0.
	/// </summary>
	private float 
		tasi=-30,
		speed = 2,
		scrollPosition2=0; 
	
	/// <summary>
	/// Card expiry; only its month and year are shown or sent, and it starts one month after the
	/// current time.
	/// </summary>
	DateTime dater = System.DateTime.Now.AddMonths(1);
	/// <summary>
	/// Keyboard text length after the previous frame's formatting, compared with the current length
	/// to tell typing from no change.
	/// </summary>
	int prevTelLength;
	
	public bool useTicketName=true;
	public char[] charsToTrim = new char[] { '-', ' ', '\'' };
	public services serv = new services();
	services.Reservations selectedReservation = new services.Reservations();
	/// <summary>
	/// selectedInput is the control name focused on the last pass, and a mismatch with the current
	/// focus marks a focus change. addtext seeds a newly opened keyboard. lastChar is the last
	/// character of the card-number text after the previous frame.
	/// </summary>
	string selectedInput = string.Empty,
	addtext = string.Empty,
	lastChar = string.Empty;
	
	/// <summary>
	/// Set when the payment coroutine starts; while true, Update polls for the result and the
	/// "Satın Al" button is hidden, so no second request can start.
	/// </summary>
	public bool payed;
	public static services.PaymentResult pres = new services.PaymentResult();
	public TextAsset sz;
	/// <summary>
	/// Used only for voyages whose GD is "E": the date shown is the stored trip date moved forward
	/// one day.
	/// </summary>
	DateTime tempDate;
	string tempDateStr=string.Empty;
	
	
	// Use this for initialization
	void Awake () {
		loading_win.pencere = false;
		pres = new services.PaymentResult ();
		
		if (Otobus_listesi._voy[Otobus_listesi.selected_voy].GD == "E") {
			
			tempDate = generalInfo.StrToDateTime(generalInfo.son_sefer_tarihi);
			tempDate = tempDate.AddDays(1);
			tempDateStr = generalInfo.DateTimeToStr(tempDate);
		}
		
	}
	/// <summary>
	/// Hides the input box drawn above the touch keyboard, resets field state, and sizes fonts and
	/// paddings as integer fractions of the screen. For example, on a 720-pixel-wide screen
	/// width/20 gives a 36-pixel font. buttonSTY.fontSize is assigned twice, so the later width/15
	/// value (48 on 720) is the one kept.
	/// </summary>
	void Start () {
		
		
		TouchScreenKeyboard.hideInput = true;
		addtext = string.Empty;
		selectedInput = string.Empty;
		selectedReservation = new services.Reservations ();		
		pres = new services.PaymentResult ();
		
		
		genelSTY.customStyles[27].padding.top= Screen.height / 60;
		genelSTY.customStyles[19].padding.bottom= Screen.width / 12;		
		genelSTY.customStyles[10].fontSize= Screen.width / 23;
		genelSTY.customStyles[19].fontSize= Screen.width / 18;
		kirmizi_STY.fontSize= Screen.width / 30;
		kirmizi_STY1.fontSize= Screen.width / 30;
		sozlesmeSTY.fontSize= Screen.width / 30;
		sozlesmeSTY1.fontSize= Screen.width / 30;
		bilet_yaziSTY.fontSize= Screen.width / 25;
		date_baslik_sty.fontSize = Screen.width / 25;
		date_labelSTY.fontSize = Screen.width / 20;
		Takvim_Style.fontSize = Screen.width / 25;
		Takvim_Style.padding.left = Screen.width / 30;
		toogleSTY.fontSize = Screen.width / 20;
		toogleSTY.padding.left = Screen.width / 15;
		toogleSTY.padding.top = Screen.width / 40;
		label.fontSize = Screen.width / 20;
		kapatSTY.fontSize = Screen.width / 15;
		buttonSTY.fontSize = Screen.width / 25;
		textField_orta.fontSize =Screen.width / 20;
		textField_kucuk.fontSize = Screen.width / 20;
		textField_buyuk.fontSize = Screen.width / 20;
		textField_buyuk.padding.left = Screen.width / 20;
		textField_buyuk.padding.top = Screen.width / 50;
		textField_orta.padding.left= Screen.width / 20;
		winLblSTY.fontSize = Screen.width / 25;
		winBtnSTY.fontSize = Screen.width / 25;
		buttonSTY.fontSize = Screen.width / 15;
		
		
		
	}
	
	
	private void OnGUI () {		
		
		
		//ESC Tuşu
		if (Event.current != null && Event.current.isKey && Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp) {
			
			// With a field focused, Escape only drops focus and hides the keyboard. Otherwise it
			// closes the topmost layer in this order: the message box; the loading box (ignored);
			// the home menu; the success window (ignored, so only Tamam leaves it); any other
			// window, which returns to the form. Only on the bare form does it go back to seat
			// selection.
			if (GUI.GetNameOfFocusedControl ()!=string.Empty) {
				keyboard.active=false;
				GUI.FocusControl(string.Empty);
				
				selectedInput = string.Empty;
				addtext= string.Empty;
				
			} else {
				
				if(message_win.pencere){
					message_win.pencere=false;
					return;
				}
				else if (loading_win.pencere){
					return;	
				}
				else if(home_button.pencere){
					home_button.pencere=false;
					return;
				}
				else if (pencere==1){
					return;
				}
				else if (pencere!=0){					
					pencere=0;
					return;
				}
				else if (GUI.GetNameOfFocusedControl ()==string.Empty){	
					//KOLTUK SEÇIMI Sayfasına Yönlendir
					Application.LoadLevel("3_koltuk_secimi");
					return;
				}
				
			}
			
		}	
		
		// While these overlays are open nothing else is drawn, so the form's buttons cannot be hit
		// behind them.
		if (home_button.pencere) 
			return;
		if(message_win.pencere) 
			return;
		
		//Main Window
		if (pencere==0){//main window
			
			// The header box is 1.2 screen widths wide and centred, so it spills past each edge by
			// a tenth of the width.
			GUI.Box(new Rect (Screen.width/2-(Screen.width*1.2f)/2,Screen.height/7.9f,(Screen.width*1.2f),Screen.height/10),generalInfo.son_kalkis+"-"+generalInfo.son_varis,genelSTY.customStyles[19]);
			if (Otobus_listesi._voy[Otobus_listesi.selected_voy].GD == "E") {				
				GUI.Label (new Rect (0,Screen.height/6.8f,Screen.width,Screen.height/10), "Tarih: "+tempDateStr+" Saat: "+generalInfo.son_sefer_saati,genelSTY.customStyles[10]);
			} else {				
				GUI.Label (new Rect (0,Screen.height/6.8f,Screen.width,Screen.height/10), "Tarih: "+generalInfo.son_sefer_tarihi+" Saat: "+generalInfo.son_sefer_saati,genelSTY.customStyles[10]);				
			}
			
			//koltuk listesi
			GUI.BeginGroup(new Rect(0,Screen.height/5.83f,Screen.width,Screen.height/5f));
			// res is the shared list itself, so a seat removed in window 5 disappears from these
			// rows and the total on the next frame.
			List<services.Reservations> res= koltuk_secimi._reservations;
			// Rows are aralik apart, and the button top y+i*aralik roughly matches the label top
			// (i+2)*aralik. For example, at height 1200, aralik is 40 and y is 80, so row 1 sits
			// at 120 for both.
			int aralik =Screen.height/30;
			int y=Screen.height/15;
			GUI.Label (new Rect (0,Screen.height/28,Screen.width,Screen.height/28), string.Empty,genelSTY.customStyles[21]);
			for (int i = 0; i < res.Count; i++) {	
				
				// Tapping a seat's row asks whether to cancel that seat's ticket.
				if (GUI.Button(new Rect(0,y+(i*aralik),Screen.width,Screen.height/25), string.Empty,seritSTY)) {
					selectedReservation = res[i];
					pencere = 5;
				}
				
				GUI.Label (new Rect (Screen.width / 20,(i+2)*aralik,Screen.width/2,Screen.height/20),res[i].Name, bilet_yaziSTY);
				
				GUI.Label (new Rect (Screen.width /1.8f,(i+2)*aralik,Screen.width/2,Screen.height/20), res[i].Gender, bilet_yaziSTY);
				
				GUI.Label (new Rect (Screen.width /1.32f,(i+2)*aralik,Screen.width/2,Screen.height/20), res[i].SeatNo, bilet_yaziSTY);			
				
				GUI.Label (new Rect (Screen.width /1.15f,(i+2)*aralik,Screen.width/2,Screen.height/20), res[i].SeatPrice+" TL", bilet_yaziSTY);
			}
			GUI.EndGroup();
			if (GUI.Button (new Rect (Screen.width / 20, Screen.height / 20f, Screen.width / 5f, Screen.height/15), string.Empty,geriSTY)) {				
				Application.LoadLevel("3_koltuk_secimi");
			}
			
			// The outer group moves down one aralik for each extra seat and loses one aralik of
			// height per seat, while the inner group is offset by tasi to scroll. For example, at
			// height 1200 with 3 seats the top is about 432.9 and the height is about 639.5.
			GUI.BeginGroup(new Rect(0,Screen.height/3.4f+((res.Count-1)*aralik),Screen.width,Screen.height/1.58f-(res.Count*aralik)));
			GUI.BeginGroup(new Rect(0,tasi,Screen.width,Screen.height));
			
			GUI.Label (new Rect (Screen.width / 1.4f, Screen.height / 18f, Screen.width / 3.6f, Screen.width / 3.6f), ssl_ico);
			GUI.Label (new Rect ( Screen.width / 7, Screen.height / 40f, Screen.width / 2, Screen.height / 10), "Karttan Çekilecek Tutar",label);			
			// The total is generalInfo.son_fiyat times the seat count, not a sum of the SeatPrice
			// values. For example, 45 × 3 shows "135.00 TL".
			GUI.Label (new Rect ( Screen.width / 9, Screen.height / 11, Screen.width / 2.5f, Screen.height / 12), (generalInfo.son_fiyat*res.Count).ToString("0.00")+" TL",textField_orta);			
			
			GUI.Label (new Rect ( Screen.width / 7, Screen.height / 6.5f, Screen.width / 2, Screen.height / 10), "Kart Sahibi Adı Soyadı",label);
			GUI.SetNextControlName("kartsahibi_txt");
			
			// In ticket-name mode the holder is re-read from the first reservation on every frame
			// and shown read-only. The X button switches to an editable, empty field limited to 30
			// characters.
			if (useTicketName) {
				kartsahibi=res.FirstOrDefault().Name;
				GUI.Label (new Rect ( Screen.width / 9, Screen.height / 4.5f, Screen.width / 1.3f, Screen.height / 15),kartsahibi,textField_buyuk);
				if (GUI.Button(new Rect ( Screen.width / 1.45f, Screen.height / 4.5f, Screen.width / 4f, Screen.height / 15),"X",kapatSTY)){
					useTicketName=false;
					kartsahibi=string.Empty;
				}
			} else {
				kartsahibi = GUI.TextField( new Rect ( Screen.width / 9, Screen.height / 4.5f, Screen.width / 1.3f, Screen.height / 15),kartsahibi,30,textField_buyuk);	
			}
			
			
			GUI.Label (new Rect ( Screen.width / 7, Screen.height / 3.6f, Screen.width / 2, Screen.height / 10), "Kart No",label);
			GUI.SetNextControlName("kartno1_txt");
			// The 19-character limit fits 16 digits plus the three dashes added by the formatting
			// at the end of OnGUI.
			kartno1 =GUI.TextField( new Rect ( Screen.width / 9, Screen.height / 2.9f, Screen.width / 1.3f, Screen.height / 15),kartno1,19,textField_buyuk);			
			
			GUI.Label (new Rect ( Screen.width / 7, Screen.height / 2.5f, Screen.width / 2, Screen.height / 10), "Güvenlik Kodu",label);
			GUI.SetNextControlName("cvc_txt");
			cvcTXT = GUI.TextField(new Rect ( Screen.width / 9, Screen.height / 2.13f, Screen.width / 5f, Screen.height / 12), cvcTXT, 3, textField_kucuk);
			
			GUI.Label (new Rect ( Screen.width / 1.82f, Screen.height / 2.5f, Screen.width / 2, Screen.height / 10), "Son Kullanma Tarihi",label);			
			
			// The button shows the expiry as MM/yy. Pressing it drops focus and hides the keyboard
			// before opening the picker, so no field keeps receiving keyboard text.
			if(GUI.Button(new Rect( Screen.width /1.82f,Screen.height / 2.13f,Screen.width / 5f,Screen.height/12), dater.ToString("MM") + "/" + dater.ToString("yy"), textField_kucuk)){
				if (keyboard != null) {
					keyboard.active=false;
				}
				GUI.FocusControl(string.Empty);
				
				selectedInput = string.Empty;
				addtext= string.Empty;
				pencere=3;
			}
			
			
			if (GUI.Button(new Rect( Screen.width / 3,Screen.height / 2.08f,Screen.width / 12f,Screen.height / 23f),string.Empty,soruSTY)){
				pencere=2;
				msgTXT="Güvenlik Kodu ( CCV ) Kredi Kartınızın Arka Yüzünde Bulunan 3 Haneli Numaradır.";
			}
			
			
			
			
			// Turning one toggle on clears the other in the same pass. Clicking the active toggle
			// off leaves both off until Update turns Visa back on.
			visaToogle=GUI.Toggle(new Rect(Screen.width/7,Screen.height/1.85f,Screen.width/12,Screen.height/20f), visaToogle, "   Visa", toogleSTY);
			if (visaToogle) {
				masterToogle=false;
			}
			masterToogle=GUI.Toggle(new Rect(Screen.width/2.4f,Screen.height/1.85f,Screen.width/12,Screen.height/20f), masterToogle, "   Master", toogleSTY);
			if (masterToogle) {
				visaToogle=false;
			}
			
			
			
			
			
			
			sozToggle=GUI.Toggle(new Rect(Screen.width/7,Screen.height/1.6f,Screen.width/12,Screen.height/20f), sozToggle, string.Empty, toogleSTY2);
			GUI.Label(new Rect(Screen.width/4,Screen.height/1.63f,Screen.width/2.5f,Screen.height/14f), "_________________________________", sozlesmeSTY);
			// The underlined text loads the "contr" TextAsset from Resources into sz, and window 4
			// then reads sz.text.
			if (GUI.Button(new Rect(Screen.width/4,Screen.height/1.63f,Screen.width/2f,Screen.height/14f), "Sözleşmeyi Okudum Kabul Ediyorum", sozlesmeSTY)) {
				sz=Resources.Load("contr", typeof(TextAsset)) as TextAsset;
				pencere=4;
			}
			
			
			GUI.EndGroup();
			
			
			GUI.EndGroup();
			
			if (!payed) {
				if(GUI.Button(new Rect (Screen.width / 2f - Screen.width / (1.28f) / 2f, Screen.height / 1.1f, Screen.width / 1.28f, Screen.height / 10f),"Satın Al",buttonSTY)) {
					// Focus is dropped first so the keyboard closes before validation messages
					// appear.
					if (GUI.GetNameOfFocusedControl ()!=string.Empty) {
						keyboard.active=false;
						GUI.FocusControl(string.Empty);
						
						selectedInput = string.Empty;
						addtext= string.Empty;
					}
					
					// CheckFields clears each field that fails and shows a message, and the
					// purchase stops there.
					if (!CheckFields ()) {
						return;
					}
					
					pencere=0;					
					// The checks run in order: missing fields, unaccepted contract, card number
					// not exactly 16 digits once dashes are removed, and security code not exactly
					// 3 characters. Only the first failure is shown.
					if (kartsahibi==string.Empty || kartno1==string.Empty || cvcTXT==string.Empty) {
						message_win.showMessage("Eksik Bilgi Girdiniz.\nLütfen Bilgilerinizi Kontrol Ediniz");
					} else if (!sozToggle) {
						message_win.showMessage("Lütfen Taşıma Sözleşmesini Onaylayınız.");
					} else if (kartno1.Replace("-",string.Empty).Length!=16) {
						message_win.showMessage("Kredi Kartı Bilgilerinizi Eksik Girdiniz.");
					} else if (cvcTXT.Length!=3) {
						message_win.showMessage("Güvenlik No 3 karakterden oluşmalıdır!");
					} else {
						
						// The expiry is sent as MMYY, with the month zero-padded and the last two
						// digits of the year. For example, month 7 of a year ending in 29 gives
						// "0729".
						string month = dater.Month.ToString ();
						if (month.Length == 1)
							month = "0" + month;
						string year = dater.Year.ToString ().Substring (2, 2);
						string isim = kartsahibi.Replace (" ", "+");
						string tc="123456";
						// Logged-in members send the identity number held in User_menu.lres;
						// everyone else sends the fixed value set above.
						if (generalInfo.uye) {							
							tc=User_menu.lres.TCKIMLIK;							
						}
						// The flag is set before the coroutine starts so that Update begins
						// polling on the next frame and the buy button disappears.
						payed=true;
						string kno=kartno1.Replace("-",string.Empty);
						StartCoroutine (serv.GetPaymentRequest (generalInfo.seferbiletid, kno, month + year, cvcTXT,kartsahibi, generalInfo.transactionId,tc));

					}	
					
				}		
			}
			
			// This runs only on the frame focus changes. The Length>4 test keeps the
			// four-character Substring in range.
			if (selectedInput!=GUI.GetNameOfFocusedControl()) {
				selectedInput=GUI.GetNameOfFocusedControl();				
				
				if (selectedInput.Length>4 && selectedInput.Substring(selectedInput.Length-4) == "_txt") {								
					
					addtext= string.Empty;
					if (selectedInput=="kartsahibi_txt") {						
						if (kartsahibi!=string.Empty) {
							addtext = kartsahibi;
						}						
						// Focusing a field scrolls the form so that field stays above the
						// keyboard. For example, at height 1200 the holder field gives -160 and
						// the card field gives -320; the security code leaves tasi as it is.
						tasi=-2*Screen.height / 15;
						Debug.Log("scrollposition:"+tasi);
						tskt=TouchScreenKeyboardType.Default;
					} else if (selectedInput=="kartno1_txt") {						
						if (kartno1!=string.Empty) {
							addtext = kartno1;
						}						
						tskt=TouchScreenKeyboardType.NumberPad;
						tasi=-4*Screen.height / 15;
						Debug.Log("scrollposition:"+tasi);
					} else if (selectedInput=="cvc_txt") {						
						if (cvcTXT!=string.Empty) {
							addtext = cvcTXT;
						}
						tskt=TouchScreenKeyboardType.NumberPad;
					} 					
					
					// The keyboard is seeded with the field's current text, so editing continues
					// from the existing value.
					keyboard=TouchScreenKeyboard.Open(string.Empty,tskt,false,false,false,false,string.Empty);
					keyboard.text = addtext;
					
				} else if (GUI.GetNameOfFocusedControl()==string.Empty){					
					keyboard.active=false;
					GUI.FocusControl(string.Empty);
					
					selectedInput = string.Empty;
					addtext= string.Empty;
					tasi=0;
				}
			}
		//Main window sonu
		
		//Bilgilendirme
		} else if (pencere==1) {
			// Each window covers the whole screen and uses pencere as its id; windowFNC switches
			// on pencere again to draw its contents.
			GUI.Window(pencere, new Rect(0,0, Screen.width, Screen.height),windowFNC, string.Empty,winSTY);
		}
		//Kart nosu yardımı
		 else if (pencere==2) {
			GUI.Window(pencere, new Rect(0,0, Screen.width, Screen.height),windowFNC, string.Empty,winSTY2);
		}
		//Tarih Seçimi
		 else if (pencere==3) {
			GUI.Window(pencere, new Rect(0,0, Screen.width, Screen.height),windowFNC, string.Empty, date_win_STY);
		}
		//Tarih Seçimi Sonu
		
		//Sözleşme
		 else if (pencere==4) {
			GUI.Window(pencere, new Rect(0,0, Screen.width, Screen.height),windowFNC, string.Empty,winSTY2);
		}
		 else if(pencere==5){
			GUI.Window(pencere, new Rect(0,0, Screen.width, Screen.height),windowFNC, string.Empty,winSTY);
		}
		
		// This runs every frame while the card field is focused. Anything but digits and dashes is
		// stripped first. When the text grew and the previous last character was not a dash, a
		// dash is appended after the 4th, 8th and 12th digit, for example "1234" becomes "1234-".
		if (selectedInput=="kartno1_txt") {			
			keyboard.text = System.Text.RegularExpressions.Regex.Replace(keyboard.text, @"[^\d-]", string.Empty);
			if(lastChar!="-" && prevTelLength<keyboard.text.Length){
				
				if(keyboard.text.Length==4 && keyboard.text.Replace("-",string.Empty).Length==4){
					keyboard.text+="-";
				} else if(keyboard.text.Length==9 && keyboard.text.Replace("-",string.Empty).Length==8){
					keyboard.text+="-";
				} else if(keyboard.text.Length==14 && keyboard.text.Replace("-",string.Empty).Length==12){
					keyboard.text+="-";
				}
				
			} else if (prevTelLength<=keyboard.text.Length) {
					
				if(keyboard.text.Length==5 && lastChar!="-"){
					keyboard.text= keyboard.text.Insert (4,"-");
				} else if(keyboard.text.Length==10 && lastChar!="-"){
					keyboard.text= keyboard.text.Insert (9,"-");
				} else if(keyboard.text.Length==15 && lastChar!="-"){
					keyboard.text= keyboard.text.Insert (14,"-");
				}
				
			}
			
			// Both values are taken after formatting, so the next frame compares against the
			// formatted text.
			prevTelLength=keyboard.text.Length;
			
			if (keyboard.text.Length>0) {
				
				lastChar = keyboard.text.Substring(keyboard.text.Length-1,1);
			}
			
		} else if(selectedInput=="cvc_txt"){
			keyboard.text=System.Text.RegularExpressions.Regex.Replace(keyboard.text, @"[^\d]", string.Empty);
		}
		
	}
	
	/// <summary>
	/// A one-finger drag scrolls the form at twice the touch delta, except when the contract window
	/// is open. For example, a drag delta of 10 moves tasi by -20, within its clamp.
	/// </summary>
	void Update () {		
		if (pencere != 4) {
			if (Input.touchCount>0) {
				if (Input.GetTouch(0).phase == TouchPhase.Moved) {
					Vector2 haraket=Input.GetTouch(0).deltaPosition;
					tasi += -haraket.y*speed;
					if (tasi>-30) {
						tasi=-30;
					} else if(tasi<-380){
						tasi=-380;
					}
				}  
			}
		} else {
			if (Input.touchCount>0) {
				if (Input.GetTouch(0).phase == TouchPhase.Moved) {
					Vector2 haraket=Input.GetTouch(0).deltaPosition;
					// The contract scroll uses a factor of width/300, for example 2 on a
					// 600-pixel-wide screen. windowFNC multiplies it again when placing the text.
					scrollPosition2 += -haraket.y*Screen.width /300f;
					if(scrollPosition2>0){
						scrollPosition2=0;
					}
					else if(scrollPosition2<-Screen.height*1.7f){
						scrollPosition2=-Screen.height*1.7f;
					}
				}
			}
		}
		
		// Keeps a card brand selected at all times.
		if (!visaToogle && !masterToogle) {
			visaToogle=true;
		}	
		
		
		// A null sonuc after the fetch means no answer yet, so polling continues on the next
		// frame. "1" opens the success window. Any other result maps two known bank texts to
		// friendlier messages and shows any other text as is. payed is cleared either way, so the
		// buy button returns.
		if(payed){
			pres.sonuc=null;	
			pres= serv.GetPaymentResult();
			if ( pres.sonuc==null) {
				return;
			}
		
			if(pres.sonuc=="1"){
				payed=false;
				msgTXT=" TEŞEKKÜRLER\n\nBilet İşleminiz Tamamlandı.\nKeyifli Yolculuklar Dileriz.";
				pencere=1;
			}			
			else {
				payed=false;				
				if(pres.aciklama=="BANKADAN ONAY ALINAMADI...")
					message_win.showMessage("UYARI !\nBankanızdan Onay Alınamadı.\nLütfen Banka Bilgilerinizi Kontrol Ediniz.");
				
				else if (pres.aciklama == "Gönderilen Transactionid Sistemde Mevcut Değil veya Kolutklar Dolu Olabilir")			
					message_win.showMessage("Yapmak İstediğiniz İşlem Sistemde Mevcut Değil Veya Koltuklar Dolmuş Olabilir.");
				
				else
					message_win.showMessage(pres.aciklama);
			} 
		}
	}
	
	/// <summary>
	/// Draws the contents of whichever window pencere selects. Every branch returns to the form by
	/// setting pencere to 0.
	/// </summary>
	void windowFNC(int winID){//pencere ici her sey
		
		//Basarli Mesaj
		if (pencere==1) {
			
			GUI.Label (new Rect(0,Screen.height/2.1f,Screen.width,Screen.height/1280f), msgTXT,winLblSTY);
			
			if (GUI.Button(new Rect(Screen.width/2-Screen.width/3.1f/2,Screen.height/1.83f,Screen.width/3.1f,Screen.height/18f), "Tamam",winBtnSTY)) {				
					
				// After success, Tamam goes to the main menu only while the contract is accepted
				// and the form fields are still filled; otherwise it returns to the form.
				if (sozToggle && kartsahibi!=string.Empty && kartno1!=string.Empty && cvcTXT!=string.Empty) {					
					Application.LoadLevel("main_menu");
				}
				pencere=0;
			}
			//Kart nosu yardımı
		} else if (pencere==2) {
			
			GUI.Label(new Rect(Screen.width/2-Screen.width/1.9f/2,Screen.height/3.8f,Screen.width/1.7f,Screen.height/4f),string.Empty,kartSTY);			
			GUI.Label (new Rect(( Screen.width / 2) - (Screen.width / 4),Screen.height/1.8f,Screen.width/2,Screen.height/20f), msgTXT,winLblSTY);
			
			if (GUI.Button(new Rect(Screen.width/2-Screen.width/3.1f/2,Screen.height/1.4f,Screen.width/3.1f,Screen.height/18f), "Tamam",winBtnSTY)) {
				pencere=0;
			}
			
			//Tarih Seçimi
		} else if (pencere==3) {
			
			GUI.Label (new Rect (Screen.width/2.6f,Screen.height/1.95f,Screen.width/800f,Screen.height/1280f), dater.ToString("MM"), date_labelSTY);
			GUI.Label (new Rect (Screen.width/1.6f,Screen.height/1.95f,Screen.width/800f,Screen.height/1280f), dater.ToString("yyyy"), date_labelSTY);
			
			
			//Onayla
			if (GUI.Button (new Rect ((Screen.width - Screen.width / 3.5f) / 4.3f, Screen.height / 1.55f, Screen.width / 3.1f, Screen.height/18f), "Tamam", date_labelSTY)) {			
				// pencere is set to 0 first so that an accepted month closes the picker.
				pencere=0;
				// A card is valid to the end of its expiry month, so only a month already past is
				// refused; the date is then reset to one month ahead and the picker stays open.
				if(dater.Year*12+dater.Month < System.DateTime.Now.Year*12+System.DateTime.Now.Month){
					message_win.showMessage("Kartınızın Son Kullanma Tarihi Geçmiştir.");
					dater = System.DateTime.Now.AddMonths(1);
					pencere=3;
				}
				
			}
			
			//Iptal
			if (GUI.Button (new Rect ((Screen.width - Screen.width / 3.5f) / 1.4f, Screen.height / 1.55f, Screen.width / 3.1f, Screen.height/18f), "İptal", date_labelSTY)) {	
				// Cancelling discards the picked month and resets the expiry to one month after
				// the current time.
				dater = System.DateTime.Now.AddMonths(1);
				pencere=0;
			}
			
			//Ay Arttır
			if (GUI.Button (new Rect (Screen.width / 3.7f, Screen.height / 2.45f, Screen.width / 4.5f, Screen.height / 14f), string.Empty, date_labelSTY)) {
				// AddMonths rolls over the year, so month 12 plus one gives month 1 of the next
				// year. Neither direction has a bound here; the past-month test runs only on
				// Tamam.
				dater = dater.AddMonths (1);
			}
			//Yil Arttir
			if (GUI.Button (new Rect (Screen.width / 1.95f, Screen.height / 2.45f, Screen.width / 4.5f, Screen.height / 14f), string.Empty, date_labelSTY)) {
				dater = dater.AddYears (1);
			}
			//Ay Azalt
			if (GUI.Button (new Rect (Screen.width / 3.7f, Screen.height / 1.88f, Screen.width / 4.5f, Screen.height / 14f), string.Empty, date_labelSTY)) {
				dater = dater.AddMonths (-1);
			}
			//Yil Azalt
			if (GUI.Button (new Rect (Screen.width / 1.95f, Screen.height / 1.88f, Screen.width / 4.5f, Screen.height / 14f), string.Empty, date_labelSTY)) {
				dater = dater.AddYears (-1);
			}
			
			//Sözleşme
		} else if (pencere==4) {			
			GUI.BeginGroup(new Rect(0,Screen.height/4,Screen.width,Screen.height/2.2f));			
			// The text sits in a label 20 screen heights tall, clipped by a half-screen group. Its
			// y offset is (width/240, an integer) × scrollPosition2, for example 3 ×
			// scrollPosition2 on a 720-pixel-wide screen.
			GUI.Label(new Rect(Screen.width/2f-Screen.width/1.3f/2f,0+Screen.width/240*scrollPosition2,Screen.width/1.3f,Screen.height*20), sz.text, sozlesmeSTY1);
			GUI.EndGroup();			
			if (GUI.Button(new Rect(Screen.width/2-Screen.width/3.1f/2,Screen.height/1.4f,Screen.width/3.1f,Screen.height/18f), "Kapat",winBtnSTY)) {
				pencere=0;
			}
		} else if (pencere==5) {//iptal mesaji
			GUI.Label (new Rect((Screen.width/3.8f),Screen.height/2.4f, Screen.width/2, Screen.height/10), selectedReservation.SeatNo+" nolu koltuğa ait bilet iptal edilecek, devam etmek istiyor musunuz?", genelSTY.box);
			
			// Removes the seat's BiletId from the '*'-separated generalInfo.seferbiletid. For
			// example, with "11*22*33", removing "22" matches "*22" and leaves "11*33". Removing
			// "11" has no "*11" to match, so it leaves "*22*33", and the leading star is then
			// trimmed to give "22*33".
			if (GUI.Button (new Rect((Screen.width/8),Screen.height /1.8f, Screen.width/3, Screen.height/20), "Evet", genelSTY.customStyles[5])) {
				string[] seferbiletidArr = generalInfo.seferbiletid.Split('*');
				for (int i=0; i<seferbiletidArr.Length; i++) {
					if(seferbiletidArr[i] == selectedReservation.BiletId){
						
						
						if(generalInfo.seferbiletid.IndexOf("*"+selectedReservation.BiletId) >-1){
							generalInfo.seferbiletid = generalInfo.seferbiletid.Replace ("*" + selectedReservation.BiletId, string.Empty);
						}else if (generalInfo.seferbiletid.IndexOf(selectedReservation.BiletId) >-1) {
							generalInfo.seferbiletid = generalInfo.seferbiletid.Replace (selectedReservation.BiletId, string.Empty);						
						}
						
						// An empty id string means the last ticket was removed, so the screen
						// returns to seat selection.
						if (generalInfo.seferbiletid == string.Empty) {
							Application.LoadLevel("3_koltuk_secimi");
							break;
						}
						
						
						if (generalInfo.seferbiletid.IndexOf ('*')==0) {
							generalInfo.seferbiletid = generalInfo.seferbiletid.Remove(0,1);
							if (generalInfo.seferbiletid == string.Empty) {
								Application.LoadLevel("3_koltuk_secimi");
								break;
							}	
						} else if (generalInfo.seferbiletid.IndexOf ('*')==generalInfo.seferbiletid.Length-1) {
							generalInfo.seferbiletid = generalInfo.seferbiletid.Remove(generalInfo.seferbiletid.Length-1,1);
						}
						
						Debug.Log ("SeferBiletId:"+generalInfo.seferbiletid);					
						
					} 
				}				
				// The seat is also dropped from the shared reservation list, so its row and its
				// share of the total disappear.
				koltuk_secimi._reservations.Remove(selectedReservation);
				pencere=0;
			}
			
			if (GUI.Button (new Rect(Screen.width/1.8f,Screen.height/1.8f, Screen.width/3, Screen.height/20), "Hayır", genelSTY.customStyles[5])) {
				// Hayır clears the selection and returns to the form without changing any tickets.
				selectedReservation=null;
				pencere=0;
			}
		} 
		
	}
	
	
	
	
	/// <summary>
	/// Returns s with a dash placed before its last character. For example, "12345" becomes
	/// "1234-5", and an empty string stays empty.
	/// </summary>
	string InsertChar(string s)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length + 1);
		for (int i = 0; i < s.Length; ++i)
		{
			if (i == s.Length-1)
				sb.Append('-');
			sb.Append(s[i]);
		}
		return sb.ToString();
	}
	
	/// <summary>
	/// All three checks run, so every failing field is cleared and gets its own message call. The
	/// card number is tested with its dashes removed, and the method returns false if any check
	/// failed.
	/// </summary>
	bool CheckFields(){		
		bool response = true;
		if (!generalInfo.CheckIfText (kartsahibi)) {
			message_win.showMessage("Kart Sahibi Alanı Alfabetik Karakterlerden Oluşmalıdır.");
			kartsahibi=string.Empty;
			response=false;
		} 
		if (!generalInfo.CheckIfNum (kartno1.Replace("-",string.Empty))) {
			message_win.showMessage("Kart No Nümerik Karakterlerden Oluşmalıdır.");
			kartno1=string.Empty;
			response=false;
		} 
		if (!generalInfo.CheckIfNum (cvcTXT)) {
			message_win.showMessage("Güvenlik Kodu Nümerik Karakterlerden Oluşmalıdır.");
			cvcTXT=string.Empty;
			response=false;
		}
		
		return response;
	}
}
