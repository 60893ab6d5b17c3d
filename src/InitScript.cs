/*
 * Keeps the player's lives and gems in static fields backed by PlayerPrefs. On the first launch it
 * writes a starting value for every stored key, and on later launches Awake reads the stored
 * values back. Awake sets Instance and the statics, so other scripts should read them only after
 * it has run. Most gem and life methods change either the static or PlayerPrefs first and then
 * copy the value into the other. Pausing or disabling stores the rest-life timer and the current
 * time as the exit date. While enabled, the object handles level selections from the map by
 * storing the chosen level and opening the play menu.
 */
using System;
using UnityEngine;
using Assets.Plugins.SmartLevelsMap.Scripts;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Awake points Instance at the newest copy, so a second copy in a scene would replace the
/// reference held by other scripts.
/// </summary>
public class InitScript : MonoBehaviour {

	public static InitScript Instance = null;

	/// <summary>
	/// Holds args.Number from the last accepted level click in OnLevelClicked.
	/// </summary>
	public static int openLevel;

	public RewardedAdsType currentReward;

	/// <summary>
	/// Wraps the private Lifes field with no range check, so any int, including a negative one, can
	/// be stored through it.
	/// </summary>
	public static int lifes { get{ return Lifes; } set { Lifes = value; }}

	private static int Lifes;

	/// <summary>
	/// Lives are set to this on first launch.
	/// </summary>
	public int CapOfLife = 12;

	/// <summary>
	/// Length of the life refill period, split into hours, minutes and seconds; the minute and
	/// second defaults are 15 and 60 unless changed in the Inspector.
	/// </summary>
	public float TotalTimeForRestLifeHours;
	public float TotalTimeForRestLifeMin = 15f ; 
	public float TotalTimeForRestLifeSec =  60f;
	/// <summary>
	/// Loaded in Awake; OnApplicationPause writes it only when it is above zero, while OnDisable
	/// always writes it.
	/// </summary>
	public static float RestLifeTimer;
	/// <summary>
	/// Empty on first launch; otherwise it holds DateTime.Now.ToString(), whose format follows the
	/// current culture.
	/// </summary>
	public static string DateOfExit;
	public static DateTime today ; 
	public static DateTime DateOfRestLife ; 

	/// <summary>
	/// Gem balance given on first launch, set in the Inspector.
	/// </summary>
	public int FirstGems ;
	

	public static int Gems;

	/// <summary>
	/// Gems waiting to be credited; PurchaseSucceded adds them and resets this to zero.
	/// </summary>
	public static int waitedPurchaseGems;

	/// <summary>
	/// Copied into StartTimer every frame unless the label reads "FULL".
	/// </summary>
	public static string timeForReps;
	public Text StartTimer;

	public static bool sound;
	public static bool music;

	void Awake ()
	{
		Debug.Log("CURRENTLY SUBSCIRBE:./..."+PlayerPrefs.GetInt("pp_CurrentlySubscribe"));
		Debug.Log("CURRENTLY SUBSCIRBE:./..."+PlayerPrefs.GetInt("pp_CurrentlySubscribe"));
		Instance = this;
		// These reads run before the first-launch check, and that branch then overwrites lifes and
		// Gems with the starting values.
		RestLifeTimer = PlayerPrefs.GetFloat ("RestLifeTimer");
		DateOfExit = PlayerPrefs.GetString ("DateOfExit" , string.Empty);
		Gems = PlayerPrefs.GetInt ("Gems");
		lifes = PlayerPrefs.GetInt ("Lifes");
		// GetInt returns 0 for a missing key, so a fresh install enters this branch; "Launched" is
		// set to 1 inside it, so the branch runs once.
		if (PlayerPrefs.GetInt("Launched")==0)
		{
			PlayerPrefs.SetFloat("RestLifeTimer" , 0);
			PlayerPrefs.SetString("DateOfExit" , string.Empty);
			Debug.Log("FIRST LAUNCHING ULIT....");
			// With the default CapOfLife of 12, a new player starts with 12 lives, stored at once.
			lifes = CapOfLife ;
			PlayerPrefs.SetInt("Lifes" , lifes);
			Gems = FirstGems ;	
			PlayerPrefs.SetInt ("isLog", 0);
			PlayerPrefs.SetString ("isLevel1", "moom_panes");
			PlayerPrefs.SetInt ("isCheckingToken", 0);
			PlayerPrefs.SetInt ("isValidating", 0);
			PlayerPrefs.SetString ("Registered", "false");
			PlayerPrefs.SetInt ("pp_CurrentlySubscribe", 0);
			PlayerPrefs.SetInt ("pp_CurrentlyLogin", 0);
			PlayerPrefs.SetInt ("isSix", 0);
			PlayerPrefs.SetString ("pp_PlayerMobile", "0");
			PlayerPrefs.SetString ("outMap", "false");
			PlayerPrefs.SetInt("Gems" , Gems);
			PlayerPrefs.SetInt("Boost1" , 1);
			PlayerPrefs.SetInt("Boost2" , 1);
			PlayerPrefs.SetInt("Boost3" , 1);				
			PlayerPrefs.SetInt("Launched" , 1);
			// Uses the same three-digit key format as GetLevelKey, so level 7 maps to
			// "Level.007.StarsCount"; levels 1 through 75 start at zero stars.
			PlayerPrefs.SetInt("Level.001.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.002.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.003.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.004.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.005.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.006.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.007.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.008.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.009.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.010.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.011.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.012.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.013.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.014.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.015.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.016.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.017.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.018.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.019.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.020.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.021.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.022.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.023.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.024.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.025.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.026.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.027.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.028.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.029.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.030.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.031.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.032.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.033.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.034.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.035.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.036.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.037.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.038.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.039.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.040.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.041.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.042.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.043.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.044.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.045.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.046.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.047.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.048.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.049.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.050.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.051.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.052.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.053.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.054.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.055.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.056.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.057.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.058.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.059.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.060.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.061.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.062.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.063.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.064.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.065.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.066.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.067.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.068.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.069.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.070.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.071.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.072.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.073.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.074.StarsCount" , 0);
			PlayerPrefs.SetInt("Level.075.StarsCount" , 0);
			// Scores use unpadded keys, "Score1" through "Score75", unlike the star keys above.
			PlayerPrefs.SetInt("Score1" , 0);
			PlayerPrefs.SetInt("Score2" , 0);
			PlayerPrefs.SetInt("Score3" , 0);
			PlayerPrefs.SetInt("Score4" , 0);
			PlayerPrefs.SetInt("Score5" , 0);
			PlayerPrefs.SetInt("Score6" , 0);
			PlayerPrefs.SetInt("Score7" , 0);
			PlayerPrefs.SetInt("Score8" , 0);
			PlayerPrefs.SetInt("Score9" , 0);
			PlayerPrefs.SetInt("Score10" , 0);
			PlayerPrefs.SetInt("Score11" , 0);
			PlayerPrefs.SetInt("Score12" , 0);
			PlayerPrefs.SetInt("Score13" , 0);
			PlayerPrefs.SetInt("Score14" , 0);
			PlayerPrefs.SetInt("Score15" , 0);
			PlayerPrefs.SetInt("Score16" , 0);
			PlayerPrefs.SetInt("Score17" , 0);
			PlayerPrefs.SetInt("Score18" , 0);
			PlayerPrefs.SetInt("Score19" , 0);
			PlayerPrefs.SetInt("Score20" , 0);
			PlayerPrefs.SetInt("Score21" , 0);
			PlayerPrefs.SetInt("Score22" , 0);
			PlayerPrefs.SetInt("Score23" , 0);
			PlayerPrefs.SetInt("Score24" , 0);
			PlayerPrefs.SetInt("Score25" , 0);
			PlayerPrefs.SetInt("Score26" , 0);
			PlayerPrefs.SetInt("Score27" , 0);
			PlayerPrefs.SetInt("Score28" , 0);
			PlayerPrefs.SetInt("Score29" , 0);
			PlayerPrefs.SetInt("Score30" , 0);
			PlayerPrefs.SetInt("Score31" , 0);
			PlayerPrefs.SetInt("Score32" , 0);
			PlayerPrefs.SetInt("Score33" , 0);
			PlayerPrefs.SetInt("Score34" , 0);
			PlayerPrefs.SetInt("Score35" , 0);
			PlayerPrefs.SetInt("Score36" , 0);
			PlayerPrefs.SetInt("Score37" , 0);
			PlayerPrefs.SetInt("Score38" , 0);
			PlayerPrefs.SetInt("Score39" , 0);
			PlayerPrefs.SetInt("Score40" , 0);
			PlayerPrefs.SetInt("Score41" , 0);
			PlayerPrefs.SetInt("Score42" , 0);
			PlayerPrefs.SetInt("Score43" , 0);
			PlayerPrefs.SetInt("Score44" , 0);
			PlayerPrefs.SetInt("Score45" , 0);
			PlayerPrefs.SetInt("Score46" , 0);
			PlayerPrefs.SetInt("Score47" , 0);
			PlayerPrefs.SetInt("Score48" , 0);
			PlayerPrefs.SetInt("Score49" , 0);
			PlayerPrefs.SetInt("Score50" , 0);
			PlayerPrefs.SetInt("Score51" , 0);
			PlayerPrefs.SetInt("Score52" , 0);
			PlayerPrefs.SetInt("Score53" , 0);
			PlayerPrefs.SetInt("Score54" , 0);
			PlayerPrefs.SetInt("Score55" , 0);
			PlayerPrefs.SetInt("Score56" , 0);
			PlayerPrefs.SetInt("Score57" , 0);
			PlayerPrefs.SetInt("Score58" , 0);
			PlayerPrefs.SetInt("Score59" , 0);
			PlayerPrefs.SetInt("Score60" , 0);
			PlayerPrefs.SetInt("Score61" , 0);
			PlayerPrefs.SetInt("Score62" , 0);
			PlayerPrefs.SetInt("Score63" , 0);
			PlayerPrefs.SetInt("Score64" , 0);
			PlayerPrefs.SetInt("Score65" , 0);
			PlayerPrefs.SetInt("Score66" , 0);
			PlayerPrefs.SetInt("Score67" , 0);
			PlayerPrefs.SetInt("Score68" , 0);
			PlayerPrefs.SetInt("Score69" , 0);
			PlayerPrefs.SetInt("Score70" , 0);
			PlayerPrefs.SetInt("Score71" , 0);
			PlayerPrefs.SetInt("Score72" , 0);
			PlayerPrefs.SetInt("Score73" , 0);
			PlayerPrefs.SetInt("Score74" , 0);
			PlayerPrefs.SetInt("Score75" , 0);
			// Writes all first-launch values to disk in one call.
			PlayerPrefs.Save();
		}
		// Hides every child of CanvasGlobal at startup; if no object with that name exists, Find
		// returns null and the loop throws.
		foreach (Transform child in GameObject.Find("CanvasGlobal").transform) {
			child.gameObject.SetActive (false);
		}
	}
	
	private bool leftControl ;
	
	private string lastResponse;

	void Start(){
		// An isLog value of 1 opens the login panel once, then the flag is reset to 0 so later
		// starts skip it.
		if (PlayerPrefs.GetInt ("isLog") == 1) {
			PanelScript.instance.ShowLogin(true);
			PlayerPrefs.SetInt ("isLog",0);
		}
	}
	
	void Update(){
		// leftControl is true between the press and the release of the left Control key.
		if(Input.GetKeyDown(KeyCode.LeftControl))
	    {
	      leftControl = true;
	    }
	    if(Input.GetKeyUp(KeyCode.LeftControl))
	    {
	      leftControl = false ;
	    }
	    // Releasing U gives one star to levels 1 through childCount minus 1 of the Levels object;
	    // with 10 children, levels 1 to 9 get a star.
	    if(Input.GetKeyUp(KeyCode.U))
	    {
			print("11");
			for (int i = 1; i <  GameObject.Find("Levels").transform.childCount ;i++) {
		   
				SaveLevelStarsCount(i, 1);
			}
	    }
	    // Once the label shows "FULL" it keeps that text; otherwise it shows timeForReps each
	    // frame.
	    if(Instance.StartTimer.text == "FULL")
	    {
	    	StartTimer.text ="FULL";
	    }
	    else
	    {
	    	StartTimer.text = timeForReps ;
	    }
	}

	
	/// <summary>
	/// Writes the star count without calling Save, so it reaches disk at the next Save in this
	/// class or when Unity saves on quit.
	/// </summary>
	public void SaveLevelStarsCount(int level, int starsCount)
	{
		Debug.Log (string.Format ("Stars count {0} of level {1} saved.", starsCount, level));
		PlayerPrefs.SetInt(GetLevelKey(level), starsCount);
	}
	
	private string GetLevelKey(int number)
	{
		// The 000 format pads to three digits: 5 gives "Level.005.StarsCount", while 120 stays
		// "Level.120.StarsCount".
		return string.Format("Level.{0:000}.StarsCount", number);
	}
    
    
    
	/// <summary>
	/// Adds to the static first and then stores it; a negative count lowers the balance.
	/// </summary>
	public void AddGems(int count)
    {
		Gems += count ;
		PlayerPrefs.SetInt ("Gems",Gems);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Plays the cash sound, then subtracts from the stored value rather than the static and reads
    /// the result back; nothing clamps it, so 3 stored minus 5 stores -2.
    /// </summary>
    public void SpendGems(int count)
    {
		SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.cash);
        PlayerPrefs.SetInt("Gems", PlayerPrefs.GetInt("Gems") - count);
        PlayerPrefs.Save();
        Gems = PlayerPrefs.GetInt ("Gems");
    }
    
	/// <summary>
	/// Adds exactly one to the stored count; this method does not compare the result with
	/// CapOfLife.
	/// </summary>
	public void RestoreLifes()
    {
	    lifes = PlayerPrefs.GetInt("Lifes")+1 ;
	    PlayerPrefs.SetInt("Lifes" , lifes) ;
	    PlayerPrefs.Save();
	}
    
    /// <summary>
    /// Changes the stored count first, then copies it into lifes so both match.
    /// </summary>
    public void AddLife(int count)
    {
        PlayerPrefs.SetInt("Lifes", PlayerPrefs.GetInt("Lifes") + count);
        PlayerPrefs.Save();
        lifes = PlayerPrefs.GetInt("Lifes");
    }
    
    /// <summary>
    /// Refreshes the static from storage as it returns the value.
    /// </summary>
    public int GetLife()
    {
    	return lifes = PlayerPrefs.GetInt("Lifes"); 
    }
    
	/// <summary>
	/// Resetting waitedPurchaseGems after crediting makes a repeated call add 0.
	/// </summary>
	public void PurchaseSucceded()
    {
        AddGems(waitedPurchaseGems);
		waitedPurchaseGems = 0;
    }
	
	/// <summary>
	/// Only PlayerPrefs changes here; GetLife copies the new stored count into lifes.
	/// </summary>
	public void SpendLife( int count)
	{
		// Only this positive check guards the subtraction, so with 1 life stored and a count of 2,
		// -1 is written.
		if (PlayerPrefs.GetInt ("Lifes") > 0) 
		{
			PlayerPrefs.SetInt ("Lifes", PlayerPrefs.GetInt ("Lifes") - count);
			PlayerPrefs.Save ();
		} else 
		{
			// With no lives stored, it starts the counter instead of spending.
			LIFESAddCounter.instance.startNows(true);
		}
	}

	/// <summary>
	/// Runs only when pausing, not when resuming; a zero timer is not written, so the stored timer
	/// is kept.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
		{
			if(RestLifeTimer > 0)
			{
				PlayerPrefs.SetFloat("RestLifeTimer", RestLifeTimer);
			}
			PlayerPrefs.SetString("DateOfExit" , DateTime.Now.ToString());
			PlayerPrefs.Save();
		}


	}
	
	/// <summary>
	/// Handles LevelsMap.LevelSelected while subscribed in OnEnable.
	/// </summary>
	public void OnLevelClicked(object sender, LevelReachedEventArgs args)
	{
		// Clicks that land on a UI element are ignored, so tapping menus over the map does not
		// select a level.
		if(EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}
		// An already open play menu blocks another selection until it is hidden.
		if(!GameObject.Find("CanvasGlobal").transform.Find("MenuPlay").gameObject.activeSelf)
		{
			// OpenLevel is stored and saved before LevelManager.THIS.LoadLevel runs.
			PlayerPrefs.SetInt("OpenLevel" , args.Number);
			PlayerPrefs.Save();
			LevelManager.THIS.LoadLevel();
			openLevel = args.Number ;
			GameObject.Find("CanvasGlobal").transform.Find("MenuPlay").gameObject.SetActive(true);
			// Both the play and complete menus get the same label, e.g. "Level 12" for args.Number
			// 12.
			GameObject.Find("CanvasGlobal").transform.Find("MenuPlay").Find("level_txt").GetComponent<Text>().text = 
				"Level "+args.Number.ToString();
			GameObject.Find("CanvasGlobal").transform.Find("MenuComplete").Find("level_txt").GetComponent<Text>().text = 
				"Level "+args.Number.ToString();
		}
	}
	
	void OnEnable()	
	{
		// Paired with the removal in OnDisable, so a disabled object receives no selections.
		LevelsMap.LevelSelected += OnLevelClicked;
	}
	
	void OnDisable()	
	{
		LevelsMap.LevelSelected -= OnLevelClicked;
		// Unlike OnApplicationPause, this writes the timer even when it is zero.
		PlayerPrefs.SetFloat("RestLifeTimer", RestLifeTimer);
		PlayerPrefs.SetString("DateOfExit" , DateTime.Now.ToString());
		PlayerPrefs.Save();
	}
}
