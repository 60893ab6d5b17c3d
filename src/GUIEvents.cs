/*
 * Handles menu buttons, and each one plays the click sound. Settings and Pause open panels on the
 * global canvas, and Pause does so only while the game is playing. Play hides the settings button,
 * shows a loading panel, and after one second starts loading the "game" scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class GUIEvents : MonoBehaviour {

	AsyncOperation async = null; //loading progress

	public void Settings(){
		SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot (SoundBase.Instance.click);
		GameObject.Find ("CanvasGlobal").transform.Find ("Settings").gameObject.SetActive (true);
	}

	public void Play(){
		SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot (SoundBase.Instance.click);
		GameObject.Find ("Canvas").transform.Find ("SettingBtn").gameObject.SetActive (false);
		transform.Find ("loading_panel").gameObject.SetActive (true);
		Invoke ("waitSeconds", 1.0f);
	}

	void waitSeconds(){
		StartCoroutine (displayLoading ());
	}

	IEnumerator displayLoading()
	{
		// The coroutine yields once per frame until the scene load finishes.
		async = Application.LoadLevelAsync ("game");
		while(!async.isDone){
			yield return null;
		}
	}

	public void Pause(){
		SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot (SoundBase.Instance.click);
		if (LevelManager.THIS.gameStatus == GameState.Playing) 
			GameObject.Find ("CanvasGlobal").transform.Find ("MenuPause").gameObject.SetActive (true);
	}
}
