/*
 * Sets process-wide state for each test: console output, the PlayerPrefs file, the HTTP proxy and
 * the reward flag. It restores or removes them in Dispose, which also fails the test if PlayerLoop
 * recorded an error; parallel runs are off because this state is shared. The helpers step time,
 * tap named controls and count log text.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the game through the start's own scene, with a fresh PlayerPrefs file,
// a seeded Random, and the log (standard output) captured.
public abstract class GameTest : IDisposable
{
    protected InsatiaScene scene;
    protected StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "insatia-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Console.SetOut(log);
        Environment.SetEnvironmentVariable("INSATIA_PLAYERPREFS", prefsFile);
        // Default-proxy HTTP goes to loopback port 1, so requests get nowhere unless a test
        // installs its own proxy.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");
        AndroidJavaObject.rewardWatched = true;
        Restart();
    }

    protected void Restart()
    {
        // This clears the private static store controller so that a rebuilt scene does not reuse
        // the previous one.
        typeof(InappController).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        UnityEngine.Random.InitState(7);
        scene = InsatiaScene.Build();
    }

    protected Player Me
    {
        get { return GameManager.instance.myPlayer; }
    }

    protected void Seconds(float seconds)
    {
        // Time advances at 60 frames a second, rounded, so 1.05 s gives 63 frames.
        scene.Frames((int)Math.Round(seconds * 60));
    }

    protected void Tap(params string[] names)
    {
        foreach (string name in names)
        {
            Assert.True(scene.Tap(name), name);
        }
    }

    protected static int DeadBodies()
    {
        int count = 0;
        foreach (System.Collections.Generic.List<ColInfo> cell in CollisionSystem.instance.map)
        {
            count += cell.FindAll(c => c.isDeadbody).Count;
        }
        return count;
    }

    protected int Count(string logged)
    {
        string text = log.ToString();
        int count = 0;
        for (int at = text.IndexOf(logged); at >= 0; at = text.IndexOf(logged, at + 1))
        {
            count++;
        }
        return count;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefsFile);
        Assert.Null(PlayerLoop.lastError);
    }
}
