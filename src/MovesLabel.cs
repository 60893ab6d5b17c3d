using UnityEngine;

public class MovesLabel : MonoBehaviour {

	public Sprite[] sprites;

	// Use this for initialization
	void OnEnable () {
		// MOVES limits use sprites[0], and every other limit type uses sprites[1].
		if (LevelManager.THIS.limitType == LIMIT.MOVES)
			GetComponent<UnityEngine.UI.Image> ().sprite = sprites [0];
		else {
			GetComponent<UnityEngine.UI.Image> ().sprite = sprites [1];
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
