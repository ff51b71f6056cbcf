// The start: plays Unity's part. Registers the scenes and prefabs, loads PreLogo, runs the frames
// and turns the commands read from standard input into touches, clicks and typing.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the engine loop for a text session: Main boots, runs one command per input line until
/// input ends, then sends OnApplicationQuit and waits for pending cloud saves before returning 0.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // Exit code 2 means an unknown option.
        if (!Boot(args)) return 2;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
        }
        Engine.Broadcast("OnApplicationQuit");
        // Saves run on the thread pool, so without this wait (up to 5 s) the last ones could be
        // cut off when the process ends.
        AVOSCloud.AVClient.WaitForSaves();
        return 0;
    }

    /// <summary>Takes the options, registers the scenes and prefabs and loads PreLogo.</summary>
    public static bool Boot(string[] args)
    {
        string data = "save";
        // Options are read in name/value pairs; a last name with no value after it is ignored, so
        // "--seed 5 --data" keeps the default save folder.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--seed": UnityEngine.Random.InitState(int.Parse(args[i + 1])); break;
                case "--data": data = args[i + 1]; break;
                case "--user": Social.s_deviceAccount = args[i + 1]; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return false;
            }
        }
        // Local data lives under the --data folder ("save" by default) and the cloud stub's files
        // under its cloud subfolder.
        Application.persistentDataPath = data;
        AVOSCloud.AVClient.DataFolder = Path.Combine(data, "cloud");
        Prefabs.Register();
        Scenes.Register();
        // PreLogo loads only after both Register calls, so every scene and prefab builder exists
        // before any script asks for one.
        Engine.LoadLevel("PreLogo");
        return true;
    }

    public static void Frames(float seconds)
    {
        // Assumes 60 frames per second: wait 0.5 runs 30 frames.
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame();
    }

    static GameObject Active(string name)
    {
        // Only objects active in the hierarchy count; of several with the name, the last one
        // LiveObjects yields wins.
        return Engine.LiveObjects().LastOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public static void Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped without being echoed.
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        Console.WriteLine("> " + line);
        GameObject go;
        switch (w[0])
        {
            case "wait":
                Frames(float.Parse(w[1]));
                break;
            case "hold":
                // Only "left" gives the left quarter of the screen; any other word touches at
                // three quarters, both at half height.
                var x = w[1] == "left" ? Screen.width * 0.25f : Screen.width * 0.75f;
                // hold left 1.5 gives 90 frames: the first touch is Began, the rest Stationary,
                // and then the touch list is emptied.
                int n = (int)Math.Round(float.Parse(w[2]) * 60);
                for (int i = 0; i < n; i++)
                {
                    Input.SetTouches(new Touch { position = new Vector2(x, Screen.height * 0.5f), phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary });
                    Engine.Frame();
                }
                Input.SetTouches();
                break;
            case "click":
                // Skips the six characters of "click " and takes the rest whole, so names with
                // spaces work.
                var name = line.Substring(6).Trim();
                go = Active(name);
                // Searching the parents too lets a click on a label reach its button's handler;
                // failing that, a name in GUI.s_shown is clicked through GUI.Click.
                var handler = go == null ? null : go.transform.GetComponentInParent<IPointerClickHandler>();
                if (handler != null) handler.OnPointerClick(new PointerEventData());
                else if (GUI.s_shown.Contains(name)) GUI.Click(name);
                else Console.WriteLine("nothing to click named " + name);
                break;
            case "type":
                go = Active(w[1]);
                var input = go == null ? null : go.GetComponent<InputField>();
                if (input == null) { Console.WriteLine("no input field named " + w[1]); break; }
                // Text after the field name is rejoined with single spaces; onEndEdit is raised as
                // if the player had finished typing.
                input.text = string.Join(" ", w.Skip(2));
                input.onEndEdit.Invoke(input.text);
                break;
            case "drag":
                go = Active(w[1]);
                var drag = go == null ? null : go.transform.GetComponentInParent<IDragHandler>();
                if (drag == null) { Console.WriteLine("nothing to drag named " + w[1]); break; }
                // Only a horizontal delta of w[2] pixels is sent.
                drag.OnDrag(new PointerEventData { delta = new Vector2(float.Parse(w[2]), 0) });
                break;
            case "alert":
                ((DeviceAlert)PlatformUtil.s_instance).Press(int.Parse(w[1]));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command " + w[0]);
                break;
        }
    }

    /// <summary>
    /// Indexed by Road.m_type: 0 straight, 1 right, 2 left, as Scenes.RoadTile sets it.
    /// </summary>
    static readonly string[] s_roadKinds = { "straight", "right", "left" };
    /// <summary>
    /// Indexed by Game.m_themeType, in the same order as the theme names in Scenes and Prefabs.
    /// </summary>
    static readonly string[] s_themes = { "grass", "desert", "snow", "night" };

    /// <summary>Prints what a player would see.</summary>
    static void Show()
    {
        var live = Engine.LiveObjects().Where(g => g.activeInHierarchy).ToList();
        // First every showing screen, then the visible text, images and numbers of each active
        // object.
        foreach (var ui in live.SelectMany(g => g.GetComponents<UIUnit>()).Where(u => u.BIsShowing))
            Console.WriteLine("screen: " + ui.name);
        foreach (var g in live)
        {
            foreach (var t in g.GetComponents<Text>()) Console.WriteLine(g.name + ": " + t.text);
            foreach (var t in g.GetComponents<InputField>()) Console.WriteLine(g.name + ": " + t.text);
            // A RawImage prints its texture's name, or - when it has none.
            foreach (var t in g.GetComponents<RawImage>()) Console.WriteLine(g.name + ": " + (t.texture == null ? "-" : t.texture.name));
            foreach (var t in g.GetComponents<UIImageNumber>()) Console.WriteLine(g.name + ": " + Digits(g));
            var animator = g.GetComponent<Animator>();
            var tween = g.GetComponent<UITweenScale>();
            // An enabled Animator wins; otherwise a PingPong scale tween counts as pulsing only
            // while the scale is off one, so a tween resting at one prints nothing.
            if (animator != null && animator.enabled) Console.WriteLine(g.name + ": animated");
            else if (tween != null && tween.m_aniType == UITween.AniType.PingPong && g.transform.localScale != Vector3.one) Console.WriteLine(g.name + ": pulsing");
        }
        // Sorts by the number after "hero", so hero2 comes before hero10, which a string sort
        // would not do.
        var cars = live.SelectMany(g => g.GetComponents<UICarItem>()).OrderBy(c => int.Parse(c.m_img.sprite.name.Substring(4))).ToList();
        if (cars.Count > 0)
            Console.WriteLine("cars: " + string.Join(" ", cars.Select(c => c.m_img.sprite.name + (c.m_img.color == Color.black ? "(black)" : ""))));
        if (Game.s_instance != null)
        {
            Console.WriteLine("gold: " + Game.s_instance.Money);
            Console.WriteLine("score: " + Game.s_instance.Score);
            Console.WriteLine("theme: " + s_themes[Game.s_instance.m_themeType]);
        }
        if (AudioManager.s_instance != null)
            Console.WriteLine("sound: " + (AudioManager.s_instance.BIsSoundOn ? "on" : "off"));
        if (Car.s_car != null)
            Console.WriteLine("car: " + Car.s_car.GetComponent<SpriteRenderer>().sprite.name);
        // Lists roads from the current one on: "*straight right(coin) left" means the car is on a
        // straight, and the next road, a right corner, holds a coin.
        if (MapMgr.s_instance != null && Road.s_curRoad != null)
            Console.WriteLine("road: " + string.Join(" ", MapMgr.s_instance.m_listCurrentRoads
                .Where(r => r.m_id >= Road.s_curRoad.m_id).Select(r => (r == Road.s_curRoad ? "*" : "") + s_roadKinds[r.m_type] + (r.m_gold != null ? "(coin)" : ""))));
    }

    /// <summary>The number an UIImageNumber shows, read off its digit sprites.</summary>
    static string Digits(GameObject g)
    {
        // Joins the sprite names of the child Images, which are digits "0" to "9": children
        // showing 1, 2, 3 read "123"; hidden spare digits drop out because GetComponentsInChildren
        // skips inactive objects by default.
        return string.Concat(g.GetComponentsInChildren<Image>().Where(i => i.gameObject != g && i.sprite != null).Select(i => i.sprite.name));
    }
}
