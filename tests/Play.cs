// Test helper: starts the game in this process as example/Program.cs does, on a fresh engine,
// fresh game statics and its own data folder, and fails a test on any logged exception.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    private static Dictionary<FieldInfo, object> statics;

    public static string dataDir;

    /// <summary>A new player: an empty data folder. Or, with fresh false, a restart on the same data.</summary>
    public static void Start(bool fresh = true, params string[] settings)
    {
        if (fresh || dataDir == null)
        {
            dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataDir);
        }
        foreach (string name in new[] { "GAME_DATA_DIR", "GAME_PLATFORM", "GAME_OFFLINE", "GAME_URL_MAP" })
        {
            Environment.SetEnvironmentVariable(name, null);
        }
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Environment.SetEnvironmentVariable("GAME_URL_MAP", "https://game-api.example=http://127.0.0.1:9,https://203.0.113.10=http://127.0.0.1:9");
        foreach (string setting in settings)
        {
            string[] kv = setting.Split('=', 2);
            Environment.SetEnvironmentVariable(kv[0], kv[1]);
        }
        Stores.Store.pays = false;
        HeadlessPlayer.exitOnQuit = false;
        HeadlessPlayer.Reset();
        PlayerPrefs.Reload();
        RestoreStatics();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Wait(1);
    }

    /// <summary>Quits (prefs saved) and starts again on the same data.</summary>
    public static void Restart(params string[] settings)
    {
        Application.Quit();
        Start(false, settings);
    }

    public static void Wait(float seconds)
    {
        HeadlessPlayer.Wait(seconds);
        NoExceptions();
    }

    public static void Click(string name, float wait = 1)
    {
        Assert.True(HeadlessPlayer.Click(name), "nothing to click: " + name);
        Wait(wait);
    }

    public static void Drag(params string[] names)
    {
        HeadlessPlayer.Drag(names);
        Wait(1);
    }

    public static void Key(KeyCode key, float wait = 1)
    {
        HeadlessPlayer.Key(key);
        Wait(wait);
    }

    /// <summary>What the device stand-ins print (standard output) while the steps run.</summary>
    public static string Printed(Action steps)
    {
        TextWriter stdout = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            steps();
        }
        finally
        {
            Console.SetOut(stdout);
        }
        return printed.ToString();
    }

    public static string Show()
    {
        return HeadlessPlayer.Show();
    }

    public static bool Shown(string name)
    {
        return HeadlessPlayer.Find(name) != null;
    }

    public static void NoExceptions()
    {
        List<Exception> logged;
        lock (HeadlessPlayer.exceptions) logged = HeadlessPlayer.exceptions.ToList();
        Assert.True(logged.Count == 0, string.Join("\n", logged));
    }

    /// <summary>A start of the program has the game's statics at their first values.</summary>
    private static void RestoreStatics()
    {
        Type[] types = typeof(MainController).Assembly.GetTypes();
        IEnumerable<FieldInfo> fields = types.Concat(types.Select(t => t.BaseType).Where(t => t != null && t.IsConstructedGenericType))
            .Where(t => !t.ContainsGenericParameters).Distinct()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        if (statics == null)
        {
            statics = fields.ToDictionary(f => f, f => f.GetValue(null));
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> field in statics)
        {
            field.Key.SetValue(null, field.Value);
        }
    }
}
