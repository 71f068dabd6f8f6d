/*
 * Lets the user pick a city and then one of its branches from lists fetched through services, or
 * ask for the branches nearest the device's last GPS fix, and then shows the chosen branch's name,
 * address and a tappable phone number. OnGUI draws either the main panel or a full-screen list
 * window, chosen by pencere, and MyWindow fills that window with city or branch rows. Update polls
 * the location service, turns touch drags into list scrolling, sets the tap flag that branch rows
 * require, and takes the branch list from serv once a request has been started. The location
 * service is started in Start and stopped in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class bayilikler : MonoBehaviour {
    public GUISkin genelSTY;
    public GUIStyle label;
    public GUIStyle buttonSTY;

    /// <summary>
    /// Selects what OnGUI draws: 0 is the main panel, 1 the city list window, 2 the branch list
    /// window. Esc and the back button return it to 0 before leaving the scene.
    /// </summary>
    int pencere;
    /// <summary>
    /// Set each frame in Update when the first touch moved less than 1 pixel vertically, so a row
    /// press that ends a scroll drag does not pick a branch.
    /// </summary>
    bool tikla;
    public Vector2 scrollPosition = Vector2.zero;

    string bolge_txt = "İl seçiniz.";
    string sube_txt = "Şube seçiniz.";

    string sube_adi = string.Empty;
    string sube_adres = string.Empty;
    string sube_tel = string.Empty;
    string tel_ara = string.Empty;

    /// <summary>
    /// Empty means no city is chosen yet; the branch button checks this before opening the branch
    /// list. Being static, it is reset in Awake so a new visit starts without a city.
    /// </summary>
    public static string city_id = string.Empty;
    /// <summary>
    /// Set when a city is picked, getClosests when the nearest-branches button is pressed; Update
    /// reads them to pull the branch list from serv.
    /// </summary>
    bool getBranches;
    bool getClosests;

    public services serv = new services();
    public static List<services.Cities> _city = new List<services.Cities>();
    public List<services.Branches> _br = new List<services.Branches>();

    // GPS DEĞİŞKENLERİ
    private bool gpsActive = false;
    private float camLat;
    private float camLong;
    
    // GPS ICON DEĞİŞKENLERİ
    private float delta;
    private float gen_time;
    private int num;
    private Texture2D uydu;

    /// <summary>
    /// Clears any earlier selection and loads the city list synchronously, so the list is ready
    /// before the first OnGUI call.
    /// </summary>
    void Awake()
    {
        city_id = string.Empty;
        _br.Clear();
        _city = serv.GetCities(); 
    }

    void Start()
    {
        // Only warns; Start is still called below, and Update keeps restarting the service once
        // the user enables it.
        if (!Input.location.isEnabledByUser)
        {
            message_win.showMessage("Lütfen cihazınızın konum servislerinizi açınız.");
        }
        // GPS BAŞLATIYORUZ.
        Input.location.Start();
        delta = Time.time;
        gen_time = Time.time;
        
        // First frame of the GPS status icon; Update swaps it every 0.2 seconds.
        uydu = (Texture2D)Resources.Load("gps/1");


        // Sizes scale with screen width: on a 1080-pixel-wide screen fontSize is 54 and left
        // padding 43.
        buttonSTY.fontSize = Screen.width / 20;
        label.fontSize = Screen.width / 20;

        genelSTY.customStyles[11].fontSize = Screen.width / 20;
        genelSTY.customStyles[11].padding.left = Screen.width / 25;

        genelSTY.customStyles[8].fontSize = Screen.width / 20;
        genelSTY.customStyles[9].fontSize = Screen.width / 20;
        genelSTY.customStyles[8].padding.left = Screen.width / 25;
        genelSTY.customStyles[9].padding.left = Screen.width / 25;
    }

	void OnGUI () {
        // Detecting Esc key to go back
		if (Event.current != null && 
			Event.current.isKey && 
			Event.current.keyCode == KeyCode.Escape &&
			Event.current.type == EventType.KeyDown)
        {
            // Esc is handled in priority order: close the message dialog, ignore while loading,
            // close the home menu, leave a list window, and only then go back to the main menu.
            if (message_win.pencere == true)
            {
                message_win.pencere = false;
                return;
            }
            if (loading_win.pencere == true)
            {
                // Do nothing
                return;
            }
            if (home_button.pencere == true)
            {
                home_button.pencere = false;
                return;
            }
            if (pencere != 0)
            {
                pencere = 0;
                return;
            }


            if (pencere == 0)
            {
                Application.LoadLevel("main_menu");
                return;
            }
        }
        // End of Esc handling
        if (message_win.pencere == true)
        {
            return;
        }
        
        // GPS TEXTURE SETTINGS
        GUI.Label(new Rect(Screen.width /2.8f,Screen.height /22f,Screen.width/7, Screen.width/7),uydu);

        // Back button: from a list window it returns to the main panel, from the main panel it
        // leaves the scene.
        if (GUI.Button(new Rect(Screen.width / 20, Screen.height / 20f, Screen.width / 5f, Screen.height / 15), string.Empty, genelSTY.customStyles[6]))
        {
            if (pencere != 0)
            {
                pencere = 0;
            }
            else
            {
                Application.LoadLevel("main_menu");
            }
        }
        if (pencere == 0)
        {
            if (GUI.Button(new Rect(Screen.width / 2 - (Screen.width / 1.2f / 2), Screen.height / 5.5f, Screen.width / 1.2f, Screen.height/11), bolge_txt, genelSTY.customStyles[11]))
            {
                pencere = 1;
            }
            if (GUI.Button(new Rect(Screen.width / 2 - (Screen.width / 1.2f / 2), Screen.height / 3.5f, Screen.width / 1.2f, Screen.height/11), sube_txt, genelSTY.customStyles[11]))
            {
                if (city_id != string.Empty)
                {
                    pencere = 2;
                }
                else
                {
                    message_win.showMessage("Lütfen Öncelikle İl Seçimini Yapınız.");
                    pencere = 0;
                }

            }
            if (GUI.Button(new Rect(Screen.width / 2f - (Screen.width / 1.2f / 2), Screen.height / 2.5f, Screen.width / 1.2f, Screen.height / 10f), "Konumunuza En Yakın Şubeler", buttonSTY))
            {
                // && binds tighter than ||, so the request is also allowed when the service is not
                // running but nonzero coordinates from an earlier running frame are still held.
                if (gpsActive == true || camLat != 0 && camLong != 0)
                {
                    // Emptied first so the getClosests step in Update sees a count of 0 and
                    // fetches the new list.
                    _br.Clear();
                    // Empty city code with coordinates, as opposed to the city request in
                    // MyWindow, which sends a code and empty coordinates.
                    StartCoroutine(serv.GetBranchesRequest(string.Empty, camLat.ToString(), camLong.ToString()));
                    getClosests = true;
                }
                else
                {
                    message_win.showMessage("Konus servislerinizden veri alınamıyor.");
                }
            }


            GUI.Label(new Rect(Screen.width / 9, Screen.height / 1.9f, Screen.width/2, Screen.height / 10), "Şube      :", label);
            GUI.Label(new Rect(Screen.width / 2.8f, Screen.height / 1.9f, Screen.width, Screen.height / 5), sube_adi, label);

            GUI.Label(new Rect(Screen.width / 9, Screen.height / 1.7f, Screen.width/2, Screen.height / 10), "Adres     :", label);
            GUI.Label(new Rect(Screen.width / 2.8f, Screen.height / 1.7f, Screen.width/1.8f, Screen.height / 5), sube_adres, label);

            GUI.Label(new Rect(Screen.width / 9, Screen.height / 1.25f, Screen.width/2, Screen.height / 10), "Telefon :", label);
            // The button shows the formatted sube_tel but dials tel_ara, the plain digits with a
            // leading 0.
            if (GUI.Button(new Rect(Screen.width / 2.8f, Screen.height / 1.25f, Screen.width/2, Screen.height / 10), sube_tel , label))
            {
                Application.OpenURL("tel://" + tel_ara);
            }
        }
        else if (pencere == 1)
        {
            // Both windows cover the whole screen and share MyWindow, which uses the window id to
            // pick the list.
            GUI.Window(1, new Rect(0, 0, Screen.width, Screen.height), MyWindow, string.Empty,genelSTY.box);
        }
        else if (pencere == 2)
        {
            GUI.Window(2, new Rect(0, 0, Screen.width, Screen.height), MyWindow, string.Empty,genelSTY.box);
        }

    }
    void MyWindow(int winID)
    {
        if (winID == 1)
        {
            GUI.BeginGroup(new Rect(0, Screen.height / 7.8f, Screen.width, Screen.height));
            // The scroll offset is shared by both lists and is also moved by touch drags in
            // Update.
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height/1.15f));

            for (int i = 0; i < _city.Count; i++)
            {
                // Even rows use custom style 8 and odd rows style 9, giving alternating row looks.
                GUIStyle sTY = new GUIStyle();
                sTY = genelSTY.customStyles[8];
                if (i % 2 == 1)
                {
                    sTY = genelSTY.customStyles[9];
                }
                if (GUILayout.Button(_city[i].adi, sTY, GUILayout.Height(Screen.height / 13)))
                {
                    bolge_txt = _city[i].adi;
                    city_id = _city[i].kod;
                    pencere = 0;
                    getBranches = true;
                    // The request runs as a coroutine; the result is not read here but by Update,
                    // triggered by getBranches.
                    StartCoroutine(serv.GetBranchesRequest(city_id, string.Empty, string.Empty));
                }
            }


            GUILayout.EndScrollView();
            GUI.EndGroup();
        }
        else if (winID == 2)
        {
            GUI.BeginGroup(new Rect(0, Screen.height / 7.8f, Screen.width, Screen.height));
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height/1.15f));

            for (int i = 0; i < _br.Count; i++)
            {
                GUIStyle sTY = new GUIStyle();
                sTY = genelSTY.customStyles[8];

                if (i % 2 == 1)
                {
                    sTY = genelSTY.customStyles[9];
                }
				if (GUILayout.Button(_br[i].adi, sTY, GUILayout.Height(Screen.height/13)))
                {
                    if (tikla == true)
                    {
                        pencere = 0;
                        sube_txt = _br[i].adi;
                        sube_adi = _br[i].adi;
                        sube_adres = _br[i].adres;
                        tel_ara = "0" + _br[i].telefon;
                        Debug.Log("telefon no=" + tel_ara);
                        // Reads the phone as 3, 3, 2 and 2 digits from the start, so it needs at
                        // least 10 characters: "1234567890" shows as "(0123) 456 78 90" and is
                        // dialled as "01234567890".
                        sube_tel = "(0" + _br[i].telefon.Substring(0, 3) + ") " +
                                      _br[i].telefon.Substring(3, 3) + " " +
                                      _br[i].telefon.Substring(6, 2) + " " +
                                      _br[i].telefon.Substring(8, 2);
                    }
                }
            }

            GUILayout.EndScrollView();
            GUI.EndGroup();
        }

    }
    void Update()
    {
        // If the user has location enabled but the service stopped or failed, it is restarted
        // every frame until it runs.
        if (Input.location.isEnabledByUser)
        {
            if (Input.location.status == LocationServiceStatus.Stopped || Input.location.status == LocationServiceStatus.Failed)
                Input.location.Start();
        }
        if (Input.location.status == LocationServiceStatus.Running)
        {
            gpsActive = true;

            // Copied only while running, so after the service stops the last fix is kept and still
            // used by the nearest-branches button.
            camLat = Input.location.lastData.latitude;
            camLong = Input.location.lastData.longitude;
            
            Debug.Log("Input.location.lastData.latitude = " + Input.location.lastData.latitude + " CamLat = " + camLat);
            Debug.Log("Input.location.lastData.longitude = " + Input.location.lastData.longitude + " CamLong = " + camLong);
        }
        else
        {
            gpsActive = false;
        }

        // A drag adds the first touch's vertical movement times generalInfo.scrollSpeed to the
        // shared list scroll offset.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 delta = Input.GetTouch(0).deltaPosition;
                scrollPosition.y += delta.y * generalInfo.scrollSpeed;
            }
            if (Mathf.Abs(Input.GetTouch(0).deltaPosition.y) < 1.0f)
            {
                tikla = true;
            }
            else
            {
                tikla = false;
            }

        }

        // On a frame where _br is empty, the flag is cleared and the list is taken from serv in
        // the same step. On every frame the flag is set, the branch button text and shown details
        // are reset.
        if (getBranches == true )
        {
            if (_br.Count == 0)
            {
                getBranches = false;
                _br = serv.GetBranches();
            }
            sube_txt = "Şube";

            sube_adi = string.Empty;
            sube_adres = string.Empty;
            sube_tel = string.Empty;
        }
        // Works like the city step above, but also forces the branch list window open.
        if (getClosests == true)
        {
            if (_br.Count == 0)
            {
                getClosests = false;
                _br = serv.GetBranches();
            }
            pencere = 2;

            sube_adi = string.Empty;
            sube_adres = string.Empty;
            sube_tel = string.Empty;
        }

        // Seconds since the icon last changed.
        delta = Time.time - gen_time;

        // Every 0.2 seconds: running shows gps/4, initializing cycles gps/1 to gps/4 as num goes
        // 1, 2, 3, 4 and then wraps to 0, and any other status shows gps/5.
        if (delta > 0.2f)
        {
            gen_time = Time.time;
            num++;

            if (Input.location.status == LocationServiceStatus.Running)
            {
                uydu = (Texture2D)Resources.Load("gps/4");
            }
            else if (Input.location.status == LocationServiceStatus.Initializing)
            {
                uydu = (Texture2D)Resources.Load("gps/" + num);
            }
            else
            {
                uydu = (Texture2D)Resources.Load("gps/5");
            }

            if (num > 3) num = 0;
        }
    }

    // The location service started in Start is stopped when the screen is left.
    void OnDestroy()
    {
        Input.location.Stop();
    }
}
