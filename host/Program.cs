// The start: builds scene 0, runs the player loop at about 60 frames a second and takes the player's input as typed
// commands on standard input, one a line, until `quit` or the end of input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Assets.Plugins.SmartLevelsMap.Scripts;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Register runs first, so the scene builders and prefab assets it adds are in place before
        // Player.Start.
        Scenes.Register();
        Player.Start(0);
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // The reader is a background thread, so one still blocked in ReadLine does not keep the
        // process alive after Main returns. At end of input, CompleteAdding makes IsCompleted true
        // once the queue drains.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        // Ends when input has ended and every queued line is taken, or when Run returns false for
        // quit, which breaks out before another Frame.
        while (!lines.IsCompleted)
        {
            try
            {
                // TryTake without a timeout returns at once, so each pass runs at most one command
                // and an empty queue goes straight to Frame.
                if (lines.TryTake(out string line) && !Commands.Run(line)) break;
            }
            catch (TargetInvocationException e)
            {
                // Run's filter lets TargetInvocationException through, so an exception thrown
                // inside a method run by a call command is logged here by its inner exception, and
                // the loop goes on.
                UnityEngine.Debug.LogException(e.InnerException);
            }
            Commands.Frame();
        }
        Player.Quit();
    }
}

public static class Commands
{
    static readonly Stopwatch clock = Stopwatch.StartNew();
    static double last;

    /// <summary>One frame of the player loop; by default paced to real time.</summary>
    public static Action Frame = () =>
    {
        double now = clock.Elapsed.TotalSeconds;
        // Sleeps only for what remains of 1/60 s; 0.010 s after the last frame, it sleeps about
        // 0.0067 s.
        if (now - last < 1 / 60.0) Thread.Sleep(TimeSpan.FromSeconds(1 / 60.0 - (now - last)));
        now = clock.Elapsed.TotalSeconds;
        // The delta is capped at 0.1 s, so after a long gap, such as the first frame or one after
        // slow work, the game advances at most 0.1 s.
        Player.Frame((float)Math.Min(now - last, 0.1));
        last = now;
    };

    /// <summary>Runs one command; false for quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        // Too few words throw IndexOutOfRangeException and a bad number throws FormatException;
        // both are caught below and printed after cannot, and the loop goes on.
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                // For example: call CanvasGlobal/Settings GameObject.SetActive true.
                case "call": Call(Find(words[1]), words[2], words.Skip(3).ToArray()); break;
                case "type": Find(words[1]).GetComponent<InputField>().text = string.Join(" ", words.Skip(2)); break;
                case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
                case "drag": Drag(int.Parse(words[1]), int.Parse(words[2]), words[3]); break;
                case "tap": Tap(int.Parse(words[1]), int.Parse(words[2])); break;
                case "wait": Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                case "show": Console.Write(Show()); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (!(e is TargetInvocationException))
        {
            Console.WriteLine("cannot " + line + ": " + e.Message);
        }
        return true;
    }

    /// <summary>The object at a path of names from a scene root, inactive objects included.</summary>
    public static GameObject Find(string path)
    {
        // At most two parts: CanvasGlobal/MenuPlay/PlayBtn gives the root name CanvasGlobal and
        // MenuPlay/PlayBtn, which Transform.Find walks from that root; roots sharing a name are
        // tried in order.
        string[] parts = path.Split('/', 2);
        foreach (GameObject root in Player.Roots.Where(r => r.name == parts[0]))
        {
            Transform found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (found != null) return found.gameObject;
        }
        throw new ArgumentException("no object " + path);
    }

    // What a button's OnClick does: the public method of a component of the object (or of the object itself).
    static void Call(GameObject target, string method, string[] args)
    {
        string[] names = method.Split('.');
        // The word GameObject targets the object itself, otherwise the first component with that
        // short type name. Methods are matched by name and argument count only; with several, the
        // first that GetMethods gives wins, and with none First throws InvalidOperationException.
        object component = names[0] == "GameObject" ? target : target.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == names[0]);
        if (component == null) throw new ArgumentException("no " + names[0] + " on " + target.name);
        MethodInfo m = component.GetType().GetMethods().First(x => x.Name == names[1] && x.GetParameters().Length == args.Length);
        ParameterInfo[] parameters = m.GetParameters();
        object[] values = new object[args.Length];
        // Arguments for GameObject parameters are paths resolved by Find; others go through
        // Convert.ChangeType in the invariant culture, so true becomes a bool and 3 an int.
        for (int i = 0; i < args.Length; i++)
            values[i] = parameters[i].ParameterType == typeof(GameObject) ? Find(args[i])
                : Convert.ChangeType(args[i], parameters[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
        m.Invoke(component, values);
    }

    static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        Frame();
        Input.SetKey(key, false);
        Frame();
    }

    static Vector3 Point(int col, int row)
    {
        // On the board, col and row name a square and the pointer goes to its world position;
        // elsewhere the two numbers are used directly as x and y.
        return OnBoard ? LevelManager.THIS.GetSquare(col, row).transform.position : new Vector3(col, row);
    }

    static bool OnBoard { get { return LevelManager.THIS != null && LevelManager.THIS.GameField.gameObject.activeInHierarchy; } }

    static void Drag(int col, int row, string direction)
    {
        Vector3 start = Point(col, row);
        Vector3 step = new Dictionary<string, Vector3> { ["left"] = new Vector3(-1, 0), ["right"] = new Vector3(1, 0), ["up"] = new Vector3(0, 1), ["down"] = new Vector3(0, -1) }[direction] * 0.3f;
        Input.mousePosition = start;
        Input.SetMouseButton(true);
        Frame();
        // Each 0.3-unit step is one frame with the button held, so a drag is six frames and ends
        // 1.2 units from its start; drag 2 3 right ends 1.2 right of square 2,3.
        for (int i = 1; i <= 4; i++)
        {
            Input.mousePosition = start + step * i;
            Frame();
        }
        Input.SetMouseButton(false);
        Frame();
    }

    static void Tap(int col, int row)
    {
        Input.mousePosition = Point(col, row);
        Input.SetMouseButton(true);
        Frame();
        Input.SetMouseButton(false);
        Frame();
    }

    public static void Wait(float seconds)
    {
        // Counts down by Time.unscaledDeltaTime after each Frame, so a game time scale does not
        // stretch the wait; zero or less runs no frame.
        for (float left = seconds; left > 0; left -= Time.unscaledDeltaTime) Frame();
    }

    /// <summary>What a player would see: the active panels with their texts, the map, and on a level the board.</summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject root in Player.Roots.Where(r => r.activeSelf))
        {
            if (root.name.StartsWith("Canvas") || root.name == "Level" || root.name == "GUIEvents") ShowUi(root.transform, root.name, text);
            if (root.name == "LevelsMap") ShowMap(root, text);
        }
        if (OnBoard) ShowBoard(LevelManager.THIS, text);
        return text.ToString();
    }

    static void ShowUi(Transform parent, string path, StringBuilder text)
    {
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf) continue;
            string childPath = path + "/" + child.name;
            Text label = child.GetComponent<Text>();
            InputField field = child.GetComponent<InputField>();
            Image image = child.GetComponent<Image>();
            // At most one line per object, and the first match wins: enabled non-empty Text with
            // newlines as spaces; an InputField in brackets; an Image with a sprite or a non-white
            // tint, marked highlighted when yellow; else the bare path, only for a root's direct
            // children.
            if (label != null && label.enabled && label.text != string.Empty) text.AppendLine(childPath + ": " + label.text.Replace("\n", " "));
            else if (field != null) text.AppendLine(childPath + ": [" + field.text + "]");
            else if (image != null && (image.sprite != null || image.color != Color.white))
                text.AppendLine(childPath + ": image" + (image.sprite == null ? string.Empty : " " + image.sprite.name) + (image.color == Color.yellow ? " highlighted" : string.Empty));
            else if (child.parent.parent == null) text.AppendLine(childPath);
            ShowUi(child, childPath, text);
        }
    }

    static void ShowMap(GameObject map, StringBuilder text)
    {
        Transform levels = map.transform.Find("Levels");
        if (!levels.gameObject.activeSelf) return;
        List<string> open = new List<string>();
        foreach (Transform level in levels)
        {
            MapLevel state = level.GetComponent<MapLevel>();
            // Level07 gives 07 from Substring(5), printed as 7 and then one star per earned star,
            // as 7**; locked levels are left out.
            if (!state.IsLocked) open.Add(int.Parse(level.name.Substring(5)) + new string('*', state.StarsCount));
        }
        text.AppendLine("Map: open levels " + string.Join(" ", open) + " (of " + levels.childCount + "), camera y " + Camera.main.transform.position.y.ToString("F1"));
    }

    static void ShowBoard(LevelManager lm, StringBuilder text)
    {
        text.AppendFormat("Level {0}: {1}, {2} {3} left, score {4}, stars {5}, {6}\n", lm.currentLevel, lm.target, lm.Limit,
            lm.limitType == LIMIT.MOVES ? "moves" : "seconds", LevelManager.Score, lm.stars, Targets(lm));
        for (int row = 0; row < lm.maxRows; row++)
        {
            StringBuilder line = new StringBuilder();
            for (int col = 0; col < lm.maxCols; col++)
            {
                Square square = lm.GetSquare(col, row);
                string item = square.item == null ? "." : square.item.currentType == ItemsTypes.INGREDIENT ? "I" + (square.item.color - 1000) : Scenes.ColorNames[square.item.color];
                item = item.PadRight(2);
                switch (square.type)
                {
                    case SquareTypes.NONE: line.Append("    "); break;
                    case SquareTypes.SOLIDBLOCK: line.Append(" ## "); break;
                    case SquareTypes.WIREBLOCK: case SquareTypes.WIREBLOCK1: line.Append("[" + item + "]"); break;
                    case SquareTypes.BLOCK: line.Append("(" + item + ")"); break;
                    default: line.Append(" " + item + " "); break;
                }
            }
            text.AppendLine(line.ToString());
        }
        // Printed only while playing and once AI has set tipItem; a nonzero x in tipDirection
        // reads right, anything else down.
        if (AI.THIS.tipItem != null && lm.gameStatus == GameState.Playing)
            text.AppendFormat("hint: {0} {1} {2}\n", AI.THIS.tipItem.square.col, AI.THIS.tipItem.square.row, AI.THIS.tipDirection.x != 0 ? "right" : "down");
    }

    static string Targets(LevelManager lm)
    {
        string text = "target: score " + lm.star1;
        for (int i = 0; i < 4; i++)
        {
            if (lm.target == Target.COLLECT && lm.collectItems[i] != CollectItems.None)
                text += ", collect " + lm.ingrCountTarget[i] + " " + Scenes.ColorNames[(int)lm.collectItems[i] - 1];
            if (lm.target == Target.INGREDIENT && lm.ingrTarget[i] != Ingredients.None)
                text += ", bring down " + lm.ingrCountTarget[i] + " I" + (int)lm.ingrTarget[i];
        }
        return lm.target == Target.BLOCKS ? text + ", clear " + lm.TargetBlocks + " blocks" : text;
    }
}
