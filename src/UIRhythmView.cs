/*
 * Rhythm scene view: Start picks the component on rhythmMeter that matches the selected rhythm's
 * meter, then builds and draws it and starts each line's moving marker. Enter or joystick button 0
 * starts playback once, guarded by StaticData.IsStartMoveLine; Escape or right click returns to
 * scene 6.
 */
using UnityEngine;

/// <summary>
/// 节奏界面: 画节奏, Enter播放, Esc返回课程
/// </summary>
public class UIRhythmView : View
{
    private CreateRhythm m_Rhythm;

    void Start()
    {
        GameObject rhythmMeter = GameObject.Find("rhythmMeter");
        switch (Game.Instance.staticData.Meter)
        {
            case RhythmMeter.RhythmMeter42:
                m_Rhythm = rhythmMeter.GetComponent<RhythmFourTwo>();
                break;
            case RhythmMeter.RhythmMeter43:
                m_Rhythm = rhythmMeter.GetComponent<RhythmFourThree>();
                break;
            case RhythmMeter.RhythmMeter44:
                m_Rhythm = rhythmMeter.GetComponent<RhythmFourFour>();
                break;
        }
        // Order matters: CreateRhythmNote builds the lines from the data read here, and DrawLine
        // and DrawNote then use those lines through StaticData.
        m_Rhythm.GetRhythmData();
        m_Rhythm.CreateRhythmNote();
        m_Rhythm.DrawLine();
        m_Rhythm.DrawNote();
        foreach (OneRhyImgMsg line in Game.Instance.staticData.DicOneRhyImgMsg.Values)
        {
            line.StartMoveLine();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            if (!Game.Instance.staticData.IsStartMoveLine)
            {
                foreach (OneRhyImgMsg line in Game.Instance.staticData.DicOneRhyImgMsg.Values)
                {
                    line.SetMoveLineShow();
                }
                Game.Instance.staticData.IsStartMoveLine = true;
                m_Rhythm.PlayRhythmNotes();
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(1))
        {
            Game.Instance.minevexUtility.DoFunWithNoDialog(GotoLessonScene);
        }
    }

    void GotoLessonScene()
    {
        Game.Instance.LoadLevel(6);
    }

    public override void HandleEvent(string name, object data)
    {
        if (name == "E_PlayNote")
        {
            // Only logs; data must be a NoteArgs, or the cast throws.
            Debug.Log("E_PlayNote " + ((NoteArgs)data).strIndex);
        }
    }
}
