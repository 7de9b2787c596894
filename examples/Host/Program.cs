/*
 * Drives the game without a screen, from text commands. Main registers the scenes, loads the
 * Loader scene and runs one frame. It then passes each stdin line to Execute until input ends or
 * Engine reports a quit. Execute splits a line into a command, an object name and the rest, then
 * runs wait, call, type, key or show. Every command except an empty line and wait ends with one
 * more frame, so the next command sees its effect. An exception from any command is printed as its
 * message, and the loop goes on to the next line.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

// The host: loads the first scene, then plays the commands read from stdin, one a line.
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel("Loader");
        Engine.Frame();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try { Execute(line); }
            catch (Exception e) { Console.WriteLine(e.Message); }
        }
    }

    public static void Execute(string line)
    {
        // Splitting into at most three parts keeps the tail whole: "call Tile_1_1 OnClick 2" gives
        // call, Tile_1_1 and "OnClick 2", and Call splits that tail again into the method name and
        // its argument.
        var a = line.Trim().Split(new[] { ' ' }, 3);
        switch (a[0])
        {
            case "": return;
            case "wait":
                // Engine.Frames turns the seconds into a frame count, parsed with the invariant
                // culture so "0.5" works in any locale. Each frame also sleeps FrameTime in real
                // time, and a quit ends the wait early.
                for (var n = Engine.Frames(float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture)); n > 0 && !Engine.QuitRequested; n--)
                {
                    Engine.Frame();
                    Thread.Sleep((int)(Engine.FrameTime * 1000));
                }
                return;
            case "call": Call(Find(a[1]), a[2].Split(' ')); break;
            case "type":
                var input = Find(a[1]).GetComponent<UIInput>();
                // Clearing value first makes Insert replace the text rather than append to it,
                // while each character still goes through the input's validator.
                input.value = "";
                input.Insert(a.Length > 2 ? a[2] : "");
                break;
            // Key names are matched ignoring case, so "escape" gives KeyCode.Escape; an unknown
            // name makes Enum.Parse throw, and Main prints that.
            case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); break;
            case "show":
                Console.WriteLine("scene " + Engine.LoadedScene);
                // Only objects active in the hierarchy are listed, each by its full parent path,
                // with ": " and the label text added when it has a UILabel. For example,
                // UIManager/HUD/ScoreLabel is printed followed by its text.
                foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy))
                {
                    var label = go.GetComponent<UILabel>();
                    Console.WriteLine(Path(go.transform) + (label ? ": " + label.text : ""));
                }
                break;
            default: throw new ArgumentException("unknown command: " + line);
        }
        Engine.Frame();
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so a hidden dialog gives this error rather than
    /// null.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    static string Path(Transform t) => t.parent ? Path(t.parent) + "/" + t.name : t.name;

    // A tap: the method on the first component that has it (an int argument, or a GameObject one: the object's parent)
    static void Call(GameObject go, string[] m)
    {
        // Each component's class chain is walked from the most derived type up, one level at a
        // time, and only members declared at that level are looked at. The first method with the
        // given name and at most one parameter is invoked, and the search then stops. For example,
        // "OnClick 2" on a RewardBox finds OnClick(), and the 2 is ignored because it takes no
        // parameter.
        foreach (var c in go.GetComponents<MonoBehaviour>())
            for (var t = c.GetType(); t != null; t = t.BaseType)
            {
                var method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == m[0] && x.GetParameters().Length < 2);
                if (method == null) continue;
                var p = method.GetParameters();
                var args = p.Length == 0 ? null
                    : new object[] { p[0].ParameterType == typeof(GameObject) ? (object)go.transform.parent.gameObject : int.Parse(m[1]) };
                try { method.Invoke(c, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return;
            }
        throw new ArgumentException("no method " + m[0] + " on " + go.name);
    }
}
