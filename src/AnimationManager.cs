using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the level menus of CanvasGlobal. LevelManager renames this object after the menu it has just
/// opened ("MenuComplete", "MenuFailed") before calling OnFinished.
/// </summary>
public class AnimationManager : MonoBehaviour {

	public static AnimationManager instance;
	public TutorialScript tutorial;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Fills the menu this object is named after with the level's score, and MenuComplete with the stars won.
	/// </summary>
	public void OnFinished () {
		Transform menu = GameObject.Find ("CanvasGlobal").transform.Find (name);
		menu.Find ("Score").GetComponent<Text> ().text = string.Empty + LevelManager.Score;
		if (name == "MenuComplete") {
			for (int i = 1; i <= 3; i++)
				menu.Find ("Star" + i).gameObject.SetActive (i <= LevelManager.THIS.stars);
		}
	}

	/// <summary>
	/// Closes whichever level menu is open.
	/// </summary>
	public void CloseMenu () {
		foreach (string menu in new string[] { "MenuPlay", "MenuComplete", "MenuFailed" })
			GameObject.Find ("CanvasGlobal").transform.Find (menu).gameObject.SetActive (false);
	}

	/// <summary>
	/// The Play button of MenuPlay: a life starts the level, and no life opens the life shop.
	/// </summary>
	public void Play () {
		SoundBase.Instance.GetComponent<AudioSource> ().PlayOneShot (SoundBase.Instance.click);
		if (InitScript.Instance.GetLife () > 0) {
			InitScript.Instance.SpendLife (1);
			GameObject.Find ("CanvasGlobal").transform.Find ("MenuPlay").gameObject.SetActive (false);
			LevelManager.THIS.gameStatus = GameState.PrepareGame;
			tutorial.ShowTutorial ();
		} else {
			LevelManager.THIS.lifeShop.life_panel.SetActive (true);
		}
	}
}
