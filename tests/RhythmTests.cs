/*
 * Drives the rhythm screen (scene 2) on real lessons, reached from module 1, and on small tables
 * built by OpenTable, checking note layout, page size, page turns, the cursor and the row covers.
 * Notes are named note{line}_{position}, and a cover's image alpha is 0 on the active row and
 * 0.486 on covered rows. Sounds and E_PlayNote events are counted in the shared Log text, so each
 * test depends on the log only holding its own run. The smaller tests call members of OneRhyImgMsg
 * and DoCover directly with chosen times, which needs OpenTable's two frames to have built the
 * screen first.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RhythmTests : GameTest
{
    /// <summary>
    /// From the lesson screen of module 1's first chapter, opens lesson index 2 (L3: 4/4, one line over two
    /// rows, two pages) or 3 (L4: 3/4, two lines over four rows, one page).
    /// </summary>
    static void OpenRhythm(int lesson)
    {
        // The lesson list must finish loading before RightArrow is pressed, or the key presses
        // would move over a list that is not there yet.
        OpenModule("1");
        Key(KeyCode.Return);
        Assert.True(Until(() => Scene == 6));
        Assert.True(Until(() => !Data.IsLoading, 2));
        for (int i = 0; i < lesson; i++)
        {
            Key(KeyCode.RightArrow);
        }
        PlayerLoop.RunFrame();
        Key(KeyCode.Return);
        Assert.True(Until(() => Scene == 2));
        PlayerLoop.RunFrame();
    }

    /// <summary>
    /// Scene 2 on a rhythm made here: one line, a four-cell note at each position, start 1 s, 125 ms a cell.
    /// </summary>
    static OneRhyImgMsg OpenTable(RhythmMeter meter, RhythmAudioType type, params int[] positions)
    {
        // Margin is in milliseconds per cell, so a note at position p starts at 1 + 0.125·p
        // seconds; position 32 starts at 5 s.
        RhythmTable table = new RhythmTable { Starttime = "1000", Margin = 125, Meter = meter, AudioType = type, Notes = new List<NoteArgs>() };
        foreach (int pos in positions)
        {
            table.Notes.Add(new NoteArgs { whichLine = 0, ownPos = pos, Bit = 4, Aud = "1", Pic = "quarter" });
        }
        // The rhythm info is reset before the table is set, so earlier OpenTable calls in the same
        // test leave nothing behind.
        Game.Instance.staticData.InitRhythmInfo();
        Data.SelectRhythmFromNet = table;
        SceneManager.LoadScene(2);
        PlayerLoop.RunFrame();
        PlayerLoop.RunFrame();
        return Data.DicOneRhyImgMsg[0];
    }

    static float Cover(int row)
    {
        return Find<Image>("cover" + row).color.a;
    }

    static int Count(string log, string text)
    {
        // Regex.Escape makes a text such as "[audio] Sounds/drum" match literally instead of as a
        // character class; matches are counted without overlap.
        return Regex.Matches(log, Regex.Escape(text)).Count;
    }

    [Fact]
    public void RhythmIsDrawnWithItsFirstPageCoversAndABlinkingCursor()
    {
        OpenRhythm(2);
        OneRhyImgMsg line = Data.DicOneRhyImgMsg[0];
        Assert.Equal(18, line.DicNoteData.Count);
        Assert.Equal(64f, line.CurNoteIndex);
        Assert.Equal(10, GameObject.Find("NoteItem").transform.childCount);
        Assert.Equal(new Vector3(341, -273, 0), GameObject.Find("note0_18").transform.localPosition);
        // Before playback, row 0 is uncovered and row 1 is covered.
        Assert.Equal(0f, Cover(0));
        Assert.Equal(0.486f, Cover(1));
        GameObject cursor = GameObject.Find("MoveLineItem").transform.GetChild(0).gameObject;
        Assert.Equal(new Vector3(121, -73, 0), cursor.transform.localPosition);
        // The blinking comes from the BgFadeInOut component on the cursor.
        Assert.NotNull(cursor.GetComponent<BgFadeInOut>());
    }

    [Fact]
    public void TwoPageRhythmPlaysEachNoteOnceTurnsItsPageAndEndsCovered()
    {
        OpenRhythm(2);
        GameObject cursor = GameObject.Find("MoveLineItem").transform.GetChild(0).gameObject;
        Key(KeyCode.Return);
        // Once playback starts, the cursor is fully opaque.
        Assert.Equal(1f, cursor.GetComponent<Image>().color.a);
        // Note 12 is highlighted while note 8, which played before it, has gone back to its normal
        // sprite.
        Assert.True(Until(() => GameObject.Find("note0_12") != null && Find<Image>("note0_12").overrideSprite != null && Find<Image>("note0_12").overrideSprite.name == "notes/hightlighted/quarter", 4));
        Assert.Equal("notes/normal/quarter", Find<Image>("note0_8").overrideSprite.name);
        Assert.Equal(new Vector3(1441, -73, 0), cursor.transform.localPosition);

        // The turn shows when note0_32 appears and note0_0 is gone.
        Assert.True(Until(() => GameObject.Find("note0_32") != null, 4));
        Assert.Null(GameObject.Find("note0_0"));
        Assert.Equal(1, Data.DicOneRhyImgMsg[0].CurPage);
        Assert.True(Until(() => Data.IsStopRhythm, 6));
        // With no page after the second, CurPage stays 1 until the rhythm stops.
        Assert.Equal(1, Data.DicOneRhyImgMsg[0].CurPage);
        Assert.Equal("notes/normal/quarter", Find<Image>("note0_60").overrideSprite.name);
        Assert.Equal(0.486f, Cover(0));
        Assert.Equal(0.486f, Cover(1));
        string log = Log.ToString();
        // 14 drum and 4 clap sounds add up to the 18 E_PlayNote events, so each of the 18 notes
        // sounds exactly once.
        Assert.Equal(14, Count(log, "[audio] Sounds/drum"));
        Assert.Equal(4, Count(log, "[audio] Sounds/clap"));
        Assert.Equal(18, Count(log, "E_PlayNote"));
    }

    [Fact]
    public void TwoLineRhythmMovesTheCoversRowByRowAndEscapeGoesBack()
    {
        OpenRhythm(3);
        Assert.Equal(2, Data.DicOneRhyImgMsg.Count);
        Assert.Equal(new Vector3(1221, -673, 0), GameObject.Find("note1_25").transform.localPosition);
        Assert.Equal(new[] { 0f, 0f, 0.486f, 0.486f }, new[] { Cover(0), Cover(1), Cover(2), Cover(3) });
        Key(KeyCode.Return);
        Assert.True(Until(() => Cover(0) > 0, 4));
        // After the first half, the covers swap and rows 2 and 3 are the ones left open.
        Assert.Equal(new[] { 0.486f, 0.486f, 0f, 0f }, new[] { Cover(0), Cover(1), Cover(2), Cover(3) });
        Assert.True(Until(() => Data.IsStopRhythm, 3));
        Assert.Equal(new[] { 0.486f, 0.486f, 0.486f, 0.486f }, new[] { Cover(0), Cover(1), Cover(2), Cover(3) });
        // L4 plays 10 notes across its two lines.
        Assert.Equal(10, Count(Log.ToString(), "E_PlayNote"));

        Key(KeyCode.Escape);
        Assert.True(Until(() => Scene == 6));
    }

    [Fact]
    public void CursorMovesACellAMarginBetweenNotes()
    {
        Start();
        OpenTable(RhythmMeter.RhythmMeter44, RhythmAudioType.OneAudioTwoLine, 0, 16);
        Key(KeyCode.Return);
        Assert.True(Until(() => Log.ToString().Contains("E_PlayNote note0_0"), 3));
        Transform cursor = GameObject.Find("MoveLineItem").transform.GetChild(0);
        float x = cursor.localPosition.x;
        float time = Time.time;
        Frames(0.3);
        // With 125 ms cells the cursor should move 880 units a second, which is 110 units a cell;
        // the test allows one unit either way.
        Assert.InRange(cursor.localPosition.x - x, 880 * (Time.time - time) - 1, 880 * (Time.time - time) + 1);
    }

    [Fact]
    public void NotePositionsFollowTheLayoutAndTheMeter()
    {
        int x;
        int y;
        OneRhyImgMsg line = OpenTable(RhythmMeter.RhythmMeter44, RhythmAudioType.OneAudioTwoLine, 0);
        line.GetNotePos(40, out x, out y);
        // In 4/4 over two lines a page has 32 cells with 16 to a row: 40 is 8 past the page start,
        // so column 8 of row 0, and 20 is column 4 of row 1.
        Assert.Equal((8, 0), (x, y));
        line.GetNotePos(20, out x, out y);
        Assert.Equal((4, 1), (x, y));
        line.GetNotePos(70, out x, out y);
        // Position 70 is 6 cells into its page, so it also lands in row 0.
        Assert.Equal((6, 0), (x, y));

        line = OpenTable(RhythmMeter.RhythmMeter44, RhythmAudioType.OneAudioFourLine, 0);
        line.GetNotePos(40, out x, out y);
        // Over four lines a page has 64 cells, so 40 = 2·16 + 8 gives column 8 of row 2.
        Assert.Equal((8, 2), (x, y));
        line = OpenTable(RhythmMeter.RhythmMeter43, RhythmAudioType.TwoAudioFourLine, 0);
        line.GetNotePos(20, out x, out y);
        Assert.Equal((5, 2), (x, y));
        line.GetNotePos(10, out x, out y);
        Assert.Equal((10, 0), (x, y));
        line = OpenTable(RhythmMeter.RhythmMeter42, RhythmAudioType.FourAudioFourLine, 0);
        line.GetNotePos(20, out x, out y);
        Assert.Equal((4, 0), (x, y));
    }

    [Fact]
    public void PageSizeFollowsTheLayoutAndTheMeter()
    {
        // The expected page sizes change with the meter and with the layout: 32 or 30 cells over
        // two lines, 64 or 60 over four, 16 and 15 for the three- and four-audio layouts.
        Assert.Equal(32, OpenTable(RhythmMeter.RhythmMeter44, RhythmAudioType.OneAudioTwoLine, 0).OnePageNum);
        Assert.Equal(30, OpenTable(RhythmMeter.RhythmMeter43, RhythmAudioType.OneAudioTwoLine, 0).OnePageNum);
        Assert.Equal(64, OpenTable(RhythmMeter.RhythmMeter42, RhythmAudioType.OneAudioFourLine, 0).OnePageNum);
        Assert.Equal(60, OpenTable(RhythmMeter.RhythmMeter43, RhythmAudioType.OneAudioFourLine, 0).OnePageNum);
        Assert.Equal(16, OpenTable(RhythmMeter.RhythmMeter44, RhythmAudioType.ThreeAudioThreeLine, 0).OnePageNum);
        Assert.Equal(15, OpenTable(RhythmMeter.RhythmMeter43, RhythmAudioType.FourAudioFourLine, 0).OnePageNum);
        Assert.Equal(30, OpenTable(RhythmMeter.RhythmMeter43, RhythmAudioType.TwoAudioFourLine, 0).OnePageNum);
    }

    [Fact]
    public void PagesTurnOnlyAtAPageEndWithNotesLeft()
    {
        OneRhyImgMsg line = OpenTable(RhythmMeter.RhythmMeter44, RhythmAudioType.OneAudioTwoLine, 0, 28, 32, 60);
        line.TurnPage(new NoteArgs { ownPos = 0, Bit = 32 });
        line.TurnPage(new NoteArgs { ownPos = 10, Bit = 4 });
        // A note at 0 that spans 32 cells does not turn the page, and neither does one that ends
        // at 14.
        Assert.Equal(0, line.CurPage);
        line.ChangePageByTime(4.5f);
        // Page 0 ends at 1 + 0.125·32 = 5 s, and the turn comes 30 ms before that, at 4.97 s; 4.5
        // s is too early.
        Assert.Equal(0, line.CurPage);

        line.ChangePageByTime(1f + 0.125f * 32 - 0.030f);
        Assert.Equal(1, line.CurPage);
        PlayerLoop.RunFrame();
        Assert.NotNull(GameObject.Find("note0_32"));
        // Once the page has turned, the next frame draws page 1's notes (32, 60) and removes page
        // 0's.
        Assert.Null(GameObject.Find("note0_28"));
        line.ChangePageByTime(1f + 0.125f * 32 * 2 - 0.030f);
        // At the end of page 1, 8.97 s, the page stays because no notes are left after it.
        Assert.Equal(1, line.CurPage);

        line.CurPage = 0;
        line.TurnPage(new NoteArgs { ownPos = 28, Bit = 4 });
        // From page 0, the note at 28 whose four cells end at 32 turns the page.
        Assert.Equal(1, line.CurPage);
    }

    [Fact]
    public void MultiAudioNoteIsHighlightedWithoutItsOwnSoundAndOnlyOnce()
    {
        OneRhyImgMsg line = OpenTable(RhythmMeter.RhythmMeter44, RhythmAudioType.OneAudioTwoLine, 0, 4);
        Data.SelectRhythmFromNet.IsMultiAudio = true;
        line.PlayOneNoteSeq(1f);
        // The repeated call at the same time must not play the note again.
        line.PlayOneNoteSeq(1f);
        // At 1.1 s the note at 4 (due at 1.5 s) is not reached yet, so exactly one E_PlayNote is
        // expected.
        line.PlayOneNoteSeq(1.1f);
        Assert.Equal("notes/hightlighted/quarter", Find<Image>("note0_0").overrideSprite.name);
        Assert.Equal(1, Count(Log.ToString(), "E_PlayNote"));
        // For multi-audio rhythms the note is highlighted but its drum sound is not played.
        Assert.Equal(0, Count(Log.ToString(), "[audio] Sounds/drum"));
    }

    [Fact]
    public void CoversMoveOnlyOnRowBoundariesOfTheLayoutsThatHaveThem()
    {
        OpenTable(RhythmMeter.RhythmMeter44, RhythmAudioType.OneAudioFourLine, 0);
        DoCover cover = Find<DoCover>("DoCover");
        cover.GetCurNotePos(1f);
        cover.GetCurNotePos(3.5f);
        // Each row in 4/4 over four lines is 16 cells, 2 s; the cover still leaves only row 0 open
        // at 3.5 s.
        Assert.Equal(new[] { 0f, 0.486f, 0.486f, 0.486f }, new[] { Cover(0), Cover(1), Cover(2), Cover(3) });
        cover.GetCurNotePos(5f);
        // At 5 s, when row 2 starts, the open row moves to row 2.
        Assert.Equal(new[] { 0.486f, 0.486f, 0f, 0.486f }, new[] { Cover(0), Cover(1), Cover(2), Cover(3) });
        Data.IsStopRhythm = true;
        cover.GetCurNotePos(7f);
        // After the stop flag is set, a later time leaves the covers where they are.
        Assert.Equal(0f, Cover(2));

        OpenTable(RhythmMeter.RhythmMeter43, RhythmAudioType.FourAudioFourLine, 0);
        cover = Find<DoCover>("DoCover");
        cover.GetCurNotePos(2.875f);
        // The four-audio layout in 3/4 keeps every cover at 0.
        Assert.Equal(new[] { 0f, 0f, 0f, 0f }, new[] { Cover(0), Cover(1), Cover(2), Cover(3) });
    }
}
