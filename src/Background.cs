/*
 * Each time the object is enabled, it sets its Image to a background chosen by the current level
 * in blocks of fifteen: levels 0–14, 15–29, 30–44 and 45–59 map to pictures[0] through
 * pictures[3].
 */
using UnityEngine;

public class Background : MonoBehaviour {

	public Sprite[] pictures;

	void OnEnable(){
		// Any level outside 0–59 gets pictures[4]. For example, level 31 gives pictures[2].
		if (LevelManager.Instance.currentLevel > -1 && LevelManager.Instance.currentLevel < 15) 
			GetComponent<UnityEngine.UI.Image>().sprite = pictures[0];

		else if (LevelManager.Instance.currentLevel > 14 && LevelManager.Instance.currentLevel < 30) 
			GetComponent<UnityEngine.UI.Image>().sprite = pictures[1];

		else if (LevelManager.Instance.currentLevel > 29 && LevelManager.Instance.currentLevel < 45) 
			GetComponent<UnityEngine.UI.Image>().sprite = pictures[2];

		else if (LevelManager.Instance.currentLevel > 44 && LevelManager.Instance.currentLevel < 60) 
			GetComponent<UnityEngine.UI.Image>().sprite = pictures[3];

		else 
			GetComponent<UnityEngine.UI.Image>().sprite = pictures[4];
	}
}
