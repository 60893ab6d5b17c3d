/*
 * Sells lives for gems. life_selection stores the chosen offer, and buy_life charges
 * price[selection] and grants 1, 10 or 12 lives for offers 0, 1 and 2. close_panel then restores
 * the menu and map buttons and the level map. When gems fall short, a no-coins panel is shown
 * instead.
 */
using UnityEngine;

public class LifeShop : MonoBehaviour {


    public GameObject life_panel;
    public int CostIfRefill = 12;
    public int[] price;
    internal int selection;

    public void life_selection(int who)
    {
        selection = who;
        Debug.Log("Selection "+who);
    }

    public void close_panel()
    {
        life_panel.SetActive(false);
        _DisableMenuPlay.instance.EnableMenuPlayButton();
        _DisableMenuPlay.instance.EnableMenuFailedButton();
        // The map button is re-enabled only while the failed-level menu is hidden.
        if (!GameObject.Find("CanvasGlobal").transform.Find("MenuFailed").gameObject.activeSelf)
            _DisableMenuPlay.instance.EnableMapButton();
        GameObject.Find("CanvasGlobal").transform.Find("NoMoreCoinsPanel").gameObject.SetActive(false);
        GameObject.Find("LevelsMap").transform.Find("Levels").gameObject.SetActive(true);
       // Moves the map character back to the last unlocked level once the levels are shown again.
       Assets.Plugins.SmartLevelsMap.Scripts.LevelsMap._instance.PlaceCharacterToLastUnlockedLevel();
    }
    public void buy_life()
    {
        // price needs an entry for every index that can be selected.
        if (PlayerPrefs.GetInt("Gems") >= price[selection])
        {
            InitScript.Instance.SpendGems(price[selection]);
            if (selection == 0)
            {
                InitScript.Instance.AddLife(1);
                close_panel();
            }
            else if (selection == 1)
            {
                InitScript.Instance.AddLife(10);
                close_panel();
            }
            else if (selection == 2)
            {
                InitScript.Instance.AddLife(12);
                close_panel();
            }
        }
        else
        {
            GameObject.Find("CanvasGlobal").transform.Find("NoMoreCoinsPanel").Find("AboutTxtLayout").Find("noCoinText").GetComponent<UnityEngine.UI.Text>().text =
                "Sayang Kulang ang Coins Mo. \nGet more coins by texting the following: \n\nKKKP1 = 10,000 coins, \nKKKP250 = 30,000 coins, \nKKKP5 = 60,000 coins \n\nand send to 5550.";
            GameObject.Find("CanvasGlobal").transform.Find("NoMoreCoinsPanel").gameObject.SetActive(true);
        }
        // The cash sound plays and life_panel is hidden whether or not the purchase went through.
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.cash);
        life_panel.SetActive(false);
    }
}
