/*
 * Gives each test a fresh game: the constructor empties the save file, resets static perk flags
 * and tilt, captures console output, loads scene 0 and runs one frame, and Dispose deletes the
 * save. Helpers step the engine in fixed frames and find objects by name. Tests call UI handlers,
 * then read components, texts and saved values. Parallel runs are off because all tests share
 * static game state and the console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//each test starts the game afresh on the example's scenes, from its own empty save,
//and reads what the stand-ins print
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    /// <summary>
    /// GetTempFileName creates the file, so the constructor deletes it to start with an empty save.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();

    protected GameTest()
    {
        File.Delete(prefs);
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Engine.Reset();
        MainMenuUI.vestActive = MainMenuUI.startWaveActive = MainMenuUI.slowZombieActive = MainMenuUI.ammoBoostActive = false;
        Input.acceleration = Vector3.zero;
        // Redirected before the first scene loads so its setup output is captured too.
        Console.SetOut(output);
        Scenes.Register();
        Application.LoadLevel(0);
        Frames(1);
    }

    public void Dispose() => File.Delete(prefs);

    protected static void Frames(int n)
    {
        // Each step is 1/30 s of game time, so 30 frames make one second; n of zero or less runs
        // nothing.
        for (; n > 0; n--)
        {
            Engine.Frame(1 / 30f);
        }
    }

    protected static void Reload()
    {
        Application.LoadLevel(Application.loadedLevel);
        Frames(1);
    }

    /// <summary>
    /// First throws if no object has the name; with duplicates the first is used.
    /// </summary>
    protected static GameObject Obj(string name) => Engine.objects.First(o => o.name == name);
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    protected static string Text(string name) => Get<Text>(name).text;
    protected static bool On(string name) => Get<Toggle>(name).isOn;
    protected static MainMenuUI Menu => Get<MainMenuUI>("MainMenuUI");
    protected static GamePlayUI UI => Get<GamePlayUI>("GamePlayUI");
    protected static WeaponsControl Weapons => Get<WeaponsControl>("Player");
    protected static Transform Player => Obj("Player").transform;
    protected static GameObject[] Zombies => GameObject.FindGameObjectsWithTag("flesh");

    //from the menu into a running game
    protected static void Play()
    {
        Frames(1);
        Menu.StartGame();
        Frames(1);
        UI.TapToStartgame();
    }

    //zombies far aside and ahead, out of the way
    protected static void Park()
    {
        foreach (var z in Zombies)
        {
            z.transform.position = new Vector3(100, 1, 1000);
        }
    }

    protected static GameObject Ahead(float distance)
    {
        // Throws when no zombie exists; a distance of zero puts the zombie on the player.
        var z = Zombies.First();
        z.transform.position = Player.position + new Vector3(0, 0, distance);
        return z;
    }
}
