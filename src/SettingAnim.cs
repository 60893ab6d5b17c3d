using UnityEngine;

public class SettingAnim : MonoBehaviour {

	public static SettingAnim instance;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Opens the settings menu when it is closed and closes it when it is open.
	/// </summary>
	public void settingClick () {
		GameObject settings = GameObject.Find ("CanvasGlobal").transform.Find ("Settings").gameObject;
		settings.SetActive (!settings.activeSelf);
	}

	public void settingHide () {
		GameObject.Find ("CanvasGlobal").transform.Find ("Settings").gameObject.SetActive (false);
	}
}
