// Replacement of the level-map plugin (Assets.Plugins.SmartLevelsMap.Scripts), written from its callers: the map of
// level objects, its unlocking by saved stars, the LevelSelected event and the scrolling map camera.
using System;
using UnityEngine;

namespace Assets.Plugins.SmartLevelsMap.Scripts
{
    public class LevelReachedEventArgs : EventArgs
    {
        public int Number { get; private set; }
        public LevelReachedEventArgs(int number) { Number = number; }
    }

    /// <summary>On the "LevelsMap" object, whose child "Levels" holds Level01, Level02, … each with a MapLevel.</summary>
    public class LevelsMap : MonoBehaviour
    {
        public static LevelsMap _instance;
        public static event EventHandler<LevelReachedEventArgs> LevelSelected;

        public string statses = string.Empty;
        public bool ScrollingEnabled = true;
        public Transform Character;

        void Awake() { _instance = this; }

        // Level 1 is always open; any other opens once the level before it has stars.
        public static bool IsUnlocked(int number)
        {
            return number == 1 || PlayerPrefs.GetInt(string.Format("Level.{0:000}.StarsCount", number - 1)) > 0;
        }

        public void PlaceCharacterToLastUnlockedLevel()
        {
            Transform levels = transform.Find("Levels");
            int last = 1;
            while (last < levels.childCount && IsUnlocked(last + 1)) last++;
            Character.position = levels.GetChild(last - 1).position;
        }

        public static void ReloadMap()
        {
            foreach (Transform level in _instance.transform.Find("Levels"))
                level.GetComponent<MapLevel>().UpdateState();
        }

        internal static void Select(int number)
        {
            if (LevelSelected != null) LevelSelected(_instance, new LevelReachedEventArgs(number));
            _instance.statses = "outMap";
        }
    }

    /// <summary>One level on the map; Click is what a tap on it does.</summary>
    public class MapLevel : MonoBehaviour
    {
        public bool IsLocked;
        public int StarsCount;

        int Number { get { return int.Parse(name.Replace("Level", string.Empty)); } }

        void OnEnable() { UpdateState(); }

        internal void UpdateState()
        {
            IsLocked = !LevelsMap.IsUnlocked(Number);
            StarsCount = PlayerPrefs.GetInt(string.Format("Level.{0:000}.StarsCount", Number));
        }

        public void Click()
        {
            if (LevelsMap.IsUnlocked(Number)) LevelsMap.Select(Number);
        }
    }

    /// <summary>The map's camera: while enabled and the map allows it, a mouse drag scrolls the map up and down.</summary>
    public class MapCamera : MonoBehaviour
    {
        bool dragging;
        float dragFrom;

        public void SetPosition(Vector2 position)
        {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        void Update()
        {
            if (LevelsMap._instance == null || !LevelsMap._instance.ScrollingEnabled) return;
            if (Input.GetMouseButtonDown(0))
            {
                dragging = true;
                dragFrom = Input.mousePosition.y;
            }
            if (dragging)
            {
                transform.position -= new Vector3(0, Input.mousePosition.y - dragFrom);
                dragFrom = Input.mousePosition.y;
            }
            if (Input.GetMouseButtonUp(0)) dragging = false;
        }
    }
}
