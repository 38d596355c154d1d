/*
 * Keeps one rhythm's notes keyed by time, draws the current page of them, plays and highlights
 * each when playback reaches it, and drives a cursor line across the grid. ResetOnePageNum sets
 * how many cells a page holds; DrawOneRhythm draws each note in the page window through
 * DrawOneNote, which turns its cell into a screen position stored in DicNoteDataPos.
 * CreateMoveLine and PlayOneNoteSeq read those positions, so drawing must come first. TurnPage or
 * ChangePageByTime advance CurPage and redraw through ReloadNoteLine.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class OneRhyImgMsg : View {

    /// <summary>
    /// PlayOneNoteSeq looks notes up by exact key, and DrawOneNote stores each drawn note's
    /// position under the same key in m_DicNoteDataPos.
    /// </summary>
    private Dictionary<float, NoteArgs> m_DicNoteData = new Dictionary<float, NoteArgs>();
    private float m_curNoteIndex = 0.0f;
    private int m_onePageNum = 0;
    private int m_curPage = 0;
    /// <summary>
    /// Holds the currently highlighted note; ChangeOneMsgColor leaves at most one entry.
    /// </summary>
    private List<NoteArgs> m_lastNote = new List<NoteArgs>();
    private GameObject moveLineImage;
    private int m_WhichOwn;
    private Dictionary<float, Vector3> m_DicNoteDataPos = new Dictionary<float, Vector3>();
    /// <summary>
    /// Key whose drawn position becomes the cursor's start in CreateMoveLine.
    /// </summary>
    private float m_firstKey = 0f;

    public void Start() {

    }

    public void Init() {
        m_DicNoteData.Clear();
        m_lastNote.Clear();
        m_DicNoteDataPos.Clear();
        CurNoteIndex = 0f;
        OnePageNum = 0;
        CurPage = 0;
    }

    public void SetMoveLineShow() {
        // Makes the cursor's Image opaque white and removes any BgFadeInOut component from it;
        // does nothing until a cursor exists.
        if (moveLineImage) {
            Image moveImage = moveLineImage.GetComponent<Image>();
            if (moveImage) {
                moveImage.color = new Color(1, 1, 1, 1);
            }
            var handMove = moveLineImage.GetComponent<BgFadeInOut>();
            if (handMove) {
                GameObject.Destroy(handMove);
            }
        }
    }

    //获取第一个音色的key
    public void SetFirstKeyPos(float firstkey) {
        // Takes effect only when exactly one note is stored, so it must be called right after the
        // first note is added; later calls are ignored.
        if (DicNoteData.Count == 1) {
            m_firstKey = firstkey;
        }      
    }

    public void Update() {
        if (Game.Instance.staticData.IsStartMoveLine && moveLineImage && !Game.Instance.staticData.IsStopRhythm) {
            Vector3 move = moveLineImage.transform.localPosition;
            float marginTime = Game.Instance.staticData.GetMarginInfo();
            // 110 is the cell width used in DrawOneNote and the margin is in milliseconds, so the
            // cursor advances one cell per margin of elapsed time.
            float moveSpeed = 110.0f / marginTime;
            // deltaTime is in seconds and the speed per millisecond, hence * 1000: a 250 ms margin
            // gives 0.44 per ms, so a 16 ms frame moves the cursor about 7 units.
            float xPos = move.x + moveSpeed * Time.deltaTime * 1000f;            
            moveLineImage.transform.localPosition = new Vector3(xPos, move.y, move.z);
        }
    }

    public void StartMoveLine() {
        // Dropping the reference makes CreateMoveLine load a fresh cursor on every call.
        moveLineImage = null;
        if (moveLineImage == null) {
            CreateMoveLine();
        }
    }

    public bool RhythmIsExist() {
        if (DicNoteData.Count > 0) {
            return true;
        }
        return false;
    }

    public Dictionary<float, NoteArgs> DicNoteData {
        get { return m_DicNoteData; }
        set { m_DicNoteData = value; }
    }

    public float CurNoteIndex {
        get { return m_curNoteIndex; }
        set { m_curNoteIndex = value; }
    }

    public int OnePageNum {
        get { return m_onePageNum; }
        set { m_onePageNum = value; }
    }

    public List<NoteArgs> LastNote {
        get { return m_lastNote; }
        set { m_lastNote = value; }
    }

    public int CurPage {
        get { return m_curPage; }
        set { m_curPage = value; }
    }

    public int WhichOwn {
        get { return m_WhichOwn; }
        set { m_WhichOwn = value; }
    }

    public Dictionary<float, Vector3> DicNoteDataPos {
        get { return m_DicNoteDataPos; }
        set { m_DicNoteDataPos = value; }
    }

    public float FirstKey {
        get { return m_firstKey; }
        set { m_firstKey = value; }
    }

    private void PlayOneNoteSeqShot(float time) {
        // IsRead makes each note fire once; a time reached again is ignored while the flag stays
        // true.
        NoteArgs oneNoteArgs = DicNoteData[time];       
        if (!oneNoteArgs.IsRead) {// 没有读过的从start 开始读
            oneNoteArgs.IsRead = true;
            // In multi-audio mode no effect sound is played here, but E_PlayNote is still sent and
            // the cursor still jumps.
            if (!Game.Instance.staticData.IsMultiAudio) {
                string soundName = Game.Instance.staticData.GetAudioDifferentName(oneNoteArgs.Aud);
                float noteDelayTime = Game.Instance.staticData.GetNoteDelayTime();
                Game.Instance.sound.PlayEffect(soundName, noteDelayTime);
            }
            SendEvent("E_PlayNote", oneNoteArgs);           
            SetMoveLinePos(time);
        }
    }

    private void SetMoveLinePos(float time) {
        if (moveLineImage) {
            // Replaces the position reached by the motion in Update with the drawn note's
            // position; the time must be in DicNoteDataPos, since the indexer throws for a missing
            // key.
            moveLineImage.transform.localPosition = DicNoteDataPos[time];
        }
    }

    public void PlayOneNoteSeq(float time) {
        // Only times equal to a stored float key play.
        if (DicNoteData.ContainsKey(time)) {
            PlayOneNoteSeqShot(time);
        }
    }

    public void ChangeOneNoteNormal() {
        foreach (NoteArgs item in LastNote) {
            string itemStr = item.strIndex;
            string itemSprite = item.Pic;
            // Each remembered note is recoloured with false; notes without an object name are
            // skipped.
            if (itemStr != null) {
                Game.Instance.minevexUtility.ChangeColor(itemStr, itemSprite, false);
            }
        }
    }

    public void ChangePageByTime(float time) {
        string strstart = Game.Instance.staticData.GetRhythmDetail().Starttime;
        float start = float.Parse(strstart) / 1000f;// 开始时间
        float betweenNote = Game.Instance.staticData.GetMarginInfo();
        float curPageMarginTime = 0f;
        // Both branches give margin × OnePageNum × (CurPage + 1), since that factor is 1 on page
        // 0: start 1 s, margin 250 ms, 32 cells and CurPage 1 give 0.25 × 32 × 2 = 16 s.
        if (CurPage > 0) {
            curPageMarginTime = betweenNote / 1000f * OnePageNum * (CurPage + 1);
        } else {
            curPageMarginTime = betweenNote / 1000f * OnePageNum;
        }
       
        // The page end is moved 30 ms earlier, 16.97 s in the example; time must equal it exactly
        // and CurNoteIndex / OnePageNum − 1 must exceed CurPage (96 / 32 − 1 = 2 > 1) before the
        // page turns.
        float OnePageLastTime = start + curPageMarginTime - 0.030f;
        if (OnePageLastTime == time && CurNoteIndex / OnePageNum - 1 > CurPage) {
            DoTurnPage();
        }
    }

    public void ChangeOneMsgColor(NoteArgs e) {
        NoteArgs lastArgs = null ;
        // The previous note is taken out first so LastNote ends holding only e, even when e is
        // null.
        if (LastNote.Count > 0) {
            lastArgs = LastNote[0];
            LastNote.Clear();
        }
        LastNote.Add(e);
        if (lastArgs != null) {
            // The old note is recoloured only if its object still exists by name, as a page reload
            // may have removed it.
            GameObject lastGo = GameObject.Find(lastArgs.strIndex);
            if (lastGo) {
                Game.Instance.minevexUtility.ChangeColor(lastArgs.strIndex, lastArgs.Pic, false);
            }
        }
        if (e != null) {
            Game.Instance.minevexUtility.ChangeColor(e.strIndex, e.Pic, true);
        }
    }

    /// <summary>
    /// 翻页
    /// </summary>
    /// <param name="noteArgs"></param>
    public void TurnPage(NoteArgs noteArgs) {
        // Turns when the note's end reaches a page boundary: with 32 cells, ownPos 28 and Bit 4
        // give 32 % 32 = 0; ownPos 0 never turns.
        float Mod = (noteArgs.ownPos + noteArgs.Bit) % OnePageNum;// 包含一个小节节拍
        if (Mod == 0) {
            if (noteArgs.ownPos > 0) {
                DoTurnPage();
            }
        }
    }

    public void DoTurnPage() {
        // LastNote is emptied before the counter advances and the notes are redrawn, so no old
        // entry is recoloured after the reload.
        LastNote.Clear();
        CurPage++;
        ReloadNoteLine();
    }

    ///  重载
    public void ReloadNoteLine() {
        // NoteItem and rhythmMeter must both exist, as GameObject.Find returns null and
        // GetComponent on it would throw; drawn notes are cleared before the meter's component
        // redraws them.
        RemoveChild removeChild = GameObject.Find("NoteItem").GetComponent<RemoveChild>();
        removeChild.RemoveAll();// 先清空  
                                // 重新画   
        switch (Game.Instance.staticData.Meter) {
        case RhythmMeter.RhythmMeter42:
            RhythmFourTwo rhy = GameObject.Find("rhythmMeter").GetComponent<RhythmFourTwo>();
            rhy.DrawNote();
            break;
        case RhythmMeter.RhythmMeter43:
            RhythmFourThree rhyFour = GameObject.Find("rhythmMeter").GetComponent<RhythmFourThree>();
            rhyFour.DrawNote();
            break;
        case RhythmMeter.RhythmMeter44:
            RhythmFourFour rhyFourFour = GameObject.Find("rhythmMeter").GetComponent<RhythmFourFour>();
            rhyFourFour.DrawNote();
            break;
        default: break;
        }
    }

    //画单个note
    public void DrawOneNote(float key , NoteArgs item) {
        int xPos = 0;// 0 - 16, 0-15
        int yPos = 0;// Y数量
        GetNotePos((int)item.ownPos, out xPos, out yPos);
        string strSpritePath = "Prefabs/" + item.Pic;
        GameObject go = null;
        int y = 0;
        int height = Screen.height;
        // These screen heights push every note 60 units further down.
        if (height == 1200 || height == 900 || height == 1600 || height == 640) {
            y = 60;
        }
        // Cells are 110 wide from x 121 and rows 200 tall: xPos 3, whichLine 0, yPos 1 at another
        // height give (451, −273).
        Vector3 position = new Vector3(xPos * 110 + 121, -200 * item.whichLine + -73 - y - yPos * 200, 0);
        Game.Instance.staticData.LoadPrefabByStr(strSpritePath, "NoteItem", position, out go);
        // A repeated key only logs and keeps its first position, so the cursor snaps to where that
        // key was first drawn.
        if (DicNoteDataPos.ContainsKey(key)) {
            Debug.Log("DicNoteDataPos === key == " + key);
        } else {
            DicNoteDataPos.Add(key, position);
        }
       
        // Naming the object by strIndex lets ChangeOneMsgColor find it with GameObject.Find.
        go.name = item.strIndex;
    }

    ///  获取 节奏器第几格 第几行
    public void GetNotePos(int itemPosInput, out int xPos, out int yPos) {
        int itemPos = 0;// 小节中 第几个
        int xPosItem = 16;
        if (Game.Instance.staticData.Meter == RhythmMeter.RhythmMeter43) {
            xPosItem = 15; // 四个双分音符
        }
        // Positions wrap every four rows (64 cells, or 60 in 4/3), so input 70 in 4/4 becomes 6
        // and lands at xPos 6.
        if (itemPosInput >= (xPosItem * 4)) {
            itemPos = itemPosInput % (xPosItem * 4);
        } else {
            itemPos = itemPosInput;
        }
        xPos = itemPos % xPosItem;
        int yPosItem = 0;
        switch (Game.Instance.staticData.GetAudioLineType()) {
        case RhythmAudioType.OneAudioTwoLine:
            // In 4/4, itemPos 20 is row 1 and 40 is row 2; the two-line layout folds row 2 to 0,
            // the four-line layout keeps 2.
            yPosItem = itemPos / xPosItem % 2;
            break;
        case RhythmAudioType.OneAudioFourLine:
            yPosItem = itemPos / xPosItem;
            break;
        case RhythmAudioType.ThreeAudioThreeLine:
        case RhythmAudioType.FourAudioFourLine:
            yPosItem = 0;
            break;
        case RhythmAudioType.TwoAudioFourLine:
            int index1 = itemPos / xPosItem;//第几个节拍
            if (index1 % 2 == 0) {
                yPosItem = 0;
            } else {
                yPosItem = 2;
            }
            break;

        default: break;
        }
        yPos = yPosItem;
    }

    public void DrawOneRhythm() {
        // Only notes whose ownPos falls in the current page window are drawn, and each draw
        // records its position for the cursor.
        foreach (var item in DicNoteData)
        {
            NoteArgs value = item.Value;
            // The page window starts at CurPage * OnePageNum, so page 1 with 32 cells per page
            // starts at 32.
            bool IsInArea = Game.Instance.minevexUtility.IsInArea(value.ownPos, CurPage * OnePageNum, CurPage * OnePageNum + OnePageNum);
            if (IsInArea)
            {
                DrawOneNote(item.Key , value);
            }

        }
    }

    public void ResetOnePageNum()
    {
        // Cells per page are cells per row times visible rows; an unlisted layout keeps the old
        // value, and TurnPage and ChangePageByTime divide by it, so it must be set before paging.
        switch (Game.Instance.staticData.GetAudioLineType())
        {
            case RhythmAudioType.OneAudioTwoLine:
                if (Game.Instance.staticData.Meter == RhythmMeter.RhythmMeter43)
                {
                    OnePageNum = 30;//3/4有15格2行
                }
                else
                {
                    OnePageNum = 32; //4/4 拍  16格2行
                }
                break;
            case RhythmAudioType.OneAudioFourLine:
                if (Game.Instance.staticData.Meter == RhythmMeter.RhythmMeter43)
                {
                    OnePageNum = 60;//3/4有15格4行
                }
                else
                {
                    OnePageNum = 64;//16格4行
                }
                break;
            case RhythmAudioType.ThreeAudioThreeLine:
            case RhythmAudioType.FourAudioFourLine:
                if (Game.Instance.staticData.Meter == RhythmMeter.RhythmMeter43)
                {
                    OnePageNum = 15;//3/4有15格1行
                }
                else
                {
                    OnePageNum = 16;//16格1行
                }
                break;
            case RhythmAudioType.TwoAudioFourLine:
                if (Game.Instance.staticData.Meter == RhythmMeter.RhythmMeter43)
                {
                    OnePageNum = 30;//3/4有15格4行分两页
                }
                else
                {
                    OnePageNum = 32; //4/4 拍  16格4行 分两页
                }
                break;
            default: break;
        }
    }

    public void CreateMoveLine() {
        if (moveLineImage == null) {
            string strGo = "Prefabs/" + "moveLine";//单个音符
            GameObject go = null;
            // The first key must already have a drawn position or the indexer throws, so drawing
            // must come before this call; the cursor starts on that note.
            Vector3 pos = DicNoteDataPos[m_firstKey];
            Game.Instance.staticData.LoadPrefabByStr(strGo, "MoveLineItem", pos, out go);
            moveLineImage = go;
        }      
    }

    /// <summary>
    /// Events sent to this view are ignored, as the body is empty.
    /// </summary>
    public override void HandleEvent(string name, object data) {
       
    }
}
