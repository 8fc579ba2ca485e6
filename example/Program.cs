//the host's part: loads the scenes, runs frames and turns typed lines into taps
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string usage = "usage: Object.Method [arg] | set Name value | frames N | tilt X | press Name | gizmos";

    public static void Main()
    {
        // Invariant culture makes float.Parse and the F0/F2 formats in Show use a dot, so "tilt
        // 0.5" reads and prints the same on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // Scene 0 is MainMenu, the first one Register adds; one 1/30 s frame runs before the first
        // listing is printed.
        Application.LoadLevel(0);
        Engine.Frame(1 / 30f);
        Console.WriteLine(Show());
        string line;
        // Stops at end of input or once Engine.quit is set.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                // Splitting drops repeated spaces; a false from Run prints the usage line instead
                // of the state.
                Console.WriteLine(Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) ? Show() : usage);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(usage);
            }
        }
    }

    static bool Run(string[] w)
    {
        string command = w.Length > 0 ? w[0] : "";
        // First object in Engine.objects whose name equals the second word, or null; only the set
        // branches use it.
        GameObject target = w.Length > 1 ? Engine.objects.FirstOrDefault(o => o.name == w[1]) : null;
        if (command == "frames" && w.Length == 2)
        {
            // "frames 30" advances thirty steps of 1/30 s, one second in all.
            for (int n = int.Parse(w[1]); n > 0; n--)
            {
                Engine.Frame(1 / 30f);
            }
        }
        else if (command == "tilt" && w.Length == 2)
        {
            Input.acceleration = new Vector3(float.Parse(w[1]), 0, 0);
        }
        else if (command == "press" && w.Length == 2)
        {
            Input.held.Add(w[1]);
        }
        else if (command == "gizmos" && w.Length == 1)
        {
            foreach (var script in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
            {
                // Reset to identity before each script's OnDrawGizmos so a matrix left by one
                // script does not shift the next.
                Gizmos.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);
                Engine.Call(script, "OnDrawGizmos");
            }
        }
        else if (command == "set" && w.Length == 3 && target && target.GetComponent<Toggle>())
        {
            target.GetComponent<Toggle>().isOn = bool.Parse(w[2]);
        }
        else if (command == "set" && w.Length == 3 && target && target.GetComponent<Slider>())
        {
            target.GetComponent<Slider>().value = float.Parse(w[2]);
        }
        else
        {
            // At most one argument: "Player.SetActive false" becomes Player and SetActive with
            // args [false]; a word without exactly one dot gives false.
            return w.Length <= 2 && Tap(command.Split('.'), w.Skip(1).Select(Parse).ToArray());
        }
        return true;
    }

    //a button: the public method on the scripts of the live object of that name, or on the object itself
    static bool Tap(string[] name, object[] args)
    {
        var o = name.Length == 2 ? Engine.objects.FirstOrDefault(g => g.name == name[0]) : null;
        if (!o)
        {
            return false;
        }
        // Every script on that object with a public method of that name is called.
        var scripts = UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().Where(s => s.gameObject == o && s.GetType().GetMethod(name[1]) != null).ToArray();
        foreach (var script in scripts)
        {
            Engine.Call(script, name[1], args);
        }
        // With no script having the method, a public GameObject method of that name is tried on
        // the object itself; otherwise the command is unknown.
        if (scripts.Length == 0 && typeof(GameObject).GetMethod(name[1]) == null)
        {
            return false;
        }
        if (scripts.Length == 0)
        {
            Engine.Call(o, name[1], args);
        }
        return true;
    }

    /// <summary>
    /// int is tried before float, so "3" stays an int; "1.5" gives a float, "true" a bool, and
    /// anything else the string.
    /// </summary>
    static object Parse(string s) => int.TryParse(s, out var i) ? i : float.TryParse(s, out var f) ? f : bool.TryParse(s, out var b) ? b : s;

    //what is active of the UI, a panel a line, and the world of the game scene
    public static string Show()
    {
        var canvas = GameObject.Find("Canvas");
        // One line per active direct child of Canvas, naming every descendant active in the
        // hierarchy at any depth, in Engine.objects order.
        var lines = Engine.objects.Where(o => o.transform.parent == canvas.transform && o.activeSelf)
            .Select(p => p.name + ": " + string.Join(", ", Engine.objects.Where(o => o != p && o.activeInHierarchy && Under(o, p)).Select(Describe)));
        var player = GameObject.Find("Player");
        if (player)
        {
            var weapon = player.GetComponent<WeaponsControl>().weapons.FirstOrDefault(g => g.activeSelf);
            lines = lines.Append($"world: player {player.transform.position}, Health {PlayerControl.Health:F0}, Vest {PlayerControl.Vest:F0}, bullets {WeaponsControl.CurrentBullets}, weapon {(weapon ? weapon.name : "none")}, zombies {GameObject.FindGameObjectsWithTag("flesh").Length}");
        }
        return "== " + SceneManager.scenes[Application.loadedLevel].name + "\n" + string.Join("\n", lines);
    }

    static bool Under(GameObject o, GameObject panel) => o.transform.parent != null && (o.transform.parent.gameObject == panel || Under(o.transform.parent.gameObject, panel));

    /// <summary>
    /// When an object has more than one of these, Text wins over Toggle and Toggle over Slider.
    /// </summary>
    static string Describe(GameObject o) =>
        o.GetComponent<Text>() is Text t ? $"{o.name} \"{t.text}\"" :
        o.GetComponent<Toggle>() is Toggle g ? o.name + (g.isOn ? " on" : " off") :
        o.GetComponent<Slider>() is Slider s ? $"{o.name} {s.value:F2}" : o.name;
}
