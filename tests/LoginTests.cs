/*
 * Drives the login screen, scene 1, against the lesson server: login, registration, the module and
 * countries requests, arrow-key focus, the leave dialog and remembered credentials in PlayerPrefs.
 * Success shows as reaching scene 3. Failure shows as a tip, a log text, or Data.IsLoading
 * clearing with the screen still working. The server answers a wrong password with code 201 and an
 * unknown token with 401.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void LoginFetchesTheModulesAndOpensTheModuleScreen()
    {
        Start();
        Login();
        Assert.True(Until(() => Scene == 3));
        // Login stores the token and modules 1 to 4 in key order, and module 3's image is cached
        // by the time scene 3 opens.
        Assert.NotEmpty(Data.CurToken);
        Assert.Equal(new[] { "1", "2", "3", "4" }, Data.ModuleDic.Keys);
        Assert.True(AsyncImageDownload.GetInstance().ImgIsExists(Data.ModuleDic["3"].ImgUrl));
    }

    [Fact]
    public void WrongPasswordShowsTheTipAndStays()
    {
        Start();
        Login("student", "654321");
        Assert.True(Until(() => Shows("用户名或密码错误")));
        Frames(0.3);
        Assert.Equal(1, Scene);
        Assert.False(Data.IsLoading);
    }

    [Fact]
    public void RememberedLoginFillsTheFieldsNextStartAndForgetsWhenOff()
    {
        Start();
        Find<InputField>("inputName").text = "student";
        Find<InputField>("inputPwd").text = "123456";
        // Down twice reaches the enter button and Right moves to the remember option. The first
        // Return switches remembering on; Left and Return then log in.
        foreach (KeyCode key in new[] { KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.Return, KeyCode.LeftArrow, KeyCode.Return })
        {
            Key(key);
        }
        Assert.True(Until(() => Scene == 3));
        Assert.Equal("小明", PlayerPrefs.GetString("NickNamePrefs"));

        // PlayerPrefs outlive the reset, so the second Start fills both fields, checks the toggle
        // and focuses the bold enter button.
        PlayerLoop.Reset();
        Scenes.Register();
        Start();
        Assert.Equal("student", Find<InputField>("inputName").text);
        Assert.Equal("123456", Find<InputField>("inputPwd").text);
        Assert.True(Find<Toggle>("rememberToggle").isOn);
        Text button = Find<Button>("enterBtn").GetComponentInChildren<Text>();
        Assert.Equal(FontStyle.Bold, button.fontStyle);

        // Switching remembering off before logging in clears the stored name and flag.
        foreach (KeyCode key in new[] { KeyCode.RightArrow, KeyCode.Return, KeyCode.LeftArrow, KeyCode.Return })
        {
            Key(key);
        }
        Assert.True(Until(() => Scene == 3));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("UserNamePrefs"));
        Assert.Equal(0, PlayerPrefs.GetInt("IsRememberPrefStr"));
    }

    [Fact]
    public void ArrowsMoveTheFocusButNotWhileLoading()
    {
        Start();
        Image name = Find<Image>("inputName");
        Image password = Find<Image>("inputPwd");
        Text button = Find<Button>("enterBtn").GetComponentInChildren<Text>();
        // A focused field has red 1, an unfocused one 1.8.
        Assert.Equal(1f, name.color.r);
        Assert.Equal(1.8f, password.color.r);

        Key(KeyCode.DownArrow);
        Assert.Equal(1f, password.color.r);
        Assert.Same(GameObject.Find("inputPwd"), EventSystem.current.currentSelectedGameObject);
        Key(KeyCode.DownArrow);
        // The button text is 18 while focused and 14 once Right leaves it. Up keeps it at 14, and
        // Left brings back the bold.
        Assert.Equal(18, button.fontSize);
        Key(KeyCode.RightArrow);
        Assert.Equal(14, button.fontSize);
        Key(KeyCode.UpArrow);
        Assert.Equal(14, button.fontSize);
        Key(KeyCode.LeftArrow);
        Assert.Equal(FontStyle.Bold, button.fontStyle);

        // While loading, arrows are ignored.
        Data.IsLoading = true;
        Key(KeyCode.UpArrow);
        Assert.Equal(FontStyle.Bold, button.fontStyle);
    }

    [Fact]
    public void EscapeAsksBeforeLeaving()
    {
        Start();
        Key(KeyCode.Escape);
        // The dialog is found by its title text, since SetTitleText names the dialog after its
        // title unless dontSetName is set; its second child holds the question.
        Assert.Equal("确定离开？", GameObject.Find("晨光琴坊").transform.GetChild(1).GetComponent<Text>().text);
        Key(KeyCode.RightArrow);
        // No and Return close the dialog without quitting, and one frame later it is gone; Yes and
        // Return quit.
        Assert.Same(GameObject.Find("No"), EventSystem.current.currentSelectedGameObject);
        Key(KeyCode.Return);
        PlayerLoop.RunFrame();
        Assert.Null(GameObject.Find("晨光琴坊"));
        Assert.False(Application.quitRequested);

        Key(KeyCode.Escape);
        Key(KeyCode.LeftArrow);
        Key(KeyCode.Return);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void RegisteredUserCanLogInAndATakenNameIsRefused()
    {
        Start();
        // A fresh name each run, because the server keeps registered users while it runs; the
        // second click gets the taken-name answer.
        string name = "user" + Guid.NewGuid().ToString("N").Substring(0, 6);
        Find<InputField>("regName").text = name;
        Find<InputField>("regPwd").text = "pw";
        Click("regBtn");
        Assert.True(Until(() => Log.ToString().Contains("注册成功")));
        Click("regBtn");
        Assert.True(Until(() => Log.ToString().Contains("用户名已存在")));

        Login(name, "pw");
        Assert.True(Until(() => Scene == 3));
    }

    [Fact]
    public void FailedRegistrationOrModuleRequestLeavesTheLoginScreenWorking()
    {
        Start();
        // Unreachable registration and module requests must both clear Data.IsLoading.
        ServerReachable(false);
        Find<InputField>("regName").text = "amy";
        Find<InputField>("regPwd").text = "pw1";
        Click("regBtn");
        Assert.True(Until(() => !Data.IsLoading, 3), "registration failed");
        Find<LoginLK>("LoginLK").GetModuleFromNet();
        Assert.True(Until(() => !Data.IsLoading, 3), "module request failed");

        ServerReachable(true);
        // The server answers a stale token at /musicModule with 401; loading clears and a normal
        // login still works.
        Data.CurToken = "stale";
        Find<LoginLK>("LoginLK").GetModuleFromNet();
        Assert.True(Until(() => !Data.IsLoading, 3), "module request refused");
        Login();
        Assert.True(Until(() => Scene == 3));
    }

    [Fact]
    public void CountriesFillTheDropdownInAlphabeticalOrder()
    {
        Start();
        Dropdown dropdown = Find<Dropdown>("Countries");
        Assert.True(Until(() => dropdown.options.Count > 0));
        // The names come in alphabetical order, with the first one selected.
        Assert.Equal(new[] { "Australia", "Brazil", "China", "Germany", "Japan" }, dropdown.options.ConvertAll(o => o.text));
        Assert.Equal(0, dropdown.value);
    }
}
