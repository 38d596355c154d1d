using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One world a test: the lesson server stand-in on a free loopback port (one for the run), a fresh data
/// folder, the player's scenes, and frames stepped until what the test waits for holds.
/// </summary>
public abstract class GameTest : IDisposable
{
    static LessonServer s_Server;
    protected static int s_Port;
    protected readonly StringWriter Log = new StringWriter();
    private readonly TextWriter m_Out = Console.Out;

    protected GameTest()
    {
        if (s_Server == null)
        {
            s_Port = FreePort();
            s_Server = new LessonServer(s_Port);
            s_Server.Start();
        }
        Environment.SetEnvironmentVariable("WEB_HOST", "http://127.0.0.1:" + s_Port);
        Environment.SetEnvironmentVariable("DATA_PATH", Path.Combine(Path.GetTempPath(), "lessontests", Guid.NewGuid().ToString("N")));
        Console.SetOut(Log);
        PlayerLoop.Reset();
        Scenes.Register();
    }

    public void Dispose()
    {
        Console.SetOut(m_Out);
        int errors = PlayerLoop.ErrorCount;
        PlayerLoop.Reset();
        Directory.Delete(Application.persistentDataPath, true);
        Assert.True(errors == 0, Log.ToString());
    }

    protected static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Points the game at a closed port, as when the network is gone, or back at the server.
    /// </summary>
    protected static void ServerReachable(bool reachable)
    {
        Environment.SetEnvironmentVariable("WEB_HOST", "http://127.0.0.1:" + (reachable ? s_Port : FreePort()));
    }

    protected static int Scene
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }

    protected static StaticData Data
    {
        get { return Game.Instance.staticData; }
    }

    /// <summary>
    /// Steps frames until the condition holds or the time runs out.
    /// </summary>
    protected static bool Until(Func<bool> condition, double seconds = 10)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            PlayerLoop.RunFrame();
            if (condition())
            {
                return true;
            }
            Thread.Sleep(5);
        }
        return false;
    }

    protected static void Frames(double seconds)
    {
        Until(() => false, seconds);
    }

    /// <summary>
    /// The key is down in the next frame, which runs here.
    /// </summary>
    protected static void Key(KeyCode key)
    {
        Input.PressKey(key);
        PlayerLoop.RunFrame();
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static void Click(string name)
    {
        Find<Button>(name).onClick.Invoke();
    }

    protected static bool Shows(string tip)
    {
        GameObject dialog = GameObject.Find("提示");
        return dialog != null && dialog.transform.GetChild(1).GetComponent<Text>().text == tip;
    }

    /// <summary>
    /// Scene 0 and the version check, up to the login screen.
    /// </summary>
    protected static void Start()
    {
        SceneManager.LoadScene(0);
        Assert.True(Until(() => Scene == 1), "login screen");
        PlayerLoop.RunFrame();
    }

    protected static void Login(string name = "student", string password = "123456")
    {
        Find<InputField>("inputName").text = name;
        Find<InputField>("inputPwd").text = password;
        Click("enterBtn");
    }

    /// <summary>
    /// From the start to the term screen of a module, with the seeded user.
    /// </summary>
    protected static void OpenModule(string key)
    {
        Start();
        Login();
        Assert.True(Until(() => Scene == 3), "module screen");
        PlayerLoop.RunFrame();
        for (int i = 1; i < int.Parse(key); i++)
        {
            Key(KeyCode.RightArrow);
        }
        Key(KeyCode.Return);
        Assert.True(Until(() => Scene == 4), "term screen");
        PlayerLoop.RunFrame();
    }
}
