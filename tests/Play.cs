using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityHost;

// The engine stand-in is one static world, so the tests of a part run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the part's own build list as its start does, and keeps what it prints.</summary>
public static class Play
{
    static StringWriter output = new StringWriter();

    public static string Log => output.ToString();
    public static int Scene => SceneManager.GetActiveScene().buildIndex;

    public static void Start(int scene, params string[] commands)
    {
        output = new StringWriter();
        Console.SetOut(output);
        UnityEngine.Random.InitState(1);
        Engine.Boot(Scenes.BuildList, scene);
        Do(commands);
    }

    /// <summary>The menu of either part: Play loads scene 1, Tutorial scene 2, and Quit ends the start's run.</summary>
    public static void MenuLoadsTheFightAndTheTutorialAndQuits(string quitLog)
    {
        Start(0, "press PlayButton", "wait 0.1");
        Xunit.Assert.Equal(1, Scene);
        Start(0, "press TutorialButton", "wait 0.1");
        Xunit.Assert.Equal(2, Scene);

        Console.SetIn(new StringReader("press QuitButton\npress PlayButton\nwait 1\n"));
        CommandPlayer.Run(Scenes.BuildList, new string[0]);
        Xunit.Assert.Contains(quitLog, Log);
        Xunit.Assert.Equal(0, Scene);
    }

    /// <summary>From the menu into the fight, scene 1.</summary>
    public static void Fight(params string[] commands)
    {
        Start(0, "press PlayButton", "wait 0.1");
        Do(commands);
    }

    /// <summary>Heal in either part: 70 + 20 gives 90, and 90 + 20 stops at maxHP, 100.</summary>
    public static PlayerBuffController HealStopsAtMaxHP()
    {
        Fight("call Player PlayerBuffController.TakeDamage 30", "call Player PlayerBuffController.Heal 20");
        PlayerBuffController buffs = Get<PlayerBuffController>("Player");
        Xunit.Assert.Equal(90, buffs.currentHP);
        Do("call Player PlayerBuffController.Heal 20");
        Xunit.Assert.Equal(100, buffs.currentHP);
        return buffs;
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) CommandPlayer.Do(command);
    }

    /// <summary>Runs that many frames, one at a time, and reads a value after each.</summary>
    public static List<T> Sample<T>(int frames, Func<T> read)
    {
        var values = new List<T>();
        for (int i = 0; i < frames; i++)
        {
            Do("wait 0.0167");
            values.Add(read());
        }
        return values;
    }

    public static GameObject Obj(string name) => Engine.Find(name);

    public static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();

    public static List<GameObject> All(string name) => Engine.Objects.Where(o => o.name == name).ToList();

    public static bool Active(string name) => Obj(name).activeInHierarchy;

    public static bool FaceUp(string card) => Get<Card>(card).frontRoot.activeSelf;

    public static int Count(string text) => Log.Split(text).Length - 1;
}
