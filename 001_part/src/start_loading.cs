/*
 * Runs the launch screen, which checks a per-device id before the main menu opens. Awake creates
 * the id file on first run, or sends a confirmation request unless the stored id already ends in
 * the confirmed marker. Update polls the services object for the answer and sets firstLoad and
 * getAuth from it. OnGUI draws either an activation button or a spinning image from those flags.
 * FixedUpdate advances the spin and loads the main menu once neither flag is set.
 */
using UnityEngine;
using System;
using System.IO;

public class start_loading : MonoBehaviour {

    public GUISkin genel;
    public GUIStyle pamukSTY;
	public GUIStyle pamukLblSTY;
    public Texture2D myRotatingTexture;
    
    /// <summary>
    /// Static, so it is shared across instances; each FixedUpdate tick adds one and it serves as
    /// both the spin angle in degrees and the countdown.
    /// </summary>
    private static float rotationAngle = 0;
    
    private bool firstLoad = false;
    private int ransay;

    public string createdGuid = string.Empty;
	public string guidLastChar = string.Empty;
    public bool getAuth = false;

    public bool actReqSent = false;
    public bool canPass = false;

    public string accInfo = string.Empty;

    public static services.AuthResult ares = new services.AuthResult();
    public static services.DemandResult actres = new services.DemandResult();
    public services serv = new services();

    public string path = string.Empty;

    void Awake() {
        // With int arguments the upper bound is excluded, so the value is 20 to 149; e.g. 60 loads
        // the menu on the tick where the angle reaches 61.
        this.ransay = UnityEngine.Random.Range(20, 150);
        ares = new services.AuthResult();
        actres = new services.DemandResult();
        this.firstLoad = false;
        string fileName = string.Empty;
        string accountInfo = string.Empty;

        fileName = Application.persistentDataPath + "/AppGuid.txt";
        accountInfo = Application.persistentDataPath + "/AccountInfo2.txt";

        generalInfo.FILE_PATH = fileName;
        generalInfo.AC_FILE_PATH = accountInfo;
        generalInfo.OS = "Android";


        Debug.Log("FileName: " + fileName);
        Debug.Log("AccountFile: " + accountInfo);

        // The id file holds the guid plus one marker character: "!" when first written, "*" once
        // the server has confirmed it.
        if (!File.Exists(fileName))
        {
            firstLoad = true;
            generalInfo.guid = Guid.NewGuid().ToString().ToLower();
            generalInfo.SaveContents(generalInfo.guid + "!", fileName);
        }
        else
        {
            createdGuid = generalInfo.ReadContents(generalInfo.FILE_PATH);
            guidLastChar = createdGuid.Substring(createdGuid.Length - 1, 1);
            Debug.Log("LastChar :" + guidLastChar);
            createdGuid = createdGuid.Substring(0, createdGuid.Length - 1);
            generalInfo.guid = createdGuid;
            // A "!" or any other marker except "*" means the id is unconfirmed, so getAuth holds
            // the splash until Update reads an answer.
            if (guidLastChar != "*")
            {
                getAuth = true;
                StartCoroutine(serv.GetAuthRequest(createdGuid));
                ares = serv.GetAuthResult();
            }
            else
            {
                firstLoad = false;
            }
        }

        if (File.Exists(accountInfo))
        {
            accInfo = generalInfo.ReadContents(generalInfo.AC_FILE_PATH);
            // Fields are read by position in the header's order, and the login is restored only
            // when the tenth field is "true".
            string[] st = accInfo.Split('|');
            //ADISOYADI|CEPTELEFON|EMAIL|TCKIMLIK|CINSIYETI|TOPLAMPUAN|KULLANILAN|BEKLEYEN|KULLANILABILIR|IsLoggedIn|Pass|
            if (st[9] == "true")
            {
                services.LoginResult l = User_menu.lres;
                l.ADISOYADI = st[0];
                l.CEPTELEFON = st[1];
                l.EMAIL = st[2];
                l.TCKIMLIK = st[3];
                l.CINSIYETI = st[4];
                l.TOPLAMPUAN = st[5];
                l.KULLANILAN = st[6];
                l.BEKLEYEN = st[7];
                l.KULLANILABILIR = st[8];
                l.IsLoggedIn = st[9];
                l.Pass = st[10];
                generalInfo.pass = l.Pass;
                generalInfo.uye = true;
            }
            else
            {
                generalInfo.uye = false;
            }
        }
        else
        {
            generalInfo.uye = false;
        }
    }
	void Start () {
		// Font sizes scale with screen width using integer division, e.g. 1080 pixels gives 54.
		this.pamukLblSTY.fontSize = Screen.width / 20;
		this.genel.button.fontSize = Screen.width / 20;
	}
	void OnGUI () {

        if (loading_win.pencere)
        {
            return;
        }

        if (firstLoad)
        {
            // The button is half the screen wide and centred: at width 1080 it starts at x 270 and
            // is 540 wide.
            if (GUI.Button(new Rect((Screen.width / 2f) - ((Screen.width / 2f) / 2f), (Screen.height / 2f), Screen.width / 2f, Screen.height / 10f), "Aktivasyon", genel.button))
            {
                // The id file still ends in "!" after quitting, so the next launch asks the server
                // again.
                Application.OpenURL("https://www.coachline.example/wsm/MobilOnay.php?MobilId=" + generalInfo.guid + "&MobilTanim=" + generalInfo.OS);
                Application.Quit();
            }
            GUI.Label(new Rect((Screen.width / 2f) - ((Screen.width / 1.4f) / 2), Screen.height / 5f, (Screen.width / 1.4f), Screen.width / 1.4f), "Güvenlik sebebiyle uygulamayı aktive etmeniz gerekiyor.", pamukLblSTY);
        }
        else
        {
            GUI.BeginGroup(new Rect(0, Screen.height / 14.5f, Screen.width, Screen.height));
            GUI.Label(new Rect((Screen.width / 2f) - ((Screen.width/1.4f) / 2), (Screen.height / 2) - ((Screen.width / 1.4f) / 2), (Screen.width / 1.4f), (Screen.width / 1.4f)), "", pamukSTY);
            // The rotation applies to the texture drawn after it, turning it around the screen
            // centre by the current angle.
            GUIUtility.RotateAroundPivot(rotationAngle, new Vector2(Screen.width / 2, Screen.height / 2));
            GUI.DrawTexture(new Rect(Screen.width / 2 - ((Screen.width / 1.7f) / 2), (Screen.height / 2) - ((Screen.width / 1.7f) / 2), Screen.width / 1.7f, Screen.width / 1.7f), myRotatingTexture);
            GUI.EndGroup();
        }
	}
	void Update () {
        
        if (getAuth)
        {
            ares = serv.GetAuthResult();
            Debug.Log("Onay Durum :" + ares.DURUM);
            // An empty status means no answer yet; returning here also skips the activation check
            // for this frame.
            if (ares.DURUM == null || ares.DURUM == string.Empty)
            {
                return;
            }
            if (ares.DURUM == "1")
            {
                getAuth = false;
                // Rewriting the marker as "*" makes the next Awake skip the request.
                generalInfo.SaveContents(generalInfo.guid + "*", generalInfo.FILE_PATH);
                firstLoad = false;
            }
            else
            {
                getAuth = false;
                message_win.showMessage("Uygulama Onaylanmamış. Lütfen aktive edin.");
                firstLoad = true;
            }
        }

        if (actReqSent)
        {
            actres = serv.GetActivationResult();
            if (actres.sonuc == null || actres.sonuc == string.Empty)
            {
                return;
            }
            // Only "0" is acted on; other results leave actReqSent set, so polling continues.
            if (actres.sonuc == "0")
            {
                actReqSent = false;
                generalInfo.SaveContents(generalInfo.guid + "*", generalInfo.FILE_PATH);
                firstLoad = false;
                canPass = true;
            }
        }
	}
	void FixedUpdate () {
        // The splash waits for the activation answer, so a slow or missing answer can't pass it.
		if (!firstLoad && !getAuth) {rotationAngle++;
			if (rotationAngle > this.ransay) {
				Application.LoadLevel ("main_menu");
			}
		}
        
	}
}
