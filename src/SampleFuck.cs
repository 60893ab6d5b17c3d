using UnityEngine;
using UnityEngine.UI;

public class SampleFuck : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
        // Set every frame so the label follows changes to OpenLevel.
        gameObject.GetComponent<UnityEngine.UI.Text>().text = "Level " + PlayerPrefs.GetInt("OpenLevel");
	}
}
