/*
 * Builds the swipeable lesson page by placing one LessonItem prefab per lesson 1344 units apart
 * inside m_Parent and sizing m_Parent to fit them all. IsLoading is raised for the whole setup,
 * which keeps CheckWhichLesson ignoring keys until ReloadLesson, half a second later, re-runs the
 * page view's Awake and hooks up the page-changed callback. Clicking an item recovers the lesson
 * index from the item's name and requests that lesson's details with the current token.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class LessonPageCtl : MonoBehaviour {

    [SerializeField] PageView pageView;
    public GameObject m_Parent;

    // Use this for initialization
    void Start ()
    {
        MonoSingleton<Game>.Instance.staticData.IsLoading = true;

        // The width grows with the lesson count; for example, 3 lessons give 4032 by 756.
        float newWide = 1344f * MonoSingleton<Game>.Instance.staticData.OneCourseList.Count;
        m_Parent.GetComponent<RectTransform>().sizeDelta = new Vector2(newWide, 756f);

        CreateLessonItem();

        StartCoroutine(ReloadLesson());
    }

    IEnumerator ReloadLesson()
    {
        // The page view is re-initialised only after this wait, and IsLoading stays true for the
        // whole time.
        yield return new WaitForSeconds(0.5f);

        pageView.Awake();

        pageView.OnPageChanged = pageChanged;
        MonoSingleton<Game>.Instance.staticData.IsLoading = false;
    }

    private void CreateLessonItem()
    {
        List<AckCourseDetail> t_list = MonoSingleton<Game>.Instance.staticData.OneCourseList;
        int count = t_list.Count;
        AsyncImageDownload imgDownload = AsyncImageDownload.GetInstance();
        for (int i = 0; i < count; i++)
        {
            GameObject go = null;
            MonoSingleton<Game>.Instance.staticData.LoadPrefabByStr("Prefabs/LessonItem", m_Parent.name,
                new Vector3(i * 1344f, 0.0f, 0.0f), out go);

            Button btn = go.GetComponent<Button>();
            // btn is declared inside the loop, so each listener captures its own button.
            btn.onClick.AddListener(() => { OnClickTermIndex(btn); });
            // The index encoded in the name is parsed back in OnClickTermIndex, so changing this
            // format breaks click handling.
            go.name = "lessonItemBtn" + i.ToString();

            Image image = go.GetComponent<Image>();
            imgDownload.OnlyLoadLocal(t_list[i].ImgUrl, image);
        }
    }

    public void OnClickTermIndex(Button obj)
    {
        string name = obj.name;
        // For example, "lessonItemBtn12" yields "12", which parses to 12.
        string numStr = name.Substring("lessonItemBtn".Length, name.Length - "lessonItemBtn".Length);
        Debug.Log("Num == " + numStr);
        int index = int.Parse(numStr);
        Debug.Log("index == " + index);

        string lessonId =  MonoSingleton<Game>.Instance.staticData.OneCourseList[index].LessonId;
       Debug.Log("lessonId == " + lessonId);
        LessonDetailNet netObj = GameObject.Find("LessonListUiObj").GetComponent<LessonDetailNet>();
        netObj.reqLessonDetail(lessonId, MonoSingleton<Game>.Instance.staticData.CurToken);
    }

    //打印页码
    private void pageChanged(int index)
    {
        Debug.Log("当前页码：==" + index);
    }

    void OnDestroy()
    {
        // Clears the callback so the page view keeps no delegate pointing to this destroyed
        // component.
        pageView.OnPageChanged = null;
    }
}
