/*
 * Shows and sets false a fixed set of cover objects over the rhythm lines, according to the
 * audio/line layout and the playback time. InitCoverImage and CoverAll set a starting pattern.
 * GetCurNotePos, called with the current time, detects when time lands exactly on the end of a row
 * of cells and then switches the pattern through one of the three cover methods. The two bool
 * fields carry the alternating state between calls, and every change goes through
 * SetCoverImageShow.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoCover : MonoBehaviour {
    public GameObject[] CoversItem;
    /// <summary>
    /// Flipped at each row boundary in GetCurNotePos; false shows cover 1 and hides cover 0, true
    /// the reverse.
    /// </summary>
    private bool m_IsTwoLineOneAudio = false;
    /// <summary>
    /// Same alternation for the two-audio four-line layout: false shows covers 2 and 3, true shows
    /// 0 and 1.
    /// </summary>
    private bool m_IsFourLineTwoAudio = false;
    void Start () {

    }
	
	void Update () {

    }

    public void InitCoverImage() {
        // All covers are set false first so only those listed for the layout end up shown;
        // FourAudioFourLine and ThreeAudioThreeLine keep none.
        foreach (var item in CoversItem) {
            Game.Instance.minevexUtility.SetCoverImageShow(item, false);
        }
        switch (Game.Instance.staticData.GetAudioLineType()) {
        case RhythmAudioType.OneAudioTwoLine:
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[1], true); break;
        case RhythmAudioType.OneAudioFourLine:
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[1], true);
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[2], true);
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[3], true);
            break;
        case RhythmAudioType.TwoAudioFourLine:
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[2], true);
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[3], true);
            break;
        default: break;
        }
    }

    /// <summary>
    /// 显示 封面框
    /// </summary>
    public void CoverAll() {
        // Sets the first 2, 3 or 4 covers true by layout and never sets any false, so covers past
        // that count keep their state.
        switch (Game.Instance.staticData.GetAudioLineType()) {
        case RhythmAudioType.OneAudioTwoLine:
            for (int j = 0; j < 2; j++) {
                Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[j], true);
            }
            break;
        case RhythmAudioType.OneAudioFourLine:
        case RhythmAudioType.TwoAudioFourLine:
        case RhythmAudioType.FourAudioFourLine:
            for (int j = 0; j < 4; j++) {
                Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[j], true);
            }
            break;
        case RhythmAudioType.ThreeAudioThreeLine:
            for (int j = 0; j < 3; j++) {
                Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[j], true);
            }
            break;
        default: break;
        }
    }

    public void TwoLineOneAudioCover() {
        if (m_IsTwoLineOneAudio) {
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[0], true);
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[1], false);
        } else {
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[0], false);
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[1], true);
        }
    }

    public void FourLineTwoAudioCover() {
        if (m_IsFourLineTwoAudio) {
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[0], true);
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[1], true);
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[2], false);
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[3], false);
        } else {
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[0], false);
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[1], false);
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[2], true);
            Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[3], true);
        }
    }

    public void FourLineOneAudioCover(int line) {
        // Every cover is set true and then only the one at line is set false; line must be a valid
        // index into CoversItem.
        foreach (var lineObj in CoversItem) {
            Game.Instance.minevexUtility.SetCoverImageShow(lineObj, true);
        }
        Game.Instance.minevexUtility.SetCoverImageShow(CoversItem[line], false);
    }

    public void GetCurNotePos(float time) {
        // Nothing switches while the rhythm is stopped, and the one-line-per-audio layouts never
        // change covers by time.
        if (Game.Instance.staticData.IsStopRhythm) {
            return;
        }
        // 4/4 16格 每格
        // 4/3 15格 每格
        if (Game.Instance.staticData.GetAudioLineType() == RhythmAudioType.FourAudioFourLine || Game.Instance.staticData.GetAudioLineType() == RhythmAudioType.ThreeAudioThreeLine) {
            return;
        }

        // Any meter other than 4/2, 4/4 or 4/3 leaves 0, making curmargin 0 and each float % 0
        // below NaN, so no branch fires.
        int pageBitNum = 0;
        switch (Game.Instance.staticData.Meter) {
        case RhythmMeter.RhythmMeter42: pageBitNum = 16; break;
        case RhythmMeter.RhythmMeter44: pageBitNum = 16; break;
        case RhythmMeter.RhythmMeter43: pageBitNum = 15; break;
        default: break;
        }
 
        RhythmTable rhythmDetail = Game.Instance.staticData.GetRhythmDetail();// 当前节奏详情
        float cursorStart = float.Parse(rhythmDetail.Starttime) / 1000f;
        // Seconds per row: 250 ms margin and 16 cells give 4 s.
        float curmargin = Game.Instance.staticData.GetMarginInfo() / 1000f * pageBitNum;

        switch (Game.Instance.staticData.GetAudioLineType()) {
        case RhythmAudioType.OneAudioTwoLine:
            
            // Time must sit exactly on a row boundary measured from the start: with start 1 s and
            // curmargin 4 s, times 5, 9, 13 qualify.
            float modOneAudioTwoLine = (time - cursorStart) % curmargin;
            if (modOneAudioTwoLine == 0) {
               
                // Compares raw time, not time minus start, so the boundary at the start itself (1
                // s) is skipped while 5 s passes.
                if (time > curmargin) {
                    m_IsTwoLineOneAudio = !m_IsTwoLineOneAudio;
                    TwoLineOneAudioCover();
                }
            }
            break;
        case RhythmAudioType.OneAudioFourLine:
            float pagenum =( time - cursorStart) / curmargin % 4;
            float modCommon = (time - cursorStart) % curmargin;
            if (modCommon == 0) {
                if (time > curmargin) {
                    FourLineOneAudioCover((int)pagenum);
                }
            }
            break;
        case RhythmAudioType.TwoAudioFourLine:

            float modTwoAudioFourLine = (time - cursorStart) % curmargin;
            if (modTwoAudioFourLine == 0) {
                if (time > curmargin) {
                    m_IsFourLineTwoAudio = !m_IsFourLineTwoAudio;
                    FourLineTwoAudioCover();
                }
            }
            break;
        default: break;
        }
    }
}
