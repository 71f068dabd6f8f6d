/*
 * A login screen with username and password text fields, a login button and a sign-up button that
 * opens an external page. A label of asterisks, one per password character, is drawn over the
 * password field. OnGUI watches which named field has focus and opens the touch keyboard with that
 * field's current text. Pressing login starts serv's login coroutine and sets getLogin, and Update
 * then polls serv each frame for the answer. On success, the profile values and password are saved
 * to generalInfo.AC_FILE_PATH and the main menu is loaded; any other answer shows an error.
 */
using UnityEngine;

public class User_menu : MonoBehaviour {

    public GUIStyle button;
    public GUIStyle devamSTY;
    public GUIStyle geriSTY;
    public GUIStyle kayit_STY;
    public GUIStyle user_field;
    public GUIStyle pass_field;
    public GUIStyle pass_holder;
    public GUIStyle user_button;
    public GUIStyle lbl;

    string userTXT = string.Empty;
    string passTXT = string.Empty;
    string passHolder = string.Empty;
    /// <summary>
    /// True from pressing login until Update handles an answer, success or failure.
    /// </summary>
    bool getLogin;
    TouchScreenKeyboard keyboard;
	TouchScreenKeyboardType tskt;
	/// <summary>
	/// Name of the control that had focus when OnGUI last looked, used to spot focus changes.
	/// </summary>
	string selectedInput = string.Empty;
	/// <summary>
	/// Text the touch keyboard opens with: the current contents of the focused field.
	/// </summary>
	string addtext = string.Empty;

    public services serv = new services();
    /// <summary>
    /// Static, so Awake replaces it with a fresh object each time the screen loads.
    /// </summary>
    public static services.LoginResult lres = new services.LoginResult();

    private void Awake()
    {
        lres = new services.LoginResult();
    }

    void Start()
    {
		// Hides the platform's own input line above the touch keyboard, so only the GUI fields
		// show the text.
		TouchScreenKeyboard.hideInput = true;
		addtext = string.Empty;

		selectedInput = string.Empty;

        user_button.fontSize =Screen.width / 15;
        button.fontSize = Screen.width / 25;
        kayit_STY.fontSize = Screen.width/18;
        user_field.fontSize = Screen.width / 15;
        user_field.padding.left = Screen.width / 4;
        user_field.padding.top = Screen.height / 40;
        pass_field.fontSize = 0;
        pass_field.padding.left = Screen.width / 4;
        pass_field.padding.right = Screen.width / 20;
        pass_field.padding.top = Screen.height / 40;
        pass_holder.fontSize = Screen.width / 15;
        pass_holder.padding.left = Screen.width / 4;
        pass_holder.padding.right = Screen.width / 20;
        pass_holder.padding.top = Screen.height / 40;
    }
    void OnGUI()
    {
        // Detecting Esc key to go back
		if (Event.current != null && 
			Event.current.isKey && 
			Event.current.keyCode == KeyCode.Escape &&
			Event.current.type == EventType.KeyDown)
        {
            // Esc first drops focus and closes the keyboard if a field is focused. Only with
            // nothing focused does it close the message or loading window, or leave the scene.
            if(GUI.GetNameOfFocusedControl() != string.Empty)
            {
				keyboard.active = false;
				GUI.FocusControl(string.Empty);
				selectedInput = string.Empty;
				addtext = string.Empty;
            }
            else
            {
                if (message_win.pencere == true)
                {
                    message_win.pencere = false;
                    return;
                }

                if (loading_win.pencere == true)
                {
                    loading_win.pencere = false;
                    return;
                }
                if(GUI.GetNameOfFocusedControl() == string.Empty)
                {
                    Application.LoadLevel("main_menu");
                    return;
                }
            }
        }
        // End of Esc handling
        if (message_win.pencere == true)
        {
            return;
        }

        if (GUI.Button(new Rect(Screen.width / 20, Screen.height / 20f, Screen.width / 5f, Screen.height / 15), string.Empty, geriSTY))
        {
			if(GUI.GetNameOfFocusedControl() != string.Empty)
            {
				keyboard.active = false;
				GUI.FocusControl(string.Empty);
				selectedInput = string.Empty;
				addtext = string.Empty;
            }
            Application.LoadLevel("main_menu");
        }

        // The group is shifted up by a fifth of the screen height, so positions inside it appear
        // higher: height/1.83 (about 0.546) lands near 0.346, and height/0.97 (about 1.031) near
        // 0.831.
        GUI.BeginGroup(new Rect(0, -Screen.height / 5, Screen.width, Screen.height * 2f));

        GUI.SetNextControlName("user_txt");
        // Username is limited to 11 characters.
        userTXT = GUI.TextField(new Rect(Screen.width / 8, Screen.height / 1.83f, Screen.width / 1.28f, Screen.height / 10), userTXT, 11, user_field);


        GUI.SetNextControlName("pass_txt");
        // Password is limited to 32 characters.
        passTXT = GUI.TextField(new Rect(Screen.width / 8, Screen.height / 1.545f, Screen.width / 1.28f, Screen.height / 10), passTXT, 32, pass_field);
        if (passTXT.Length > 0)
        {
            passHolder = string.Empty;
            // One asterisk per character, so "abc" shows "***", drawn after the field over the
            // same rectangle.
            for (int i = 0; i < passTXT.Length; i++)
            {
                passHolder += "*";
            }
            GUI.Label(new Rect(Screen.width / 8, Screen.height / 1.545f, Screen.width / 1.28f, Screen.height / 10), passHolder, pass_holder);
        }

		if (GUI.Button(new Rect(Screen.width / 8, Screen.height / 1.333f, Screen.width / 1.28f, Screen.height / 10), "Giriş", user_button))
        {
			if(GUI.GetNameOfFocusedControl() != string.Empty)
            {
				keyboard.active = false;
				GUI.FocusControl(string.Empty);
				selectedInput = string.Empty;
				addtext = string.Empty;
            }
            
            // Both fields must be non-empty; otherwise the password is cleared and a message
            // shown.
            if (userTXT != string.Empty && passTXT != string.Empty)
            {
                getLogin = true;
                StartCoroutine(serv.GetLoginRequest(userTXT, passTXT));
            }
            else
            {
                message_win.showMessage("Lütfen kullanıcı bilgilerini doldurunuz.\n" + userTXT);
                passTXT = string.Empty;
            }
        }

		if (GUI.Button(new Rect(Screen.width / 8, Screen.height / 0.97f, Screen.width / 1.28f, Screen.height / 10), "Üye Ol", kayit_STY))
        {
            Application.OpenURL("https://www.coachline.example/Card-Uye-Ol.php");
        }

        GUI.EndGroup();

		// Runs only when focus has changed since the last call. Names longer than four characters
		// that end in "_txt" (the two fields) open the keyboard with that field's text; losing
		// focus entirely closes it.
		if (selectedInput != GUI.GetNameOfFocusedControl())
		{
			selectedInput = GUI.GetNameOfFocusedControl();
			if (selectedInput.Length > 4 && 
				selectedInput.Substring((selectedInput.Length - 4)) == "_txt")
			{
				addtext = string.Empty;

				if (selectedInput == "user_txt")
				{
					if (userTXT != string.Empty)
					{
						addtext = userTXT;
					}

					tskt = TouchScreenKeyboardType.Default;
				}
				else if (selectedInput == "pass_txt")
				{
					if (passTXT != string.Empty)
					{
						addtext = passTXT;
					}

					tskt = TouchScreenKeyboardType.Default;
				}

				keyboard = TouchScreenKeyboard.Open(string.Empty, 
				                                    tskt, 
				                                    false, 
				                                    false, 
				                                    false, 
				                                    false, 
				                                    string.Empty);
				keyboard.text = addtext;
			}
			else if (GUI.GetNameOfFocusedControl() == string.Empty)
			{
				keyboard.active = false;
				GUI.FocusControl(string.Empty);
				selectedInput = string.Empty;
				addtext = string.Empty;
			}
		}
    }

    void Update()
    {
        if (getLogin)
        {
            lres = serv.GetLoginResult();
            
            // Null means no answer has arrived yet, so polling tries again next frame.
            if (lres.SIFREDOGRU == null) return;
            // "1" means success. SIFREDOGRU is set back to null and getLogin cleared so the answer
            // is not handled again.
            if (lres.SIFREDOGRU == "1")
            {
                lres.SIFREDOGRU = null;
                getLogin = false;

                generalInfo.uye = true;

                lres.IsLoggedIn = "true";
                generalInfo.pass = passTXT;
                // Eleven values joined with "|" in this fixed order, ending with IsLoggedIn and
                // the typed password; anything reading the file must split them in the same order.
                generalInfo.SaveContents(lres.ADISOYADI + "|" +
                                           lres.CEPTELEFON + "|" +
                                           lres.EMAIL + "|" +
                                           lres.TCKIMLIK + "|" +
                                           lres.CINSIYETI + "|" +
                                           lres.TOPLAMPUAN + "|" +
                                           lres.KULLANILAN + "|" +
                                           lres.BEKLEYEN + "|" +
                                           lres.KULLANILABILIR + "|" +
                                           lres.IsLoggedIn + "|" +
                                           passTXT, generalInfo.AC_FILE_PATH);

                Application.LoadLevel("main_menu");
            }
            else
            {
                // Any answer other than "1" is a failure: the loading window is hidden and the
                // stored password cleared, but the typed fields are kept for another try.
                lres.SIFREDOGRU = null;
                getLogin = false;
                lres.IsLoggedIn = "false";
                loading_win.pencere = false;
                generalInfo.pass = string.Empty;
                message_win.showMessage("Üyelik Bilgilerinizi Hatalı Girdiniz.\nLütfen Tekrar Deneyiniz.");
            }
           
        }
    }

	
}
