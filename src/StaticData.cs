/*
 * Holds state shared between scenes, reached as Game.Instance.staticData: a scene writes into it
 * before LoadLevel, and the next scene reads it. The rhythm part centers on SelectRhythmFromNet:
 * Meter, IsMultiAudio and the Get helpers all read that table, so they throw
 * NullReferenceException until it is set and after InitRhythmInfo clears it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全局共享数据
/// </summary>
public class StaticData
{
    #region 登录
    public bool IsLoading; //网络请求中
    public bool IsReadFinish; //版本检查完成
    public string CurToken = string.Empty;
    public Dictionary<string, MusicNoteTable> MusicNoteTable = new Dictionary<string, MusicNoteTable>();
    #endregion

    #region 模块 学期
    public Dictionary<string, LKMusicModuleDataAck> ModuleDic = new Dictionary<string, LKMusicModuleDataAck>();
    public string SelectModuleID = "1";
    public List<TermListDetail> TermListAll = new List<TermListDetail>();
    public Dictionary<string, string> TermNameDic = new Dictionary<string, string>();
    /// <summary>
    /// Index into TermListAll of the term that TermLogic shows; InitTermInfo resets it to 0.
    /// </summary>
    public int TermListAllIndex;
    public int SchoolSep; //按钮间隔
    public int StartPos; //第一个按钮位置
    public string PreBtnName = string.Empty; //按钮预制体
    public float BtnScaleOffset; //选中按钮放大
    #endregion

    #region 课程
    public List<AckCourseDetail> OneCourseList = new List<AckCourseDetail>();
    public int CurLessonIndex;
    public float LessonContentOffset;
    public LessonDetailAckData LessonDetailData;
    public string CurAudioName;
    public string CurAudioImgUrl;
    public string CurVideoName;
    public string CurRhythmKey;
    #endregion

    #region 节奏
    public RhythmTable SelectRhythmFromNet;
    /// <summary>
    /// Filled by RhythmDrawer.CreateRhythmNote, with one line object per whichLine value.
    /// </summary>
    public Dictionary<int, OneRhyImgMsg> DicOneRhyImgMsg = new Dictionary<int, OneRhyImgMsg>();
    /// <summary>
    /// Set by RhythmDrawer when playback passes the last cell.
    /// </summary>
    public bool IsStopRhythm;
    /// <summary>
    /// Set by UIRhythmView when Enter starts playback, and it keeps a second press from starting it
    /// again.
    /// </summary>
    public bool IsStartMoveLine;

    public RhythmMeter Meter
    {
        get { return GetRhythmDetail().Meter; }
    }

    public bool IsMultiAudio
    {
        get { return GetRhythmDetail().IsMultiAudio; }
    }
    #endregion

    /// <summary>
    /// 加载预制体, 放到parentName对象下的position位置
    /// </summary>
    public void LoadPrefabByStr(string path, string parentName, Vector3 position, out GameObject go)
    {
        GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
        go = Object.Instantiate(prefab);
        // The object is placed by local position under the parent found by name; a missing parent
        // makes Find return null and this line throw.
        go.transform.SetParent(GameObject.Find(parentName).transform, false);
        go.transform.localPosition = position;
    }

    public void InitTermInfo()
    {
        TermListAll.Clear();
        TermNameDic.Clear();
        TermListAllIndex = 0;
    }

    public void InitRhythmInfo()
    {
        SelectRhythmFromNet = null;
        DicOneRhyImgMsg.Clear();
        IsStopRhythm = false;
        IsStartMoveLine = false;
    }

    public RhythmTable GetRhythmDetail()
    {
        return SelectRhythmFromNet;
    }

    public RhythmAudioType GetAudioLineType()
    {
        return GetRhythmDetail().AudioType;
    }

    /// <summary>
    /// 每格的毫秒数
    /// </summary>
    public float GetMarginInfo()
    {
        // Milliseconds per cell; RhythmDrawer multiplies it by the cell index.
        return GetRhythmDetail().Margin;
    }

    /// <summary>
    /// 音符声音的延迟, 秒
    /// </summary>
    public float GetNoteDelayTime()
    {
        return GetRhythmDetail().NoteDelay / 1000f;
    }

    /// <summary>
    /// 音符id对应的声音名
    /// </summary>
    public string GetAudioDifferentName(string aud)
    {
        // Throws KeyNotFoundException for an id that is not in the table.
        return MusicNoteTable[aud].AudioName;
    }
}
