/*
 * When its object starts, this puts the first music clip into the shared instance's AudioSource
 * and plays it.
 */
using UnityEngine;

public class MusicOnStart : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // The music array must hold at least one clip.
        MusicBase.Instance.GetComponent<AudioSource> ().clip = MusicBase.Instance.music [0];
        MusicBase.Instance.GetComponent<AudioSource>().Play();
    }
}
