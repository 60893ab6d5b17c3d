using UnityEngine;

public class BackOnPlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Returns without doing anything.
	/// </summary>
	public void BackToPlay(){
	}
}
