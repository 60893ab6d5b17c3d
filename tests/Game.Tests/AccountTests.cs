/*
 * End-to-end tests of registration, SMS code confirmation, login, forgot-password, logout,
 * subscription, SMS purchases and event logs, driven by command strings passed to Play.Do against
 * the server object from Play.Server. The helpers build on one another: Form fills a panel's three
 * inputs, EnterCode waits for the confirm panel and submits a code, Register chains these through
 * to closing the success panels, and LogIn registers a new number and logs in with it. Every test
 * starts through Play.Start, directly or through LogIn. The static counter and server are shared
 * by all tests, so each NewMobile number is distinct for the whole run.
 */
using System.Linq;
using Assets.Plugins.SmartLevelsMap.Scripts;
using UnityEngine;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// Counter behind NewMobile: the first call gives "0917" + 1000001 = "09171000001", an 11-digit
    /// number starting with 09. It is never reset, so no two tests register the same number.
    /// </summary>
    static int numbers;
    static readonly GatewayState server = Play.Server();

    // A number no other test registers.
    static string NewMobile() { return "0917" + (1000000 + ++numbers); }

    /// <summary>
    /// Used for both Register_Panel and forgot_Panel, which share the Mobile, Password and Retype
    /// child names.
    /// </summary>
    static void Form(string panel, string mobile, string password, string retype)
    {
        Play.Do("type CanvasGlobal/" + panel + "/Mobile " + mobile, "type CanvasGlobal/" + panel + "/Password " + password,
            "type CanvasGlobal/" + panel + "/Retype " + retype);
    }

    /// <summary>
    /// The code comes as a function so that it is read only after Reg_Confirm appears, that is,
    /// after the submit has asked the server for a code. Reading it earlier would miss the code
    /// sent for this submission.
    /// </summary>
    static void EnterCode(System.Func<string> code)
    {
        Play.Until(() => Play.Shown("CanvasGlobal/Reg_Confirm"));
        Play.Do("type CanvasGlobal/Reg_Confirm/Code " + code(), "call APICalls APICalls.SubmitBtn");
    }

    /// <summary>
    /// After the success panel appears, it closes Reg_Success and then Reg_Confirm, so later steps
    /// start with neither panel open.
    /// </summary>
    static void Register(string mobile, string password)
    {
        Play.Do("call PanelScript PanelScript.ShowReg true");
        Form("Register_Panel", mobile, password, password);
        Play.Do("call APICalls APICalls.SubmitRegister");
        EnterCode(() => server.LastCode(mobile));
        Play.Until(() => Play.Shown("CanvasGlobal/Reg_Success"));
        Play.Do("call PanelScript PanelScript.CloseRegSuccess", "call PanelScript PanelScript.CloseRegConfirm");
    }

    static void SubmitLogin(string mobile, string password)
    {
        Play.Do("call PanelScript PanelScript.ShowLogin true");
        // The login panel appears only after the connectivity check, as the offline test below
        // shows, so the check comes before waiting for the panel.
        Play.NetChecked();
        Play.Until(() => Play.Shown("CanvasGlobal/Login_Panel"));
        Play.Do("type CanvasGlobal/Login_Panel/Mobile " + mobile, "type CanvasGlobal/Login_Panel/Password " + password, "call Login Login.SubmitBtn");
    }

    /// <summary>
    /// Gives back the logged-in mobile, always with the password "secret1".
    /// </summary>
    static string LogIn()
    {
        string mobile = NewMobile();
        Play.Start(1);
        Register(mobile, "secret1");
        SubmitLogin(mobile, "secret1");
        Play.Until(() => Play.Shown("CanvasGlobal/SuccessLogin/SuccessBtn"));
        Play.Do("call PanelScript PanelScript.CloseLoginSuccess");
        return mobile;
    }

    static string Prompt(string path)
    {
        // Waits for a non-empty prompt, so the test reads the message from this submission and not
        // a blank one.
        Play.Until(() => Play.Text(path) != string.Empty);
        return Play.Text(path);
    }

    [Fact]
    public void RegistrationTakesTheCodeSentBySmsAndTheCodeCanBeSentAgain()
    {
        string mobile = NewMobile();
        Play.Start(1);
        Play.Do("call PanelScript PanelScript.ShowReg true");
        Form("Register_Panel", mobile, "secret1", "secret1");
        Play.Do("call APICalls APICalls.SubmitBtn");
        // A fixed wrong code; NewMobile numbers never receive it from the server here, so the
        // prompt must report it as invalid.
        EnterCode(() => "000000");
        Assert.Equal("Invalid verification code", Prompt("CanvasGlobal/Reg_Confirm/Prompt"));
        Play.Do("call APICalls APICalls.ResendCode");
        Play.Until(() => Play.Text("CanvasGlobal/Reg_Confirm/Prompt") == "Resending Successful...");
        EnterCode(() => server.LastCode(mobile));
        Play.Until(() => Play.Shown("CanvasGlobal/Reg_Success"));
        // A confirmed registration stores the mobile under pp_PlayerMobile.
        Assert.Equal(mobile, PlayerPrefs.GetString("pp_PlayerMobile"));
        Play.Do("call PanelScript PanelScript.CloseRegSuccess", "call PanelScript PanelScript.ShowReg true");
        // Registering the same number again after it has been confirmed must be refused.
        Form("Register_Panel", mobile, "secret1", "secret1");
        Play.Do("call APICalls APICalls.SubmitRegister");
        Assert.Equal("Mobile number is already registered", Prompt("CanvasGlobal/Register_Panel/Prompt"));
    }

    /// <summary>
    /// Cases: 7 digits is too short for the length check, a retype mismatch, 12 digits fails the
    /// mobile length check, and 11 digits not starting with 09 is an invalid number. Both the
    /// register and forgot forms must give the same message.
    /// </summary>
    [Theory]
    [InlineData("0917123", "secret1", "secret1", "Null or Invalid Lenght of Mobile or Password")]
    [InlineData("09171234567", "secret1", "secret2", "Password & Retype fields does not match")]
    [InlineData("091712345678", "secret1", "secret1", "Invalid Mobile Num lenght")]
    [InlineData("12345678901", "secret1", "secret1", "Invalid Mobile Number")]
    public void RegistrationAndForgotPasswordTellWhatIsWrong(string mobile, string password, string retype, string message)
    {
        Play.Start(1);
        Play.Do("call PanelScript PanelScript.ShowReg true");
        Form("Register_Panel", mobile, password, retype);
        Play.Do("call APICalls APICalls.SubmitRegister");
        Assert.Equal(message, Prompt("CanvasGlobal/Register_Panel/Prompt"));
        // A rejected form must leave map scrolling on.
        Assert.True(LevelsMap._instance.ScrollingEnabled);
        Play.Do("call APICalls APICalls.HideObjects", "call PanelScript PanelScript.openForgot");
        Form("forgot_Panel", mobile, password, retype);
        Play.Do("call APICalls APICalls.SubmitForgot");
        Assert.Equal(message, Prompt("CanvasGlobal/forgot_Panel/Prompt"));
    }

    [Fact]
    public void ForgotPasswordSetsANewPasswordWithTheCodeSentBySms()
    {
        string mobile = LogIn();
        Play.Start(1);
        Play.Do("call PanelScript PanelScript.openForgot", "call APICalls APICalls.ChangeHeaderToChangePassword");
        // A fresh NewMobile number has never been registered, so the server refuses it before any
        // code is sent.
        Form("forgot_Panel", NewMobile(), "secret2", "secret2");
        Play.Do("call APICalls APICalls.SubmitForgot");
        Assert.Equal("Mobile number is not registered", Prompt("CanvasGlobal/forgot_Panel/Prompt"));
        Form("forgot_Panel", mobile, "secret2", "secret2");
        Play.Do("call APICalls APICalls.SubmitForgot");
        EnterCode(() => server.LastCode(mobile));
        // Forgot-password confirmation reuses the Reg_Success panel, and the new password
        // "secret2" must then log in.
        Play.Until(() => Play.Shown("CanvasGlobal/Reg_Success"));
        SubmitLogin(mobile, "secret2");
        Play.Until(() => Play.Shown("CanvasGlobal/SuccessLogin"));
    }

    [Fact]
    public void LoginSavesTheTokensPullsTheCloudDataAndShowsLogout()
    {
        string mobile = NewMobile();
        Play.Start(1);
        Register(mobile, "secret1");
        server.Save(mobile, "3,777," + string.Join(",", Enumerable.Repeat("0", 153)));
        SubmitLogin(mobile, "secret1");
        Play.Until(() => Play.Shown("CanvasGlobal/SuccessLogin/SuccessBtn"));
        Assert.Equal("LOGOUT", Play.Text("CanvasGlobal/Settings/LoginBtn"));
        Assert.NotEqual(string.Empty, PlayerPrefs.GetString("pp_AccessToken"));
        Assert.NotEqual(string.Empty, PlayerPrefs.GetString("pp_IdentityToken"));
        Assert.Equal(777, PlayerPrefs.GetInt("Gems"));
        Assert.Equal(0, PlayerPrefs.GetInt("pp_CurrentlySubscribe"));
        // Raising Gems to 778 before closing the success panel must reach the server as the second
        // stored field.
        PlayerPrefs.SetInt("Gems", 778);
        Play.Do("call PanelScript PanelScript.CloseLoginSuccess");
        Assert.Equal(1, PlayerPrefs.GetInt("pp_CurrentlyLogin"));
        Play.Until(() => server.SavedValues(mobile).StartsWith("3,778,"));
    }

    [Fact]
    public void FailedAndUnreadableRepliesLeaveTheFormsUsable()
    {
        Play.Start(1);
        // A 200 reply that is not the expected data is shown word for word in the prompt, and the
        // form stays usable.
        Play.Answer(200, "<html>busy</html>");
        Play.Do("call PanelScript PanelScript.ShowReg true");
        Form("Register_Panel", "09171234567", "secret1", "secret1");
        Play.Do("call APICalls APICalls.SubmitRegister");
        Assert.Equal("<html>busy</html>", Prompt("CanvasGlobal/Register_Panel/Prompt"));
        Assert.True(LevelsMap._instance.ScrollingEnabled);
        Play.Answer(500, "down");
        Play.Do("call APICalls APICalls.SubmitRegister");
        // A 500 reply brings up the DataLoading panel's OK, and CheckForAppObjects must turn map
        // scrolling back on.
        Play.Until(() => Play.Find("CanvasGlobal/DataLoading/OK").activeSelf);
        Play.Do("call APICalls APICalls.CheckForAppObjects");
        Play.Until(() => LevelsMap._instance.ScrollingEnabled);
        UnityEngine.UI.Button submit = Play.Find("CanvasGlobal/Login_Panel/SubmitBtn").GetComponent<UnityEngine.UI.Button>();
        GameObject exit = Play.Find("CanvasGlobal/PullData/Exit");
        Play.Do("type CanvasGlobal/Login_Panel/Mobile 09171234567", "type CanvasGlobal/Login_Panel/Password secret1");
        foreach (string call in new[] { "SubmitBtn", "ValidateSubscription 09171234567", "ValidateSubscriptions 09171234567" })
        {
            Play.Do("call Login Login." + call);
            // Checked right after the call, before the reply is handled: while a request is
            // pending, the submit button is disabled and Exit is hidden.
            Assert.False(exit.activeSelf || submit.interactable);
            Play.Until(() => exit.activeSelf);
            Assert.True(submit.interactable);
            Assert.True(Play.Find("CanvasGlobal/Login_Panel/Prompt").activeSelf);
            // The text follows the WWW stub's error form, the status code followed by the reason
            // phrase.
            Assert.Equal("500 Internal Server Error", Play.Text("CanvasGlobal/Login_Panel/Prompt"));
        }
        Play.Answer(200, "<html>busy</html>");
        Play.Do("call Login Login.SubmitBtn");
        Assert.Equal("<html>busy</html>", Prompt("CanvasGlobal/Login_Panel/Prompt"));
        Assert.True(submit.interactable);
    }

    /// <summary>
    /// "0917" fails the length check, "639171234567" lacks the 09 start, and "09170000000" has a
    /// valid form but is never issued by NewMobile, whose numbers start at "09171000001".
    /// </summary>
    [Theory]
    [InlineData("0917", "secret1", "Null or Invalid Lenght of Mobile or Password")]
    [InlineData("639171234567", "secret1", "Mobile Number Format should be 09...")]
    [InlineData("09170000000", "secret1", "Invalid mobile number or password")]
    public void LoginTellsWhatIsWrong(string mobile, string password, string message)
    {
        Play.Start(1);
        SubmitLogin(mobile, password);
        Assert.Equal(message, Prompt("CanvasGlobal/Login_Panel/Prompt"));
        Assert.Equal(0, PlayerPrefs.GetInt("pp_CurrentlyLogin"));
    }

    [Fact]
    public void LogoutUploadsWipesAndRestartsLoggedOut()
    {
        string mobile = LogIn();
        // Waits until the first upload after login has reached the server, then pauses before
        // changing Gems.
        Play.Until(() => server.SavedValues(mobile) != null);
        System.Threading.Thread.Sleep(300);
        PlayerPrefs.SetInt("Gems", 4321);
        // Showing login while logged in logs out at once (pp_CurrentlyLogin is 0 right after),
        // uploads the current Gems, and then resets Gems to InitScript.Instance.FirstGems.
        Play.Do("call PanelScript PanelScript.ShowLogin true");
        Assert.Equal(0, PlayerPrefs.GetInt("pp_CurrentlyLogin"));
        Play.Until(() => server.SavedValues(mobile).Contains(",4321,"));
        Assert.Equal("LOGIN", Play.Text("CanvasGlobal/Settings/LoginBtn"));
        Assert.Equal(InitScript.Instance.FirstGems, PlayerPrefs.GetInt("Gems"));
    }

    [Fact]
    public void WithoutInternetTheLoginPanelGivesWayToTheNoConnectionMessage()
    {
        Play.Start(1);
        Play.NetChecked();
        Play.Offline();
        Play.Do("call PanelScript PanelScript.ShowLogin true");
        Play.NetChecked();
        Play.Until(() => Play.Shown("CanvasGlobal/DataLoading/OK"));
        Assert.False(Play.Shown("CanvasGlobal/Login_Panel"));
        Assert.StartsWith("Slow or No Internnet", Play.Text("CanvasGlobal/DataLoading/Message"));
        // Play.Server is called again before CheckNet; once the check passes, the login panel
        // appears in place of the no-connection message.
        Play.Server();
        Play.Do("call APICalls APICalls.CheckNet");
        Play.NetChecked();
        Play.Until(() => Play.Shown("CanvasGlobal/Login_Panel"));
    }

    [Fact]
    public void ALoggedInPlayersTokenIsCheckedBelowTheGateAndABadOneWipes()
    {
        LogIn();
        // With a valid token, a level click keeps the login and opens MenuPlay; after the token is
        // replaced with a forged one, the next click drops the login and the settings button reads
        // LOGIN again.
        Play.Do("call LevelsMap/Levels/Level01 MapLevel.Click");
        Commands.Wait(4);
        Assert.Equal(1, PlayerPrefs.GetInt("pp_CurrentlyLogin"));
        Assert.True(Play.Shown("CanvasGlobal/MenuPlay"));
        Play.Do("call CanvasGlobal/MenuPlay AnimationManager.CloseMenu");
        PlayerPrefs.SetString("pp_AccessToken", "forged");
        Play.Do("call LevelsMap/Levels/Level01 MapLevel.Click");
        Play.Until(() => PlayerPrefs.GetInt("pp_CurrentlyLogin") == 0);
        Commands.Wait(0.1f);
        Assert.Equal("LOGIN", Play.Text("CanvasGlobal/Settings/LoginBtn"));
    }

    [Fact]
    public void ASubscriptionOpensTheLevelsPastFiveToALoggedInPlayer()
    {
        string mobile = LogIn();
        // Sets a star count for level 5, so clicking level 6 reaches the subscription message.
        PlayerPrefs.SetInt("Level.005.StarsCount", 1);
        Play.Do("call LevelsMap/Levels/Level06 MapLevel.Click");
        Play.Until(() => Play.Shown("CanvasGlobal/Subscribe"));
        Assert.StartsWith("Play for a cause! You must be subscribe", Play.Text("CanvasGlobal/Subscribe/Message"));
        Assert.Equal("O K", Play.Text("CanvasGlobal/Subscribe/OKBtn"));
        server.Subscribe(mobile);
        Play.Do("call PanelScript PanelScript.closeMessage", "call LevelsMap/Levels/Level06 MapLevel.Click");
        // After the server marks the number subscribed, the same click records the subscription
        // and opens MenuPlay.
        Play.Until(() => PlayerPrefs.GetInt("pp_CurrentlySubscribe") == 1);
        Commands.Wait(1);
        Assert.True(Play.Shown("CanvasGlobal/MenuPlay"));
    }

    [Fact]
    public void SmsPurchasesAddLivesBoostersAndGems()
    {
        string mobile = NewMobile();
        Play.Start(1);
        Register(mobile, "secret1");
        // The "10000" code must add exactly 10000 gems to FirstGems, and the three codes together
        // must leave 13 lives, 2 of Boost3 and 1 of Boost1.
        foreach (string code in new[] { "LIFE", "KALAMANSI", "10000" }) server.AddPurchase(mobile, code);
        SubmitLogin(mobile, "secret1");
        Play.Until(() => PlayerPrefs.GetInt("Gems") == InitScript.Instance.FirstGems + 10000);
        Assert.Equal(13, PlayerPrefs.GetInt("Lifes"));
        Assert.Equal(2, PlayerPrefs.GetInt("Boost3"));
        Assert.Equal(1, PlayerPrefs.GetInt("Boost1"));
    }

    [Fact]
    public void StoredEventLogsAreSentInOneBatch()
    {
        Play.Start(1);
        PlayerPrefs.SetString("pp_EventLogs", "level 1 won;level 2 lost");
        Player.Start(1);
        // The stored logs are sent as one string and then cleared from PlayerPrefs.
        Play.Until(() => PlayerPrefs.GetString("pp_EventLogs") == string.Empty);
        Assert.Contains("level 1 won;level 2 lost", server.EventBatches());
    }
}
