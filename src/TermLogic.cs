/*
 * Term screen: shows one button per chapter of the term at StaticData.TermListAllIndex, in a row
 * starting at StartPos and spaced SchoolSep apart, with the selected button scaled by
 * BtnScaleOffset. Left and right move the selection within the term. Up and down switch terms and
 * rebuild the row. Enter or joystick button 0 stores the chapter's lessons and loads scene 6, and
 * Escape or right click returns to scene 3. All input is ignored while a request is in progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 学期界面: 当前学期的章节按钮, 左右选章节, 上下换学期, Enter进入课程
/// </summary>
public class TermLogic : MonoBehaviour
{
    public GameObject BtnParent; //按钮的父物体
    private int CurIndex; //当前章节
    private readonly List<GameObject> m_Btns = new List<GameObject>();

    void Start()
    {
        ShowTerm();
    }

    /// <summary>
    /// 从对象池取出当前学期的章节按钮
    /// </summary>
    void ShowTerm()
    {
        StaticData data = Game.Instance.staticData;
        // Old buttons go back to the pool under the same prefab path before new ones are taken, so
        // switching terms reuses them.
        foreach (GameObject btn in m_Btns)
        {
            Game.Instance.objectPool.Unspawn(data.PreBtnName, btn);
        }
        m_Btns.Clear();
        List<TermListAckData> chapters = data.TermListAll[data.TermListAllIndex].TermDetail;
        for (int i = 0; i < chapters.Count; i++)
        {
            GameObject btn = Game.Instance.objectPool.Spawn(data.PreBtnName);
            btn.transform.SetParent(BtnParent.transform, false);
            // Example: StartPos −400 and SchoolSep 200 put button 2 at x = 0.
            btn.transform.localPosition = new Vector3(data.StartPos + i * data.SchoolSep, 0, 0);
            btn.name = "termBtn" + i;
            // Only cached images show at once; a chapter image still downloading appears when it
            // arrives, and one never requested leaves the button's image unchanged.
            AsyncImageDownload.GetInstance().OnlyLoadLocal(chapters[i].ImgUrl, btn.GetComponent<Image>());
            m_Btns.Add(btn);
        }
        // Switching terms always selects the first chapter again.
        CurIndex = 0;
        ShowSelect();
    }

    void ShowSelect()
    {
        for (int i = 0; i < m_Btns.Count; i++)
        {
            float scale = i == CurIndex ? Game.Instance.staticData.BtnScaleOffset : 1f;
            m_Btns[i].transform.localScale = new Vector3(scale, scale, 1f);
        }
    }

    /// <summary>
    /// 进入章节的课程
    /// </summary>
    void EnterLesson()
    {
        StaticData data = Game.Instance.staticData;
        data.OneCourseList = data.TermListAll[data.TermListAllIndex].TermDetail[CurIndex].Lessons;
        data.CurLessonIndex = 0;
        data.LessonContentOffset = 0f;
        Game.Instance.LoadLevel(6);
    }

    void GotoModuleScene()
    {
        Game.Instance.LoadLevel(3);
    }

    void Update()
    {
        StaticData data = Game.Instance.staticData;
        if (data.IsLoading)
        {
            return;
        }
        if (Input.anyKeyDown)
        {
            // Any key plays the effect, including keys that do nothing here.
            Game.Instance.sound.PlayEffect("back", 0f);
        }
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(1))
        {
            Game.Instance.minevexUtility.DoFunWithNoDialog(GotoModuleScene);
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow) && (CurIndex > 0))
        {
            CurIndex--;
            ShowSelect();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) && (CurIndex < m_Btns.Count - 1))
        {
            CurIndex++;
            ShowSelect();
        }
        if (Input.GetKeyDown(KeyCode.UpArrow) && (data.TermListAllIndex > 0))
        {
            data.TermListAllIndex--;
            ShowTerm();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) && (data.TermListAllIndex < data.TermListAll.Count - 1))
        {
            data.TermListAllIndex++;
            ShowTerm();
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            EnterLesson();
        }
    }
}
