/*
 * Labels a map level with the number in its grandparent's name: for example, "Level07" shows "7".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MapLevelNumber : MonoBehaviour
{
    void Start()
    {
        int lvlnumber = int.Parse(this.transform.parent.parent.name.Replace("Level", string.Empty));
        this.GetComponent<Text>().text = string.Empty + lvlnumber;
    }

}
