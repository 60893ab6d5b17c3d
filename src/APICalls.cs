/*
 * Handles phone-number registration, password reset and code verification against a remote HTTP
 * service, along with a connectivity probe and a reward pull that adds lives, boosters and gems in
 * PlayerPrefs. SubmitRegister, SubmitForgot and SubmitBtn validate the input fields and start
 * WaitForRegistration. A reply carrying a verification token switches to the code panel and sets
 * btnEvent, so the next SubmitBtn press runs WaitForCodeValidation, and ResendCode reuses the
 * stored token. Every request coroutine first plays a three-second loading animation, then waits
 * on its WWW request and reads the reply through ParseReply. A background thread writes HasNet,
 * which CheckForConnection reads later, and the fields whos, btnEvent, ChangePassword and
 * typeOfResendingCode carry flow state between calls.
 */
using System;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Plugins.SmartLevelsMap.Scripts;
using UnityEngine.UI;
using MiniJSON;

public class APICalls : MonoBehaviour {
	public InputField txtMobile;
	public InputField txtPassword;
	public InputField txtReTypePassword;
	public InputField txtMobileF;
	public InputField txtPasswordF;
	public InputField txtReTypePasswordF;
	public InputField txtVerifyCode;
	/// <summary>
	/// Set in Awake, so other scripts can reach this component once it has woken; if several copies
	/// wake, the last one wins.
	/// </summary>
	public static APICalls instance = null;

	public Text txtValidationPrompt;
	public Text txtValidationPromptForgot;
	public Text txtValidationPromptOnCode;
	public Text txtLogInORLogOut;
	public GameObject RegisterPanel;
	public GameObject EnterCodePanel;
	public GameObject SuccessfulRegistrationPanel;
	public GameObject TextPrompt;
	public GameObject TextCodePrompt;
	public GameObject ForgotPassword;


	public string AppName;
	public string strCodeValidateReply;
	/// <summary>
	/// Holds "registration" or "forgot_password", recorded when a request is sent; ResendCode uses
	/// it to pick the scenario parameter.
	/// </summary>
	public string typeOfResendingCode;
	/// <summary>
	/// Written only by the background probe thread as "Yes" or "No"; it stays empty until the first
	/// probe finishes.
	/// </summary>
	internal string HasNet = string.Empty;
	private bool InputISValid = false;
	private bool CodeInputISValid = false;
	private bool CodeSuccessValidate = false;

	/// <summary>
	/// Despite its name, this holds the verificationToken from the server reply, not the user's
	/// code; it is sent back as the token for validation and resend.
	/// </summary>
	public string strVerificationCode;
	/// <summary>
	/// Captured when the token arrives and saved as pp_PlayerMobile only after the code validates.
	/// </summary>
	private string strMobileToVerify;
	public bool isChecking = false;
	/// <summary>
	/// "Register" makes SubmitBtn send a registration or reset request, and "validateCode" makes it
	/// check the entered code; once validation succeeds it is set to empty, so SubmitBtn then does
	/// nothing.
	/// </summary>
	public string btnEvent = "Register";
	/// <summary>
	/// "register" selects the txtMobile/txtPassword fields; any other value selects the fields
	/// ending in F.
	/// </summary>
	internal string whos = string.Empty;
	/// <summary>
	/// Set to "True" by ChangeHeaderToChangePassword so SubmitBtn uses the reset endpoint;
	/// netError, HideLoadingPanel and a successful validation set it back to "False".
	/// </summary>
	public string ChangePassword;
	public Transform LoadingBar;

	public GameObject DataLoadingPanel;
	[SerializeField]
	private float currentAmount;

	[SerializeField]
	private float speed;

	public Text LoadingMessage;
	public GameObject loadingOKBtn;
	/// <summary>
	/// Replaced by each check without waiting on the previous thread, so an older probe may still
	/// write HasNet after a newer one starts.
	/// </summary>
	internal System.Threading.Thread checkNow;

	public PanelScript CallOnPanelScript;
	public App42_Storage callOnApp42_StorageScripts;

	/// <summary>
	/// Starts a first connectivity probe, clears the forms, and sets the login button label from
	/// the pp_CurrentlyLogin flag.
	/// </summary>
	void Start () {
		checkNow = new System.Threading.Thread(new System.Threading.ThreadStart(CheckForInternetConnectionStr));
		checkNow.Start();

		AppName = "KantoKrasKing";
		txtValidationPromptForgot.text = string.Empty;
		HideObjects ();

		if (PlayerPrefs.GetInt ("pp_CurrentlyLogin") == 1) { //UserLogged In
			txtLogInORLogOut.text = "LOGOUT";   
		} else {
			txtLogInORLogOut.text = "LOGIN";
			HideObjects ();
		}
	}

	void Awake(){
		instance = this;
	}

	void Update () {
	}

	/// <summary>
	/// Starts a fresh probe and shows the loading panel for a ten-second animation; HasNet is not
	/// read here.
	/// </summary>
	public void CheckNets(){
		checkNow = new System.Threading.Thread(new System.Threading.ThreadStart(CheckForInternetConnectionStr));
		checkNow.Start();
		DataLoadingPanel.SetActive (true);
		StartCoroutine (CheckForNets ());
	}

	/// <summary>
	/// The probe and CheckForConnection run side by side: the coroutine reads HasNet after three
	/// seconds, so a probe that has not finished by then leaves the previous value in place.
	/// </summary>
	public void CheckNet(){
		checkNow = new System.Threading.Thread(new System.Threading.ThreadStart(CheckForInternetConnectionStr));
		checkNow.Start();
		DataLoadingPanel.SetActive (true);
		StartCoroutine (CheckForConnection ());

	}

	/// <summary>
	/// Called once per tick; with speed 50 and a 0.02 s frame, each call adds 1, so the bar fills
	/// in about two seconds, then resets to 0 and hides the loading panel.
	/// </summary>
	public void StartDownloadAnimation()
	{
		if (currentAmount < 100) {
			currentAmount += speed * Time.deltaTime;
		} else {
			currentAmount = 0;
			DataLoadingPanel.SetActive (false);
		}
		LoadingBar.GetComponent<Image>().fillAmount = currentAmount/100;
	}

	/// <summary>
	/// Closes every login and registration panel but leaves the loading panel visible, so the error
	/// message and OK button set by the caller stay on screen.
	/// </summary>
	public void netError(){
		ChangePassword = "False";
		PanelScript.instance.Login_Panel.SetActive (false);
		PanelScript.instance.Register_Panel.SetActive (false); 
		PanelScript.instance.Reg_Confirm.SetActive (false); 
		PanelScript.instance.Reg_Success.SetActive (false); 
		PanelScript.instance.Login_Success.SetActive (false);
		Login.THIS.LoginPanel.SetActive (false);
		Login.THIS.LoginSuccessfulPanel.SetActive (false);
		PanelScript.instance.Login_Panel.SetActive (false);
	}

	/// <summary>
	/// Hides the loading and account panels and hands control back to the level map: settings
	/// button, level markers, lives panel, camera scrolling and character placement.
	/// </summary>
	public void HideLoadingPanel(){
		ChangePassword = "False";
		DataLoadingPanel.SetActive (false);
		PanelScript.instance.Login_Panel.SetActive (false);
		PanelScript.instance.Register_Panel.SetActive (false); 
		PanelScript.instance.Reg_Confirm.SetActive (false); 
		PanelScript.instance.Reg_Success.SetActive (false); 
		PanelScript.instance.Login_Success.SetActive (false);
		Login.THIS.LoginPanel.SetActive (false);
		Login.THIS.LoginSuccessfulPanel.SetActive (false);

		PanelScript.instance.OpenSettingButton ();
		// Requires a root object named LevelsMap with a child named Levels; GameObject.Find does
		// not return inactive objects.
		GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(true);
		PanelScript.instance.Life_Pan.SetActive (true);

		Camera.main.GetComponent<MapCamera>().enabled = true;
		LevelsMap._instance.PlaceCharacterToLastUnlockedLevel ();
		PanelScript.instance.Login_Panel.SetActive (false);
	}

	//NEW METHODs FOR REGISTRATION
	public void SubmitRegister(){
		// whos must be set before validating, because ValidateRegistrationInput picks its fields
		// from it.
		whos ="register";
		ValidateRegistrationInput ();
		if (InputISValid == true) {
			string url = "https://gw.sms-gateway.example/Registration.php?appCode=" + AppName + "&msisdn=" + txtMobile.text + "&password=" + WWW.EscapeURL (txtPassword.text);
			// Remembered so that ResendCode later asks the server for the registration scenario.
			typeOfResendingCode = "registration";

			WWW www = new WWW (url);
			StartCoroutine (WaitForRegistration (www));
			Debug.Log("Registration:" + AppName + " " + txtMobile.text);
		}
	}

	public void SubmitForgot(){
		// Same flow as SubmitRegister, but it reads the fields ending in F and calls the reset
		// endpoint.
		whos = "forgot";
		ValidateRegistrationInput ();
		if (InputISValid == true) {
			string url = "https://gw.sms-gateway.example/ForgotPassword.php?appCode=" + AppName + "&msisdn=" + txtMobileF.text + "&password=" + WWW.EscapeURL (txtPasswordF.text);
			typeOfResendingCode = "forgot_password";

			WWW www = new WWW (url);
			StartCoroutine (WaitForRegistration (www));
			Debug.Log("ChangePassword:" + AppName + " " + txtMobileF.text);
		}
	}
	public void ValidateCodeAll(){
		// Sends the stored token together with the typed code; it runs only if the code field is
		// non-empty.
		ValidateCodeInput ();
		if (CodeInputISValid == true) {
			string url = "http://gw.sms-gateway.example/SendTokenCode.php?appCode=" + AppName + "&Token=" + strVerificationCode + "&Code=" + txtVerifyCode.text;
			WWW www = new WWW (url);
			StartCoroutine (WaitForCodeValidation (www));
			Debug.Log (url);
		}
	}

	/// <summary>
	/// A single button shared by both stages, dispatched on btnEvent.
	/// </summary>
	public void SubmitBtn(){
			Debug.Log (btnEvent);
		
		if (btnEvent == "Register") {
			whos = "register";
			ValidateRegistrationInput ();
			if (InputISValid == true) {
					// In change-password mode the main registration fields are sent to the reset
					// endpoint instead of the registration one.
					if (ChangePassword == "True") {
						string url = "https://gw.sms-gateway.example/ForgotPassword.php?appCode=" + AppName + "&msisdn=" + txtMobile.text + "&password=" + WWW.EscapeURL (txtPassword.text);
						typeOfResendingCode = "forgot_password";

						WWW www = new WWW (url);
						StartCoroutine (WaitForRegistration (www));
						Debug.Log ("ChangePassword:" + AppName + " " + txtMobile.text);
					} else {
						string url = "https://gw.sms-gateway.example/Registration.php?appCode=" + AppName + "&msisdn=" + txtMobile.text + "&password=" + WWW.EscapeURL (txtPassword.text);
						typeOfResendingCode = "registration";

						WWW www = new WWW (url);
						StartCoroutine (WaitForRegistration (www));
						Debug.Log ("Registration:" + AppName + " " + txtMobile.text);
					}

			}
		}

		// This is a separate if rather than an else, yet it cannot fire in the same press after
		// the Register branch: btnEvent only changes after the coroutine's first yield.
		if (btnEvent == "validateCode") {
			ValidateCodeInput ();
			if (CodeInputISValid == true) {
				string url = "http://gw.sms-gateway.example/SendTokenCode.php?appCode=" + AppName + "&Token=" + strVerificationCode + "&Code=" + txtVerifyCode.text;
				WWW www = new WWW (url);
				StartCoroutine (WaitForCodeValidation (www));
				Debug.Log (url);
			}
		}

	}

	/// <summary>
	/// Disables map scrolling, plays a three-second animation, then waits for the response;
	/// scrolling is restored at the end or on the early exit.
	/// </summary>
	IEnumerator WaitForRegistration(WWW www){
		LevelsMap._instance.ScrollingEnabled = false;
		DataLoadingPanel.SetActive (true);
		LoadingMessage.text = "Please wait checking your Internet Connection...";
		isChecking = true;
		loadingOKBtn.SetActive (false);
			Debug.Log ("Checking Net");
			float timeStart = Time.time;
			while(Time.time < timeStart + 3f)
			{
				yield return new WaitForFixedUpdate(); 
				StartDownloadAnimation();
			}
		// wait until done
		yield return www;  

		// Cleared before the reply is read, so it returns to 1 only if a token arrives.
		PlayerPrefs.SetInt ("isValidating", 0);
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			// A reply containing this fixed marker string is treated as a rejected number; yield
			// break skips the final line, so scrolling is re-enabled here.
			if (www.text.Contains("globe|touch|smart|talkntext")) {
				TextPrompt.SetActive (true);
				txtValidationPrompt.text = "Invalid Mobile Number";
				txtValidationPromptForgot.text = "Invalid Mobile Number";
				DataLoadingPanel.SetActive (false);
				LevelsMap._instance.ScrollingEnabled = true;
				yield break;
			}
			Dictionary<string, object> WebReply = ParseReply (www.text);
			// Each key is handled on its own, so a reply with a token and other keys switches
			// panels and also shows those keys' values as prompts.
			foreach (KeyValuePair<string, object> entry in WebReply) {
				Debug.Log (entry.Key + ": " + entry.Value);
				if (entry.Key == "verificationToken") {
					strVerificationCode = Convert.ToString(entry.Value);
					RegisterPanel.SetActive(false);
					ForgotPassword.SetActive(false);
					EnterCodePanel.SetActive (true);
					PlayerPrefs.SetInt ("isValidating", 1); //isValidating mode is 1 or ON ;-) hohoho
					btnEvent = "validateCode";
					// Read before HideObjects, which empties the mobile fields.
					strMobileToVerify = whos == "register" ? txtMobile.text : txtMobileF.text;
					HideObjects ();
					PlayerPrefs.SetString ("Registered", "true");
					DataLoadingPanel.SetActive(false);
				} else {
					DataLoadingPanel.SetActive(false);
					Debug.Log("VALIDATION TEXT DISPLAY...." + Convert.ToString(entry.Value));
					TextPrompt.SetActive (true);
					txtValidationPrompt.text = Convert.ToString(entry.Value);
					txtValidationPromptForgot.text = Convert.ToString(entry.Value);
				}
			}
		} else {
			string strWebMessage = www.error;
			// An error text containing "host" is treated as a connection failure and closes the
			// account panels through netError; other errors are shown as they are.
			if (strWebMessage.Contains ("host")) {
				txtValidationPrompt.text = "Check your Internet Connection";
				txtValidationPromptForgot.text = "Check your Internet Connection";
				loadingOKBtn.SetActive (true);
				LoadingMessage.text = "Slow or No Internnet Connection Detected. Please check to proceed";
				netError ();
			} else {
				txtValidationPrompt.text = www.error;
				txtValidationPromptForgot.text = www.error;
				loadingOKBtn.SetActive (true);
			}
		}
		LevelsMap._instance.ScrollingEnabled = true;
	}

	/// <summary>
	/// Same wait pattern as WaitForRegistration; a "Success" key completes the flow, and any other
	/// key's value is shown under the code field.
	/// </summary>
	IEnumerator WaitForCodeValidation(WWW www){
		LevelsMap._instance.ScrollingEnabled = false;
		DataLoadingPanel.SetActive (true);
		LoadingMessage.text = "Please wait checking your Internet Connection...";
		isChecking = true;
		loadingOKBtn.SetActive (false);
			Debug.Log ("Checking Net");
			float timeStart = Time.time;
			while(Time.time < timeStart + 3f)
			{
				yield return new WaitForFixedUpdate(); 
				StartDownloadAnimation();
			}
		// wait until done
		yield return www;  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			Dictionary<string, object> WebReplyOnCode = ParseReply (www.text);
			foreach (KeyValuePair<string, object> entry in WebReplyOnCode) {
				Debug.Log (entry.Key + ": " + entry.Value);
				if (entry.Key == "Success") {
					// Leaves validating mode and shows the success panel; clearing btnEvent stops
					// SubmitBtn from sending further requests.
					PlayerPrefs.SetInt ("isValidating", 0); //isValidating mode is 0 or OFF ;-) hohoho
					EnterCodePanel.SetActive(false);
					ForgotPassword.SetActive(false);
					RegisterPanel.SetActive(false);
					SuccessfulRegistrationPanel.SetActive (true);
					btnEvent = string.Empty;
					ChangePassword = "False";
					// Stores the number captured when the token arrived, not whatever is in the
					// fields now.
					PlayerPrefs.SetString ("pp_PlayerMobile", strMobileToVerify);
					PlayerPrefs.SetString ("Registered", "true");

					DataLoadingPanel.SetActive(false);
				} else {
					TextCodePrompt.SetActive (true);
					txtValidationPromptOnCode.text = Convert.ToString(entry.Value);
					DataLoadingPanel.SetActive(false);
				}
			}
		} else {
			string strWebMessage = www.error;
			if (strWebMessage.Contains ("host")) {
				txtValidationPrompt.text = "Check your Internet Connection";
				loadingOKBtn.SetActive (true);
				LoadingMessage.text = "Slow or No Internnet Connection Detected. Please check to proceed";
				netError ();
			} else {
				txtValidationPrompt.text = www.error;
				loadingOKBtn.SetActive (true);
			}
		}
		LevelsMap._instance.ScrollingEnabled = true;
	}


	/// <summary>
	/// A "resendSuccess" key keeps the code stage active, and any other key is shown as a message
	/// under the code field.
	/// </summary>
	IEnumerator WaitForResendCode(WWW www){
		LevelsMap._instance.ScrollingEnabled = false;
		DataLoadingPanel.SetActive (true);
		LoadingMessage.text = "Please wait checking your Internet Connection...";
		isChecking = true;
		loadingOKBtn.SetActive (false);
		Debug.Log ("Checking Net");
		float timeStart = Time.time;
		while(Time.time < timeStart + 3f)
		{
			yield return new WaitForFixedUpdate(); 
			StartDownloadAnimation();
		}
		// wait until done
		yield return www;  
		if (www.error == null) {
			Debug.Log ("WWW Ok!: " + www.text);
			Dictionary<string, object> WebReplyResendCode = ParseReply (www.text);
			foreach (KeyValuePair<string, object> entry in WebReplyResendCode) {
				Debug.Log (entry.Key + ": " + entry.Value);
				if (entry.Key == "resendSuccess") {
					btnEvent = "validateCode";
					txtValidationPromptOnCode.text = "Resending Successful...";
					DataLoadingPanel.SetActive(false);
				} else {
					TextCodePrompt.SetActive (true);
					txtValidationPromptOnCode.text = Convert.ToString(entry.Value);
					DataLoadingPanel.SetActive(false);
				}
			}
		} else {
			string strWebMessage = www.error;
			if (strWebMessage.Contains ("host")) {
				txtValidationPrompt.text = "Check your Internet Connection";
				loadingOKBtn.SetActive (true);
				LoadingMessage.text = "Slow or No Internnet Connection Detected. Please check to proceed";
					netError ();
			} else {
				txtValidationPrompt.text = www.error;
				loadingOKBtn.SetActive (true);
			}
		}
		LevelsMap._instance.ScrollingEnabled = true;
	}

	/// <summary>
	/// Any value other than "registration", including null, sends the forgot_password scenario;
	/// strVerificationCode must already hold a token.
	/// </summary>
	public void ResendCode(){
		Debug.Log (btnEvent);
		if (typeOfResendingCode == "registration") {
			string url = "http://gw.sms-gateway.example/ResendCode.php?appCode=" + AppName + "&token=" + strVerificationCode + "&scenario=registration";
			WWW www = new WWW (url);
			StartCoroutine (WaitForResendCode (www));
			Debug.Log (url);
		} else {
			string url = "http://gw.sms-gateway.example/ResendCode.php?appCode=" + AppName + "&token=" + strVerificationCode + "&scenario=forgot_password";
			WWW www = new WWW (url);
			StartCoroutine (WaitForResendCode (www));
			Debug.Log (url);
		}

	}
	//END

	public void ValidateRegistrationInput(){
		// Both branches apply the same three checks to different field sets and leave the result
		// in InputISValid.
		if (whos == "register") {
			
			string mobileNum = txtMobile.text;			//Mobile Num
			string password = txtPassword.text;			//Password
			// A 7-digit number or a 5-character password fails here first, so short numbers get
			// the general length message rather than the mobile one.
			if ((mobileNum.Length < 8) || (password.Length < 6)) {
				TextPrompt.SetActive (true);
				txtValidationPrompt.text = "Null or Invalid Lenght of Mobile or Password";
				txtValidationPromptForgot.text = "Null or Invalid Lenght of Mobile or Password";
				Debug.Log ("Check Mobile or Password Length");
				InputISValid = false;
			} else if (txtPassword.text != txtReTypePassword.text) {	
				TextPrompt.SetActive (true);
				txtValidationPrompt.text = "Password & Retype fields does not match";
				txtValidationPromptForgot.text = "Password & Retype fields does not match";
				Debug.Log ("Check Mobile or Password Length");
				InputISValid = false;
			} else if (mobileNum.Length > 11 || mobileNum.Length < 11) {	
				TextPrompt.SetActive (true);
				txtValidationPrompt.text = "Invalid Mobile Num lenght";
				txtValidationPromptForgot.text = "Invalid Mobile Num lenght";
				Debug.Log ("Check Mobile or Password Length");
				InputISValid = false;
			} else {
				InputISValid = true;
			}
		} else {
			string mobileNum = txtMobileF.text;			//Mobile Num
			string password = txtPasswordF.text;			//Password
			if ((mobileNum.Length < 8) || (password.Length < 6)) {
				TextPrompt.SetActive (true);
				txtValidationPrompt.text = "Null or Invalid Lenght of Mobile or Password";
				txtValidationPromptForgot.text = "Null or Invalid Lenght of Mobile or Password";
				Debug.Log ("Check Mobile or Password Length");
				InputISValid = false;
			} else if (txtPasswordF.text != txtReTypePasswordF.text) {	
				TextPrompt.SetActive (true);
				txtValidationPrompt.text = "Password & Retype fields does not match";
				txtValidationPromptForgot.text = "Password & Retype fields does not match";
				Debug.Log ("Check Mobile or Password Length");
				InputISValid = false;
			} else if (mobileNum.Length > 11 || mobileNum.Length < 11) {	
				TextPrompt.SetActive (true);
				txtValidationPrompt.text = "Invalid Mobile Num lenght";
				txtValidationPromptForgot.text = "Invalid Mobile Num lenght";
				Debug.Log ("Check Mobile or Password Length");
				InputISValid = false;
			} else {
				InputISValid = true;
			}
		}
	}

	/// <summary>
	/// Checks only that the code is non-empty: "1" passes and "" fails; the content is not checked.
	/// </summary>
	public void ValidateCodeInput(){
		string InputValidation = txtVerifyCode.text;
		Debug.Log ("Nasa Validate");
		if (InputValidation.Length <= 0) {
			TextCodePrompt.SetActive (true);
			txtValidationPromptOnCode.text = "Please enter a valid code.";
			CodeInputISValid = false;
			Debug.Log ("Please enter a valid code.");
		} else {
			CodeInputISValid = true;
		}
	}


	/// <summary>
	/// Runs the bar for ten seconds, one call every 0.1 s; once the bar reaches 100,
	/// StartDownloadAnimation hides the panel.
	/// </summary>
	IEnumerator CheckForNets(){
		float startTime = Time.time;
		while (Time.time < startTime + 10) {
			StartDownloadAnimation ();
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Shows the panel, animates for three seconds, then opens the login panel only if the probe
	/// has reported "Yes".
	/// </summary>
	IEnumerator CheckForConnection(){
		LevelsMap._instance.ScrollingEnabled = false;
		DataLoadingPanel.SetActive (true);
		LoadingMessage.text = "Please wait checking your Internet Connection...";
		isChecking = true;
		loadingOKBtn.SetActive (false);
			Debug.Log ("Checking Net");
			float timeStart2 = Time.time;
			while (Time.time < timeStart2 + 3f) {
				yield return new WaitForFixedUpdate ();
				StartDownloadAnimation ();
			}
		// "No", or the empty string before any probe finishes, goes to the no-connection branch.
		if (HasNet.Equals ("Yes")) {

			isChecking = false;
			DataLoadingPanel.SetActive(false);
			currentAmount = 0;
			PanelScript.instance.Login_Panel.SetActive (true);

		} else {
			// Keeps the loading panel open with the OK button and resets the bar so the next check
			// starts from zero.
			PanelScript.instance.ShowLogin (false);
			Debug.Log ("No internet");
			TextPrompt.SetActive (true);
			txtValidationPrompt.text = "Slow or No Internnet Connection Detected. Please check to proceed";
			loadingOKBtn.SetActive (true);
			LoadingMessage.text = "Slow or No Internnet Connection Detected. Please check to proceed";
			DataLoadingPanel.SetActive (true);
			currentAmount = 0;
		}
		LevelsMap._instance.ScrollingEnabled = true;
	}

	/// <summary>
	/// Runs on a worker thread and only writes a string field: if opening the stream succeeds, the
	/// result is "Yes", and any exception sets "No".
	/// </summary>
	public void CheckForInternetConnectionStr()
	{
		try {
			using (var client = new WebClient())
			{
				using (client.OpenRead("http://www.google.com"))
				{
					HasNet = "Yes";
				}
			}
		}
		catch
		{
			HasNet = "No";
		}
	}


	/// <summary>
	/// Clears every input and prompt; callers that need the typed number must read it first.
	/// </summary>
	public void HideObjects(){
		TextPrompt.SetActive (false);
		TextCodePrompt.SetActive (false);
		ForgotPassword.SetActive (false);
		txtMobile.text = string.Empty;
		txtReTypePassword.text = string.Empty;
		txtPassword.text = string.Empty;
		txtMobileF.text = string.Empty;
		txtReTypePasswordF.text = string.Empty;
		txtPasswordF.text = string.Empty;
		txtValidationPromptForgot.text = string.Empty;
		txtValidationPrompt.text = string.Empty;
	}

	public void ChangeHeaderToChangePassword(){
		// Switches SubmitBtn to the reset endpoint until a later call sets the flag back to
		// "False".
		ChangePassword = "True";
		ForgotPassword.SetActive (true);
	}

	public void CheckForAppObjects(){
		// Sends the stored pp_AccessToken, or the empty string when none is saved.
		string url = "http://gw.sms-gateway.example/AppObjectsRequestTM.php?identityToken="+PlayerPrefs.GetString("pp_AccessToken");
		WWW www = new WWW (url);
		StartCoroutine (WaitForAppObjectChecker (www));
	}

	/// <summary>
	/// Unlike the other request coroutines, it does not open the loading panel itself, and it
	/// changes nothing when the request fails.
	/// </summary>
	IEnumerator WaitForAppObjectChecker(WWW www){
		LevelsMap._instance.ScrollingEnabled = false;
		LoadingMessage.text = "Please wait checking your data...";
		isChecking = true;
		loadingOKBtn.SetActive (false);
			Debug.Log ("Checking Net");
			float timeStart = Time.time;
			while(Time.time < timeStart + 3f)
			{
				yield return new WaitForFixedUpdate(); 
				StartDownloadAnimation();
			}
		// wait until done
		yield return www;  
		if (www.error == null) {
			string URLResult = www.text;

			// Each marker word in the reply adds one of that item, and the stored value is written
			// only when at least one marker is found.
			int countLife = TextTool.CountStringOccurrences( URLResult, "LIFE" );
			int totalLife = countLife + PlayerPrefs.GetInt ("Lifes");
			if (countLife > 0) {
				PlayerPrefs.SetInt ("Lifes", totalLife);
			}
			int countBooster1 = TextTool.CountStringOccurrences( URLResult, "BAWANG" );
			int totalBooster1 = countBooster1 + PlayerPrefs.GetInt ("Boost1");
			if (countBooster1 > 0) {
				PlayerPrefs.SetInt ("Boost1", totalBooster1);
			}
			int countBooster2 = TextTool.CountStringOccurrences( URLResult, "SUKA" );
			int totalBooster2 = countBooster2 + PlayerPrefs.GetInt ("Boost2");
			if (countBooster2 > 0) {
				PlayerPrefs.SetInt ("Boost2", totalBooster2);
			}
			int countBooster3 = TextTool.CountStringOccurrences( URLResult, "KALAMANSI" );
			int totalBooster3 = countBooster3 + PlayerPrefs.GetInt ("Boost3");
			if (countBooster3 > 0) {
				PlayerPrefs.SetInt ("Boost3", totalBooster3);
			}
			Debug.Log("TOTAL COUNT OF LIFE BONUS: " + countLife);
			// Each gem amount is counted separately, and every block re-reads Gems, so the amounts
			// stack: two "10000" and one "30000" add 50000.
			int count10K = TextTool.CountStringOccurrences( URLResult, "10000" );
			int total10K2add= 10000 * count10K;
			int total10KNow = total10K2add + PlayerPrefs.GetInt ("Gems");
			if (count10K > 0) {
				PlayerPrefs.SetInt ("Gems", total10KNow);
			}
			Debug.Log("TOTAL COUNT OF Gems Pulled: 10K   " + total10KNow);
			int count30K = TextTool.CountStringOccurrences( URLResult, "30000" );
			int total30K2add= 30000 * count30K;
			int total30KNow = total30K2add + PlayerPrefs.GetInt ("Gems");
			if (count30K > 0) {
				PlayerPrefs.SetInt ("Gems", total30KNow);
			}
			Debug.Log("TOTAL COUNT OF Gems Pulled: 30K   " + total30KNow);

			int count60K = TextTool.CountStringOccurrences( URLResult, "60000" );
			int total60K2add= 60000 * count60K;
			int total60KNow = total60K2add + PlayerPrefs.GetInt ("Gems");
			if (count60K > 0) {
				PlayerPrefs.SetInt ("Gems", total60KNow);
			}
			Debug.Log("TOTAL COUNT OF Gems Pulled: 60K   " + total60KNow);

			// Writes the updated counts to disk at once rather than waiting for the application to
			// quit.
			PlayerPrefs.Save ();
		}
		LevelsMap._instance.ScrollingEnabled = true;
	}

	// A reply that is not a JSON object is taken whole as a message to show.
	internal static Dictionary<string, object> ParseReply(string text){
		// The as-cast yields null for any deserialized value that is not a JSON object, such as an
		// array, number or string, and the ?? then wraps the raw text.
		return Json.Deserialize (text) as Dictionary<string, object> ?? new Dictionary<string, object> { { "message", text } };
	}

	public static class TextTool
	{
		/// <summary>
		/// Count the number of times a string occurs in another string.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="pattern">The pattern to search for.</param>
		/// <returns>The number of times the pattern was found in the text.</returns>
		public static int CountStringOccurrences(string text, string pattern)
		{
			int count = 0;
			int i = 0;
			// Searching resumes after each match, so matches do not overlap: "aaaa" with pattern
			// "aa" counts 2, not 3.
			while ((i = text.IndexOf(pattern, i)) != -1)
			{
				i += pattern.Length;
				count++;
			}
			return count;
		}
	}
}
