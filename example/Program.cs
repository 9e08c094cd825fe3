// The host's part, which Unity plays in the game: runs as Android, asks for the storage
// permissions as the first screen would, lays out one scene and plays it from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const float step = 0.02f;

    public static int Main(string[] args)
    {
        if (args.Length != 1 || (args[0] != "level" && args[0] != "shop"))
        {
            Console.Error.WriteLine("usage: example level|shop < input");
            return 2;
        }
        Application.platform = RuntimePlatform.Android;
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
        if (args[0] == "level")
            Scenes.Level();
        else
            Scenes.Shop();
        string line;
        while (Engine.sceneAskedFor == null && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        Show();
        return 0;
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "pref":
                if (int.TryParse(words[2], out int number))
                    PlayerPrefs.SetInt(words[1], number);
                else
                    PlayerPrefs.SetString(words[1], string.Join(" ", words.Skip(2)));
                break;
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                Engine.Frame(step, Enum.Parse<KeyCode>(words[1]));
                break;
            case "call":
                Call(words[1], words[2], words.Skip(3).ToArray());
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>Runs frames of 0.02 s for that long, or until a scene is asked for.</summary>
    public static void Wait(float seconds)
    {
        for (int frames = (int)Math.Round(seconds / step); frames > 0 && Engine.sceneAskedFor == null; frames--)
            Engine.Frame(step);
    }

    /// <summary>What a button's click, another script or the physics engine sends: the method of that name on the object's components.</summary>
    public static void Call(string objectName, string method, params string[] args)
    {
        GameObject target = Find(objectName);
        bool found = false;
        foreach (Component script in target.GetComponents<Component>())
        {
            foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name == method && m.GetParameters().Length == args.Length)
                {
                    found = true;
                    m.Invoke(script, m.GetParameters().Select((p, i) => Argument(p.ParameterType, args[i])).ToArray());
                }
            }
        }
        if (!found)
            Console.WriteLine("no method " + method + " with " + args.Length + " arguments on " + objectName);
    }

    /// <summary>A number, a text, or a scene object as that object, its Transform, its component of that type, or a Collision with it.</summary>
    static object Argument(Type type, string text)
    {
        if (type == typeof(int))
            return int.Parse(text);
        if (type == typeof(float))
            return float.Parse(text, CultureInfo.InvariantCulture);
        if (type == typeof(string))
            return text;
        GameObject go = Find(text);
        if (type == typeof(GameObject))
            return go;
        if (type == typeof(Transform))
            return go.transform;
        if (type == typeof(Collision))
            return new Collision(go);
        return go.GetComponents<Component>().First(type.IsInstanceOfType);
    }

    /// <summary>The object of that name, an active one first.</summary>
    public static GameObject Find(string name)
    {
        return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy)
            ?? Engine.objects.FirstOrDefault(o => o.name == name)
            ?? throw new ArgumentException("no object named " + name);
    }

    /// <summary>The objects active in the scene, under their parents, with the text of each Text and the position in its parent, then the saved preferences.</summary>
    static void Show()
    {
        Console.WriteLine("-- screen");
        foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null).ToArray())
            Show(root.transform, "");
        foreach (var pref in PlayerPrefs.saved)
            Console.WriteLine("pref " + pref.Key + " = " + Convert.ToString(pref.Value, CultureInfo.InvariantCulture));
    }

    static void Show(Transform t, string indent)
    {
        Canvas canvas = t.GetComponent<Canvas>();
        if (!t.gameObject.activeSelf || (canvas && !canvas.enabled))
            return;
        Text text = t.GetComponent<Text>();
        Vector3 position = t.localPosition;
        Console.WriteLine(indent + t.gameObject.name + (text ? " \"" + text.text + "\"" : "")
            + (position.x != 0 || position.y != 0 || position.z != 0 ? " at " + position : ""));
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), indent + "  ");
    }
}
