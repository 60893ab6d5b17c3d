using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the player's data in the player cloud, by mobile number: lives, gems, boosters, and the stars
/// and best score of each of the 75 levels. Also checks the access token the gateway gave at login.
/// </summary>
public class App42_Storage : MonoBehaviour {

	public GameObject ShowPullDataPanel;
	public GameObject ShowPullDataPanelExitBtn;
	public GameObject SuccessBtn;
	public Text LoadingMessage;
	public Transform LoadingBar;
	[SerializeField]
	private float currentAmount;

	[SerializeField]
	private float speed;

	public const string CloudUrl = "http://cloud.player-storage.example/";

	public void StartDownloadAnimation()
	{
		if (currentAmount < 100) {
			currentAmount += speed * Time.deltaTime;
		} else {
			currentAmount = 0;
			ShowPullDataPanel.SetActive (false);
		}
		LoadingBar.GetComponent<Image>().fillAmount = currentAmount/100;
	}

	static List<string> SavedKeys()
	{
		List<string> keys = new List<string> { "Lifes", "Gems", "Boost1", "Boost2", "Boost3" };
		for (int level = 1; level <= 75; level++) {
			keys.Add (string.Format ("Level.{0:000}.StarsCount", level));
			keys.Add ("Score" + level);
		}
		return keys;
	}

	/// <summary>
	/// After login: the cloud's data comes down into PlayerPrefs, or the local data goes up when the cloud
	/// has none for this number.
	/// </summary>
	public void CheckIfPlayerAlreadyExist(string mobile)
	{
		StartCoroutine (PullData (mobile, new WWW (CloudUrl + "player/load?mobile=" + WWW.EscapeURL (mobile))));
	}

	IEnumerator PullData(string mobile, WWW www)
	{
		yield return www;
		if (www.error != null)
			yield break;
		if (www.text == string.Empty) {
			UpdateInfoOnCloud (mobile);
			yield break;
		}
		string[] values = www.text.Split (',');
		List<string> keys = SavedKeys ();
		for (int i = 0; i < keys.Count; i++)
			PlayerPrefs.SetInt (keys [i], int.Parse (values [i]));
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Reads the player's data from PlayerPrefs at once, so a caller may wipe them right after, and sends it up.
	/// </summary>
	public void UpdateInfoOnCloud(string mobile)
	{
		List<string> values = SavedKeys ().ConvertAll (key => PlayerPrefs.GetInt (key).ToString ());
		new WWW (CloudUrl + "player/save?mobile=" + WWW.EscapeURL (mobile) + "&values=" + string.Join (",", values));
	}

	/// <summary>
	/// A token that the gateway did not give out wipes the local data and restarts the map logged out.
	/// </summary>
	public void CheckAccessToken(string token)
	{
		StartCoroutine (CheckToken (new WWW (CloudUrl + "token/check?accessToken=" + WWW.EscapeURL (token))));
	}

	IEnumerator CheckToken(WWW www)
	{
		yield return www;
		if (www.error == null && www.text != "valid")
			PanelScript.instance.AccessTokenInvalid ();
	}
}
