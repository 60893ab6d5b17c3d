/*
 * While enabled, shows the open level's saved score, read from the key "Score" plus the level
 * number (0 if unset), and clears it on disable.
 */
using UnityEngine;

public class Offlineleadboard : MonoBehaviour {

	UnityEngine.UI.Text label;

	void OnEnable(){
		label = transform.Find ("Slot").Find("Score").GetComponent<UnityEngine.UI.Text>();
		label.text = string.Empty+PlayerPrefs.GetInt ("Score"+PlayerPrefs.GetInt("OpenLevel"));
	}

	void OnDisable(){
		label.text = string.Empty;
	}
}
