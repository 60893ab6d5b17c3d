/*
 * Holds a static target and level; the object survives scene loads.
 */
using UnityEngine;

public class TargetHolder : MonoBehaviour {

	public static Target target;
	public static int level;

	void Start () {
		DontDestroyOnLoad (this);
	}
	
	void Update () {
	
	}
}
