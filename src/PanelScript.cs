/*
 * Drives the menu panels of the level-map scene along with the login, registration, logout and
 * sound flows, keeping its state in PlayerPrefs keys that survive scene reloads. Awake stores the
 * single instance in a static field. Start then reads the saved sound flag, any pending login
 * request and the validation state to set up the first screen. Each frame, Update calls checkStat
 * while the map status equals "outMap", and checkStat either validates a logged-in player's
 * subscription or shows the subscribe notice through onthego. The logout and invalid-token paths
 * clear all preferences and reload scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Assets.Plugins.SmartLevelsMap.Scripts;

public class PanelScript : MonoBehaviour {

   public static PanelScript instance;
	public Text OKBtnText;
	public GameObject Login_Panel, Life_Pan,xMark,  Login_Success, Register_Panel, Reg_Confirm, Reg_Success, Mechanics_Panel,enSoundPanel,desSoundPanel, About_Panel, LevelMaps, CoverButton,SettingButton,regs,NoCoinsMessage;
	public Text TextOnSubs;
	public GameObject TopPane;
	public GameObject CoinStore;
	public GameObject Banner;
	/// <summary>
	/// When false, the panel methods also hide, show and reposition the level map through
	/// LevelsMap._instance and the "LevelsMap/Levels" object; when true they only switch panels,
	/// and a login request reloads scene 1 instead.
	/// </summary>
	public bool isStarts = false;
	public GameObject target;

	public LevelsMap CallOnLevelsMap;

	public string sts = string.Empty;
	public GameObject AccessTokenInvalidPanel;
	public EventLogging CallOnEventLogging;

	public static int OpenLogin;

	public bool isCheckingToken = true;

	internal string stats;
	public Text LoginORLogOutTxt;		
	public APICalls CallOnAPICalls;
	public App42_Storage CallOnApp42Storage;

	/// <summary>
	/// Logs the player out after a rejected token: restores the map and setting button, wipes every
	/// preference, writes back only the isLevel1 marker and a zero isCheckinToken, then hides the
	/// Music object and loads scene 1.
	/// </summary>
	public void AccessTokenInvalid()
	{
		OpenSettingButton ();
		LevelsMap._instance.statses = "outMaps";
		if (!isStarts) {
			GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(true);
			OpenSettingButton();
			LevelsMap._instance.PlaceCharacterToLastUnlockedLevel();
		} 

		LoginORLogOutTxt.text = "LOGIN";

		PlayerPrefs.DeleteAll();
		// These writes must come after DeleteAll, or the wipe would erase them.
		PlayerPrefs.SetString ("isLevel1", "moom_panes");
		GameObject.Find ("CanvasGlobal").transform.Find ("NoteYetRegisterPanel").gameObject.SetActive (false);
		PlayerPrefs.SetInt ("isCheckinToken", 0);
	
		GameObject.Find("Music").SetActive(false);
		Application.LoadLevel (1);
	}

	/// <summary>
	/// Stores the singleton before any Start runs. On the first launch (Launch still 0) it sets
	/// login off and sound and music on; setting Launch to 1 keeps later launches from resetting
	/// the player's choices.
	/// </summary>
	void Awake(){
		instance = this;
		if (PlayerPrefs.GetInt ("Launch") == 0) {
			PlayerPrefs.SetInt ("isLog",0);
			PlayerPrefs.SetInt ("snd", 1);
			PlayerPrefs.SetInt ("Music", 1);
			PlayerPrefs.SetInt ("Sound", 1);
			PlayerPrefs.SetInt ("Launch", 1);
		}
	}

	void Update()
	{if (!isStarts) {
			// checkStat runs only while statses is exactly "outMap". Every assignment in this
			// class writes "outMaps", so once checkStat has run, the check stays off until other
			// code sets "outMap" again.
			if (LevelsMap._instance.statses == "outMap") {
				checkStat ();
			}
		}
	}
	void Start()
	{
		// A saved login turns the button label into LOGOUT; otherwise the batched game events are
		// sent.
		if (PlayerPrefs.GetInt ("pp_CurrentlyLogin") == 1) {
			Debug.Log("NakaLoging");
			LoginORLogOutTxt.text = "LOGOUT";
		}else
		{	CallOnEventLogging.LogGameEventsBatch();}

		isCheckingToken = true;

		if (PlayerPrefs.GetInt ("Launch") == 0) {
			PlayerPrefs.SetInt ("isLog",0);
			PlayerPrefs.SetInt ("snd", 1);
			PlayerPrefs.SetInt ("Music", 1);
			PlayerPrefs.SetInt ("Sound", 1);
			PlayerPrefs.SetInt ("Launch", 1);
		}

		// SetOpenLogin leaves this flag before a scene load; it is cleared right after use so the
		// login panel opens only once.
		if(PlayerPrefs.GetInt("OpenLogin") == 1)
		{ShowLogin(true);
			PlayerPrefs.SetInt("OpenLogin",0);}

			// The snd flag sets both the panel icons and the volume of the Music and SoundBase
			// sources: 0 mutes both, and any other value plays both at full volume.
			if (PlayerPrefs.GetInt("snd") == 0){
				desSoundPanel.SetActive(true);
				enSoundPanel.SetActive(false);
				GameObject.Find("Music").GetComponent<AudioSource>().volume = 0;
				InitScript.music = false;
				SoundBase.Instance.GetComponent<AudioSource>().volume = 0;
				InitScript.sound = false;
			}
			else {desSoundPanel.SetActive(false);
				enSoundPanel.SetActive(true);
				SoundBase.Instance.GetComponent<AudioSource>().volume = 1;
				InitScript.sound = true;
				GameObject.Find("Music").GetComponent<AudioSource>().volume = 1;
				InitScript.music = true ;
			}
		// Volumes here are only ever 0 or 1, so the int cast stores them exactly; for example,
		// volume 1 saves Sound = 1.
		PlayerPrefs.SetInt ("Sound",(int)SoundBase.Instance.GetComponent<AudioSource>().volume);
		PlayerPrefs.SetInt("Music",(int)GameObject.Find("Music").GetComponent<AudioSource>().volume);
		PlayerPrefs.Save ();
		Debug.Log ("CURRENTLY SUBSCIRBE:./..." + PlayerPrefs.GetInt ("pp_CurrentlySubscribe"));
		Debug.Log ("Map Leveling : " + PlayerPrefs.GetInt ("OpenLevel") + " Register : " + PlayerPrefs.GetInt ("pp_CurrentlySubscribe"));
		if (!isStarts) {
			regs.SetActive (false);
			OpenSettingButton ();
			// A registration still waiting for a code reopens the code-entry panel with btnEvent
			// "validateCode" and hides the map; CloseRegConfirm clears this flag.
			if (PlayerPrefs.GetInt ("isValidating") == 1) {
				APICalls.instance.EnterCodePanel.SetActive (true);
				APICalls.instance.btnEvent = "validateCode";
				GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(false);
			} 
		}
	}

	public void checkStat()
	{	if (PlayerPrefs.GetInt ("pp_CurrentlyLogin") == 1) {
			LevelsMap._instance.statses = "outMaps";
			Login.THIS.ValidateSubscriptions (PlayerPrefs.GetString ("pp_PlayerMobile"));
			LevelsMap._instance.statses = "outMaps";
			} 
		else {
			LevelsMap._instance.statses = "outMaps";
			onthego (false);
			LevelsMap._instance.statses = "outMaps";
			}
	}

	public void callAccessToken()
	{
		CallOnApp42Storage.CheckAccessToken(PlayerPrefs.GetString("pp_AccessToken"));
	}

	public void onthego(bool isLogin)
	{
		// isLogin picks the notice wording and the button label (O K or LOGIN). In both cases, a
		// player with OpenLevel above 5 and no subscription gets the blocking regs panel, with the
		// play menu, map and life panel hidden. OpenLevel 6 with pp_CurrentlySubscribe 0 takes
		// that branch; OpenLevel 5 does not.
		if (isLogin){
			if (PlayerPrefs.GetInt ("OpenLevel") > 5 && PlayerPrefs.GetInt("pp_CurrentlySubscribe")==0) {
				instance.TextOnSubs.text = "Play for a cause! You must be subscribe to keep playing! text KKK to 2346.\n P5.00/Day.";
				OKBtnText.text = "O K";
				AnimationManager.instance.CloseMenu ();
				LevelsMap._instance.statses = "outMaps";
				instance.regs.SetActive (true);
				GameObject.Find ("CanvasGlobal").transform.Find ("MenuPlay").gameObject.SetActive (false);
				GameObject.Find ("LevelsMap").transform.Find ("Levels").gameObject.SetActive (false);
				Life_Pan.SetActive (false);
				LevelsMap._instance.statses = "outMaps";
			} else {
				instance.TextOnSubs.text = "Play for a cause! You must be subscribe to keep playing! text KKK to 2346.\n P5.00/Day.";
				OKBtnText.text = "O K";

				// Only the logged-in, not-blocked case checks the stored access token through
				// CallOnApp42Storage.
				callAccessToken ();
				LevelsMap._instance.statses = "outMaps";
				GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(false);
				Life_Pan.SetActive(false);
				Banner.SetActive(false);
			}
		} 
		else
		{
			if (PlayerPrefs.GetInt ("OpenLevel") > 5 &&PlayerPrefs.GetInt("pp_CurrentlySubscribe")==0) 
			{
				instance.TextOnSubs.text = "Play for a cause! You must be logged in and subscribe to keep playing! text KKK to 2346.\n P5.00/Day.";
				OKBtnText.text = "LOGIN";
				AnimationManager.instance.CloseMenu ();
				LevelsMap._instance.statses = "outMaps";
				instance.regs.SetActive (true);
				GameObject.Find ("CanvasGlobal").transform.Find ("MenuPlay").gameObject.SetActive (false);
				GameObject.Find ("LevelsMap").transform.Find ("Levels").gameObject.SetActive (false);
				Life_Pan.SetActive (false);
				LevelsMap._instance.statses = "outMaps";
			} 
			else {
				instance.TextOnSubs.text = "Play for a cause! You must be logged in and subscribe to keep playing! text KKK to 2346.\n P5.00/Day.";
				OKBtnText.text = "LOGIN";

				LevelsMap._instance.statses = "outMaps";
				GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(false);
				Life_Pan.SetActive(false);
				LevelsMap._instance.statses = "outMaps";
				Banner.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Toggles the snd flag. From 1 it mutes music and effects and saves 0; from any other value it
	/// unmutes them and saves 1. It then stores the resulting volumes the same way Start does.
	/// </summary>
	public void soundScript()
	{
		if (PlayerPrefs.GetInt ("snd") == 1) {
			desSoundPanel.SetActive(true);
			enSoundPanel.SetActive(false);
			GameObject.Find("Music").GetComponent<AudioSource>().volume = 0;
			InitScript.music = false;
			SoundBase.Instance.GetComponent<AudioSource>().volume = 0;
			InitScript.sound = false;
			PlayerPrefs.SetInt("snd",0);
		}
		else {desSoundPanel.SetActive(false);
			enSoundPanel.SetActive(true);
			SoundBase.Instance.GetComponent<AudioSource>().volume = 1;
			InitScript.sound = true;
			GameObject.Find("Music").GetComponent<AudioSource>().volume = 1;
			InitScript.music = true ;
			PlayerPrefs.SetInt("snd",1);
		}

		PlayerPrefs.SetInt ("Sound",(int)SoundBase.Instance.GetComponent<AudioSource>().volume);
		PlayerPrefs.SetInt("Music",(int)GameObject.Find("Music").GetComponent<AudioSource>().volume);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Serves as both login and logout. A logged-in player is logged out and the scene is reloaded.
	/// Otherwise, with isStarts the scene reloads with isLog set; on the map, show true opens the
	/// login panel and show false closes it and restores the map.
	/// </summary>
	public void ShowLogin(bool show)
	{

		Login.THIS.CleanVariables();
		Mechanics_Panel.SetActive(false);	
		if (!isStarts) {
			regs.SetActive(false);
		} 
		if (PlayerPrefs.GetInt("pp_CurrentlyLogin") == 1) {
			OpenSettingButton();
			HideCoverButton();
			LoginORLogOutTxt.text = "LOGIN";

			// StartCoroutine runs startUploading up to its first yield at once, so the cloud
			// update reads pp_PlayerMobile before DeleteAll erases it.
			StartCoroutine(startUploading());
			InitScript.RestLifeTimer = 0;
			InitScript.DateOfExit = string.Empty;
			PlayerPrefs.DeleteAll();
			InitScript.RestLifeTimer = 0;
			InitScript.DateOfExit = string.Empty;

			// Written after DeleteAll so that this marker survives the wipe.
			PlayerPrefs.SetString ("isLevel1", "moom_panes");
			SettingAnim.instance.settingClick();
			GameObject.Find("Music").SetActive(false);
			Application.LoadLevel (1);
			InitScript.RestLifeTimer = 0;
			InitScript.DateOfExit = string.Empty;
			SettingAnim.instance.settingClick();
		} else {
			if(isStarts)
			{PlayerPrefs.SetInt("isLog",1);
				PlayerPrefs.Save();
				GameObject.Find("Canvas").transform.Find("Music").gameObject.SetActive(false);
				Application.LoadLevel(1);}
			else{
				if(show)
			{
					if (!isStarts)
			{
					Life_Pan.SetActive(false);
					PlayerPrefs.SetString("outMap","false");
					LevelsMap._instance.statses = "outMaps";
					GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(false);
					CallOnAPICalls.CheckNet();
					regs.SetActive(false);
					SettingAnim.instance.settingHide();

					// The MapCamera component stays disabled while the login panel is up and is
					// re-enabled in the show-false branch below.
					Camera.main.GetComponent<MapCamera>().enabled = false;

					// The login panel stays closed while APICalls is still checking.
					if(APICalls.instance.isChecking == false)
					{Login_Panel.SetActive(show);}
					GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(false);
				} 
			else 
			{
					CallOnAPICalls.CheckNet();
					SettingAnim.instance.settingHide();

			}}
			else if(!show)
			{
				if (!isStarts)
			{	
					LevelsMap._instance.statses = "outMaps";
					Life_Pan.SetActive(true);
					regs.SetActive(false);
					OpenSettingButton();
					GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(true);
					LevelsMap._instance.PlaceCharacterToLastUnlockedLevel();
					Login_Panel.SetActive(show);
					
					Camera.main.GetComponent<MapCamera>().enabled = true;
				} 
			else 
			{
					Login_Panel.SetActive(show);
			}
			}
		}
		}
	}

	/// <summary>
	/// The upload call runs as soon as the coroutine starts; the wait that follows holds back no
	/// further step.
	/// </summary>
	private IEnumerator startUploading(){
		CallOnApp42Storage.UpdateInfoOnCloud(PlayerPrefs.GetString("pp_PlayerMobile"));

		yield return new WaitForSeconds(5.5f);
	}


	/// <summary>
	/// Start reads and resets this flag after the next scene load.
	/// </summary>
	public void SetOpenLogin()
	{PlayerPrefs.SetInt("OpenLogin",1);}

	public void closeMessage()
	{
		// regs is switched on only for closeNow to switch it off again while restoring the map; a
		// logged-out player is then sent to the login panel.
		instance.regs.SetActive(true);
		Life_Pan.SetActive(true);
		closeNow();
		if(PlayerPrefs.GetInt("pp_CurrentlyLogin") == 0)
		{ShowLogin(true);}
	}

	public void ShowReg(bool show)
	{
		// Opening hides the map and swaps the login panel for the registration panel. Closing on
		// the map restores the map view, and with isStarts it only closes both panels.
		if (show) {
			if (!isStarts) {
				GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(false);
			}
			Register_Panel.SetActive(show);
			Login_Panel.SetActive(false);
		} 
		else if(!show)
		{
    		if (!isStarts)
			{   LevelsMap._instance.statses = "outMaps";
				AnimationManager.instance.CloseMenu();
				regs.SetActive(false);
				GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(true);
				LevelsMap._instance.PlaceCharacterToLastUnlockedLevel();
			} 
			else
			{OpenSettingButton();
				Register_Panel.SetActive(false);
				Login_Panel.SetActive(false);}
		}
	}

	/// <summary>
	/// Hides the settings and login panel and shows or hides the mechanics panel, disabling
	/// MapCamera either way; CloseMechanics re-enables it.
	/// </summary>
	public void ShowMechanics(bool show)
	{

		SettingAnim.instance.settingHide();
		Login_Panel.SetActive(false);
		Mechanics_Panel.SetActive(show);
		if (!isStarts) {
			GameObject.Find ("LevelsMap").transform.Find ("Levels").gameObject.SetActive (false);
			
			Life_Pan.SetActive (false);
			
		}
		Camera.main.GetComponent<MapCamera>().enabled = false;
		
	}

	
	public void CloseReg()
	{	APICalls.instance.btnEvent = "Register";
		if (!isStarts) {
			OpenSettingButton();
			Register_Panel.SetActive(false);
			LevelsMap._instance.statses = "outMaps";
			AnimationManager.instance.CloseMenu ();
			regs.SetActive(false);
			GameObject.Find ("LevelsMap").transform.Find ("Levels").gameObject.SetActive (true);
			LevelsMap._instance.PlaceCharacterToLastUnlockedLevel();
			CallOnAPICalls.HideObjects();
		} else {
			OpenSettingButton();
			Register_Panel.SetActive(false);
			Login_Panel.SetActive(false);
			CallOnAPICalls.HideObjects();
		}
	}

	public void CloseLoginPanel()
	{Login_Panel.SetActive(false);}

	/// <summary>
	/// Hides the map (outside isStarts) and both account panels before showing forgot_Panel;
	/// closeForgot always restores the map afterwards.
	/// </summary>
	public void openForgot()
	{	if (!isStarts) {
			GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(false);
		}
		Register_Panel.SetActive(false);
		Login_Panel.SetActive(false);
		GameObject.Find ("CanvasGlobal").transform.Find("forgot_Panel").gameObject.SetActive(true);

	}

	public void closeForgot()
	{APICalls.instance.HideObjects();
		GameObject.Find ("CanvasGlobal").transform.Find("forgot_Panel").gameObject.SetActive(false);
		OpenSettingButton();
		Register_Panel.SetActive(false);
	LevelsMap._instance.statses = "outMaps";
		AnimationManager.instance.CloseMenu ();
		regs.SetActive(false);
		GameObject.Find ("LevelsMap").transform.Find ("Levels").gameObject.SetActive (true);
		LevelsMap._instance.PlaceCharacterToLastUnlockedLevel();
	}


	public void CloseMechanics()
	{Mechanics_Panel.SetActive(false);
		if (!isStarts) {
			Life_Pan.SetActive (true);
			GameObject.Find ("LevelsMap").transform.Find ("Levels").gameObject.SetActive (true);
			LevelsMap._instance.PlaceCharacterToLastUnlockedLevel();
		}
		Camera.main.GetComponent<MapCamera>().enabled = true;
		OpenSettingButton();
	}

	public void CloseRegSuccess()
	{Reg_Success.SetActive(false);}

	public void CloseRegConfirm()
	{Reg_Confirm.SetActive(false);
		regs.SetActive(false);
		Login_Panel.SetActive(false);
		PlayerPrefs.SetInt("isValidating",0);
		APICalls.instance.btnEvent = "Register";
		if (!isStarts) {
			GameObject.Find ("LevelsMap").transform.Find ("Levels").gameObject.SetActive (true);
			LevelsMap._instance.PlaceCharacterToLastUnlockedLevel();
		}
		OpenSettingButton();}
	
	public void closeNow()
	{LevelsMap._instance.statses = "outMaps";
		regs.SetActive(false);
		OpenSettingButton();
		GameObject.Find ("LevelsMap").transform.Find ("Levels").gameObject.SetActive (true);
		LevelsMap._instance.PlaceCharacterToLastUnlockedLevel();
	}

	public void CloseLoginSuccess()
	{GameObject.Find ("CanvasGlobal").transform.Find("SuccessLogin").gameObject.SetActive(false);
		Debug.Log("GO TO CALL NA SI Levels MAP...");
		Login_Success.SetActive(false);
		regs.SetActive(false);
		Debug.Log("CURRENTLY SUBSCIRBE:./..."+PlayerPrefs.GetInt("pp_CurrentlySubscribe"));
			PlayerPrefs.SetInt("pp_CurrentlyLogin",1);
			CallOnApp42Storage.UpdateInfoOnCloud(PlayerPrefs.GetString("pp_PlayerMobile"));
		Life_Pan.SetActive(true);
	}
	 IEnumerator waitforMe()
	{yield return new WaitForSeconds(3);}

	public void resetMaps()
	{GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(true);
		LevelsMap.ReloadMap();
		Life_Pan.SetActive(true);
		Banner.SetActive(true);}

	public void DisableBanner()
	{
		Banner.SetActive(false);
	}

	public void openPan()
	{Life_Pan.SetActive(true);}

	public void CloseAbout()
	{About_Panel.SetActive(false);}
	public void ShowAbout()
	{About_Panel.SetActive(true);}

	public void CloseMapLevel()
	{}

	public void OpenMapLevel()
	{}

	public void CloseSettingButton()
	{SettingButton.SetActive(false);}

	public void OpenSettingButton()
	{SettingButton.SetActive(true);}

	public void HideCoverButton()
	{}

	public void ShowCoverButton()
	{}


	public void ShowNoCoinsMessage()
	{NoCoinsMessage.SetActive(true);}

	public void HideNoCoinsMessage()
	{NoCoinsMessage.SetActive(false);}


	public void ShowTopPane()
	{TopPane.SetActive(true);}

	public void HideTopPane()
	{TopPane.SetActive(false);}


	public void ShowCoinStore()
	{CoinStore.SetActive(true);}

	public void HideCoinStore()
	{CoinStore.SetActive(false);}

	public void HideMenuPlay()
	{}

	public void CheckStatMethod()
	{	checkStat();	}
}
