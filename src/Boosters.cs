using UnityEngine;

/// <summary>
/// The three boosters of a level. Booster 1 clears the tapped item's row, 2 its column and 3 its color;
/// LevelManager.Update fires the armed one on the next tap.
/// </summary>
public class Boosters : MonoBehaviour {

	public static Boosters instance;
	public bool isBooster1;
	public bool isBooster2;
	public bool isBooster3;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// The booster buttons: arms booster n when the player has one of it, else opens the booster shop.
	/// </summary>
	public void SelectBooster (int n) {
		SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.click);
		disableBooster ();
		if (PlayerPrefs.GetInt ("Boost" + n) > 0) {
			isBooster1 = n == 1;
			isBooster2 = n == 2;
			isBooster3 = n == 3;
		} else {
			GameObject.Find ("CanvasGlobal").transform.Find ("BuyBoosters").gameObject.SetActive (true);
		}
	}

	public void disableBooster () {
		isBooster1 = false;
		isBooster2 = false;
		isBooster3 = false;
	}

	public void deductBooster (int n) {
		PlayerPrefs.SetInt ("Boost" + n, PlayerPrefs.GetInt ("Boost" + n) - 1);
		PlayerPrefs.Save ();
	}
}
