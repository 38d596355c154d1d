/*
 * Drives the module selection screen (scene 3), its term screen (scene 4) and the login banner
 * through key presses and clicks, checking the shared Data values, object names and transforms
 * each step leaves behind. ToModules gives every test the same start: start up, log in and wait
 * for scene 3. The tests only read state through GameObject.Find, Data and the GameModel, so a
 * renamed object or a changed Data field breaks them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModuleTests : GameTest
{
    /// <summary>
    /// Start and Login must run in this order; the extra frame after scene 3 loads lets the
    /// screen's first update run before a test presses anything.
    /// </summary>
    static void ToModules()
    {
        Start();
        Login();
        Assert.True(Until(() => Scene == 3));
        PlayerLoop.RunFrame();
    }

    /// <summary>
    /// Whether the item's icon has about reached that scale (each frame's tween moves it nearer).
    /// </summary>
    static bool IconScale(int item, float scale)
    {
        // Child 0 of each item is its icon; a 0.01 tolerance means a scale of 1.095 already counts
        // as 1.1.
        return System.Math.Abs(GameObject.Find("ModuleItem" + item).transform.GetChild(0).localScale.x - scale) < 0.01f;
    }

    [Fact]
    public void ModuleListShowsEachModuleWithItsIconAndHighlightsTheFirst()
    {
        ToModules();
        for (int i = 0; i < 4; i++)
        {
            // Items are numbered from 0 and sprites from 1, so ModuleItem0 shows module1 and
            // ModuleItem3 shows module4.
            Assert.Equal("module" + (i + 1), GameObject.Find("ModuleItem" + i).transform.GetChild(0).GetComponent<Image>().sprite.name);
        }
        // With no fifth item the list holds exactly four modules.
        Assert.Null(GameObject.Find("ModuleItem4"));
        // The first item grows to 1.1 while the others stay at 1 within one time unit of Until.
        Assert.True(Until(() => IconScale(0, 1.1f) && IconScale(1, 1f), 1));
    }

    [Fact]
    public void ClickingAnItemEntersItsModule()
    {
        ToModules();
        Click("ModuleItem2");
        Assert.True(Until(() => Scene == 4));
        // ModuleItem2 is the third item, so the selected module ID is its index plus one.
        Assert.Equal("3", Data.SelectModuleID);
    }

    [Fact]
    public void ArrowsMoveTheSelectionAndEnterChecksTheLicence()
    {
        ToModules();
        // The first module is already selected, so LeftArrow keeps the ID at "1" instead of
        // wrapping round.
        Key(KeyCode.LeftArrow);
        Assert.Equal("1", Data.SelectModuleID);
        Key(KeyCode.RightArrow);
        Assert.Equal("2", Data.SelectModuleID);
        // The log text shows the name of the last key that was handled.
        Assert.Equal("RightArrow", Find<Text>("ModuleLogText").text);
        Assert.True(Until(() => IconScale(1, 1.1f) && IconScale(0, 1f), 1));

        Key(KeyCode.Return);
        Assert.True(Shows("该模块未授权"));
        // Escape first closes the tip; the screen must still be scene 3 after 0.2 s, so the same
        // key does not also leave.
        Key(KeyCode.Escape);
        Frames(0.2);
        Assert.Equal(3, Scene);
        Assert.False(Shows("该模块未授权"));
        // Once no tip is open, Escape leaves for scene 1.
        Key(KeyCode.Escape);
        Assert.True(Until(() => Scene == 1));
    }

    [Fact]
    public void TermRequestSetsTheLayoutOrSaysTheCourseIsClosed()
    {
        ToModules();
        // Three presses move from the first module to the fourth, whose course reports as closed
        // and keeps scene 3.
        Key(KeyCode.RightArrow);
        Key(KeyCode.RightArrow);
        Key(KeyCode.RightArrow);
        Key(KeyCode.Return);
        Assert.True(Until(() => Shows("该课程未开启")));
        Assert.Equal(3, Scene);

        Key(KeyCode.Escape);
        // After the tip is closed, one LeftArrow selects the third module, which opens its terms
        // in scene 4.
        Key(KeyCode.LeftArrow);
        Key(KeyCode.Return);
        Assert.True(Until(() => Scene == 4));
        PlayerLoop.RunFrame();
        Assert.Equal("Prefabs/termBtnSmall", Data.PreBtnName);
        // The layout is read only after the first term's image is in the download cache.
        Assert.True(Until(() => AsyncImageDownload.GetInstance().ImgIsExists(Data.TermListAll[0].TermDetail[0].ImgUrl), 2));
        Assert.Equal(new Vector3(378, 0, 0), GameObject.Find("termBtn1").transform.localPosition);
        Assert.Equal(1.2f, GameObject.Find("termBtn0").transform.localScale.x);
    }

    [Fact]
    public void FailedTermRequestLeavesTheModuleScreenWorking()
    {
        ToModules();
        // While the server is down, Return must end with IsLoading cleared; otherwise the retry
        // below could not start a new request.
        ServerReachable(false);
        Key(KeyCode.Return);
        Assert.True(Until(() => !Data.IsLoading, 3));
        ServerReachable(true);
        Key(KeyCode.Return);
        Assert.True(Until(() => Scene == 4));
    }

    [Fact]
    public void TermScreenChoosesChapterAndTermAndOpensTheLessons()
    {
        OpenModule("1");
        Assert.Equal(new Vector3(360, 0, 0), GameObject.Find("termBtn1").transform.localPosition);
        Key(KeyCode.RightArrow);
        Assert.Equal(1.1f, GameObject.Find("termBtn1").transform.localScale.x);
        Assert.Equal(1f, GameObject.Find("termBtn0").transform.localScale.x);
        Key(KeyCode.DownArrow);
        Assert.Equal(1, Data.TermListAllIndex);
        Assert.Null(GameObject.Find("termBtn1"));
        Key(KeyCode.UpArrow);
        Key(KeyCode.RightArrow);

        // Leaving the term screen empties the pool, so that the next visit builds live buttons.
        Key(KeyCode.Escape);
        Assert.True(Until(() => Scene == 3));
        // Leaving scene 4 stores 4 as the last scene index in the GameModel.
        Assert.Equal(4, MVC.GetModel<GameModel>().lastIndex);
        PlayerLoop.RunFrame();
        Key(KeyCode.Return);
        Assert.True(Until(() => Scene == 4));
        PlayerLoop.RunFrame();
        Assert.NotNull(GameObject.Find("termBtn1"));

        // A non-zero offset is set beforehand so the test can see that opening lessons resets it
        // to 0.
        Data.LessonContentOffset = -1342f;
        Key(KeyCode.RightArrow);
        Key(KeyCode.Return);
        Assert.True(Until(() => Scene == 6));
        // Moving right from the first term selects the second, whose only lesson is L5.
        Assert.Equal(new[] { "L5" }, Data.OneCourseList.ConvertAll(l => l.LessonId));
        Assert.Equal(0f, Data.LessonContentOffset);
    }

    [Fact]
    public void BannerMovesTheLogoAndScrollsTheWelcome()
    {
        Start();
        // The remember toggle is switched on before Login so that the banner shows the stored
        // name.
        Find<Toggle>("rememberToggle").isOn = true;
        Login();
        Assert.True(Until(() => Scene == 3));
        PlayerLoop.RunFrame();
        Transform welcome = GameObject.Find("MoveName").transform.GetChild(0);
        Assert.StartsWith("小明欢迎你", welcome.GetComponent<Text>().text);
        float x = welcome.localPosition.x;
        PlayerLoop.RunFrame();
        // The welcome text scrolls left one unit per frame.
        Assert.Equal(x - 1, welcome.localPosition.x);

        Transform logo = GameObject.Find("OneImg").transform;
        // The logo ends at world x -200 and scale 0.8 within four time units of Until.
        Assert.True(Until(() => logo.position.x == -200f && logo.localScale.x == 0.8f, 4));
    }
}
