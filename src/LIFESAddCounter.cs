/*
 * Counts down to the next restored life while the player has none, and shows the time left on its
 * Text and on InitScript's StartTimer. The remaining seconds live in the shared
 * InitScript.RestLifeTimer. After enable or resume, Update first charges the time elapsed since
 * the saved exit time through CheckPassedTime, then ticks TimeCount by each frame's delta. Pausing
 * and disabling save the exit time for that check.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LIFESAddCounter : MonoBehaviour
{
    /// <summary>
    /// This is 900 seconds until Start replaces it with the configured hours, minutes and seconds.
    /// For example, 0 h 15 min 30 s gives 930.
    /// </summary>
    private float TotalTimeForRestLife = 15f*60;
    private float timer;
    private Text text;
    private static float TimeLeft;
    private bool startTimer;
    DateTime templateTime;
    public static LIFESAddCounter instance = null;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        text = GetComponent<Text>();
        TotalTimeForRestLife = InitScript.Instance.TotalTimeForRestLifeHours*60*60
            + InitScript.Instance.TotalTimeForRestLifeMin*60 + InitScript.Instance.TotalTimeForRestLifeSec;
    }

    bool CheckPassedTime()
    {
        // With no usable saved exit time (none, the default one, or one this culture can't read), the
        // countdown counts from now, so it starts at zero elapsed.
        if (InitScript.DateOfExit == string.Empty || InitScript.DateOfExit == new DateTime().ToString() || !DateTime.TryParse(InitScript.DateOfExit, out _))
        {
            InitScript.DateOfExit = DateTime.Now.ToString();
        }
        DateTime currentDate = DateTime.Parse(InitScript.DateOfExit);
        // With zero lives the limit is one full period. For example, with a 900 s period and 1000
        // s away, lives are restored, the timer is cleared and no per-frame countdown starts.
        if (DateTime.Now.Subtract(currentDate).TotalSeconds > TotalTimeForRestLife*(1 - PlayerPrefs.GetInt("Lifes")))
        {
            InitScript.Instance.RestoreLifes();
            InitScript.RestLifeTimer = 0f;
            return false;
        }
        else
        {
            // Otherwise the elapsed seconds come off the timer in one step, and returning true
            // tells Update to begin ticking every frame.
            TimeCount((float)DateTime.Now.Subtract(currentDate).TotalSeconds);
            return true;
        }
    }

    void TimeCount(float tick)
    {
        // A timer at zero or below is refilled to a full period before the tick is subtracted.
        if (InitScript.RestLifeTimer <= 0)
            ResetTimer();

        InitScript.RestLifeTimer -= tick;
        // Within the last second, one life is added only if none are left, and a fresh period
        // begins.
        if (InitScript.RestLifeTimer <= 1.0f && PlayerPrefs.GetInt ("Lifes") < 1) {
			InitScript.Instance.AddLife (1);
			ResetTimer ();
		}
    }

    void ResetTimer()
    {
        InitScript.RestLifeTimer = TotalTimeForRestLife;
    }

    public void ResetTimers()
    {
    }

    public void startNows(bool isNow)
    {
        startTimer = isNow;
    }

    // Update is called once per frame
    void Update()
    {
        if (!startTimer)
        {
            if (DateTime.Now.Subtract(DateTime.Now).Days == 0)
            {
                InitScript.DateOfRestLife = DateTime.Now;
                if (PlayerPrefs.GetInt("Lifes") < 1)
                {
                    if (CheckPassedTime())
                        startTimer = true;
                }
            }
        }
        if (startTimer)
        {
            TimeCount(Time.deltaTime);
        }

        if (PlayerPrefs.GetInt("Lifes") < 1)
        {
			if (InitScript.Instance.TotalTimeForRestLifeHours > 0) {
				// The seconds are split into parts: for example, 3725 s becomes 1 h, 2 min and 5 s
				// and shows "01:02:05".
				int hours = Mathf.FloorToInt (InitScript.RestLifeTimer / 3600);
				int mins = Mathf.FloorToInt ((InitScript.RestLifeTimer - hours * 3600) / 60);
				int secs = Mathf.FloorToInt (InitScript.RestLifeTimer - hours * 3600 - mins * 60);

				text.enabled = true;
				text.text = string.Format ("{0:00}:{1:00}:{2:00}", hours, mins, secs);
				InitScript.Instance.StartTimer.text = string.Format ("{0:00}:{1:00}:{2:00}", hours, mins, secs);
			} else {
				// Without configured hours, minutes can pass 59: for example, 3725 s shows
				// "62:05".
				int mins = Mathf.FloorToInt (InitScript.RestLifeTimer / 60);
				int secs = Mathf.FloorToInt (InitScript.RestLifeTimer - mins * 60);
				text.enabled = true;
				text.text = string.Format ("{0:00}:{1:00}", mins, secs);
				InitScript.Instance.StartTimer.text = string.Format ("{0:00}:{1:00}", mins, secs);
			}
            InitScript.timeForReps = text.text;
        }
        else
        {
			text.text = "FULL";
			if (InitScript.Instance.StartTimer != null)
				InitScript.Instance.StartTimer.text = "FULL";
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            InitScript.DateOfExit = DateTime.Now.ToString();
        }
        else
        {
            // Resuming clears the flag so that the next Update charges the time spent away before
            // ticking again.
            startTimer = false;
        }
    }

    private void OnEnable()
    {
        startTimer =false;
    }

    private void OnDisable()
    {
        InitScript.DateOfExit = DateTime.Now.ToString();
    }
}
