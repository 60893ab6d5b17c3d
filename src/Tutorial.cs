/*
 * Pages through tutorial sprites with Next and Back, resizing the image to each sprite's native
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{

    public Sprite[] sprites;

    public Image image;

    int i = 0;

    public void Next()
    {
        i++;
        // Clamping keeps the index on the first or last sprite when either end is reached.
        i = Mathf.Clamp(i, 0, sprites.Length - 1);
        SetImage();
    }

    public void Back()
    {
        i--;
        i = Mathf.Clamp(i, 0, sprites.Length - 1);
        SetImage();
    }

    void SetImage()
    {
        image.sprite = sprites[i];

        image.SetNativeSize();
    }
}
