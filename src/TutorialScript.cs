/*
 * Drives a click-through tutorial overlay for certain levels. ShowTutorial reads the opened level
 * from PlayerPrefs and, for levels 3, 16, 18 and 33 while lives remain, shows the panel, pauses
 * the game by setting Time.timeScale to 0, dims a grid image and shows that level's first tutorial
 * child. Each NextFrame call then advances a click counter and swaps which named children of the
 * panel are visible, and the fourth click hides the panel and sets timeScale back to 1. Both
 * methods share currentLevel and counterClick, so ShowTutorial has to run first for NextFrame's
 * steps to match the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScript : MonoBehaviour {

	/// <summary>
	/// Its children are looked up by plain name with transform.Find, which searches only direct
	/// children, so each named object must sit directly under this panel.
	/// </summary>
	public GameObject TutorialPanel;
	/// <summary>
	/// Set by ShowTutorial; NextFrame branches on it, so for any level other than 3, 16, 18 or 33 a
	/// click changes nothing on screen.
	/// </summary>
	int currentLevel;
	/// <summary>
	/// Reset to 0 by ShowTutorial and raised by each NextFrame call; only the values 1 to 4 match a
	/// step, so a fifth or later click does nothing.
	/// </summary>
	int counterClick;

	// Use this for initialization
	void Start () {
		// Hidden at start so the overlay appears only when ShowTutorial matches a level.
		TutorialPanel.SetActive (false);
	}

	public void ShowTutorial(){
		// GetInt returns 0 when the "OpenLevel" key was never saved, and 0 matches no branch
		// below, so no tutorial opens.
		currentLevel = PlayerPrefs.GetInt ("OpenLevel");
		counterClick = 0;

		// With zero lives no tutorial opens, even on a matching level.
		if (InitScript.lifes > 0 && currentLevel == 3) {
			TutorialPanel.SetActive (true);
			// Time-scaled updates stay frozen until the fourth NextFrame step sets timeScale back
			// to 1.
			Time.timeScale = 0;
			TutorialPanel.transform.Find ("GridBawang").gameObject.SetActive (true);
			// Multiplies the grid image's color by 0.5 on each channel to dim it; a later
			// NextFrame step sets it back to white (1,1,1).
			TutorialPanel.transform.Find ("GridBawang").gameObject.GetComponent<Image> ().color = new Color (0.5f,0.5f,0.5f);
			TutorialPanel.transform.Find ("BawangTuts").gameObject.SetActive (true);
		}else if(InitScript.lifes > 0 && currentLevel == 16){
			TutorialPanel.SetActive (true);
			Time.timeScale = 0;
			TutorialPanel.transform.Find ("GridSili").gameObject.SetActive (true);
			TutorialPanel.transform.Find ("GridSili").gameObject.GetComponent<Image> ().color = new Color (0.5f,0.5f,0.5f);
			TutorialPanel.transform.Find ("SiliTuts").gameObject.SetActive (true);
		}else if(InitScript.lifes > 0 && currentLevel == 18){
			TutorialPanel.SetActive (true);
			Time.timeScale = 0;
			TutorialPanel.transform.Find ("GridSuka").gameObject.SetActive (true);
			TutorialPanel.transform.Find ("GridSuka").gameObject.GetComponent<Image> ().color = new Color (0.5f,0.5f,0.5f);
			TutorialPanel.transform.Find ("SukaTuts").gameObject.SetActive (true);
		}else if(InitScript.lifes > 0 && currentLevel == 33){
			TutorialPanel.SetActive (true);
			Time.timeScale = 0;
			TutorialPanel.transform.Find ("GridKalamansi").gameObject.SetActive (true);
			TutorialPanel.transform.Find ("GridKalamansi").gameObject.GetComponent<Image> ().color = new Color (0.5f,0.5f,0.5f);
			TutorialPanel.transform.Find ("KalamansiTuts").gameObject.SetActive (true);
		}
	}

	public void NextFrame(){
		counterClick += 1;
		// Levels 3, 18 and 33 follow one pattern: clicks 1 and 2 each swap one child for the next,
		// click 3 restores the grid color and shows the match grid and step object, and click 4
		// hides everything and resumes time.
		if (currentLevel == 3) {
			if (counterClick == 1) {
				TutorialPanel.transform.Find ("BawangTuts").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("BawangGroupOne").gameObject.SetActive (true);
			} else if (counterClick == 2) {
				TutorialPanel.transform.Find ("BawangGroupOne").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("BawangGroupTwo").gameObject.SetActive (true);
			} else if (counterClick == 3) {
				TutorialPanel.transform.Find ("GridBawang").gameObject.GetComponent<Image> ().color = new Color (1f,1f,1f);
				TutorialPanel.transform.Find ("BawangGroupTwo").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("GridBawangMatch").gameObject.SetActive (true);
				TutorialPanel.transform.Find ("StepOneBawang").gameObject.SetActive (true);
			} else if (counterClick == 4) {
				// Switching off the objects shown during the steps leaves them hidden if the panel
				// is opened again.
				TutorialPanel.transform.Find ("GridBawang").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("GridBawangMatch").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("StepOneBawang").gameObject.SetActive (false);
				TutorialPanel.SetActive (false);
				Time.timeScale = 1;
			}
		} else if (currentLevel == 16) {
			if (counterClick == 1) {
				// Unlike the other levels, level 16 restores the grid's full color on the first
				// click instead of the third.
				TutorialPanel.transform.Find ("GridSili").gameObject.GetComponent<Image> ().color = new Color (1f,1f,1f);
				TutorialPanel.transform.Find ("SiliTuts").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("SiliGroupOne").gameObject.SetActive (true);
				TutorialPanel.transform.Find ("arrowSili").gameObject.SetActive (true);
			} else if (counterClick == 2) {
				TutorialPanel.transform.Find ("SiliGroupOne").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("arrowSili").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("GridSiliMatch").gameObject.SetActive (true);
				TutorialPanel.transform.Find ("Swap").gameObject.SetActive (true);
			} else if (counterClick == 3) {
				TutorialPanel.transform.Find ("Swap").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("Poof").gameObject.SetActive (true);
				TutorialPanel.transform.Find ("StepTwo").gameObject.SetActive (true);
			} else if (counterClick == 4) {
				// Same ending as the other levels: hide this level's objects and the panel, then
				// let time run again.
				TutorialPanel.transform.Find ("GridSili").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("GridSiliMatch").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("Poof").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("StepTwo").gameObject.SetActive (false);
				TutorialPanel.SetActive (false);
				Time.timeScale = 1;
			}
		}else if(currentLevel == 18){
			if (counterClick == 1) {
				TutorialPanel.transform.Find ("SukaTuts").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("SukaGroupOne").gameObject.SetActive (true);
			} else if (counterClick == 2) {
				TutorialPanel.transform.Find ("SukaGroupOne").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("SukaGroupTwo").gameObject.SetActive (true);
			} else if (counterClick == 3) {
				TutorialPanel.transform.Find ("GridSuka").gameObject.GetComponent<Image> ().color = new Color (1f,1f,1f);
				TutorialPanel.transform.Find ("SukaGroupTwo").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("GridSukaMatch").gameObject.SetActive (true);
				TutorialPanel.transform.Find ("StepOneSuka").gameObject.SetActive (true);
			} else if (counterClick == 4) {
				TutorialPanel.transform.Find ("GridSuka").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("GridSukaMatch").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("StepOneSuka").gameObject.SetActive (false);
				TutorialPanel.SetActive (false);
				Time.timeScale = 1;
			}
		}else if(currentLevel == 33){
			if (counterClick == 1) {
				TutorialPanel.transform.Find ("KalamansiTuts").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("KalamansiGroupOne").gameObject.SetActive (true);
			} else if (counterClick == 2) {
				TutorialPanel.transform.Find ("KalamansiGroupOne").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("KalamansiGroupTwo").gameObject.SetActive (true);
			} else if (counterClick == 3) {
				TutorialPanel.transform.Find ("GridKalamansi").gameObject.GetComponent<Image> ().color = new Color (1f,1f,1f);
				TutorialPanel.transform.Find ("KalamansiGroupTwo").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("GridKalamansiMatch").gameObject.SetActive (true);
				TutorialPanel.transform.Find ("StepOneKalamansi").gameObject.SetActive (true);
			} else if (counterClick == 4) {
				TutorialPanel.transform.Find ("GridKalamansi").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("GridKalamansiMatch").gameObject.SetActive (false);
				TutorialPanel.transform.Find ("StepOneKalamansi").gameObject.SetActive (false);
				TutorialPanel.SetActive (false);
				Time.timeScale = 1;
			}
		}
	}
}
