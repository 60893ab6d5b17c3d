/*
 * Sets the icon Image to the sprite at the given index of sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class Reward : MonoBehaviour {
    public Sprite[]sprites;
    public Image icon;
	// Use this for initialization
	void Start () {
	
	}
    public void SetIconSprite(int i)
    {
        icon.sprite = sprites[i];
    }
}
