using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test plays the game as the host joins it, on a PlayerPrefs file of its own, with the game's
/// statics as at a program start.
/// </summary>
public abstract class Play : IDisposable
{
    static readonly List<(FieldInfo field, object value)> statics = typeof(GameManager).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsInitOnly && !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToList();

    protected const string LvlUp = "GameCanvas/LvlUpPanel/", Map = "MainMenuCanvas/LevelSelectPanel/";
    protected Player player;
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected Play()
    {
        PlayerPrefs.path = prefs;
        Start();
    }

    /// <summary>
    /// Starts the program (again), on the same PlayerPrefs.
    /// </summary>
    protected void Start()
    {
        foreach (var (field, value) in statics) field.SetValue(null, value);
        AudioListener.volume = 1;
        PlayerPrefs.path = prefs;
        player = new Player();
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    protected string Do(params string[] commands)
    {
        string result = null;
        foreach (string command in commands) result = player.Run(command);
        return result;
    }

    protected void Ok(params string[] commands)
    {
        foreach (string c in commands) Assert.Equal("ok", player.Run(c));
    }

    protected T Get<T>(string path)
    {
        return player.Find(path).GetComponent<T>();
    }

    protected string Show(string path)
    {
        return player.Run("show " + path);
    }

    protected string Sprite(string path)
    {
        return Get<UnityEngine.UI.Image>(path).sprite.name;
    }

    protected bool Shown(string panel)
    {
        return player.Find(panel).GetComponent<CanvasGroup>().alpha == 1;
    }

    /// <summary>
    /// Opens a level from the menu and spends its points, by default on the light and fire arrows,
    /// freeze and the fireball.
    /// </summary>
    protected void StartLevel(int level = 1, params string[] options)
    {
        Do("click MainMenuCanvas/MenuPanel/Play");
        Ok("click " + Map + "Levels/" + level);
        SpendPoints(options);
        Do("click GameCanvas/HelpOptionsPanel/Close");
    }

    protected void SpendPoints(params string[] options)
    {
        foreach (string option in options.Length > 0 ? options : new[] { "ArrowOption0", "ArrowOption2", "SpellOption0", "SpellOption1" })
            Ok("click " + LvlUp + option + "/Upgrade");
        Ok("click " + LvlUp + "Ok");
    }

    protected void PlaceArcher(string spot = "Spot1")
    {
        Do("click Castle/" + spot, "click GameCanvas/ArcherOptionsPanel/Close");
    }

    protected void WinLevel1()
    {
        StartLevel();
        PlaceArcher();
        Do("wait 15", "click GameCanvas/LvlUpOptionsPanel/Close", "wait 20");
        Assert.True(Shown("GameCanvas/VictoryPanel"));
    }

    /// <summary>
    /// A tap on the screen pixel that shows a world point.
    /// </summary>
    protected void Tap(Vector3 world)
    {
        Ok(string.Format("tap {0} {1}", (world.x + 10) / 20 * 1920, (world.y + 5.625f) / 11.25f * 1080));
    }

    /// <summary>
    /// What the play prints.
    /// </summary>
    protected static string Console(Action play)
    {
        TextWriter before = System.Console.Out;
        var output = new StringWriter();
        System.Console.SetOut(output);
        try { play(); }
        finally { System.Console.SetOut(before); }
        return output.ToString();
    }

    protected Enemy[] Enemies()
    {
        return UnityEngine.Object.FindObjectsOfType<Enemy>();
    }
}
