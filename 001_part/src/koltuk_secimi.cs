/*
 * Lets the user pick up to four seats on a chosen bus trip, give a name and gender for each,
 * optionally choose a city shuttle stop per passenger, then request a reservation and open the
 * payment scene. Awake starts the city-line request and loads the seat rows. OnGUI draws the seat
 * grid when pencere is 0, or one of four windows whose contents ccinsiyet draws, chosen by
 * pencere. Update scrolls the view and polls serv each frame for the replies flagged by getCl and
 * gotopay. The static lists hold the picks across frames, and shuttle picks are tied to passengers
 * by list index (Sira). BuildParams must run before GetReservationRequest because it fills the
 * star-joined strings passed to it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class koltuk_secimi : MonoBehaviour
{
    /// <summary>
    /// Shared skin; Start scales its button and its custom styles 10, 11, 16, 19 and 26 to the
    /// screen width, and OnGUI and ccinsiyet draw with them by index.
    /// </summary>
    public GUISkin genelSTY;

    /// <summary>
    /// Re-enabled on every OnGUI frame, so anything that hides it is undone on the next frame.
    /// </summary>
    public GUITexture koltukBG;
    public GUIStyle bosPencereSTY;

    public GUIStyle kapatSTY;
    public GUIStyle list_butSTY1;
    public GUIStyle list_butSTY2;

    public GUIStyle geriSTY;

    public GUIStyle msg_label_center;
    public GUIStyle msg_combo_center;

    /// <summary>
    /// Shown while no seat is picked and hidden once the first passenger is added.
    /// </summary>
    public GUITexture alt_list;

    public GUIStyle cinsiyet_win_STY;
    public GUIStyle msg_field_STY;
    public GUIStyle msg_win_STY;
    public GUIStyle big_win_STY;
    public GUIStyle msg_but_STY;
    public GUIStyle msg_label_STY;
    public GUIStyle msg_label_STY1;
    public GUIStyle msg_toggle_STY;
    /// <summary>
    /// Seat button styles: 1 is a seat picked in this session, 2 a free seat, 3 a seat sold to a
    /// man, 4 a seat sold to a woman, 5 any other unsellable seat; OnGUI compares the chosen style
    /// by reference to decide what a click does.
    /// </summary>
    public GUIStyle koltuk_butSTY1;
    public GUIStyle koltuk_butSTY2;
    public GUIStyle koltuk_butSTY3;
    public GUIStyle koltuk_butSTY4;
    public GUIStyle koltuk_butSTY5;
	/// <summary>
	/// Touch-drag multiplier for the seat grid; Start sets it to Screen.width/200 with integer
	/// division, e.g. 1080 gives 5.
	/// </summary>
	private float speed = 2f;
	/// <summary>
	/// Current view: 0 seat grid, 1 passenger name and gender, 2 shuttle choice per passenger, 3
	/// phone number, 4 shuttle stop list.
	/// </summary>
	int pencere = 0;

	/// <summary>
	/// Gender radio state for window 0; Update sets Bay on whenever neither is set, so a gender is
	/// always chosen.
	/// </summary>
	bool BayToggle = false;
	bool BayanToggle = false;
	/// <summary>
	/// Shows the DEVAM button; set when a passenger is added and cleared whenever the reservation
	/// list is empty.
	/// </summary>
	bool satin_al = false;
	/// <summary>
	/// Vertical offset of the seat grid; Update keeps it between 0 and -_s.Count*(Screen.height/8).
	/// </summary>
	float tasima = 0;

	/// <summary>
	/// Scroll offset of the stop list in window 3, moved by touch drags only while pencere is 4.
	/// </summary>
	private Vector2 scrollPosition;

    public GUIStyle msg_labelSTY;
    public GUIStyle msg_fieldSTY;
    public GUIStyle msgBtnSTY;

    /// <summary>
    /// Index of the passenger whose shuttle button opened the stop list; the pick made there is
    /// stored under this index.
    /// </summary>
    private int selectedService;
    /// <summary>
    /// Trip date moved one day forward when the voyage's GD is "E"; the header shows its string
    /// form.
    /// </summary>
    private DateTime tempDate;
    private TouchScreenKeyboard keyboard;
    private TouchScreenKeyboardType tskt;
    private string yolcu_adi = string.Empty;

	/// <summary>
	/// Requests run as coroutines on this object, and their replies are read back through its
	/// getters in Update.
	/// </summary>
	public services serv = new services ();
    /// <summary>
    /// Reservation being built between a seat click and the Tamam button of window 0; it joins
    /// _reservations only on Tamam.
    /// </summary>
    public services.Reservations tempR = new services.Reservations();
    public services.SelectedCityLines tempCl = new services.SelectedCityLines();

	/// <summary>
	/// Static, so these live outside any one instance; Awake clears the two selection lists and
	/// replaces the seat rows.
	/// </summary>
	public static List<services.SeatRows> _s = new List<services.SeatRows> ();
	public static List<services.CityLines> _cl = new List<services.CityLines> ();
	/// <summary>
	/// Picked seats in passenger order; the index is shared with _sel_cl.Sira, servisler and the
	/// joined request strings.
	/// </summary>
	public static List<services.Reservations> _reservations = new List<services.Reservations> ();
    /// <summary>
    /// At most one shuttle pick per passenger index (Sira).
    /// </summary>
    public static List<services.SelectedCityLines> _sel_cl = new List<services.SelectedCityLines>();
    /// <summary>
    /// Reservation reply; Update treats a null transactionid as not yet arrived.
    /// </summary>
    public static services.ReservationResult res = new services.ReservationResult();

    /// <summary>
    /// True while a reservation request is in flight; Update polls for its result each frame.
    /// </summary>
    public bool gotopay = false;
    /// <summary>
    /// True until Update reads a non-empty city-line list.
    /// </summary>
    public bool getCl = false;

    void Awake()
    {
        // Clears the loading overlay and ids left from an earlier attempt; Update appends ticket
        // ids to seferbiletid, so it must start empty.
        loading_win.pencere = false;
        generalInfo.transactionId = string.Empty;
        generalInfo.seferbiletid = string.Empty;

        getCl = true;
        // The city lines arrive asynchronously; getCl, set just before, makes Update poll serv for
        // them.
        StartCoroutine(serv.GetCityLineRequest(bilet_sorgula.dep_id,bilet_sorgula.arr_id,Otobus_listesi.voy_id));
        
        res = new services.ReservationResult();
        _reservations.Clear();
        _sel_cl.Clear();
        // Seat rows are read from serv at once, unlike the city lines.
        _s = serv.GetSeats();

        if (Otobus_listesi._voy[Otobus_listesi.selected_voy].GD == "E")
        {
            tempDate = generalInfo.StrToDateTime(generalInfo.son_sefer_tarihi);
            tempDate = tempDate.AddDays(1);
            tempDateStr = generalInfo.DateTimeToStr(tempDate);
        }

        // Reads the third seat of the last row; "1" or "0" switches the grid to narrower columns
        // without the aisle shift. This throws if there are no rows or the last row has fewer than
        // three seats.
        sonsiraorta = _s.Last().rowSeats[2].satabilirmi;
    }
	
	void Start () 
	{    
        // Hides the text line Unity shows above the touch keyboard, so only the GUI field shows
        // the text.
        UnityEngine.TouchScreenKeyboard.hideInput = true;
        addtext = string.Empty;
        selectedInput = string.Empty;
        // Non-members have no profile name, so they start with the free-text name field.
        if (!generalInfo.uye)
        {
            useMemberName = false;
        }
        // A fresh result with a null transactionid keeps Update from acting on a reply left over
        // from earlier.
        res = new services.ReservationResult();

		// Sizes scale with screen width so the layout keeps its proportions; at 1080 wide,
		// width/25 is 43 and width/20 is 54.
		list_butSTY1.fontSize = Screen.width/25;
		list_butSTY2.fontSize = Screen.width/25;
		list_butSTY1.padding.left = Screen.width/25;
		list_butSTY2.padding.left = Screen.width/25;
		speed = Screen.width/200 ;

		msgBtnSTY.fontSize = Screen.width/30;
        msg_fieldSTY.fontSize = Screen.width / 20;
        msg_fieldSTY.padding.left = Screen.width / 7;
        msg_fieldSTY.padding.top = Screen.width / 50;
        msg_labelSTY.fontSize = Screen.width / 30;

        genelSTY.button.fontSize = Screen.width / 20;

        msg_toggle_STY.fontSize = Screen.width / 20;
        msg_toggle_STY.padding.left = Screen.width / 15;
        msg_toggle_STY.padding.top = Screen.width / 40;

        msg_field_STY.fontSize = Screen.width / 20;
        msg_label_center.fontSize = Screen.width / 30;

        msg_combo_center.fontSize = Screen.width / 30;
        msg_combo_center.padding.left = Screen.width / 30;

		msg_field_STY.padding.left = Screen.width/25;

        msg_label_STY.fontSize = Screen.width / 30;
        msg_label_STY1.fontSize = Screen.width / 20;

		msg_but_STY.fontSize = Screen.width/20;
        kapatSTY.fontSize = Screen.width / 15;

		koltuk_butSTY1.fontSize = Screen.width/20;
		koltuk_butSTY2.fontSize = Screen.width/20;
		koltuk_butSTY3.fontSize = Screen.width/20;
		koltuk_butSTY4.fontSize = Screen.width/20;
		koltuk_butSTY5.fontSize = Screen.width/20;

		koltuk_butSTY1.padding.top = Screen.width/5;
		koltuk_butSTY2.padding.top = Screen.width/5;
		koltuk_butSTY3.padding.top = Screen.width/5;
		koltuk_butSTY4.padding.top = Screen.width/5;
		koltuk_butSTY5.padding.top = Screen.width/5;

        // These indices match the styles used later: 19 route header, 10 date line, 16 passenger
        // name, 11 shuttle button, 26 hint text.
        genelSTY.customStyles[11].fontSize = Screen.width / 25;
        genelSTY.customStyles[26].fontSize = Screen.width / 25;
        genelSTY.customStyles[16].fontSize = Screen.width / 20;
        genelSTY.customStyles[19].padding.bottom = Screen.width / 12;
        genelSTY.customStyles[10].fontSize = Screen.width / 23;
        genelSTY.customStyles[19].fontSize = Screen.width / 18;
	}
	
	void OnGUI () {
        koltukBG.enabled = true;

        // Escape (the Android back key) peels off one layer per press: it first drops keyboard
        // focus, then closes the message, home or loading overlay, then leaves the seat grid for
        // the bus list or returns any window to the grid.
        if (Event.current != null && Event.current.isKey && Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyDown)
        {
            if (GUI.GetNameOfFocusedControl() != string.Empty)
            {
                keyboard.active = false;
                GUI.FocusControl(string.Empty);
                selectedInput = string.Empty;
                addtext = string.Empty;
            }
            else
            {
                if (message_win.pencere)
                {
                    message_win.pencere = false;
                    return;
                }

                if (home_button.pencere)
                {
                    home_button.pencere = false;
                    return;
                }

                if (loading_win.pencere)
                {
                    loading_win.pencere = false;
                    return;
                }

                if (pencere == 0)
                {
                    Application.LoadLevel("2_otobus_listesi");
                    return;
                }
                else
                {
                    pencere = 0;
                }
            }
		}

		// While the home or message overlay is open, this screen draws nothing else and ignores
		// clicks.
		if (home_button.pencere)
		{
			return;
		}

		if (message_win.pencere) {
			return;
		}

        // The header is 1.2 screen widths wide and centred, so it runs 10% past each edge.
        GUI.Box(new Rect(Screen.width / 2 - (Screen.width * 1.2f / 2), Screen.height / 7.9f, Screen.width * 1.2f, Screen.height / 10), generalInfo.son_kalkis + "-" + generalInfo.son_varis, genelSTY.customStyles[19]);
        if (Otobus_listesi._voy[Otobus_listesi.selected_voy].GD == "E")
        {
            GUI.Label(new Rect(0, Screen.height / 6.8f, Screen.width, Screen.height / 10), "Tarih: " + tempDateStr + " Saat: " + generalInfo.son_sefer_saati, genelSTY.customStyles[10]);
        }
        else
        {
            GUI.Label(new Rect(0, Screen.height / 6.8f, Screen.width, Screen.height / 10), "Tarih: " + generalInfo.son_sefer_tarihi + " Saat: " + generalInfo.son_sefer_saati, genelSTY.customStyles[10]);
        }

		// Covers removing the last picked seat: the bottom list returns and the DEVAM button goes
		// away.
		if (_reservations.Count == 0) {
			alt_list.enabled = true;
			satin_al = false;
		}

		// The on-screen back button acts like Escape, except that it does not close overlays.
		if(GUI.Button(new Rect(Screen.width/20,Screen.height/20f,Screen.width/5f,Screen.height/15),"",geriSTY)){
            if (GUI.GetNameOfFocusedControl() != string.Empty)
            {
                keyboard.active = false;
                GUI.FocusControl(string.Empty);
                selectedInput = string.Empty;
                addtext = string.Empty;
            }
            else
            {
                if (pencere == 0)
                {
                    Application.LoadLevel("2_otobus_listesi");
                }
                else
                {
                    pencere = 0;
                }
            }
		}
			if(pencere == 0){
			// The outer group clips the grid to a fixed viewport; the inner group, moved by
			// tasima, scrolls the rows inside it.
			GUI.BeginGroup (new Rect (Screen.width / 20, Screen.height / 3.5f, Screen.width / 1.1f, Screen.height / 1.65f));			
			GUI.BeginGroup (new Rect(0,tasima,Screen.width/1.1f,_s.Count*Screen.height/6.5f));
				for(int i = 0 ; i < _s.Count ; i++)
				{
					services.SeatRows j = _s[i];

					// Row layout; on a 1080x1920 screen rowW is about 227, rowH 274 and rowSpace
					// 24, so row i starts at y = i*298.
					float rowW = Screen.width/4.75f;
					int rowH = Screen.height / 7;
					int rowSpace = Screen.height/80;

					if(sonsiraorta == "1" || sonsiraorta == "0"){
						rowW = Screen.width/5.6f;
						rowSpace = Screen.height/80;
					}

					for(int k = 0 ; k < j.rowSeats.Count ; k++)
					{
						services.Seats q = j.rowSeats[k];

						// Style choice: free by default, sold seats by the gender that holds them,
						// and this session's picks override both.
						GUIStyle stay = new GUIStyle();
						stay = koltuk_butSTY2;
						if(q.satabilirmi == "0")
						{
							stay = koltuk_butSTY5;
							if(q.dolucinsiyet == "Erkek"){
								stay = koltuk_butSTY3;
							} else if(q.dolucinsiyet == "Bayan"){
								stay = koltuk_butSTY4;
							}
						}

						if(_reservations.Any(s => s.SeatNo == q.kno)) {
							stay = koltuk_butSTY1;
						}


						// A seat numbered "00" gets no button but still takes its column position,
						// leaving a gap.
						if(q.kno != "00"){
							float buttonPos = k*rowW;

							// In the aisle layout every column from the third on is moved left by
							// width/7.
							if(sonsiraorta != "1" && sonsiraorta != "0" && k > 1){
								buttonPos -= Screen.width/7;
							}

							if(GUI.Button(new Rect(buttonPos,(i*(rowH+rowSpace)),rowW,rowH),q.kno,stay)) {

								// A click on a picked seat removes it, a click on a sold seat
								// shows a message, and a click on a free seat opens window 1
								// unless four seats are already picked.
								if(stay != koltuk_butSTY2){
									if(stay == koltuk_butSTY1){
										// Shuttle picks are kept by passenger index, so those after the
										// removed seat move up one place with their passengers.
										int sira = _reservations.FindIndex(s => s.SeatNo == q.kno);
										_reservations.RemoveAt(sira);
										_sel_cl.RemoveAll(s => s.Sira == sira);
										_sel_cl.ForEach(s => { if (s.Sira > sira) s.Sira--; });
										// The removed passenger's label goes, and a fresh
										// placeholder is appended so the array stays four long:
										// removing index 1 of [A,B,C,D] gives [A,C,D,"Servis
										// seçiniz"].
										servisler = servisler.Where((s, n) => n != sira).Concat(new[] {"Servis seçiniz"}).ToArray();
										stay = koltuk_butSTY2;
									}else{
										message_win.showMessage("Seçilen koltuk üzerinde işlem yapamazsınız.");
										pencere = 0;
									}
								}else if(_reservations.Count >= 4 && !_reservations.Any(s => s.SeatNo == q.kno)){
									message_win.showMessage("Bir seferde en fazla 4 koltuk için işlem yapabilirsiniz.");
									pencere = 0;
								}else{
									// If the neighbouring seat was picked in this session, this
									// seat may only go to the neighbour's gender, taken from that
									// passenger instead of the seat data.
									string nextSeat = q.yankno;
									
									tempR = new services.Reservations();
									tempR.SeatNo = q.kno;
									tempR.AvailableGender = q.satilabilircinsiyet;
									tempR.SeatPrice = q.hemenal;
									if(_reservations.Any(s => s.SeatNo == nextSeat)){
										tempR.AvailableGender = _reservations.SingleOrDefault(s => s.SeatNo == nextSeat).Gender;
									}
									
									// The seat is not yet reserved; window 0 adds tempR only when
									// its Tamam passes the checks.
									pencere = 1;
								}
							}
						}
					}
				}
				GUI.EndGroup ();
			GUI.EndGroup();
		}else if(pencere == 1){
            // All four windows share ccinsiyet as their callback, which branches on the window id.
            GUI.Window(0, new Rect(Screen.width / 12, Screen.height / 4, Screen.width / 1.2f, Screen.height / 2.1f), ccinsiyet, "", cinsiyet_win_STY);
		}else if(pencere == 2){
            GUI.Window(1, new Rect(0, 0, Screen.width, Screen.height), ccinsiyet, "", big_win_STY);
        }
        else if (pencere == 3)
        {
            GUI.Window(2, new Rect(0, 0, Screen.width, Screen.height), ccinsiyet, "", msg_win_STY);
        }else if(pencere == 4){
			GUI.Window(3, new Rect(0, 0, Screen.width, Screen.height), ccinsiyet, "", bosPencereSTY);
		}

		if(satin_al && pencere == 0){
            if (GUI.Button(new Rect(Screen.width / 6f, Screen.height / 1.1f, Screen.width / 1.5f, Screen.height / 11), "DEVAM", genelSTY.button))
            {
                // A non-null code on the first city line means shuttle stops exist, so the shuttle
                // step is shown first. An empty city-line list means no shuttle step.
                if (_cl.Count > 0 && _cl[0].Kodu != null)
                {
                    pencere = 2;
                }
                else
                {
                    // Members skip the phone step because BuildParams falls back to their profile
                    // phone; non-members must enter one.
                    if (generalInfo.uye)
                    {
                        gotopay = true;
                        BuildParams();
                        StartCoroutine(serv.GetReservationRequest(bilet_sorgula.dep_id, bilet_sorgula.arr_id, Otobus_listesi.voy_id, koltuklar, adisoyadi, cinsiyet, tel, servis, servissaat, uyeno));
                    }
                    else
                    {
                        pencere = 3;
                    }
                }
            }
		}

	}

	void Update(){

		// Touch scrolling drives the seat grid, except while the stop list is open, where it
		// drives that list instead.
		if(pencere != 4){
			if(Input.touchCount > 0){
				Touch touch = Input.GetTouch (0);
				if(touch.phase == TouchPhase.Moved){
					Touch t = Input.GetTouch(0);
					Vector2 ii = t.deltaPosition;
					// Unity's touch delta y is positive upward, so dragging up lowers tasima and
					// moves the rows up; a 10-pixel drag with speed 5 subtracts 50.
					tasima += -ii.y*speed;
				}
			} 

			if(!BayToggle && !BayanToggle){
				BayToggle = true;
			}
			if(Input.GetKey(KeyCode.UpArrow)){
				tasima += 3f;
			}
			if(Input.GetKey(KeyCode.DownArrow)){
				tasima -= 3f;
			}
			// Clamps the scroll; with 12 rows and a 1920 screen height the lowest offset is
			// -12*240 = -2880.
			if(tasima > 0){
				tasima = 0;
			}
			if(tasima < -_s.Count*(Screen.height/8)){
				tasima = -_s.Count*(Screen.height/8);
			}
		}else{
			if(Input.touchCount > 0){
				Touch touch = Input.GetTouch (0);
				if(touch.phase == TouchPhase.Moved){
					Touch t = Input.GetTouch(0);
					Vector2 ii = t.deltaPosition;
					scrollPosition.y += ii.y*generalInfo.scrollSpeed;
				}
			} 
		}

        // Polls every frame: a null list means no reply yet, and an empty list keeps polling too,
        // since only one or more lines stop it.
        if (getCl)
        {
            _cl = serv.GetCityLines();

            if (_cl == null)
            {
                return;
            }

            if (_cl.Count == 1 || _cl.Count > 1)
            {
                getCl = false;
            }
        }

        if (gotopay)
        {
            // These are cleared before the getter call and replaced by its result; a null
            // transactionid means the reply has not come, so polling goes on.
            res.bilet = null;
            res.transactionid = null;

            res = serv.GetReservationResult();

            if (res.transactionid == null)
            {
                return;
            }

            // One successful ticket is enough: the transaction id is stored, ticket ids are
            // star-joined into seferbiletid (ids 11 and 12 give "11*12"), each reservation gets
            // its BiletId matched by seat number, and the payment scene loads.
            if (res.bilet.Any(s => s.basarili == "1"))
            {
                generalInfo.transactionId = res.transactionid;
                
                for (int i = 0; i < res.bilet.Count; i++)
                {
                    generalInfo.seferbiletid += res.bilet[i].id;
                    _reservations[i].BiletId = res.bilet.SingleOrDefault(s => s.koltuk == _reservations[i].SeatNo).id;
                    if (i+1 != res.bilet.Count)
                    {
                            generalInfo.seferbiletid += "*";
                    }
                }

                gotopay = false;
                
                Application.LoadLevel("4_ucretlendirme");
            }
            else if (res.bilet.Any(s => s.basarili == "0"))
            {
                gotopay = false;
                loading_win.pencere = false;
                message_win.showMessage(res.bilet.Where(s => s.basarili == "0").FirstOrDefault().aciklama);
                pencere = 0;
            }
            else
            {
                // A reply with no success or failure flag gets a generic error.
                gotopay = false;
                loading_win.pencere = false;
                message_win.showMessage("Bir hata ile karşılaşıldı.");
                pencere = 0;
            }
        }
	}

	/// <summary>
	/// Request parameters filled by BuildParams; each holds one value per passenger joined by "*".
	/// </summary>
	public string koltuklar = string.Empty;
	public string adisoyadi = string.Empty;
	public string cinsiyet = string.Empty;
	public string tel = string.Empty;
	public string servis = string.Empty;
	public string servissaat = string.Empty;
	/// <summary>
	/// BuildParams resets this to the same value for non-members and replaces it with the member's
	/// TCKIMLIK.
	/// </summary>
	public string uyeno = "123456";
	private string sonsiraorta = string.Empty;

	/// <summary>
	/// Phone typed in window 2, at most 10 characters; BuildParams prefers it to the member's
	/// profile phone.
	/// </summary>
	private string numaraTXT = string.Empty;

	/// <summary>
	/// Shuttle button labels for up to four passengers, indexed like _reservations.
	/// </summary>
	private string[] servisler = {"Servis seçiniz","Servis seçiniz","Servis seçiniz","Servis seçiniz"};

    private string tempDateStr = string.Empty;

    /// <summary>
    /// When true, window 0 shows the member's profile name as a label with an X button to switch to
    /// typing; members get it back after each Tamam or İptal.
    /// </summary>
    private bool useMemberName = true;
    /// <summary>
    /// Last focused control name; comparing it to the current focus opens the touch keyboard once
    /// per focus change instead of every frame.
    /// </summary>
    private string selectedInput = string.Empty;
    private string addtext=string.Empty;

	/// <summary>
	/// Draws the contents of every window: id 0 passenger name and gender, 1 shuttle choice per
	/// passenger, 2 phone number, 3 shuttle stop list.
	/// </summary>
	private void ccinsiyet(int winID)
    {
		if(winID == 0){
			GUI.BeginGroup(new Rect(0,-Screen.height/20,Screen.width,Screen.height));

			GUI.Label(new Rect(Screen.width / 8, Screen.height / 8f, Screen.width / 4.5f, Screen.height / 30), "Ad-Soyad", msg_label_STY1);
            
            GUI.SetNextControlName("yolcu_txt");

            if (useMemberName)
            {
                // Copied from the member profile on every frame while the label is shown, so the
                // profile name is what gets saved.
                yolcu_adi = User_menu.lres.ADISOYADI;
                GUI.Label(new Rect(Screen.width / 8, Screen.height / 6, Screen.width / 1.7f, Screen.height / 13), yolcu_adi, msg_field_STY);
                if (GUI.Button(new Rect(Screen.width / 1.85f, Screen.height / 6.1f, Screen.width / 4f, Screen.height / 13), "X", kapatSTY))
                {
                    useMemberName = false;
                    yolcu_adi = string.Empty;
                }
            }
            else
            {
                yolcu_adi = GUI.TextField(new Rect(Screen.width / 8, Screen.height / 6, Screen.width / 1.7f, Screen.height / 13), yolcu_adi, 30, msg_field_STY);
            }

                GUI.Label(new Rect(Screen.width / 8, Screen.height / 3.8f, Screen.width / 5, Screen.height / 30), "Cinsiyet", msg_label_STY1);

            // Only controls whose names end in "_txt" open the keyboard; "yolcu_txt" opens the
            // default keyboard prefilled with the current name. Losing all focus closes the
            // keyboard.
            if (selectedInput != GUI.GetNameOfFocusedControl())
            {
                selectedInput = GUI.GetNameOfFocusedControl();

                // The length check keeps Substring in range and skips a name that is only the
                // suffix.
                if (selectedInput.Length > 4 && selectedInput.Substring(selectedInput.Length-4) == "_txt")
                {
                    addtext = string.Empty;
                    
                    if (selectedInput == "yolcu_txt")
                    {
                        if (yolcu_adi != string.Empty)
                        {
                            addtext = yolcu_adi;
                        }
                        tskt = TouchScreenKeyboardType.Default;
                    }

                    keyboard = TouchScreenKeyboard.Open(string.Empty, tskt, false, false, false, false, string.Empty);
                    keyboard.text = addtext;
                }
                else if(GUI.GetNameOfFocusedControl() == string.Empty)
                {
                    keyboard.active = false;
                    GUI.FocusControl(string.Empty);
                    selectedInput = string.Empty;
                    addtext = string.Empty;
                }
            }
            
            // A seat limited to one gender shows only that toggle and forces it on every frame; an
            // open seat shows both, and the last one turned on switches the other off.
            if (tempR.AvailableGender == "Erkek")
            {
                BayToggle = GUI.Toggle(new Rect(Screen.width / 7, Screen.height / 3.2f, Screen.width / 12, Screen.height / 20f), BayToggle, "   Bay", msg_toggle_STY);
                BayToggle = true;
                BayanToggle = false;
            }
            else if(tempR.AvailableGender == "Bayan")
            {
                BayanToggle = GUI.Toggle(new Rect(Screen.width / 7, Screen.height / 3.2f, Screen.width / 12, Screen.height / 20f), BayanToggle, "   Bayan", msg_toggle_STY);
                BayanToggle = true;
                BayToggle = false;
            }
            else
            {

                BayToggle = GUI.Toggle(new Rect(Screen.width / 7, Screen.height / 3.2f, Screen.width / 12, Screen.height / 20f), BayToggle, "   Bay", msg_toggle_STY);
                if (BayToggle)
                {
                    BayanToggle = false;
                }
                BayanToggle = GUI.Toggle(new Rect(Screen.width / 2.4f, Screen.height / 3.2f, Screen.width / 12, Screen.height / 20f), BayanToggle, "   Bayan", msg_toggle_STY);
                if (BayanToggle)
                {
                    BayToggle = false;
                }
            }

            if (GUI.Button(new Rect(Screen.width / 15, Screen.height / 2.4f, Screen.width / 3, Screen.height / 20), "Tamam", msg_but_STY))
            {
                if (GUI.GetNameOfFocusedControl() != string.Empty)
                {
                    keyboard.active = false;
                    GUI.FocusControl(string.Empty);
                    selectedInput = string.Empty;
                    addtext = string.Empty;
                }

                // CheckFields shows its own message and switches the window on failure, so this
                // just stops.
                if (!CheckFields())
                {
                    return;
                }

                // A name needs more than 3 characters; "Ali", with 3, falls to the last branch and
                // gets the same message. Gender is "Bayan" unless the Bay toggle is on.
                if (yolcu_adi != string.Empty && yolcu_adi.Length > 3){

					tempR.Name = yolcu_adi;
					tempR.Gender = "Bayan";

					if(BayToggle)
					{
						tempR.Gender = "Erkek";
					}

			        // From here the seat counts as picked, and the grid draws it with
			        // koltuk_butSTY1.
			        _reservations.Add(tempR);
			        pencere = 0;
                    yolcu_adi = string.Empty;
			        alt_list.enabled = false;
			        satin_al = true;

                    if (generalInfo.uye)
                    {
                        useMemberName = true;
                    }
                }
                else if (yolcu_adi != string.Empty && yolcu_adi.Length < 3)
                {
                    message_win.showMessage("Lütfen İşlem Yapmak İstediğiniz Yolcu İsmini Giriniz.");
                    pencere = 1;
                }
                else {
                    message_win.showMessage("Lütfen İşlem Yapmak İstediğiniz Yolcu İsmini Giriniz.");
                    pencere = 1;
                }
            }

            // Cancelling drops tempR, so the clicked seat stays free.
            if (GUI.Button(new Rect(Screen.width / 2.3f, Screen.height / 2.4f, Screen.width / 3, Screen.height / 20), "İptal", msg_but_STY))
            {
                if (GUI.GetNameOfFocusedControl() != string.Empty)
                {
                    keyboard.active = false;
                    GUI.FocusControl(string.Empty);
                    selectedInput = string.Empty;
                    addtext = string.Empty;
                }

                if (generalInfo.uye)
                {
                    useMemberName = true;
                }
                pencere = 0;
            }

			GUI.EndGroup();
		}else if(winID == 1){
			// One row per passenger; each row's button shows that passenger's current stop label
			// and opens the stop list for that passenger.
			GUI.Label (new Rect(Screen.width/2-Screen.width/1.3f/2,Screen.height/4.5f,Screen.width/1.3f,Screen.height/15),"Şehir İçi Servis Seçimi", msg_but_STY);
			for(int i = 0 ; i < _reservations.Count; i ++){

				GUI.BeginGroup(new Rect(0,(Screen.height/3.7f)+(Screen.height/9.5f)*i,Screen.width,Screen.height/9.5f));
				GUI.Label(new Rect(Screen.width/2-Screen.width/1.3f/2,0,Screen.width/1.3f,Screen.height/15),_reservations[i].Name,genelSTY.customStyles[16]);
				if(GUI.Button(new Rect(Screen.width/2-Screen.width/1.3f/2,Screen.height/22f,Screen.width/1.3f,Screen.height/14),servisler[i],genelSTY.customStyles[11])){
					pencere = 4;
					selectedService = i;
				}
				GUI.EndGroup();
			}
			GUI.Label (new Rect(Screen.width/2-Screen.width/1.22f/2,(Screen.height/3.7f)+(Screen.height/9.5f)*(_reservations.Count)-1,Screen.width/1.22f,Screen.height/10),"Lütfen kullanmak istediğiniz şehir içi servisimizin biniş noktasını seçiniz.", genelSTY.customStyles[26]);

			// Members send the request now, and non-members go to the phone window first.
			if(GUI.Button(new Rect(Screen.width/2-Screen.width/3.1f/2, Screen.height/1.4f,Screen.width/3.1f,Screen.height/18f),"Tamam", msg_but_STY)){
                if (generalInfo.uye)
                {
                    gotopay = true;
                    BuildParams();
                    StartCoroutine(serv.GetReservationRequest(bilet_sorgula.dep_id, bilet_sorgula.arr_id, Otobus_listesi.voy_id, koltuklar, adisoyadi, cinsiyet, tel, servis, servissaat, uyeno));
                }
                else
                {
                    pencere = 3;	
                }
			}
		}else if(winID == 2){
			GUI.Label (new Rect(Screen.width/2-Screen.width/1.8f/2,Screen.height/2.6f,Screen.width/1.8f,Screen.height/10),"Lütfen Size Ulaşabileceğimiz Bir Numara Giriniz.\nÖrnek(5xxxxxxxxx)",msg_labelSTY);
			GUI.SetNextControlName("numara_txt");
			numaraTXT = GUI.TextField(new Rect(Screen.width/2-Screen.width/4,Screen.height/2.16f,Screen.width/2f,Screen.height/15f),numaraTXT, 10, msg_fieldSTY);
			
			if(selectedInput != GUI.GetNameOfFocusedControl())
			{
				selectedInput = GUI.GetNameOfFocusedControl();
				
				// Same focus handling as window 0, but "numara_txt" opens the phone keypad.
				if (selectedInput.Length > 4 && selectedInput.Substring(selectedInput.Length-4) == "_txt")
				{
					addtext = string.Empty;
					
					if(selectedInput == "numara_txt")
					{
						if(numaraTXT != string.Empty)
						{
							addtext = numaraTXT;
						}
						tskt = TouchScreenKeyboardType.PhonePad;
					}
					
					keyboard = TouchScreenKeyboard.Open(string.Empty, tskt, false, false, false, false, string.Empty);
					keyboard.text = addtext;
				}
				else if(GUI.GetNameOfFocusedControl() == string.Empty)
				{
					keyboard.active = false;
					GUI.FocusControl(string.Empty);
					selectedInput = string.Empty;
					addtext = string.Empty;
				}
			}
			
			if(GUI.Button(new Rect(Screen.width/8, Screen.height/1.8f,Screen.width/3,Screen.height/20),"Tamam", msgBtnSTY)){

                if (GUI.GetNameOfFocusedControl() != string.Empty)
                {
                    keyboard.active = false;
                    GUI.FocusControl(string.Empty);
                    selectedInput = string.Empty;
                    addtext = string.Empty;
                }

                if (!CheckFields())
                {                    
                    return;
                }

				// Only a 10-character number not starting with 0 starts the request; otherwise the
				// message tells the user whether it had a leading 0, was too short or was empty.
				if(numaraTXT != string.Empty && numaraTXT.Length == 10 && numaraTXT.IndexOf("0") != 0){
                    gotopay = true;
                    BuildParams();
                    StartCoroutine(serv.GetReservationRequest(bilet_sorgula.dep_id, bilet_sorgula.arr_id, Otobus_listesi.voy_id, koltuklar, adisoyadi, cinsiyet, tel, servis, servissaat, uyeno));
				}else if(numaraTXT.IndexOf("0") == 0){
					message_win.showMessage("Telefon Numaranızı Başında 0 Olmadan Giriniz. ");
				}else if(numaraTXT.Length > 0 && numaraTXT.Length < 10){
					message_win.showMessage("Telefon Numaranızı Eksik Yada Hatalı Girdiniz.");
				}else{
					message_win.showMessage("Telefon Numarası Boş Geçilemez");
				}
			}

			if(GUI.Button(new Rect(Screen.width/1.8f, Screen.height/1.8f,Screen.width/3,Screen.height/20),"İptal", msgBtnSTY)){

                if (GUI.GetNameOfFocusedControl() != string.Empty)
                {
                    keyboard.active = false;
                    GUI.FocusControl(string.Empty);
                    selectedInput = string.Empty;
                    addtext = string.Empty;
                }


				pencere = 0;
			}
		}else if(winID == 3){			
			GUI.BeginGroup(new Rect(0,Screen.height/7.8f,Screen.width,Screen.height));
			// The stop list alternates two styles by row parity so neighbouring rows stand apart.
			scrollPosition = GUILayout.BeginScrollView (scrollPosition, false, false, genelSTY.box,genelSTY.box,genelSTY.box, GUILayout.Width (Screen.width),GUILayout.Height(Screen.height/1.15f));
			for(int i = 0 ; i < _cl.Count ; i++){
				GUIStyle stay = new GUIStyle();
				stay = list_butSTY1;
				if(i % 2 == 1){
					stay = list_butSTY2;
				}
				if(GUILayout.Button(_cl[i].Adi+"  ("+_cl[i].Saat+")",stay,GUILayout.Height(Screen.height/13))){
					// Picking a stop returns to the shuttle window with the new label shown for
					// that passenger.
					pencere = 2;
					// A new pick replaces the passenger's earlier stop, so BuildParams finds one
					// entry per slot.
					servisler[selectedService] = _cl[i].Adi+"  ("+_cl[i].Saat+")";
					_sel_cl.RemoveAll(s => s.Sira == selectedService);

					// Stores the stop's code, name and time with the passenger index; BuildParams
					// sends the code and time.
					tempCl = new services.SelectedCityLines ();
					tempCl.Kod = _cl[i].Kodu;
					tempCl.Adi = _cl[i].Adi;
					tempCl.Saat = _cl[i].Saat;
					tempCl.Sira = selectedService;
					_sel_cl.Add(tempCl);
				}
			}

			GUILayout.EndScrollView ();
			GUI.EndGroup();
		}
	}

    /// <summary>
    /// Builds the request strings in passenger order, joined by "*": seats 5 and 6, with only the
    /// second passenger on shuttle K at 10:00, give koltuklar "5*6", servis "servisyok*K" and
    /// servissaat "servisyok*10:00".
    /// </summary>
    void BuildParams()
    {
        // A fresh result keeps Update polling until the new reply replaces it.
        res = new services.ReservationResult();

        koltuklar = string.Empty;
        adisoyadi = string.Empty;
        cinsiyet = string.Empty;
        tel = string.Empty;
        servis = string.Empty;
        servissaat = string.Empty;
        uyeno = "123456";

        if (generalInfo.uye)
        {
            uyeno = User_menu.lres.TCKIMLIK;
        }

        // A typed number wins; otherwise the member profile phone is used.
        if (numaraTXT != string.Empty)
        {
            tel = numaraTXT;
        }
        else
        {
            tel = User_menu.lres.CEPTELEFON;
        }

        if (_reservations.Count > 0)
        {
            for (int i = 0; i < _reservations.Count; i++)
            {
                koltuklar += _reservations[i].SeatNo;
                adisoyadi += _reservations[i].Name;
                if (_sel_cl.Any(a => a.Sira == i))
                {
                    // Window 3 removes any earlier pick for the passenger before adding, so at
                    // most one entry matches.
                    services.SelectedCityLines _cl_ = _sel_cl.SingleOrDefault(s => s.Sira == i);
                    servis += _cl_.Kod;
                    servissaat += _cl_.Saat;
                }
                else
                {
                    servis += "servisyok";
                    servissaat += "servisyok";
                }

                // Only "Erkek" and "Bayan" add a letter; any other gender leaves an empty slot
                // between the stars.
                if (_reservations[i].Gender == "Erkek")
                {
                    cinsiyet += "E";
                }
                else if (_reservations[i].Gender == "Bayan")
                {
                    cinsiyet += "B";
                }

                if (i + 1 != _reservations.Count)
                {
                    koltuklar += "*";
                    adisoyadi += "*";
                    cinsiyet += "*";
                    servis += "*";
                    servissaat += "*";
                }
            }
        }
    }

    /// <summary>
    /// Checks the name and then the phone with generalInfo's helpers; on failure it shows a
    /// message, clears that field, reopens the window where it is entered (1 for the name, 3 for
    /// the phone) and returns false so the caller stops.
    /// </summary>
    bool CheckFields()
    {
        if (!generalInfo.CheckIfText(yolcu_adi))
        {
            message_win.showMessage("Yolcu Adı Alfabetik Karakterlerden Oluşmalıdır.");
            yolcu_adi = string.Empty;
            pencere = 1;
            return false;
        }

        if (!generalInfo.CheckIfNum(numaraTXT))
        {
            message_win.showMessage("Telefon Numarası Nümerik Karakterlerden Oluşmalıdır.");
            numaraTXT = string.Empty;
            pencere = 3;
            return false;
        }
        
        return true;
    }
}
