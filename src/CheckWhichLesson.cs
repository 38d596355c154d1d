/*
 * Drives a horizontally scrolled lesson list in which the x offset of listContent decides which
 * lesson is current. Each frame Update stores that offset in the shared static data so it is
 * restored on the next visit, divides it by btnWidth to get a lesson index, and refreshes the
 * next-lesson image and the texts when that index differs from CurLessonIndex. The arrow keys and
 * the next button only shift the content by btnWidth, and the following Update turns that shift
 * into a lesson change. Confirm keys request the current lesson's details, and escape or right
 * click goes back. One indicator circle per lesson is created at start, and the circle for the
 * current index is highlighted every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class CheckWhichLesson : MonoBehaviour
{
    public GameObject listContent;

    public GameObject nextImageBtn;

    public Text courseTargetText;

    public Text moduleText;
    public GameObject showtime;

    private int CurCheckIndex = 0;

    /// <summary>
    /// Width of one lesson page in content units. Update uses it to map an offset to an index: x =
    /// -2684 gives 2684 / 1342 = 2, and x = -2000 truncates 1.49 down to 1.
    /// </summary>
    private float btnWidth = 1342;
    /// <summary>
    /// Name of the circle to highlight, "cir" plus the index, matching the names DrawCircle gives
    /// the circles.
    /// </summary>
    private string CurItem = string.Empty;
    // Start is called before the first frame update
    void Start()
    {
        MonoSingleton<Game>.Instance.minevexUtility.GetCurTime(showtime);
        DrawCircle();
        CurCheckIndex = 0;
        CurItem = "cir" + CurCheckIndex.ToString();

        // Restores the offset saved on an earlier visit so the list reopens on the same lesson;
        // zero is left alone because the content already starts there.
        if (MonoSingleton<Game>.Instance.staticData.LessonContentOffset != 0.0f)
        {
            float newX = MonoSingleton<Game>.Instance.staticData.LessonContentOffset;
            var pos = listContent.transform.localPosition;
            listContent.transform.localPosition = new Vector3(newX, pos.y, pos.z);
        }

        // Fills the texts for the stored index at once, because DoChange refreshes only when the
        // index changes.
        DoSelectLessonFromNet();
    }

    void DoChange(int which)
    {
        // Keeps the image loading and text updates from running every frame; they run only when
        // the page index actually changes.
        if (MonoSingleton<Game>.Instance.staticData.CurLessonIndex != which)
        {
            MonoSingleton<Game>.Instance.staticData.CurLessonIndex = which;
            DoSelectLessonFromNet();
        }
    }

    void Update()
    {
        DoKeyLogic();
        // Read after DoKeyLogic, so an arrow-key shift made this frame is already reflected in the
        // index below.
        float xPos = listContent.transform.localPosition.x;

        MonoSingleton<Game>.Instance.staticData.LessonContentOffset = xPos;

        // Moving to later lessons pushes the content to negative x, hence the absolute value
        // before dividing.
        int which = (int)(Mathf.Abs(xPos)/btnWidth);
        DoChange(which);

        CurItem = "cir" + which.ToString();
        UpdateCircle();
    }

    public void UpdateCircle()
    {
        // Deselects every circle under ProcessCircle and then selects the one named CurItem, so at
        // most that circle stays highlighted.
        Transform circleRootTrans = GameObject.Find("ProcessCircle").transform;
        for (int i = 0; i < circleRootTrans.childCount; i++)
        {
            var go = circleRootTrans.GetChild(i).gameObject;
            MonoSingleton<Game>.Instance.minevexUtility.ChangeSelectItem(go.name, false);
        }

        MonoSingleton<Game>.Instance.minevexUtility.ChangeSelectItem(CurItem, true);
    }

    public void DrawCircle()
    {
        int count = MonoSingleton<Game>.Instance.staticData.OneCourseList.Count;
        for (int j = 0; j < count; j++)
        {
            string prefabPath = "Prefabs/" + "circle2";
            // Circles are placed 40 units apart, so circle j sits at x = j * 40 (for example, the
            // third at 80).
            Vector3 pos = new Vector3(j * 40, 0.0f, 0f);
            GameObject go = null;

            MonoSingleton<Game>.Instance.staticData.LoadPrefabByStr(prefabPath, "ProcessCircle", pos, out go);
            // Renamed so UpdateCircle can address each circle through CurItem by its index.
            go.name = "cir" + j.ToString();
        }
    }

    void Awake()
    {
        var nextBtn = nextImageBtn.GetComponent<Button>();
        // The next button uses the same shift as the right arrow key.
        nextBtn.onClick.AddListener(() => { GotoNextCourse(); });
    }

    void OnGUI()
    {
        Event e = Event.current;
        if (e.isKey)
        {
            Debug.Log("Detected key code: " + e.keyCode);
        }
    }

    public void DoKeyLogic()
    {
        MonoSingleton<Game>.Instance.minevexUtility.CheckQuit();

        // While LessonPageCtl is still setting up the page, all input except the quit check is
        // ignored.
        if (MonoSingleton<Game>.Instance.staticData.IsLoading == true)
        {
            return;
        }

        if (Input.anyKeyDown)
        {
            // Plays on any key, including the keys handled below.
            MonoSingleton<Game>.Instance.sound.PlayEffect("back", 0f);
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            // Uses CurLessonIndex as last derived from the scroll offset.
            string lessonId = MonoSingleton<Game>.Instance.staticData.OneCourseList[MonoSingleton<Game>.Instance.staticData.CurLessonIndex].LessonId;
            LessonDetailNet netObj = GameObject.Find("LessonListUiObj").GetComponent<LessonDetailNet>();
            netObj.reqLessonDetail(lessonId, MonoSingleton<Game>.Instance.staticData.CurToken);
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            GotoPreCourse();
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            GotoNextCourse();
        }

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(1))
        {
            MonoSingleton<Game>.Instance.minevexUtility.DoFunWithNoDialog(OnClickBackBtn);
        }
    }

    public void OnClickBackBtn()
    {
        MonoSingleton<Game>.Instance.LoadLevel(4);
    }

    public void GotoNextCourse()
    {
        // The check is made on the index, not the offset. Because the index updates only in the
        // next Update, two shifts in one frame would both pass the check.
        if (IsLast() == false)
        {
            var tempPos = listContent.transform.localPosition;
            float newX = tempPos.x - btnWidth;
            listContent.transform.localPosition = new Vector3(newX, tempPos.y, tempPos.z);
            // Saved immediately so the new offset persists even if the scene changes before the
            // next Update.
            MonoSingleton<Game>.Instance.staticData.LessonContentOffset = listContent.transform.localPosition.x;
        }
    }

    public void GotoPreCourse()
    {
        if (IsFirst() == false)
        {
            var tempPos = listContent.transform.localPosition;

            float newX = tempPos.x + btnWidth;
            listContent.transform.localPosition = new Vector3(newX, tempPos.y, tempPos.z);
            MonoSingleton<Game>.Instance.staticData.LessonContentOffset = listContent.transform.localPosition.x;
        }
    }

    private bool IsLast()
    {
        int curLessonIndex = MonoSingleton<Game>.Instance.staticData.CurLessonIndex;
        int count = MonoSingleton<Game>.Instance.staticData.OneCourseList.Count;
        // With 5 lessons, index 4 is the last one.
        if (curLessonIndex == count - 1)
        {
            return true;
        }
        return false;
    }

    private bool IsFirst()
    {
        if (MonoSingleton<Game>.Instance.staticData.CurLessonIndex == 0)
        {
            return true;
        }
        return false;
    }

    private void DoSelectLessonFromNet()
    {
        int index = MonoSingleton<Game>.Instance.staticData.CurLessonIndex;
        AckCourseDetail aCourseDetail = MonoSingleton<Game>.Instance.staticData.OneCourseList[index];
        int count = MonoSingleton<Game>.Instance.staticData.OneCourseList.Count;
        // The button image shows the following lesson's picture; on the last lesson it shows the
        // current lesson's picture instead.
        int nextIndex = index + 1;


        Image image = nextImageBtn.GetComponent<Image>();

        AsyncImageDownload imgObj = AsyncImageDownload.GetInstance();
        if (nextIndex == count)
        {
            if (aCourseDetail != null)
            {
                imgObj.OnlyLoadLocal(aCourseDetail.ImgUrl, image);
            }
        }
        else
        {
            AckCourseDetail oneCourseDetail = MonoSingleton<Game>.Instance.staticData.OneCourseList[nextIndex];
            if (image != null)
            {
                imgObj.OnlyLoadLocal(oneCourseDetail.ImgUrl, image);
            }
        }

        courseTargetText.text = aCourseDetail.CourseTarget;
        moduleText.text = aCourseDetail.LessonLink;
    }

    private void DoSelectLesson()
    {
        int index = MonoSingleton<Game>.Instance.staticData.CurLessonIndex;
        AckCourseDetail aCourseDetail = MonoSingleton<Game>.Instance.staticData.OneCourseList[index];
        int count = MonoSingleton<Game>.Instance.staticData.OneCourseList.Count;
        int nextIndex = index + 1;

        Image image = nextImageBtn.GetComponent<Image>();
        string nextPath;
        if (nextIndex == count)
        {
            nextPath = MonoSingleton<Game>.Instance.minevexUtility.GetLocalImgName2(aCourseDetail.ImgUrl, true);
        }
        else
        {
            AckCourseDetail oneCourseDetail = MonoSingleton<Game>.Instance.staticData.OneCourseList[nextIndex];
            nextPath = MonoSingleton<Game>.Instance.minevexUtility.GetLocalImgName2(oneCourseDetail.ImgUrl, true);
        }
        image.overrideSprite =  Resources.Load(nextPath,typeof(Sprite)) as Sprite;

        courseTargetText.text = aCourseDetail.CourseTarget;
        moduleText.text = aCourseDetail.LessonLink;
    }
}
