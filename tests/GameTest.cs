// Each test starts a fresh world: its own save folder, the start's scene list, time at zero.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "zf-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected readonly Player player;

    protected GameTest()
    {
        Application.persistentDataPath = folder;
        Application.systemLanguage = SystemLanguage.English;
        Console.SetOut(output);
        Engine.Reset();
        Scenes.Register();
        UnityEngine.Random.InitState(7);
        player = new Player(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset();
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }

    protected void Open(int scene) { Engine.Open(scene); }
    protected T Find<T>(int nth = 1) where T : Component { return (T)Player.Find(typeof(T).Name + "#" + nth); }
    protected void Do(params string[] lines) { foreach (var l in lines) player.Do(l); }
    protected SQL Save { get { return new SQL(); } }
    // PlayerPrefs as the game keeps them between scenes: base64 text.
    protected static void SetPref(string key, object value) { PlayerPrefs.SetString(key, Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value.ToString()))); }
    protected static string Pref(string key) { return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(PlayerPrefs.GetString(key))); }
    protected string Value(string table, string name) { return Save.Query("SELECT Value FROM " + table + " WHERE Name='" + name + "'", 1)[0]; }
}
