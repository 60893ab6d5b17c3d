using UnityEngine;

public class MusicBase : MonoBehaviour {

	public static MusicBase Instance;

	/// <summary>
	/// 0 plays on the map, 1 in a level.
	/// </summary>
	public AudioClip[] music;

	void Awake () {
		Instance = this;
	}
}
