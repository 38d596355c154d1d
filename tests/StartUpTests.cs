/*
 * Checks the start-up sequence in scene 0: the model and the audio name table after Start, the
 * image cache against the saved table version, and the network tip followed by quitting when the
 * server cannot be reached.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTests : GameTest
{
    const string Icon = "http://www.musicres.example/imgRes/module1.png";

    [Fact]
    public void StartUpRegistersControllersAndRecordsTheSceneLeft()
    {
        Start();
        Assert.Equal(0, MVC.GetModel<GameModel>().lastIndex);
        // The audio ID "1" maps to the drum sound name.
        Assert.Equal("drum", Data.GetAudioDifferentName("1"));
    }

    [Fact]
    public void OnlyANewerTableVersionEmptiesTheImageCacheAndIsSaved()
    {
        foreach (float saved in new[] { 1.1f, 1.0f })
        {
            // Each pass resets the player loop and registers the scenes again, so the two saved
            // versions start from the same state.
            PlayerLoop.Reset();
            Scenes.Register();
            PlayerPrefs.SetFloat("LKVersionInfo", saved);
            AsyncImageDownload.GetInstance().OnlyDownload(Icon);
            Assert.True(Until(() => AsyncImageDownload.GetInstance().ImgIsExists(Icon)));
            Start();
            // A saved version equal to the current 1.1 keeps the cached icon, while 1.0 empties
            // the cache; both passes end with 1.1 saved.
            Assert.Equal(saved == 1.1f, AsyncImageDownload.GetInstance().ImgIsExists(Icon));
            Assert.Equal(1.1f, PlayerPrefs.GetFloat("LKVersionInfo"));
        }
    }

    [Fact]
    public void WithTheServerDownTheTipShowsAndTheGameQuits()
    {
        // A free port means no server answers, so start-up sees the network as down.
        Environment.SetEnvironmentVariable("WEB_HOST", "http://127.0.0.1:" + FreePort());
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Assert.True(Until(() => Shows("网络未连接！请检查后重新启动。"), 7));
        // The quit request comes some time after the tip, not at the moment it shows, and the game
        // never leaves scene 0.
        Assert.False(Application.quitRequested);
        Assert.True(Until(() => Application.quitRequested, 3));
        Assert.Equal(0, Scene);
    }
}
