/// <summary>
/// 节拍
/// </summary>
public enum RhythmMeter
{
    RhythmMeter42,
    RhythmMeter43,
    RhythmMeter44
}

/// <summary>
/// 音轨和行数的排列
/// </summary>
public enum RhythmAudioType
{
    OneAudioTwoLine,
    OneAudioFourLine,
    TwoAudioFourLine,
    FourAudioFourLine,
    ThreeAudioThreeLine
}

/// <summary>
/// 课程类型对应的场景
/// </summary>
public enum SCENE_TYPE
{
    UTAU = 2,
    VIDEO = 5,
    AUDIO = 9
}
