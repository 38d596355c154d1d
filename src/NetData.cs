/*
 * Plain data classes for the JSON exchanged with the lesson server: requests end in Req and
 * replies in Ack, with each reply's payload under Data. Term lists nest three deep, with terms
 * holding chapters and chapters holding lessons, and a lesson detail carries its media and a
 * RhythmTable.
 */
using System.Collections.Generic;

// 与课程服务器交换的JSON

public class LKVerAck
{
    public LKVerAckData Data;
}

public class LKVerAckData
{
    public string TableVersion;
    public List<MusicNoteTable> Musicnote;
}

public class MusicNoteTable
{
    public string Id;
    /// <summary>
    /// StaticData.GetAudioDifferentName looks up a note's Aud in MusicNoteTable to get this name.
    /// </summary>
    public string AudioName; //声音名
}

public class LKLoginReq
{
    public string UDID;
    public string UserName;
    public string UserPwd;
}

public class LKLoginAck
{
    public string Code;
    public LKLoginAckData Data;
}

public class LKLoginAckData
{
    public string Token;
    public string NickName;
}

public class RegisterReq
{
    public string UserName;
    public string UserPwd;
    public string UDID;
}

public class LKRegistAck
{
    public LKRegistAckData Data;
}

public class LKRegistAckData
{
    public string Result;
}

public class LKReqMusicModule
{
    public string Token;
}

public class LKMusicModuleAck
{
    public List<LKMusicModuleDataAck> Data;
}

public class LKMusicModuleDataAck
{
    public string ModuleKey;
    public string ImgUrl;
    public string Des;
    public string IsEnable;
    public string DisEnableMsg;
}

public class ReqTermList
{
    public string Part;
    public string Token;
}

public class TermListAck
{
    public List<TermListDetail> Data;
}

/// <summary>
/// 一个学期的章节
/// </summary>
public class TermListDetail
{
    /// <summary>
    /// TermLogic shows one of these at a time, the one at StaticData.TermListAllIndex, with one
    /// button per chapter.
    /// </summary>
    public List<TermListAckData> TermDetail;
}

/// <summary>
/// 一个章节和它的课程
/// </summary>
public class TermListAckData
{
    public string ImgUrl;
    /// <summary>
    /// TermLogic.EnterLesson hands this list to StaticData.OneCourseList.
    /// </summary>
    public List<AckCourseDetail> Lessons;
}

public class AckCourseDetail
{
    public string LessonId;
    public string ImgUrl;
    public string CourseTarget;
    public string LessonLink;
    public string LessonType;
    public string LessonFile;
}

public class ReqLessonDetail
{
    public string LessonId;
    public string Token;
}

public class LessonDetailAck
{
    public LessonDetailAckData Data;
}

public class LessonDetailAckData
{
    public string Type;
    public MediaInfo MediaInfos;
    public RhythmTable RhythmInfo;
}

public class MediaInfo
{
    public string FileUrl;
    public string ImgUrl;
}

/// <summary>
/// 节奏: 开始时间和每格时间为毫秒
/// </summary>
public class RhythmTable
{
    /// <summary>
    /// A string that RhythmDrawer parses with float.Parse on every use, so it must hold a number.
    /// </summary>
    public string Starttime;
    public float Margin;
    public RhythmMeter Meter;
    public RhythmAudioType AudioType;
    /// <summary>
    /// Milliseconds; StaticData.GetNoteDelayTime divides it by 1000.
    /// </summary>
    public float NoteDelay;
    public bool IsMultiAudio;
    /// <summary>
    /// RhythmDrawer sorts a copy of this list, so the order received does not matter, and it writes
    /// strIndex itself.
    /// </summary>
    public List<NoteArgs> Notes; //whichLine, ownPos, Bit, Aud, Pic
}
