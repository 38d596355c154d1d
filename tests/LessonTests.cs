/*
 * Drives the lesson screen, scene 6, against the lesson server. Each test gets there through
 * OpenModule and Return and waits with Until for Data.IsLoading to clear before pressing keys. It
 * then checks Data's lesson index, the pages under LessonContent, and the sprites and texts shown.
 * The lesson type is seen in the scene that opens: 9 for audio, 5 for video, 2 for rhythm. The
 * last two tests call AsyncImageDownload and MinevexUtility directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LessonTests : GameTest
{
    /// <summary>
    /// Base URL of the image host; cache checks take full URLs built on it, such as Image +
    /// "audio1.png".
    /// </summary>
    const string Image = "http://www.musicres.example/imgRes/";

    /// <summary>
    /// The lesson screen of module 1's first chapter: lessons L1 (audio), L2 (video), L3 and L4 (rhythms).
    /// </summary>
    static void ToLessons()
    {
        // Return, from wherever OpenModule leaves off, must open scene 6, which
        // Scenes.BuildLessons fills.
        OpenModule("1");
        Key(KeyCode.Return);
        Assert.True(Until(() => Scene == 6));
    }

    static string Sprite(string name)
    {
        // Prefers overrideSprite over sprite, the same rule Program.Dump prints, and gives null
        // when neither is set.
        Sprite sprite = Find<Image>(name).overrideSprite ?? Find<Image>(name).sprite;
        return sprite == null ? null : sprite.name;
    }

    [Fact]
    public void PagesAreBuiltOneALessonAndKeysWaitForThem()
    {
        ToLessons();
        // Only one frame has run, so loading is not done yet, and this Right press must be
        // ignored.
        PlayerLoop.RunFrame();
        Key(KeyCode.RightArrow);
        Assert.Equal(0, Data.CurLessonIndex);
        Transform content = GameObject.Find("LessonContent").transform;
        Assert.Equal(4, content.childCount);
        // Pages are 1344 apart by index: page 2 sits at 2 * 1344 = 2688, and four pages make the
        // content 5376 wide.
        Assert.Equal(new Vector3(2688, 0, 0), GameObject.Find("lessonItemBtn2").transform.localPosition);
        Assert.Equal(4 * 1344f, content.GetComponent<RectTransform>().sizeDelta.x);

        Assert.True(Until(() => !Data.IsLoading, 2));
        // lessonItemBtn3 is the fourth page, so it shows lesson4.
        Assert.True(Until(() => Sprite("lessonItemBtn3") == "lesson4", 2));
        Key(KeyCode.RightArrow);
        PlayerLoop.RunFrame();
        Assert.Contains("当前页码：==1", Log.ToString());
    }

    [Fact]
    public void ArrowsAndTheNextImageMoveOneLessonWithDotsAndTexts()
    {
        // Hour unpadded, minute two digits (9:05). The clock is read before and after entering, so
        // crossing a minute boundary meanwhile still passes.
        Func<string> now = () => DateTime.Now.Hour + ":" + DateTime.Now.Minute.ToString("00");
        string before = now();
        ToLessons();
        Assert.Contains(Find<Text>("showtime").text, new[] { before, now() });
        Assert.True(Until(() => !Data.IsLoading, 2));
        Key(KeyCode.RightArrow);
        PlayerLoop.RunFrame();
        Assert.Equal(1, Data.CurLessonIndex);
        // The current lesson's dot gets yuan1 and the others yuan2. The texts follow the index, so
        // index 1 shows lesson number 2.
        Assert.Equal("smallIcon/yuan1", Sprite("cir1"));
        Assert.Equal("smallIcon/yuan2", Sprite("cir0"));
        Assert.Equal("认识四分音符", Find<Text>("courseTargetText").text);
        Assert.Equal("第2课", Find<Text>("moduleText").text);
        // The next-image button shows the lesson after the current one: index 1 shows lesson3.
        Assert.True(Until(() => Sprite("nextImageBtn") == "lesson3", 1));

        // Three clicks from index 1 would reach 4, but the index stops at 3, the last of four, and
        // the button keeps lesson4.
        for (int i = 0; i < 3; i++)
        {
            Click("nextImageBtn");
            PlayerLoop.RunFrame();
        }
        Assert.Equal(3, Data.CurLessonIndex);
        Assert.Equal("lesson4", Sprite("nextImageBtn"));
        // Four presses where three would do: the index must stop at 0, with the content back at x
        // 0.
        Key(KeyCode.LeftArrow);
        Key(KeyCode.LeftArrow);
        Key(KeyCode.LeftArrow);
        Key(KeyCode.LeftArrow);
        PlayerLoop.RunFrame();
        Assert.Equal(0, Data.CurLessonIndex);
        Assert.Equal(0f, GameObject.Find("LessonContent").transform.localPosition.x);

        Key(KeyCode.Escape);
        Assert.True(Until(() => Scene == 4));
    }

    [Fact]
    public void ListItemOpensOnlyTheCurrentLessonAndTheOffsetComesBack()
    {
        ToLessons();
        Assert.True(Until(() => !Data.IsLoading, 2));
        // Four lessons give list items 0 to 3 only.
        Assert.Null(GameObject.Find("LessonListItem4"));
        Key(KeyCode.RightArrow);
        Key(KeyCode.RightArrow);
        // At index 2, clicking a list item that is not the current lesson changes nothing for half
        // a second.
        Click("LessonListItem0");
        Frames(0.5);
        Assert.Equal(6, Scene);

        Click("LessonListItem2");
        Assert.True(Until(() => Scene == 2));
        Key(KeyCode.Escape);
        Assert.True(Until(() => Scene == 6));
        PlayerLoop.RunFrame();
        // Returning from the rhythm screen restores lesson 2's page offset, its target text and
        // its current dot.
        Assert.Equal(-2684f, GameObject.Find("LessonContent").transform.localPosition.x);
        Assert.Equal("拍出四四拍", Find<Text>("courseTargetText").text);
        Assert.Equal("smallIcon/yuan1", Sprite("cir2"));
    }

    [Fact]
    public void LessonDetailRoutesByLessonType()
    {
        ToLessons();
        Assert.True(Until(() => !Data.IsLoading, 2));
        // The audio lesson's image is only cached once that lesson opens.
        Assert.False(AsyncImageDownload.GetInstance().ImgIsExists(Image + "audio1.png"));
        Key(KeyCode.Return);
        Assert.True(Until(() => Scene == 9, 3));
        Assert.Equal("http://media.example/audio/lesson1.mp3", Data.CurAudioName);
        Assert.Equal(Image + "audio1.png", Data.CurAudioImgUrl);
        Assert.True(AsyncImageDownload.GetInstance().ImgIsExists(Image + "audio1.png"));

        Game.Instance.LoadLevel(6);
        Assert.True(Until(() => Scene == 6));
        Assert.True(Until(() => !Data.IsLoading, 2));
        // Button indices start at 0: lessonItemBtn1 is L2, a video, and lessonItemBtn3 is L4, a
        // rhythm.
        Click("lessonItemBtn1");
        Assert.True(Until(() => Scene == 5));
        Assert.Equal("http://media.example/video/lesson2.mp4", Data.CurVideoName);

        Game.Instance.LoadLevel(6);
        Assert.True(Until(() => Scene == 6));
        Assert.True(Until(() => !Data.IsLoading, 2));
        Click("lessonItemBtn3");
        Assert.True(Until(() => Scene == 2));
        Assert.Equal(RhythmMeter.RhythmMeter43, Data.Meter);
        Assert.False(Data.IsStartMoveLine);
    }

    [Fact]
    public void FailedOrRefusedLessonRequestLeavesTheLessonScreenWorking()
    {
        OpenModule("1");
        Key(KeyCode.Return);
        Assert.True(Until(() => Scene == 6));
        Assert.True(Until(() => !Data.IsLoading, 2));
        // A failed request must still clear Data.IsLoading, so the screen keeps taking keys.
        ServerReachable(false);
        Key(KeyCode.Return);
        Assert.True(Until(() => !Data.IsLoading, 3), "request failed");

        ServerReachable(true);
        string token = Data.CurToken;
        // The server's /lessonDetail check answers 401 to a token it never issued. Loading must
        // clear here too, and the real token then opens L1.
        Data.CurToken = "stale";
        Key(KeyCode.Return);
        Assert.True(Until(() => !Data.IsLoading, 3), "request refused");
        Data.CurToken = token;
        Key(KeyCode.Return);
        Assert.True(Until(() => Scene == 9, 3));
    }

    [Fact]
    public void LoadingTooLongShowsTheTimeoutTipAndQuits()
    {
        ToLessons();
        Assert.True(Until(() => Game.Instance.minevexUtility.LoadingQuit == 0, 2));
        Data.IsLoading = true;
        // With loading forced on, 800 frames show no tip and the 801st does, so these counts pin
        // the timeout.
        for (int i = 0; i < 800; i++)
        {
            PlayerLoop.RunFrame();
        }
        Assert.False(Shows("等待超时，请重新登录。"));
        PlayerLoop.RunFrame();
        Assert.True(Shows("等待超时，请重新登录。"));
        Assert.True(Until(() => Application.quitRequested, 3));
    }

    [Fact]
    public void ImageCacheDownloadsLoadsOnlyLocallyAndEmpties()
    {
        AsyncImageDownload cache = AsyncImageDownload.GetInstance();
        Image early = new GameObject("early").AddComponent<Image>();
        Image late = new GameObject("late").AddComponent<Image>();
        // A local load asked before the download is never filled. One asked after OnlyDownload
        // starts gets the sprite once the download ends.
        cache.OnlyLoadLocal(Image + "chapter3.png", early);
        cache.OnlyDownload(Image + "chapter3.png");
        cache.OnlyLoadLocal(Image + "chapter3.png", late);
        Assert.Null(late.sprite);
        Assert.True(Until(() => late.sprite != null, 3));
        Assert.Equal("chapter3", late.sprite.name);
        Assert.Equal(1, late.sprite.texture.width);
        Assert.Null(early.sprite);

        // A file the host lacks logs the failure text and caches nothing.
        cache.OnlyDownload(Image + "missing.png");
        Assert.True(Until(() => Log.ToString().Contains("图片下载失败"), 3));
        Assert.False(cache.ImgIsExists(Image + "missing.png"));

        cache.DeleteOldFile();
        Assert.False(cache.ImgIsExists(Image + "chapter3.png"));
    }

    [Fact]
    public void UtilityRulesTheScreensRestOn()
    {
        MinevexUtility utility = Game.Instance.minevexUtility;
        // The range runs from the second argument up to, but not including, the third: 9.5 is in,
        // 10 and -1 are out. Reversed bounds, 10 to 0, take nothing.
        Assert.True(utility.IsInArea(0, 0, 10));
        Assert.True(utility.IsInArea(9.5f, 0, 10));
        Assert.False(utility.IsInArea(10, 0, 10));
        Assert.False(utility.IsInArea(-1, 0, 10));
        Assert.False(utility.IsInArea(5, 10, 0));

        // The URL and extension are dropped. GetLocalImgName2 prefixes iconPic/ when its flag is
        // true and batPic/ when it is false.
        Assert.Equal("smallIcon/module1", utility.GetLocalImgName(Image + "module1.png"));
        Assert.Equal("iconPic/abc", utility.GetLocalImgName2("abc.jpg", true));
        Assert.Equal("batPic/abc", utility.GetLocalImgName2("abc.jpg", false));

        // Each call while loading counts up, giving 2 after two calls; any call while not loading
        // resets the count to 0.
        Data.IsLoading = true;
        utility.CheckQuit();
        utility.CheckQuit();
        Assert.Equal(2, utility.LoadingQuit);
        Data.IsLoading = false;
        utility.CheckQuit();
        utility.CheckQuit();
        utility.CheckQuit();
        Assert.Equal(0, utility.LoadingQuit);
    }
}
