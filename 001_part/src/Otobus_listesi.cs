/*
 * Shows a scrollable list of voyages for the chosen route and date, drawn each frame with Unity's
 * immediate-mode GUI, plus a full-screen detail window for one voyage. The list comes from the
 * services object in Awake and lives in static fields that other scenes share. OnGUI records a
 * pick in selected_voy, voy_id and generalInfo and starts a seat or voyage request coroutine.
 * Update polls services.seatList and services.voyageList each frame to switch scene, close the
 * loading window or show a message. The pencere flag switches between the list and the detail
 * window, and Update reads touch input to scroll whichever one is showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Otobus_listesi : MonoBehaviour
{
	public GUISkin genelSTY;

	public GUIStyle geriSTY;

	public GUIStyle winSTY;

	public GUIStyle bos;

	public GUIStyle winLblSTY;

	public GUIStyle winLblSTY_small;

	public GUIStyle gunSTY;

	public GUIStyle winLblSTY_bold;

	public GUIStyle winBtnSTY;

	public GUIStyle liste_sty1;

	public GUIStyle liste_sty2;

	public GUIStyle btn_sty1;

	public GUIStyle btn_sty2;

	public GUIStyle ekran_btn_sty1;

	public GUIStyle priz_btn_sty1;

	public GUIStyle android_btn_sty1;

	public GUIStyle pamukyol_btn_sty1;

	public GUIStyle teknobus_btn_sty1;

	public GUIStyle ligtv_btn_sty;

	/// <summary>
	/// Scroll offset of the main list, written both by GUILayout.BeginScrollView and by touch
	/// dragging in Update.
	/// </summary>
	public Vector2 scrollPosition;

	/// <summary>
	/// Scroll offset of the stop list inside the detail window, moved only by touch while that
	/// window is open.
	/// </summary>
	public Vector2 scrollPosition2;

	public services serv = new services();

	/// <summary>
	/// When true, OnGUI draws only the detail window (pencereFNC) instead of the list, and Update
	/// scrolls scrollPosition2 instead of scrollPosition.
	/// </summary>
	private bool pencere;

	/// <summary>
	/// Set by Update to true when the first finger moved less than one unit vertically that frame.
	/// It gates row selection so that a drag used for scrolling does not also pick a row. It keeps
	/// its last value while no finger is down.
	/// </summary>
	private bool tikla;

	/// <summary>
	/// Set when a day change starts a voyage request; Update then polls services.voyageList until
	/// the request resolves.
	/// </summary>
	private bool getvoy;

	/// <summary>
	/// The date the list is for, parsed from generalInfo.son_sefer_tarihi in Start and moved one
	/// day at a time by the previous and next buttons.
	/// </summary>
	private DateTime newDate;

	/// <summary>
	/// Set when a row is picked; Update waits for services.seatList to fill and then loads the seat
	/// selection scene.
	/// </summary>
	public bool getseats;

	private string info_uyari = "* Varış saatleri hava ve yol koşullarına göre değişiklik gösterebilir.\n* Dallevel Turizm fiyat, sefer saati, sefer özelliği ile otobüs marka ve modeli değişikliği yapma hakkını saklı tutar.";

	/// <summary>
	/// Static so other scenes can read the chosen voyage. Rows, labels and the detail window all
	/// index into this list, so selected_voy must stay inside its range.
	/// </summary>
	public static List<services.Voyages> _voy = new List<services.Voyages>();

	/// <summary>
	/// Id of the voyage whose row was picked, passed to the seat request.
	/// </summary>
	public static string voy_id = string.Empty;

	/// <summary>
	/// Index into _voy of the row whose detail button or main button was last pressed.
	/// </summary>
	public static int selected_voy = 0;

	private void Awake()
	{
		// Clears the loading overlay flag before the list is fetched.
		loading_win.pencere = false;
		_voy = serv.GetVoyages();
	}

	private void Start()
	{
		// All sizes use integer division of Screen.width, so they scale with the device. For
		// example, a width of 1080 gives 1080/25 = 43 for this font. The customStyles indices used
		// below must exist in the genelSTY skin.
		winLblSTY.fontSize = Screen.width / 25;
		winLblSTY_small.fontSize = Screen.width / 35;
		winLblSTY_bold.fontSize = Screen.width / 25;
		winBtnSTY.fontSize = Screen.width / 20;
		liste_sty1.fontSize = Screen.width / 30;
		liste_sty2.fontSize = Screen.width / 30;
		liste_sty1.padding.left = Screen.width / 5;
		liste_sty2.padding.left = Screen.width / 5;
		liste_sty1.padding.bottom = Screen.width / 20;
		liste_sty2.padding.bottom = Screen.width / 20;
		genelSTY.customStyles[15].fontSize = Screen.width / 15;
		genelSTY.customStyles[28].fontSize = Screen.width / 20;
		genelSTY.customStyles[29].fontSize = Screen.width / 20;
		genelSTY.customStyles[19].padding.bottom = Screen.width / 12;
		genelSTY.customStyles[10].fontSize = Screen.width / 23;
		gunSTY.fontSize = Screen.width / 23;
		genelSTY.customStyles[19].fontSize = Screen.width / 18;
		// Starting date for the previous and next buttons, read back from the string that the
		// search screen stored.
		newDate = generalInfo.StrToDateTime(generalInfo.son_sefer_tarihi);
	}

	private void OnGUI()
	{
		// Escape closes only the topmost open overlay, checked in this order: message, home,
		// loading, then the detail window. Only when none is open and no GUI control has focus
		// does it go back to the search scene.
		if (Event.current != null && Event.current.isKey && Event.current.keyCode == KeyCode.Escape && Event.current.type == EventType.KeyUp)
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
			if (pencere)
			{
				pencere = false;
				return;
			}
			if (GUI.GetNameOfFocusedControl() == string.Empty)
			{
				Application.LoadLevel("1_Sefer_sorgula");
				return;
			}
		}
		// While the home or message overlay is open, nothing else on this screen is drawn, so its
		// buttons cannot be pressed.
		if (home_button.pencere)
		{
			return;
		}
		if (message_win.pencere)
		{
			return;
		}
		if (!pencere)
		{
			if (GUI.Button(new Rect((float)(Screen.width / 20), (float)Screen.height / 20f, (float)Screen.width / 5f, (float)(Screen.height / 15)), string.Empty, geriSTY))
			{
				Application.LoadLevel("1_Sefer_sorgula");
			}
			// The list area starts at Screen.height / 4.8, which is 400 on a 1920-high screen,
			// leaving room above it for the header, the date and the day buttons.
			GUI.BeginGroup(new Rect(0f, (float)Screen.height / 4.8f, (float)Screen.width, (float)Screen.height));
			scrollPosition = GUILayout.BeginScrollView(scrollPosition, false, false, genelSTY.box, genelSTY.box, genelSTY.box, new GUILayoutOption[]
			{
				GUILayout.Width((float)Screen.width),
				GUILayout.Height((float)Screen.height / 1.265f)
			});
			for (int i = 0; i < _voy.Count; i++)
			{
				GUILayout.BeginHorizontal(new GUILayoutOption[0]);
				GUIStyle style = new GUIStyle();
				style = this.liste_sty1;
				GUIStyle style2 = new GUIStyle();
				style2 = this.btn_sty1;
				// Odd rows use the second style pair, so rows alternate: row 0 uses liste_sty1 and
				// btn_sty1, row 1 uses liste_sty2 and btn_sty2.
				if (i % 2 == 1)
				{
					style = this.liste_sty2;
					style2 = this.btn_sty2;
				}
				// The narrow left button opens the detail window for this row; it does not depend
				// on tikla.
				if (GUILayout.Button(string.Empty, style2, new GUILayoutOption[]
				{
					GUILayout.Width((float)Screen.width / 6.5f),
					GUILayout.Height((float)(Screen.height / 9))
				}))
				{
					Otobus_listesi.selected_voy = i;
					this.pencere = true;
				}
				// The button is evaluated before tikla, so it is always drawn and takes the click,
				// but the selection runs only when the touch did not move.
				if (GUILayout.Button(_voy[i].MarkaAdi + " " + _voy[i].ModelAdi, style, new GUILayoutOption[]
				{
					GUILayout.Width((float)Screen.width / 1.1f),
					GUILayout.Height((float)(Screen.height / 9))
				}) && this.tikla)
				{
					Otobus_listesi.selected_voy = i;
					Otobus_listesi.voy_id = _voy[i].v_id;
					generalInfo.son_sefer_saati = _voy[i].saat;
					// InvariantCulture makes a dot-decimal price string parse the same way
					// whatever the device's culture is. A string that is not numeric throws a
					// FormatException here.
					generalInfo.son_fiyat = Convert.ToDecimal(_voy[i].hemenal, System.Globalization.CultureInfo.InvariantCulture);
					this.getseats = true;
					// Clears the seat selection screen's list before the new seat request starts.
					koltuk_secimi._s.Clear();
					base.StartCoroutine(this.serv.GetSeatsRequest(bilet_sorgula.dep_id, bilet_sorgula.arr_id, Otobus_listesi.voy_id));
				}
				GUILayout.EndHorizontal();
				// These absolute GUI groups are drawn inside the scroll view and overlay row i by
				// using the same row height as the layout buttons, Screen.height / 9. For example,
				// on a 1920-high screen that height is 213, so row 3 starts at y = 639.
				GUI.BeginGroup(new Rect((float)(-Screen.width / 4), (float)(Screen.height / 9 * i), (float)Screen.width / 0.6f, (float)(Screen.height / 9)));
				GUI.Label(new Rect((float)Screen.width / 1.05f, 0f, (float)(Screen.width / 4), (float)(Screen.height / 9)), _voy[i].hemenal + " TL", genelSTY.customStyles[15]);
				// When GD equals "E", the time is drawn in a different style with a " +" marker
				// and the GDTarih text on a second line; otherwise only the time is drawn.
				if (_voy[i].GD != "E")
				{
					GUI.Label(new Rect((float)Screen.width / 2.6f, 0f, (float)(Screen.width / 4), (float)(Screen.height / 9)), _voy[i].saat, genelSTY.customStyles[15]);
				}
				else
				{
					GUI.Label(new Rect((float)Screen.width / 2.6f, 0f, (float)(Screen.width / 4), (float)(Screen.height / 9)), _voy[i].saat, genelSTY.customStyles[28]);
					GUI.Label(new Rect((float)Screen.width / 2.6f + (float)(Screen.width / 8), 0f, (float)(Screen.width / 10), (float)(Screen.height / 9)), " +", genelSTY.customStyles[29]);
					GUI.Label(new Rect((float)Screen.width / 2.6f, (float)(Screen.height / 60), (float)(Screen.width / 4), (float)(Screen.height / 9)), "\n" + _voy[i].GDTarih, genelSTY.customStyles[29]);
				}
				GUI.EndGroup();
				// A second group, raised by Screen.height / 100, holds the feature icons. Pamukyol
				// and Teknobus share one rectangle, so if both equal "E" the Teknobus icon is
				// drawn over the other.
				GUI.BeginGroup(new Rect((float)(-Screen.width / 6), (float)(Screen.height / 9 * i - Screen.height / 100), (float)Screen.width / 0.6f, (float)(Screen.height / 9)));
				if (_voy[i].Pamukyol == "E")
				{
					GUI.Label(new Rect((float)Screen.width / 2f, (float)(Screen.height / 13), (float)Screen.width / 7.5f, (float)(Screen.height / 25)), string.Empty, this.pamukyol_btn_sty1);
				}
				if (_voy[i].Teknobus == "E")
				{
					GUI.Label(new Rect((float)Screen.width / 2f, (float)(Screen.height / 13), (float)Screen.width / 7.5f, (float)(Screen.height / 25)), string.Empty, this.teknobus_btn_sty1);
				}
				if (_voy[i].Android == "E")
				{
					GUI.Label(new Rect((float)Screen.width / 1.55f, (float)(Screen.height / 13), (float)(Screen.width / 20), (float)(Screen.width / 20)), string.Empty, this.android_btn_sty1);
				}
				if (_voy[i].BuyukEkran == "E")
				{
					GUI.Label(new Rect((float)Screen.width / 1.405f, (float)(Screen.height / 13), (float)(Screen.width / 20), (float)(Screen.width / 20)), string.Empty, this.ekran_btn_sty1);
				}
				if (_voy[i].Priz == "E")
				{
					GUI.Label(new Rect((float)Screen.width / 1.28f, (float)(Screen.height / 13), (float)(Screen.width / 20), (float)(Screen.width / 20)), string.Empty, this.priz_btn_sty1);
				}
				if (_voy[i].LigTv == "E")
				{
					GUI.Label(new Rect((float)Screen.width / 1.185f, (float)(Screen.height / 13), (float)(Screen.width / 20), (float)(Screen.width / 20)), string.Empty, this.ligtv_btn_sty);
				}
				GUI.EndGroup();
			}
			GUILayout.EndScrollView();
			GUI.EndGroup();
			// The header box is Screen.width * 1.2 wide and centred, so it extends width/10 past
			// each screen edge.
			GUI.Box(new Rect((float)(Screen.width / 2) - (float)Screen.width * 1.2f / 2f, (float)Screen.height / 7.9f, (float)Screen.width * 1.2f, (float)(Screen.height / 10)), generalInfo.son_kalkis + "-" + generalInfo.son_varis, this.genelSTY.customStyles[19]);
			GUI.Label(new Rect(0f, (float)Screen.height / 6.8f, (float)Screen.width, (float)(Screen.height / 10)), "Tarih: " + generalInfo.son_sefer_tarihi, this.genelSTY.customStyles[10]);
			// The previous-day button appears only when the shown date is after today, so the list
			// cannot move to a past date.
			if (this.newDate.Date > DateTime.Now.Date)
			{
				GUI.Label(new Rect((float)(Screen.width / 13), (float)Screen.height / 6.8f, (float)(Screen.width / 6), (float)(Screen.height / 10)), "Önceki", this.gunSTY);
				if (GUI.Button(new Rect((float)(Screen.width / 50), (float)Screen.height / 7f, (float)Screen.width / 17f, (float)(Screen.height / 20)), string.Empty, this.genelSTY.customStyles[22]))
				{
					// A day change shifts newDate, writes it back as generalInfo's date string,
					// sets getvoy, empties _voy and starts a new voyage request for the same
					// route.
					this.newDate = this.newDate.AddDays(-1.0);
					generalInfo.son_sefer_tarihi = generalInfo.DateTimeToStr(this.newDate);
					this.getvoy = true;
					Otobus_listesi._voy.Clear();
					base.StartCoroutine(this.serv.GetVoyageRequest(bilet_sorgula.dep_id, bilet_sorgula.arr_id, generalInfo.son_sefer_tarihi));
				}
			}
			GUI.Label(new Rect((float)Screen.width / 1.34f, (float)Screen.height / 6.8f, (float)(Screen.width / 6), (float)(Screen.height / 10)), "Sonraki", this.gunSTY);
			if (GUI.Button(new Rect((float)Screen.width / 1.09f, (float)Screen.height / 7f, (float)Screen.width / 17f, (float)(Screen.height / 20)), string.Empty, this.genelSTY.customStyles[23]))
			{
				this.newDate = this.newDate.AddDays(1.0);
				generalInfo.son_sefer_tarihi = generalInfo.DateTimeToStr(this.newDate);
				this.getvoy = true;
				Otobus_listesi._voy.Clear();
				base.StartCoroutine(this.serv.GetVoyageRequest(bilet_sorgula.dep_id, bilet_sorgula.arr_id, generalInfo.son_sefer_tarihi));
			}
		}
		else
		{
			// The detail window covers the whole screen, and its content comes from pencereFNC.
			GUI.Window(0, new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), new GUI.WindowFunction(this.pencereFNC), string.Empty, this.winSTY);
		}
	}

	private void Update()
	{
		// Dragging the first finger adds its vertical delta, scaled by generalInfo.scrollSpeed *
		// 2, to the list's scroll offset.
		if (Input.touchCount > 0 && !this.pencere)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				Vector2 deltaPosition = Input.GetTouch(0).deltaPosition;
				this.scrollPosition.y = this.scrollPosition.y + deltaPosition.y * generalInfo.scrollSpeed * 2f;
			}
			if (Mathf.Abs(Input.GetTouch(0).deltaPosition.y) < 1f)
			{
				this.tikla = true;
			}
			else
			{
				this.tikla = false;
			}
		}
		// While the detail window is open, the same drag scrolls the stop list instead.
		if (Input.touchCount > 0 && this.pencere && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			Vector2 deltaPosition2 = Input.GetTouch(0).deltaPosition;
			this.scrollPosition2.y = this.scrollPosition2.y + deltaPosition2.y * generalInfo.scrollSpeed * 2f;
		}
		if (this.getseats)
		{
			// Keeps returning each frame while seatList is empty. The scene changes on the first
			// frame that the list has entries.
			if (services.seatList.Count == 0)
			{
				return;
			}
			if (services.seatList.Count > 0)
			{
				this.getseats = false;
				Application.LoadLevel("3_koltuk_secimi");
			}
		}
		if (this.getvoy)
		{
			// Waits while no voyages have arrived and the loading window is still shown. Once
			// voyages exist, the loading window is closed. If the loading window is gone and the
			// list is still empty, a message is shown and the detail window is closed.
			if (services.voyageList.Count == 0 && loading_win.pencere)
			{
				return;
			}
			if (services.voyageList.Count > 0)
			{
				this.getvoy = false;
				loading_win.pencere = false;
			}
			else
			{
				this.getvoy = false;
				message_win.showMessage("Sefer bulunamadı.");
				this.pencere = false;
			}
		}
	}

	/// <summary>
	/// Draws the detail view of _voy[selected_voy], with labels placed at fractions of the screen
	/// size. Pressing TAMAM clears pencere, which returns OnGUI to the list.
	/// </summary>
	private void pencereFNC(int winID)
	{
		GUI.Label(new Rect((float)(Screen.width / 20), (float)Screen.height / 1.13f, (float)Screen.width / 1.1f, (float)(Screen.height / 15)), this.info_uyari, this.winLblSTY_small);
		if (GUI.Button(new Rect((float)(Screen.width / 2) - (float)Screen.width / 3.1f / 2f, (float)Screen.height / 1.05f, (float)Screen.width / 3.1f, (float)Screen.height / 18f), "TAMAM", this.winBtnSTY))
		{
			this.pencere = false;
		}
		// Durak holds the stops separated by "*". A leading "*" is dropped and the rest become
		// line breaks, so "*A*B*C" becomes three lines: A, B and C.
		string text2 = Otobus_listesi._voy[Otobus_listesi.selected_voy].Durak;
		if (text2.IndexOf("*") == 0)
		{
			text2 = text2.Remove(0, 1);
		}
		text2 = text2.Replace("*", "\n");
		// The GDUyari warning is shown only for voyages whose GD equals "E", matching the special
		// time display in the list.
		if (Otobus_listesi._voy[Otobus_listesi.selected_voy].GD == "E")
		{
			GUI.Label(new Rect((float)(Screen.width / 20), (float)Screen.height / 5f, (float)(Screen.width / 2), (float)(Screen.height / 15)), Otobus_listesi._voy[Otobus_listesi.selected_voy].GDUyari, this.winLblSTY_bold);
		}
		GUI.Label(new Rect((float)(Screen.width / 25), (float)Screen.height / 3.8f, (float)(Screen.width / 2), (float)(Screen.height / 15)), "HAREKET TARİHİ:", this.winLblSTY_bold);
		GUI.Label(new Rect((float)Screen.width / 2.5f, (float)Screen.height / 3.8f, (float)Screen.width / 1.75f, (float)(Screen.height / 15)), Otobus_listesi._voy[Otobus_listesi.selected_voy].DetayTarih, this.winLblSTY);
		GUI.Label(new Rect((float)(Screen.width / 25), (float)Screen.height / 3.2f, (float)(Screen.width / 2), (float)(Screen.height / 15)), "KALKIŞ:", this.winLblSTY_bold);
		GUI.Label(new Rect((float)Screen.width / 2.5f, (float)Screen.height / 3.2f, (float)Screen.width / 2.2f, (float)(Screen.height / 15)), generalInfo.son_kalkis, this.winLblSTY);
		GUI.Label(new Rect((float)(Screen.width / 25), (float)Screen.height / 2.8f, (float)(Screen.width / 2), (float)(Screen.height / 15)), "VARIŞ:", this.winLblSTY_bold);
		GUI.Label(new Rect((float)Screen.width / 2.5f, (float)Screen.height / 2.8f, (float)Screen.width / 2.2f, (float)(Screen.height / 15)), generalInfo.son_varis, this.winLblSTY);
		GUI.Label(new Rect((float)(Screen.width / 25), (float)Screen.height / 2.45f, (float)(Screen.width / 2), (float)(Screen.height / 15)), "ARAÇ MODELİ:", this.winLblSTY_bold);
		GUI.Label(new Rect((float)Screen.width / 2.5f, (float)Screen.height / 2.45f, (float)Screen.width / 2.2f, (float)(Screen.height / 10)), Otobus_listesi._voy[Otobus_listesi.selected_voy].MarkaAdi + " " + Otobus_listesi._voy[Otobus_listesi.selected_voy].ModelAdi, this.winLblSTY);
		// Feature icons use the same "E" flags as the list rows, with the Pamukyol and Teknobus
		// icons again sharing one rectangle.
		if (Otobus_listesi._voy[Otobus_listesi.selected_voy].Pamukyol == "E")
		{
			GUI.Label(new Rect((float)Screen.width / 2.4f, (float)Screen.height / 2.25f, (float)Screen.width / 7.5f, (float)(Screen.height / 25)), string.Empty, this.pamukyol_btn_sty1);
		}
		if (Otobus_listesi._voy[Otobus_listesi.selected_voy].Teknobus == "E")
		{
			GUI.Label(new Rect((float)Screen.width / 2.4f, (float)Screen.height / 2.25f, (float)Screen.width / 7.5f, (float)(Screen.height / 25)), string.Empty, this.teknobus_btn_sty1);
		}
		if (Otobus_listesi._voy[Otobus_listesi.selected_voy].Android == "E")
		{
			GUI.Label(new Rect((float)Screen.width / 1.8f, (float)Screen.height / 2.25f, (float)(Screen.width / 20), (float)(Screen.width / 20)), string.Empty, this.android_btn_sty1);
		}
		if (Otobus_listesi._voy[Otobus_listesi.selected_voy].BuyukEkran == "E")
		{
			GUI.Label(new Rect((float)Screen.width / 1.6f, (float)Screen.height / 2.25f, (float)(Screen.width / 20), (float)(Screen.width / 20)), string.Empty, this.ekran_btn_sty1);
		}
		if (Otobus_listesi._voy[Otobus_listesi.selected_voy].Priz == "E")
		{
			GUI.Label(new Rect((float)Screen.width / 1.45f, (float)Screen.height / 2.25f, (float)(Screen.width / 20), (float)(Screen.width / 20)), string.Empty, this.priz_btn_sty1);
		}
		if (Otobus_listesi._voy[Otobus_listesi.selected_voy].LigTv == "E")
		{
			GUI.Label(new Rect((float)Screen.width / 1.28f, (float)Screen.height / 2.25f, (float)(Screen.width / 20), (float)(Screen.width / 20)), string.Empty, this.ligtv_btn_sty);
		}
		GUI.Label(new Rect((float)(Screen.width / 25), (float)Screen.height / 2f, (float)(Screen.width / 2), (float)(Screen.height / 15)), "İNTERNET FİYATI:", this.winLblSTY_bold);
		GUI.Label(new Rect((float)Screen.width / 2.5f, (float)Screen.height / 2f, (float)(Screen.width / 2), (float)(Screen.height / 15)), Otobus_listesi._voy[Otobus_listesi.selected_voy].internet + " TL", this.winLblSTY);
		GUI.Label(new Rect((float)(Screen.width / 25), (float)Screen.height / 1.85f, (float)(Screen.width / 2), (float)(Screen.height / 15)), "NORMAL FİYAT:", this.winLblSTY_bold);
		GUI.Label(new Rect((float)Screen.width / 2.5f, (float)Screen.height / 1.85f, (float)(Screen.width / 2), (float)(Screen.height / 15)), Otobus_listesi._voy[Otobus_listesi.selected_voy].normal + " TL", this.winLblSTY);
		GUI.Label(new Rect((float)(Screen.width / 25), (float)Screen.height / 1.71f, (float)Screen.width / 2.2f, (float)(Screen.height / 15)), "DURAK BİLGİLERİ:", this.winLblSTY_bold);
		// The stop list sits in its own scroll view so that a long route fits below the prices.
		GUI.BeginGroup(new Rect((float)Screen.width / 2.5f, (float)Screen.height / 1.71f, (float)Screen.width, (float)Screen.height / 3.3f));
		this.scrollPosition2 = GUILayout.BeginScrollView(this.scrollPosition2, new GUILayoutOption[]
		{
			GUILayout.Width((float)Screen.width / 1.7f),
			GUILayout.Height((float)Screen.height / 3.5f)
		});
		GUILayout.Label(text2, this.winLblSTY, new GUILayoutOption[0]);
		GUILayout.EndScrollView();
		GUI.EndGroup();
	}
}
