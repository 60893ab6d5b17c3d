/*
 * Publishes the game's sound clips through SoundBase.Instance, which Awake sets, so callers such
 * as Boosters.SelectBooster need this object awake first.
 */
using UnityEngine;

public class SoundBase : MonoBehaviour {

	public static SoundBase Instance;
	public AudioClip click;
	public AudioClip cash;
	public AudioClip noMatch;
	public AudioClip getStarIngr;
	public AudioClip[] destroy;
	public AudioClip[] gameOver;
	public AudioClip[] complete;
	public AudioClip[] gratzWords;

	void Awake () {
		Instance = this;
	}
}
