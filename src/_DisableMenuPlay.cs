/*
 * Turns each of three menu buttons back to interactable through the static instance that Awake
 * sets; no method here makes a button non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class _DisableMenuPlay : MonoBehaviour {

	public static _DisableMenuPlay instance;
	public Button MenuPlayButton;
	public Button MenuFailedButton;
	public Button MapButton;

	void Awake () {
		instance = this;
	}

	public void EnableMenuPlayButton () {
		MenuPlayButton.interactable = true;
	}

	public void EnableMenuFailedButton () {
		MenuFailedButton.interactable = true;
	}

	public void EnableMapButton () {
		MapButton.interactable = true;
	}
}
