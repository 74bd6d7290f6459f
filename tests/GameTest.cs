// Each test starts a fresh world: its own save folder, the start's scene list, time at zero.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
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

    // A gun that has shot its clip with no bullets left waits a shot's time and a second while its targets stay; then
    // bullets come. Within 0.6 s it reloads once (the other guns on the same count at most once each), and once the
    // reload is heard its shots sound as shots again.
    protected static void EmptyGunReloadsOnceWhenBulletsCome(Func<bool> targetInSight, MonoBehaviour gun, UnityEngine.UI.Text bullets, params MonoBehaviour[] others)
    {
        var clip = gun.GetType().GetField("clip", BindingFlags.NonPublic | BindingFlags.Instance);
        Engine.Frame();
        float hold = (float)gun.GetType().GetField("fireRate").GetValue(gun) + 1, since = -1;
        for (int frame = 0; since < 0 || Time.time < since + hold; frame++)
        {
            Assert.True(frame < 3000, "the clip is never shot empty with a target in sight");
            bullets.text = "0";
            Engine.Frame();
            since = (int)clip.GetValue(gun) > 0 || !targetInSight() ? -1 : since < 0 ? Time.time : since;
        }
        bullets.text = "1000";
        Engine.Wait(0.6f);
        Assert.InRange(1000 - int.Parse(bullets.text), Reload(gun), Reload(gun) + others.Sum(Reload));
        Engine.Wait(1.5f);
        Assert.EndsWith("Shooting", gun.GetComponent<AudioSource>().clip.name);
    }

    // The guns in the home and the raid see targets on their left within their distance (and those past them); the
    // hero's not those within `blind` of him.
    protected static Func<bool> InSight(MonoBehaviour gun, float blind = float.NegativeInfinity)
    {
        float x = gun.transform.position.x;
        return () => GameObject.FindGameObjectsWithTag("Enemy").Any(z => z.transform.position.x >= x - (float)gun.GetType().GetField("distance").GetValue(gun) && z.transform.position.x < x - blind);
    }

    static int Reload(MonoBehaviour gun) { return (int)gun.GetType().GetField("clipsize").GetValue(gun) * (Regex.IsMatch(gun.GetType().Name, "Ithaca|Mossberg|Winchester") ? 4 : 1); }
}
