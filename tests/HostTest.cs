/*
 * Gives each test a separate host: its own temporary persistent data folder, captured console
 * output, and a reset host with the scene list registered again. Parallel tests are turned off
 * because the host, the console and the environment are shared by the whole process.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh host, the example's build list and an empty persistent data folder.
public abstract class HostTest : IDisposable
{
    private readonly TextWriter _console = Console.Out;
    protected readonly StringWriter Output = new StringWriter();

    protected HostTest()
    {
        // The path is set before FreshHost, so the new host uses the new empty folder.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        Console.SetOut(Output);
        FreshHost();
    }

    private static void FreshHost()
    {
        Host.Reset();
        Scenes.Register();
    }

    public void Dispose()
    {
        Host.Reset();
        Console.SetOut(_console);
    }

    /// <summary>
    /// Each string is one command for Program.Run, run in order.
    /// </summary>
    protected static void Run(params string[] lines) => Array.ForEach(lines, Program.Run);
    protected static void Frames(int count) => Run("frames " + count);
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    protected static void StartIn(int scene)
    {
        // One frame runs after loading, so assertions see the scene after its first frame.
        Host.Load(scene);
        Frames(1);
    }

    protected static void NewStart(int scene)
    {
        // Starts over on a reset host; PlayerPrefs stored earlier still reach the new start, and
        // the garage tests rely on that.
        FreshHost();
        StartIn(scene);
    }

    protected static string TextOf(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;
    protected static CarInfo Car => GameManager.Instance.SelectedCar;
    protected static bool CameraIsOnTheCar() =>
        Vector3.Distance(Car.transform.position + new Vector3(0f, 3f, -8f), Find("Main Camera").transform.position) < 0.01f;
    /// <summary>
    /// A mono clip at 1000 samples per second, so Clip(0.5f) holds 500 samples; any fraction of a
    /// millisecond is dropped.
    /// </summary>
    protected static AudioClip Clip(float seconds) => AudioClip.Create("Clip", (int)(seconds * 1000), 1, 1000, false);
}
