/*
 * Highlights one chosen button in each of three groups of three Image buttons, matching the
 * clicked object by name. The matching button turns yellow and the rest of its group turns white,
 * while ResetColor whitens all nine.
 */
using UnityEngine;

public class ChangeColor : MonoBehaviour {
	public UnityEngine.UI.Image[] BawangBtn;
	public UnityEngine.UI.Image[] SukaBtn;
	public UnityEngine.UI.Image[] KalamansiBtn;

	public void ChangeBtnColor(GameObject go){
		// Each of the three arrays must hold at least three Images, or the indexing here and in
		// the reset loops throws.
		for (int i = 0; i < 3; i++) {
			if(go.name == BawangBtn[i].gameObject.name){
				ResetGroupColor (1);
				BawangBtn [i].color = Color.yellow;
			} else if(go.name == SukaBtn[i].gameObject.name){
				ResetGroupColor (2);
				SukaBtn [i].color = Color.yellow;
			} else if(go.name == KalamansiBtn[i].gameObject.name){
				ResetGroupColor (3);
				KalamansiBtn [i].color = Color.yellow;
			}
		}
	}

	void ResetGroupColor(int group){
		for (int i = 0; i < 3; i++) {
			if (group == 1) {
				BawangBtn [i].color = Color.white;
			} else if (group == 2) {
				SukaBtn [i].color = Color.white;
			} else if (group == 3) {
				KalamansiBtn [i].color = Color.white;
			}
		}
	}

	public void ResetColor(){
		for (int i = 0; i < 3; i++) {
			BawangBtn [i].color = Color.white;
			SukaBtn [i].color = Color.white;
			KalamansiBtn [i].color = Color.white;
		}
	}
}
