/*
 * A Unity IMGUI screen for choosing an entry from the Departures list, an entry from the Arrivals
 * list and a date, then requesting voyages for that choice. The string pencere picks what OnGUI
 * draws: the main form when empty, or one of three full-screen windows that MyWindows draws by id.
 * Picking a Departures entry sets dep_id, raises getdep and starts an arrivals request, and Update
 * then reloads _arr and resets the arrival choice. The query button needs both ids, raises gotovoy
 * and starts a voyage request. Update then either loads the "2_otobus_listesi" scene or shows a
 * message, depending on services.voyageList.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class bilet_sorgula : MonoBehaviour {
	public GUISkin genelSTY;
	public GUITexture alt_serit;
	public Vector2 scrollPosition;
	public Vector2 scrollPosition2;
	/// <summary>
	/// Id of the last window MyWindows drew; Update uses it to decide which scroll position and
	/// which tap flag a touch affects.
	/// </summary>
	private int winID2;
	/// <summary>
	/// True while the first touch barely moves vertically; a list button press in window 0 counts
	/// as a pick only while this is set.
	/// </summary>
	private bool tikla = false;
	private bool tikla2 = false;
	private string kalkis_but_txt = "Kalkış Konumunu Seçiniz.";
	private string varis_but_txt = "Varış Konumunu Seçiniz.";
	private string date_txt = string.Empty;
	/// <summary>
	/// Date being edited in window 2; it starts at the current time and gun_ismi turns it into
	/// date_txt and date_str.
	/// </summary>
	private System.DateTime dater = System.DateTime.Now;
	/// <summary>
	/// Empty shows the main form; "kalkis", "varis" and "takvim" open windows 0, 1 and 2.
	/// </summary>
	private string pencere = string.Empty;
	public services serv = new services();
	public List<services.Arrivals> _arr = new List<services.Arrivals>();
	/// <summary>
	/// Starts as today and is overwritten by gun_ismi from dater, so queries send the date chosen
	/// in window 2.
	/// </summary>
	public string date_str = generalInfo.DateTimeToStr(System.DateTime.Now.Date);
	private string searchTXT = string.Empty;
	private string search2TXT = string.Empty;
	/// <summary>
	/// Static, so it outlives this instance; Awake refills it each time the scene loads.
	/// </summary>
	public static List<services.Departures> _dep = new List<services.Departures>();
	public bool gotovoy = false;
	public bool getdep = false;
	/// <summary>
	/// An empty dep_id or arr_id means nothing has been picked; the query and the arrivals window
	/// both test for empty.
	/// </summary>
	public static string dep_id = string.Empty;
	public static string arr_id = string.Empty;
	/// <summary>
	/// Name of the focused control as last seen; comparing it with the current focus each frame
	/// detects when focus changes so the touch keyboard can be opened or closed.
	/// </summary>
	private string selectedInput = string.Empty;
	private string addtext = string.Empty;
	private TouchScreenKeyboard keyboard;
	private TouchScreenKeyboardType tskt;

	void Awake(){
		// Clearing loading_win.pencere here matters because Update keeps waiting on gotovoy while
		// that flag is true.
		TouchScreenKeyboard.hideInput = loading_win.pencere = false;
		dep_id = arr_id = string.Empty;
		_arr.Clear();
		// The departures list is read directly from serv, so window 0 shows whatever it holds when
		// the scene wakes.
		_dep = serv.GetDepatures();
	}

	void Start(){
		TouchScreenKeyboard.hideInput = true;
		addtext = selectedInput = string.Empty;
		// Sizes scale with screen width using integer division; at width 720 this gives 28, 36 for
		// /20, 42 for /17, 48 for /15 and a 24 padding for /30.
		genelSTY.customStyles[5].fontSize = Screen.width / 25;
		genelSTY.box.fontSize = Screen.width / 25;
		genelSTY.button.fontSize = Screen.width / 20;
		genelSTY.customStyles[7].fontSize = Screen.width / 20;
		genelSTY.customStyles[9].fontSize = genelSTY.customStyles[8].fontSize = Screen.width / 17;
		genelSTY.customStyles[9].padding.left = genelSTY.customStyles[8].padding.left = Screen.width / 30;
		genelSTY.label.fontSize = Screen.width / 20;
		genelSTY.customStyles[11].fontSize = genelSTY.customStyles[12].fontSize = Screen.width / 25;
		genelSTY.customStyles[11].padding.left = genelSTY.customStyles[12].padding.left = Screen.width / 30;
		genelSTY.customStyles[24].fontSize = Screen.width / 15;
		genelSTY.customStyles[24].padding.left = Screen.width / 30;
		genelSTY.customStyles[24].padding.right = Screen.width / 6;

		// Fills date_txt and date_str before the first OnGUI, so the date button never shows an
		// empty label.
		gun_ismi();
	}

	void OnGUI(){
		// On key up, Escape unwinds one layer per press in this order: focused search field and
		// keyboard, message popup, loading popup (ignored), home popup, open window, and finally a
		// load of the main menu. Only the first branch does not return, so the rest of OnGUI still
		// draws that frame.
		if(Event.current != null && Event.current.isKey && Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp){
			if(GUI.GetNameOfFocusedControl() != string.Empty){
				keyboard.active = false;
				GUI.FocusControl(string.Empty);
				selectedInput = addtext = string.Empty;
			}else if(message_win.pencere){
				message_win.pencere = false;
				return;
			}else if(loading_win.pencere){
				return;
			}else if(home_button.pencere){
				home_button.pencere = false;
				return;
			}else if(pencere != string.Empty){
				pencere = string.Empty;
				return;
			}else if(GUI.GetNameOfFocusedControl() == string.Empty){
				Application.LoadLevel("main_menu");
				return;
            }
        }
		// While either popup is open, nothing else on this screen is drawn or clickable.
		if(home_button.pencere)
			return;
		if(message_win.pencere)
			return;

		GUI.skin.settings.cursorColor = Color.black;
		// The top-left button closes an open window first, and only goes to the main menu from the
		// main form.
		if(GUI.Button(new Rect(Screen.width/20 ,Screen.height /20f, Screen.width/5f, Screen.height/15),string.Empty,genelSTY.customStyles[6])){
						if(pencere != string.Empty){
							pencere = string.Empty;
						}else{
							Application.LoadLevel("main_menu");
						}
				}
		if(pencere ==  "kalkis"){
			GUI.Window(0, new Rect(0, 0, Screen.width, Screen.height),MyWindows,string.Empty,genelSTY.box);
		}else if(pencere == "varis"){
			GUI.Window(1, new Rect(0, 0, Screen.width, Screen.height),MyWindows,string.Empty,genelSTY.box);
		}else if(pencere == "takvim"){
			GUI.Window(2, new Rect(0, 0, Screen.width, Screen.height),MyWindows,string.Empty,genelSTY.customStyles[7]);
		}else if(pencere == string.Empty){
			// The group is shifted up by a tenth of the screen height, so every y position inside
			// it lands that much higher.
			GUI.BeginGroup(new Rect(0,-Screen.height/10,Screen.width,Screen.height));
			
			GUI.Label(new Rect(Screen.width/8,Screen.height / 4f,Screen.width/2,Screen.height/15),"Kalkış",genelSTY.label);
			if(GUI.Button(new Rect(Screen.width/8,Screen.height / 3.2f,Screen.width/1.3f,Screen.height/10),kalkis_but_txt,genelSTY.customStyles[11])){
				searchTXT = string.Empty;
				pencere = "kalkis";
			}
			
			GUI.Label(new Rect(Screen.width/8,Screen.height / 2.5f,Screen.width/2,Screen.height/15),"Varış",genelSTY.label);
			if(GUI.Button(new Rect(Screen.width/8,Screen.height / 2.15f,Screen.width/1.3f,Screen.height/10),varis_but_txt,genelSTY.customStyles[11])){
				// The arrivals window opens only after a Departures entry is picked, because _arr
				// is loaded only after that pick.
				if(dep_id != string.Empty){
					searchTXT = string.Empty;
					pencere = "varis";
				}else{
					message_win.showMessage("Lütfen Kalkış Noktasını Seçiniz.");
					pencere = string.Empty;
				}
			}

			GUI.Label(new Rect(Screen.width/8,Screen.height / 1.8f,Screen.width/2,Screen.height/15),"Tarih",genelSTY.label);
			if(GUI.Button(new Rect(Screen.width/8,Screen.height / 1.62f,Screen.width/1.3f,Screen.height/10),date_txt,genelSTY.customStyles[12]))
				pencere = "takvim";

			if(GUI.Button(new Rect(Screen.width/8,Screen.height / 1.3f,Screen.width/1.3f,Screen.height/8),"SORGULA",genelSTY.button)){
				// With both ids set, the request is only started here; Update watches gotovoy and
				// decides the outcome on later frames.
				if(dep_id != string.Empty && arr_id != string.Empty){
						gotovoy = true;
						Otobus_listesi._voy.Clear();
						StartCoroutine(serv.GetVoyageRequest(dep_id,arr_id,date_str));
				}else if(dep_id != string.Empty && arr_id == string.Empty){
					pencere = string.Empty;
					message_win.showMessage("Lütfen Varış Noktasını Seçiniz.");
				}else{
					pencere = string.Empty;
					message_win.showMessage("Lütfen Kalkış Ve Varış Noktasını Seçiniz.");
				}
			}
			GUI.EndGroup();
		}
	}

	void Update(){
		// A drag on the first touch scrolls the list of the last drawn window; for example, a
		// deltaPosition.y of 10 with a scrollSpeed of 2 adds 20 to scrollPosition.y.
		if(Input.touchCount > 0){
			if(Input.touches[0].phase == TouchPhase.Moved){
				Vector2 turm = Input.touches[0].deltaPosition;
				if(winID2 == 0){
					scrollPosition.y += turm.y * generalInfo.scrollSpeed;
				}else if(winID2 == 1){
					scrollPosition2.y += turm.y * generalInfo.scrollSpeed;
				}
			}
			// Any vertical movement of 0.5 or more in a frame clears the tap flag, so a drag that
			// ends over a list button does not pick it.
			if(Mathf.Abs(Input.touches[0].deltaPosition.y) < 0.5f){
				if(winID2 == 0)
					tikla = true;
				else if(winID2 == 1)
					tikla2 = true;
			}else if(winID2 == 0)	
				tikla = false;
			else if(winID2 == 1)	
				tikla2 = false;
		}

		// The bottom strip is shown only on the main form.
		alt_serit.enabled = true;
		if(pencere != string.Empty){
			alt_serit.enabled = false;
		}
		// While getdep is set, the arrival text and arr_id are reset every frame. The flag is
		// cleared only in a frame where _arr is empty, and in that frame _arr is reloaded from
		// serv.
		if(getdep){
			if(_arr.Count == 0){
				getdep = false;
				_arr = serv.GetArrivals();
			}
			varis_but_txt = "Varış Konumunu Seçiniz.";
			arr_id = string.Empty;
		}
		if(gotovoy){
			// While the list is empty and the loading popup is still up, Update keeps waiting.
			// Once either condition changes, one of the branches below runs and clears gotovoy.
			if(services.voyageList.Count == 0 && loading_win.pencere)
				return;
			if(services.voyageList.Count > 0){
				gotovoy = false;
				Application.LoadLevel("2_otobus_listesi");
			}else{
				gotovoy = false;
				message_win.showMessage("Seçiminize Uygun Sefer Bulunmamaktadır.");
				pencere = string.Empty;
		}
		}
	}

	/// <summary>
	/// Builds date_txt as two-digit day, month and four-digit year, then the day name chosen by the
	/// switch. It also stores date_str in generalInfo.son_sefer_tarihi for later use.
	/// </summary>
	void gun_ismi(){
		string gun_text = string.Empty;
		switch (dater.DayOfWeek)
        {
            case System.DayOfWeek.Sunday:
                gun_text = "Pazar";
                break;
            case System.DayOfWeek.Monday:
                gun_text = "Pazartesi";
                break;
            case System.DayOfWeek.Tuesday:
                gun_text = "Salı";
                break;
            case System.DayOfWeek.Wednesday:
                gun_text = "Çarşamba";
                break;
            case System.DayOfWeek.Thursday:
                gun_text = "Perşembe";
                break;
            case System.DayOfWeek.Friday:
                gun_text = "Cuma";
                break;
            case System.DayOfWeek.Saturday:
                gun_text = "Cumartesi";
                break;
        }
		date_txt = dater.ToString("dd.MM.yyyy") + " " + gun_text;
		date_str = generalInfo.DateTimeToStr(dater);
		generalInfo.son_sefer_tarihi = date_str;
	}

	/// <summary>
	/// Shared window callback: id 0 lists _dep, id 1 lists _arr and id 2 edits dater. winID2 is
	/// recorded first so Update knows which list the touches target.
	/// </summary>
	void MyWindows(int winID){
		winID2 = winID;
		if(winID ==  0){
			// An empty list shows a message and closes the window instead of drawing an empty
			// list.
			if(_dep.Count == 0){
				message_win.showMessage("Kalkış yeri bulunamadı.");
				pencere = string.Empty;
			}else{
				GUI.BeginGroup(new Rect(0,Screen.height/7.8f ,Screen.width,Screen.height));
				GUI.SetNextControlName("search1_txt");
				// The field accepts at most 20 characters. Each frame its text is passed through
				// generalInfo.ReplaceTR and upper-cased, so filtering compares that form with Adi.
				// An empty search matches every entry, because Contains with an empty string is
				// true.
				searchTXT = GUILayout.TextField(searchTXT,20,genelSTY.customStyles[24],GUILayout.Height(Screen.height/10));
				searchTXT = generalInfo.ReplaceTR(searchTXT).ToUpper();
				scrollPosition = GUILayout.BeginScrollView(scrollPosition,false,false,genelSTY.box,genelSTY.verticalScrollbar,genelSTY.box,GUILayout.Width(Screen.width),GUILayout.Height(Screen.height/1.3f));
				List<services.Departures> sorted = _dep.Where(s => s.Adi.Contains(searchTXT)).ToList();
				for(int i = 0; i < sorted.Count; i++){
					GUIStyle localstyle = new GUIStyle();
					// Rows alternate styles: even indices use custom style 8 and odd indices use
					// style 9.
					localstyle = genelSTY.customStyles[8];
					if(i%2 == 1)
						localstyle = genelSTY.customStyles[9];
					string adi = sorted[i].Adi;
					if(GUILayout.Button(adi,localstyle,GUILayout.Height(Screen.height/13))){
						// A pick closes any open keyboard, closes the window, records the name and
						// code, raises getdep and starts the arrivals request for the new code.
						if(tikla){
							if(GUI.GetNameOfFocusedControl() != string.Empty){
								keyboard.active = false;
								GUI.FocusControl(string.Empty);
								selectedInput = addtext = string.Empty;
							}
							pencere = string.Empty;
							kalkis_but_txt = adi;
							generalInfo.son_kalkis = kalkis_but_txt;
							dep_id = sorted[i].Kod;
							getdep = true;
							StartCoroutine(serv.GetArrivalsRequest(dep_id));
						}
					}
				}
				GUILayout.EndScrollView();
				GUI.EndGroup();
				// When focus moves to a control whose name ends in "_txt", the keyboard opens
				// preloaded with the current search text; when focus is lost, it closes. The
				// length check keeps Substring from being given a negative start.
				if(selectedInput != GUI.GetNameOfFocusedControl()){
					selectedInput = GUI.GetNameOfFocusedControl();
					if(selectedInput.Length > 4 && selectedInput.Substring(selectedInput.Length-4) == "_txt"){
						addtext = string.Empty;
						if(selectedInput == "search1_txt"){
							if(searchTXT != string.Empty)
								addtext = searchTXT;
							tskt = TouchScreenKeyboardType.Default;
						}
						keyboard = TouchScreenKeyboard.Open(string.Empty, tskt, false, false, false, false, string.Empty);
						keyboard.text = addtext;
					}else if(GUI.GetNameOfFocusedControl() == string.Empty){
						keyboard.active = false;
						GUI.FocusControl(string.Empty);
						selectedInput = addtext = string.Empty;
					}
				}
			}
		}else if(winID ==  1){
			// Same flow as window 0, but it uses _arr, search2TXT, scrollPosition2 and tikla2. A
			// pick here sets only arr_id and starts no request.
			if(_arr.Count == 0){
				message_win.showMessage("Varış yeri bulunamadı.");
				pencere = string.Empty;
			}else{
				GUI.BeginGroup(new Rect(0,Screen.height/7.8f ,Screen.width,Screen.height));
				GUI.SetNextControlName("search2_txt");
				search2TXT = GUILayout.TextField(search2TXT,20,genelSTY.customStyles[24],GUILayout.Height(Screen.height/10));
				search2TXT = generalInfo.ReplaceTR(search2TXT).ToUpper();
				scrollPosition2 = GUILayout.BeginScrollView(scrollPosition2,GUILayout.Width(Screen.width),GUILayout.Height(Screen.height/1.3f));
				List<services.Arrivals> sorted = _arr.Where(s => s.Adi.Contains(search2TXT)).ToList();
				for(int i = 0; i < sorted.Count; i++){
					GUIStyle localstyle = new GUIStyle();
					localstyle = genelSTY.customStyles[8];
					if(i%2 == 1)
						localstyle = genelSTY.customStyles[9];
					if(GUILayout.Button(sorted[i].Adi,localstyle,GUILayout.Height(Screen.height/13))){
						if(tikla2){
							if(GUI.GetNameOfFocusedControl() != string.Empty){
								keyboard.active = false;
								GUI.FocusControl(string.Empty);
								selectedInput = addtext = string.Empty;
							}
							pencere = string.Empty;
							varis_but_txt = sorted[i].Adi;
							generalInfo.son_varis = varis_but_txt;
							arr_id = sorted[i].Kod;
						}
					}
				}
				GUILayout.EndScrollView();
				GUI.EndGroup();
				if(selectedInput != GUI.GetNameOfFocusedControl()){
					selectedInput = GUI.GetNameOfFocusedControl();
					if(selectedInput.Length > 4 && selectedInput.Substring(selectedInput.Length-4) == "_txt"){
						addtext = string.Empty;
						if(selectedInput == "search2_txt"){
							if(search2TXT != string.Empty)
								addtext = search2TXT;
							tskt = TouchScreenKeyboardType.Default;
						}
						keyboard = TouchScreenKeyboard.Open(string.Empty, tskt, false, false, false, false, string.Empty);
						keyboard.text = addtext;
					}else if(GUI.GetNameOfFocusedControl() == string.Empty){
						keyboard.active = false;
						GUI.FocusControl(string.Empty);
						selectedInput = addtext = string.Empty;
					}
				}
			}
		}else if(winID ==  2){
			// Shows the full date text and then day, month and year separately, all taken from
			// dater as it currently stands.
			GUI.Label(new Rect(Screen.width /3.9f,Screen.height /3f,Screen.width /2f,Screen.height /20f),date_txt,genelSTY.box);
			
			GUI.Label(new Rect(Screen.width /3.75f,Screen.height /1.95f,Screen.width /800f,Screen.height /1280f),dater.ToString("dd"),genelSTY.customStyles[7]);
			GUI.Label(new Rect(Screen.width /1.99f,Screen.height /1.95f,Screen.width /800f,Screen.height /1280f),dater.ToString("MM"),genelSTY.customStyles[7]);
			GUI.Label(new Rect(Screen.width /1.35f,Screen.height /1.95f,Screen.width /800f,Screen.height /1280f),dater.ToString("yyyy"),genelSTY.customStyles[7]);
			
			// OK closes the window unless the date's day is before today. Because only the Date
			// parts are compared, today itself is accepted.
			if(GUI.Button(new Rect(((Screen.width-(Screen.width /3.5f))/4.3f),(Screen.height /1.55f),(Screen.width /3.1f),(Screen.height /18f)),"Tamam",genelSTY.customStyles[5])){
				pencere = string.Empty;
				if(dater.Date < System.DateTime.Now.Date){
					message_win.showMessage("Geçmiş Tarihe Dönük İşlem Yapılamaz.");
					pencere = "takvim";
				}
			}
			// Cancel resets dater to the current time and closes the window.
			if(GUI.Button(new Rect(((Screen.width-(Screen.width /3.5f))/1.4f),(Screen.height /1.55f),(Screen.width /3.1f),(Screen.height /18f)),"İptal",genelSTY.customStyles[5])){
				dater = System.DateTime.Now;
				pencere = string.Empty;
			}
			
			// The upper row adds one day, month or year and the lower row subtracts one. AddMonths
			// clamps the day, so day 31 moved into a 30-day month becomes day 30.
			if(GUI.Button(new Rect(((Screen.width-(Screen.width /3.5f))/4.5f),(Screen.height /2.45f),(Screen.width /4.5f),(Screen.height /14f)),string.Empty,genelSTY.box)){
				dater = dater.AddDays(1);
			}
			if(GUI.Button(new Rect(((Screen.width-(Screen.width /6f))/2.15f),(Screen.height /2.45f),(Screen.width /4.5f),(Screen.height /14f)),string.Empty,genelSTY.box)){
				dater = dater.AddMonths(1);
			}
			if(GUI.Button(new Rect(((Screen.width-(Screen.width /6f))/1.35f),(Screen.height /2.45f),(Screen.width /4.5f),(Screen.height /14f)),string.Empty,genelSTY.box)){
				dater = dater.AddYears(1);
			}
			if(GUI.Button(new Rect(((Screen.width-(Screen.width /3.5f))/4.5f),(Screen.height /1.88f),(Screen.width /4.5f),(Screen.height /14f)),string.Empty,genelSTY.box)){
				dater = dater.AddDays(-1);
			}
			if(GUI.Button(new Rect(((Screen.width-(Screen.width /6f))/2.15f),(Screen.height /1.88f),(Screen.width /4.5f),(Screen.height /14f)),string.Empty,genelSTY.box)){
				dater = dater.AddMonths(-1);
			}
			if(GUI.Button(new Rect(((Screen.width-(Screen.width /6f))/1.35f),(Screen.height /1.88f),(Screen.width /4.5f),(Screen.height /14f)),string.Empty,genelSTY.box)){
				dater = dater.AddYears(-1);
			}

			// Called every frame the window is drawn, so date_txt and date_str always follow
			// dater.
			gun_ismi();
		}
	}

	/// <summary>
	/// Clears the voyage list and starts the request, then reads services.voyageList as it stands
	/// right after StartCoroutine returns.
	/// </summary>
	void GoToVoyage(){
		Otobus_listesi._voy.Clear();
		StartCoroutine(serv.GetVoyageRequest(dep_id,arr_id,date_str));
		if(services.voyageList.Count > 0){
			Application.LoadLevel("2_otobus_listesi");
		}else{
			message_win.showMessage("Seçiminize Uygun Sefer Bulunmamaktadır.");
			pencere = string.Empty;
		}
	}

	/// <summary>
	/// Same steps as GoToVoyage after a half-second wait, but it also clears gotovoy on both paths.
	/// </summary>
	IEnumerator GoToVoyageI(){
		yield return new WaitForSeconds(0.5f);
		Otobus_listesi._voy.Clear();
		StartCoroutine(serv.GetVoyageRequest(dep_id,arr_id,date_str));
		if(services.voyageList.Count > 0){
			gotovoy = false;
			Application.LoadLevel("2_otobus_listesi");
		}else{
			gotovoy = false;
			message_win.showMessage("Seçiminize Uygun Sefer Bulunmamaktadır.");
			pencere = string.Empty;
		}
			yield return 1;
	}

	/// <summary>
	/// Waits half a second, starts the arrivals request for dep_id, and reloads _arr from serv only
	/// if _arr is still empty at that point.
	/// </summary>
	IEnumerator getDep(){
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(serv.GetArrivalsRequest(dep_id));
		if(_arr.Count == 0){
			getdep = false;
			_arr = serv.GetArrivals();
			yield return 1;
		}
	}
}
