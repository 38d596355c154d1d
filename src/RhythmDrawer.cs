/*
 * Rhythm logic shared by the meter subclasses. GetRhythmData groups the selected RhythmTable's
 * notes into lines and must run first. CreateRhythmNote makes one OneRhyImgMsg per line, keyed by
 * note time in seconds, and clears and refills StaticData.DicOneRhyImgMsg, through which DrawLine,
 * DrawNote and playback reach the lines. PlayRhythmNotes starts a coroutine that steps through the
 * cells against Time.time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 节奏的画法和播放, 各节拍共用: 节拍的不同在OneRhyImgMsg和DoCover里 (staticData.Meter)
/// </summary>
public abstract class RhythmDrawer : CreateRhythm
{
    private RhythmTable m_Rhythm;
    private SortedDictionary<int, List<NoteArgs>> m_Lines; //每行的音符, 按时间排列
    private int m_CellCount; //节奏的总格数

    public override void GetRhythmData()
    {
        m_Rhythm = Game.Instance.staticData.GetRhythmDetail();
        // Being a SortedDictionary, it hands lines to CreateRhythmNote in ascending whichLine
        // order.
        m_Lines = new SortedDictionary<int, List<NoteArgs>>();
        m_CellCount = 0;
        // A sorted copy leaves the table's list untouched and makes each line's notes ascend by
        // ownPos.
        List<NoteArgs> notes = new List<NoteArgs>(m_Rhythm.Notes);
        notes.Sort((a, b) => a.ownPos.CompareTo(b.ownPos));
        foreach (NoteArgs note in notes)
        {
            if (!m_Lines.ContainsKey(note.whichLine))
            {
                m_Lines[note.whichLine] = new List<NoteArgs>();
            }
            m_Lines[note.whichLine].Add(note);
            // The total is the furthest note end: a note at 6 lasting 2 cells makes it at least 8.
            m_CellCount = System.Math.Max(m_CellCount, (int)note.ownPos + note.Bit);
        }
    }

    /// <summary>
    /// 第pos格的时间, 秒
    /// </summary>
    float CellTime(float pos)
    {
        // Example: Starttime 500 and Margin 250 put cell 4 at (500 + 1000) / 1000 = 1.5 s.
        return (float.Parse(m_Rhythm.Starttime) + pos * Game.Instance.staticData.GetMarginInfo()) / 1000f;
    }

    public override void CreateRhythmNote()
    {
        StaticData data = Game.Instance.staticData;
        data.DicOneRhyImgMsg.Clear();
        foreach (KeyValuePair<int, List<NoteArgs>> line in m_Lines)
        {
            OneRhyImgMsg msg = new GameObject("line" + line.Key).AddComponent<OneRhyImgMsg>();
            msg.transform.SetParent(transform, false);
            msg.Init();
            foreach (NoteArgs note in line.Value)
            {
                // The copied list shares its NoteArgs objects with the table, so this name is
                // written into the table's notes as well.
                note.strIndex = "note" + note.whichLine + "_" + note.ownPos;
                float key = CellTime(note.ownPos);
                msg.DicNoteData.Add(key, note);
                msg.SetFirstKeyPos(key);
            }
            msg.ResetOnePageNum();
            msg.CurNoteIndex = m_CellCount;
            msg.WhichOwn = line.Key;
            data.DicOneRhyImgMsg.Add(line.Key, msg);
        }
    }

    public override void DrawLine()
    {
        GameObject.Find("DoCover").GetComponent<DoCover>().InitCoverImage();
    }

    public override void DrawNote()
    {
        foreach (OneRhyImgMsg line in Game.Instance.staticData.DicOneRhyImgMsg.Values)
        {
            line.DrawOneRhythm();
        }
    }

    public override void PlayRhythmNotes()
    {
        StartCoroutine(PlayFromNow());
    }

    /// <summary>
    /// Each cell at its time: the lines play their note there and the covers move; a page turns
    /// 30 ms before the next page's first cell. Times are computed as their readers compute them,
    /// since those compare floats for equality.
    /// </summary>
    IEnumerator PlayFromNow()
    {
        StaticData data = Game.Instance.staticData;
        DoCover cover = GameObject.Find("DoCover").GetComponent<DoCover>();
        float start = float.Parse(m_Rhythm.Starttime) / 1000f;
        float begin = Time.time;
        // Runs one step past the last cell (pos == m_CellCount) only to wait for the rhythm's end
        // time before stopping.
        for (int pos = 0; pos <= m_CellCount; pos++)
        {
            foreach (OneRhyImgMsg line in data.DicOneRhyImgMsg.Values)
            {
                if (pos > 0 && pos % line.OnePageNum == 0)
                {
                    // Example: start 0.5 s, Margin 250, OnePageNum 8 on page 0 gives 0.5 +
                    // 0.25·8·1 − 0.03 = 2.47 s, just before cell 8 at 2.5 s.
                    float pageEnd = start + data.GetMarginInfo() / 1000f * line.OnePageNum * (line.CurPage + 1) - 0.030f;
                    while (Time.time - begin < pageEnd)
                    {
                        yield return null;
                    }
                    line.ChangePageByTime(pageEnd);
                }
            }
            float time = CellTime(pos);
            // Waits are measured from begin, so the schedule is absolute: cells that are late run
            // in the same frame to catch up instead of shifting the rest.
            while (Time.time - begin < time)
            {
                yield return null;
            }
            if (pos == m_CellCount)
            {
                break;
            }
            foreach (OneRhyImgMsg line in data.DicOneRhyImgMsg.Values)
            {
                // The exact key time is passed so it matches the DicNoteData keys made by
                // CellTime.
                line.PlayOneNoteSeq(time);
            }
            cover.GetCurNotePos(time);
        }
        // At the end, playback is flagged as stopped, everything is covered, and every line's
        // notes are set back to normal.
        data.IsStopRhythm = true;
        cover.CoverAll();
        foreach (OneRhyImgMsg line in data.DicOneRhyImgMsg.Values)
        {
            line.ChangeOneNoteNormal();
        }
    }
}
