/*
 * Drives the mobile-number login and the subscription check behind the game's login panel.
 * SubmitBtn validates the two input fields, sends them as a login query and starts
 * WaitForLoginValidation, which stores the returned tokens in PlayerPrefs and, once an accessToken
 * key arrives, waits and calls ValidateSubscription. The subscription coroutines treat a reply
 * body of exactly "200" as subscribed and record the outcome under pp_CurrentlySubscribe. Every
 * request coroutine first disables map scrolling and shows the shared loading panel for at least
 * three seconds, then sends transport errors to onNetError or onServerError. The submit button
 * stays disabled from the request until one of the re-enabling paths runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.command;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;
using MiniJSON;
using UnityEngine.SceneManagement;

using Assets.Plugins.SmartLevelsMap.Scripts;


public class Login : MonoBehaviour {


    public EventLogging CallOnEventLogging;

    public Text txtPromptValidate;
    public Text txtPromptValidateForgot;
    public InputField txtMobileNum;
    public InputField txtPassword;
    public Text LoginSuccessfulPanelTXT1;
    public Text LoginSuccessfulPanelTXT2;
    public Text LoginSuccessfulPanelTXT3;
    public GameObject PrompForValidation;
    public GameObject LoginSuccessfulPanel;
    public GameObject LoginPanel;
    public GameObject SubmitBtnObject;
    public APICalls callONScriptAPICalls;
    public Text txtLogInORLogOut;
    public App42_Storage callOnApp42_StorageScripts;
    /// <summary>
    /// Result of the most recent ValidateLoginInput call. SubmitBtn and ValidateSubscription read
    /// it right after calling that method, so it only holds a meaningful value in that order.
    /// </summary>
    bool InputISValid;
    public string AppName;
    /// <summary>
    /// Set in Awake so other scripts can reach the current instance; a Login that wakes later
    /// replaces it.
    /// </summary>
    public static Login THIS;


    // Use this for initialization
    void Start() {
        // Hides the prompt and clears both message texts so the panel never opens with a leftover
        // error.
        PrompForValidation.SetActive(false);
        txtPromptValidate.text = string.Empty;
        txtPromptValidateForgot.text = string.Empty;
    }

    // Update is called once per frame
    void Update() {

    }


    void Awake()
    {
        THIS = this;
    }


    public void SubmitBtn()
    {
        // Overwritten on every submit, so any value set in the inspector is never used.
        AppName = "KantoKrasKing";
        txtPromptValidate.text = string.Empty;
        ValidateLoginInput();
        // No request is sent when validation fails; ValidateLoginInput has already shown the
        // prompt and re-enabled the button.
        if (InputISValid)
        {
           

            // Both fields are URL-escaped so characters such as & or spaces in the password cannot
            // split the query string.
            string url = "https://gw.sms-gateway.example/Login.php?appCode=" + AppName + "&msisdn=" + WWW.EscapeURL(txtMobileNum.text) + "&password=" + WWW.EscapeURL(txtPassword.text);

            WWW www = new WWW(url);
            StartCoroutine(WaitForLoginValidation(www));
            // Disabling the button blocks a second concurrent request. Only the server-error path,
            // the failed-login branch and CleanVariables turn it back on.
            SubmitBtnObject.GetComponent<Button>().interactable = false;
            }
    }

    /// <summary>
    /// Hides both the success panel and the login panel after a connection failure, so the loading
    /// panel with its exit button is what remains on screen. The submit button is not re-enabled
    /// here.
    /// </summary>
    public void onNetError()
    {
        LoginSuccessfulPanel.SetActive(false);
        LoginPanel.SetActive(false);

    }

    // A failed request leaves the way out of the loading panel, the submit button and the error shown.
    void onServerError()
    {
        callOnApp42_StorageScripts.ShowPullDataPanelExitBtn.SetActive(true);
        SubmitBtnObject.GetComponent<Button>().interactable = true;
        PrompForValidation.SetActive(true);
    }


    /// <summary>
    /// Rewrites a number that starts with 09 into the 63 form: 09171234567 drops its leading 0,
    /// giving 639171234567. It still calls ValidateLoginInput, which checks the input fields rather
    /// than msisdn, so the query is only sent when those fields pass.
    /// </summary>
    public void ValidateSubscription(string msisdn)
    {
        AppName = "KantoKrasKing";

        if (msisdn.StartsWith("09"))
        {
            // Math.Min caps the Substring length. A longer number keeps only ten digits after the
            // 0, and a short one such as 09123 becomes 639123 without throwing.
            msisdn = "63" + msisdn.Substring(1, Math.Min(10, msisdn.Length - 1));
        }

        ValidateLoginInput();
        if (InputISValid)
        {
            string url = "https://gw.sms-gateway.example/SubsChecker1.php?service_code=MBACKEND_KANTOKRASKING&msisdn=" + WWW.EscapeURL(msisdn);

            WWW www = new WWW(url);
            StartCoroutine(WaitForSubscriptionChecker(www));
            SubmitBtnObject.GetComponent<Button>().interactable = false;
        }
    }



    /// <summary>
    /// On "200" it marks the player subscribed and shows the thank-you texts. On any other body it
    /// stores pp_CurrentlySubscribe as 0 but still shows the success panel. Both outcomes set
    /// Launched and pp_CurrentlyLogin to 1 and call CheckForAppObjects.
    /// </summary>
    IEnumerator WaitForSubscriptionChecker(WWW www)
    {
        LevelsMap._instance.ScrollingEnabled = false;
        callOnApp42_StorageScripts.ShowPullDataPanelExitBtn.SetActive(false);
        callOnApp42_StorageScripts.LoadingMessage.text = "Please wait checking your subscription";
        callOnApp42_StorageScripts.ShowPullDataPanel.SetActive(true);
        float timeStart = Time.time;

        // Keeps the loading animation running for at least three seconds of game time, even when
        // the response is already complete. WaitForFixedUpdate makes StartDownloadAnimation run
        // once per physics step.
        while (Time.time < timeStart + 3)
        {
            yield return new WaitForFixedUpdate();
            callOnApp42_StorageScripts.StartDownloadAnimation();
        }
        // Suspends until the download finishes; if it finished during the loop above, this resumes
        // at once.
        yield return www;

        if (www.error == null)
        {

            // Any other body, including an empty one or 200 with trailing whitespace, takes the
            // not-subscribed branch.
            if (www.text == "200")
            {
                callONScriptAPICalls.CheckForAppObjects();
                PlayerPrefs.SetInt("Launched", 1);
                PlayerPrefs.SetInt("pp_CurrentlySubscribe", 1);
                PlayerPrefs.SetString("Registered", "true");
                Debug.Log("USER IS SUBSCRIBE AND UPDATE ON PLAYERPREFS...: " + www.text);

                // GameObject.Find only finds active objects, so this throws if CanvasGlobal is
                // missing or inactive; Transform.Find can still reach an inactive Login_Panel.
                GameObject.Find("CanvasGlobal").transform.Find("Login_Panel").gameObject.SetActive(false);

                LoginSuccessfulPanelTXT2.text = "THANK YOU FOR YOUR SUBSCRIPTION.";
                LoginSuccessfulPanelTXT3.text = "PLEASE WAIT WHILE WE UPDATE YOUR LOCAL DATA.";
                LoginSuccessfulPanel.SetActive(true);
                Debug.Log("MOBTEL TO CHECK: " + txtMobileNum.text);
                Debug.Log("CURRENTLY SUBSCIRBE:./..." + PlayerPrefs.GetInt("pp_CurrentlySubscribe"));
                // CleanVariables empties the number field, so the log line above must run before
                // it to print the number.
                CleanVariables();
                callOnApp42_StorageScripts.SuccessBtn.SetActive(true);
                callOnApp42_StorageScripts.ShowPullDataPanel.SetActive(false);
                txtLogInORLogOut.text = "LOGOUT";

            }
            else
            {
                CleanVariables();
                PlayerPrefs.SetInt("pp_CurrentlySubscribe", 0);
                callONScriptAPICalls.CheckForAppObjects();
                Debug.Log("USER IS NOT SUBSCRIBE......");

                GameObject.Find("CanvasGlobal").transform.Find("Login_Panel").gameObject.SetActive(false);
                LoginPanel.SetActive(false);

                LoginSuccessfulPanel.SetActive(true);
                PlayerPrefs.SetInt("Launched", 1);
                callOnApp42_StorageScripts.SuccessBtn.SetActive(true);
                callOnApp42_StorageScripts.ShowPullDataPanel.SetActive(false);
                txtLogInORLogOut.text = "LOGOUT";
            }
            PlayerPrefs.SetInt("pp_CurrentlyLogin", 1);
            LevelsMap._instance.ScrollingEnabled = true;
        }
        else
        {
            string strWebMessage = www.error;

            // An error message containing "host" is treated as no connectivity: the exit button is
            // shown and onNetError hides the panels. Any other error text is shown verbatim, and
            // onServerError restores the submit button.
            if (strWebMessage.Contains("host"))
            {

                txtPromptValidate.text = "Check your Internet Connection";
                callOnApp42_StorageScripts.LoadingMessage.text = "Slow or No Internnet Connection Detected. Please check to proceed";
                callOnApp42_StorageScripts.ShowPullDataPanelExitBtn.SetActive(true);
                onNetError();

            }
            else
            {

                txtPromptValidate.text = www.error;
                onServerError();

            }
          LevelsMap._instance.ScrollingEnabled = true;
        }


    }



    /// <summary>
    /// Applies the same number rewrite as ValidateSubscription but skips the input-field check, so
    /// it works when the login form is empty.
    /// </summary>
    public void ValidateSubscriptions(string msisdn)
    {
        AppName = "KantoKrasKing";

        if (msisdn.StartsWith("09"))
        {
            msisdn = "63" + msisdn.Substring(1, Math.Min(10, msisdn.Length - 1));
        }


        string url = "https://gw.sms-gateway.example/SubsChecker1.php?service_code=MBACKEND_KANTOKRASKING&msisdn=" + WWW.EscapeURL(msisdn);

        WWW www = new WWW(url);
        StartCoroutine(WaitForSubscriptionCheckers(www));
        SubmitBtnObject.GetComponent<Button>().interactable = false;

    }



    /// <summary>
    /// Differs from WaitForSubscriptionChecker in its success handling. It skips
    /// CheckForAppObjects, pp_CurrentlyLogin, the LOGOUT text and the success panel, and both
    /// outcomes hand control to PanelScript.instance.onthego(true).
    /// </summary>
    IEnumerator WaitForSubscriptionCheckers(WWW www)
    {
        LevelsMap._instance.ScrollingEnabled = false;
        callOnApp42_StorageScripts.ShowPullDataPanelExitBtn.SetActive(false);
        callOnApp42_StorageScripts.LoadingMessage.text = "Please wait checking your subscription";
        callOnApp42_StorageScripts.ShowPullDataPanel.SetActive(true);
        float timeStart = Time.time;

        while (Time.time < timeStart + 3)
        {
            yield return new WaitForFixedUpdate();
            callOnApp42_StorageScripts.StartDownloadAnimation();
        }
        yield return www;

        if (www.error == null)
        {

            if (www.text == "200")
            {

                PlayerPrefs.SetInt("Launched", 1);
                PlayerPrefs.SetInt("pp_CurrentlySubscribe", 1);
                PlayerPrefs.SetString("Registered", "true");
                Debug.Log("USER IS SUBSCRIBE AND UPDATE ON PLAYERPREFS...: " + www.text);

                GameObject.Find("CanvasGlobal").transform.Find("Login_Panel").gameObject.SetActive(false);


                Debug.Log("CURRENTLY SUBSCIRBE:./..." + PlayerPrefs.GetInt("pp_CurrentlySubscribe"));
                CleanVariables();
                callOnApp42_StorageScripts.ShowPullDataPanel.SetActive(false);
                PanelScript.instance.onthego(true);



            }
            else
            {
                CleanVariables();
                PlayerPrefs.SetInt("pp_CurrentlySubscribe", 0);


                Debug.Log("USER IS NOT SUBSCRIBE......");

                GameObject.Find("CanvasGlobal").transform.Find("Login_Panel").gameObject.SetActive(false);
                LoginPanel.SetActive(false);


                PlayerPrefs.SetInt("Launched", 1);
                callOnApp42_StorageScripts.ShowPullDataPanel.SetActive(false);
                PanelScript.instance.onthego(true);
            }
            LevelsMap._instance.ScrollingEnabled = true;
        }
        else
        {
            string strWebMessage = www.error;

            if (strWebMessage.Contains("host"))
            {

                txtPromptValidate.text = "Check your Internet Connection";
                callOnApp42_StorageScripts.LoadingMessage.text = "Slow or No Internnet Connection Detected. Please check to proceed";
                callOnApp42_StorageScripts.ShowPullDataPanelExitBtn.SetActive(true);
                onNetError();

            }
            else
            {

                txtPromptValidate.text = www.error;
                onServerError();


            }
            LevelsMap._instance.ScrollingEnabled = true;
        }


    }






    /// <summary>
    /// Rejects a number shorter than 8 characters or a password shorter than 6, then rejects
    /// numbers that begin with 63, matching the prompt that asks for the 09 form. For example,
    /// 0917123 (7 characters) fails the length check, 639171234567 fails the prefix check, and
    /// 09171234567 with password abc123 passes. Only length and prefix are checked; the characters
    /// are never tested for digits.
    /// </summary>
    public void ValidateLoginInput()
    {
        string mobTelNo = txtMobileNum.text;
        string mobPassWd = txtPassword.text;

        if ((mobTelNo.Length < 8) || (mobPassWd.Length < 6))
        {
            PrompForValidation.SetActive(true);
            txtPromptValidate.text = "Null or Invalid Lenght of Mobile or Password";
            InputISValid = false;
            // Each failure re-enables the button, because ValidateSubscription may have been
            // reached with it already disabled.
            SubmitBtnObject.GetComponent<Button>().interactable = true;
        }
        else if (mobTelNo.StartsWith("63"))
        {
            PrompForValidation.SetActive(true);
            txtPromptValidate.text = "Mobile Number Format should be 09...";
            InputISValid = false;
            SubmitBtnObject.GetComponent<Button>().interactable = true;
            Debug.Log("INVALID ENTRY 63...");
        }
        else
        {
            InputISValid = true;
        }
    }

    /// <summary>
    /// Hides the lives panel and shows the loading panel, then parses the reply with
    /// APICalls.ParseReply. The outcome depends on which keys the reply holds and in what order
    /// they are enumerated.
    /// </summary>
    IEnumerator WaitForLoginValidation(WWW www)
    {
        PanelScript.instance.Life_Pan.SetActive(false);
        LevelsMap._instance.ScrollingEnabled = false;
        callOnApp42_StorageScripts.ShowPullDataPanelExitBtn.SetActive(false);
        callOnApp42_StorageScripts.LoadingMessage.text = "Please wait checking Game Data";
        callOnApp42_StorageScripts.ShowPullDataPanel.SetActive(true);
        float timeStart = Time.time;

        while (Time.time < timeStart + 3)
        {
            yield return new WaitForFixedUpdate();
            callOnApp42_StorageScripts.StartDownloadAnimation();
        }

        yield return www;

        if (www.error == null)
        {
            Debug.Log("WWW Ok!LOGIN");

            var WebReply = APICalls.ParseReply(www.text);
            // Each key is handled in enumeration order. An accessToken key completes login. Every
            // other key, identityToken included, hides the loading panel, shows the prompt and
            // re-enables submit.
            foreach (KeyValuePair<string, object> item in WebReply)
            {
                Debug.Log(item.Key);


                if (item.Key == "accessToken")
                {
                    PlayerPrefs.SetString("pp_AccessToken", Convert.ToString(item.Value));
                }

                if (item.Key == "identityToken")
                {
                    PlayerPrefs.SetString("pp_IdentityToken", Convert.ToString(item.Value));
                }

                // Written on every iteration, so the number is stored whenever the reply has at
                // least one key.
                PlayerPrefs.SetString("pp_PlayerMobile", txtMobileNum.text);

                if (item.Key == "accessToken")
                {
                    callOnApp42_StorageScripts.ShowPullDataPanel.SetActive(false);
                    LevelsMap._instance.ScrollingEnabled = true;
                    txtLogInORLogOut.text = "LOGOUT";
                    callOnApp42_StorageScripts.CheckIfPlayerAlreadyExist(txtMobileNum.text);
                    PanelScript.instance.TextOnSubs.text = "Play for a cause! You must be subscribe to keep playing! text KKK to 2346.\n P5.00/Day.";
                    // Pauses three seconds before the subscription check; the foreach then resumes
                    // with the next key.
                    yield return new WaitForSeconds(3f);
                    // Reads txtMobileNum again. The field still holds the number because
                    // CleanVariables has not run on this path.
                    ValidateSubscription(txtMobileNum.text);
                    // Events are sent after the subscription check starts, and then the stored log
                    // string is emptied.
                    CallOnEventLogging.LogGameEventsBatch();
                    PlayerPrefs.SetString("pp_EventLogs", string.Empty);
                    txtPromptValidate.text = string.Empty;

                }
                else
                {
                    callOnApp42_StorageScripts.ShowPullDataPanel.SetActive(false);
                    LevelsMap._instance.ScrollingEnabled = true;
                    // When the value equals the identity token just stored, the prompt text is
                    // cleared; otherwise the value itself is shown as the message.
                    if (PlayerPrefs.GetString("pp_IdentityToken") == Convert.ToString(item.Value))
                    {
                        txtPromptValidate.text = string.Empty;
                    }
                    else
                    {
                        txtPromptValidate.text = Convert.ToString(item.Value);
                    }


                    PrompForValidation.SetActive(true);
                    SubmitBtnObject.GetComponent<Button>().interactable = true;
                }
            }
        }
        else
        {
            // Same error split as the subscription coroutines: a message mentioning "host" goes to
            // onNetError, and anything else is shown and goes to onServerError.
            string strWebMessage = www.error;

            if (strWebMessage.Contains("host"))
            {

                txtPromptValidate.text = "Check your Internet Connection";
                callOnApp42_StorageScripts.LoadingMessage.text = "Slow or No Internnet Connection Detected. Please check to proceed";
                callOnApp42_StorageScripts.ShowPullDataPanelExitBtn.SetActive(true);
                onNetError();

            }
            else
            {

                txtPromptValidate.text = www.error;
                onServerError();


            }
            LevelsMap._instance.ScrollingEnabled = true;
        }

    }
    /// <summary>
    /// The flag is stored on the APICalls singleton as the string True or False, not as a bool.
    /// </summary>
    public void SetChangePasswordToTrue()
    {
        APICalls.instance.ChangePassword = "True";
    }
    public void SetChangePasswordToFalse()
    {
        APICalls.instance.ChangePassword = "False";
    }
    /// <summary>
    /// Returns the form to its starting state. The subscription coroutines call it once their reply
    /// is handled.
    /// </summary>
    public void CleanVariables()
    {
        txtPromptValidate.text = string.Empty;
        txtMobileNum.text = string.Empty;
        txtPassword.text = string.Empty;
        SubmitBtnObject.GetComponent<Button>().interactable = true;
        PrompForValidation.SetActive(false);
    }

    /// <summary>
    /// Starts a ping and always waits the full five seconds of game time, polling every 0.1 s
    /// without leaving early. Connectivity is judged only by whether the ping has finished by then;
    /// if not, the prompt is shown and onNetError runs.
    /// </summary>
    IEnumerator CheckForConnection()
    {

        Debug.Log("Checking Net");
        Ping ping = new Ping("8.8.8.8");
        float startTime = Time.time;

        while (Time.time < startTime + 5)
        {


            yield return new WaitForSeconds(0.1f);
        }




        if (ping.isDone)
        {
            PrompForValidation.SetActive(false);
        }
        else
        {
            Debug.Log("No internet");
            PrompForValidation.SetActive(true);
            txtPromptValidate.text = "Slow or No Internnet Connection Detected. Please check to proceed";
            onNetError();
        }

    }




}
