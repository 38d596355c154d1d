// Stand-in for the game's Unity scenes and prefabs: each builder makes the objects that the scripts' fields,
// Find calls and prefab paths need, with the inspector's wiring done in code.
using System.Reflection;
using LessonScrollRect;
using ModuleScrollRect;
using SuperScrollView;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Register maps build indexes to builder methods and prefab paths to setup callbacks, and the test
/// base calls it before it loads any scene. Each builder creates its objects at the root or under a
/// parent, and SetParent with false keeps the child's local position. Obj, Add and Field are the
/// shared creation helpers. Set writes a named instance field, public or not, found by reflection
/// on the object's runtime type, and it throws if no such field exists. Scenes 5 and 9 get empty
/// builders. Each list prefab's item component holds its own button and images, and its list
/// component gets both the view and that item.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterScene(0, BuildStart);
        SceneManager.RegisterScene(1, BuildLogin);
        SceneManager.RegisterScene(2, BuildRhythm);
        SceneManager.RegisterScene(3, BuildModules);
        SceneManager.RegisterScene(4, BuildTerms);
        SceneManager.RegisterScene(5, () => { });
        SceneManager.RegisterScene(6, BuildLessons);
        SceneManager.RegisterScene(9, () => { });
        Resources.RegisterPrefab("Prefabs/circle2", go => go.AddComponent<Image>());
        Resources.RegisterPrefab("Prefabs/LessonItem", go =>
        {
            go.AddComponent<Image>();
            go.AddComponent<Button>();
        });
        Resources.RegisterPrefab("Prefabs/moveLine", go =>
        {
            go.AddComponent<Image>();
            go.AddComponent<BgFadeInOut>();
        });
        Resources.RegisterPrefab("Prefabs/moveprefab", go => go.AddComponent<Text>());
        Resources.RegisterPrefab("Prefabs/termBtn", go => go.AddComponent<Image>());
        Resources.RegisterPrefab("Prefabs/termBtnSmall", go => go.AddComponent<Image>());
        foreach (string pic in new[] { "quarter", "eighth", "half" })
        {
            Resources.RegisterPrefab("Prefabs/" + pic, go => go.AddComponent<Image>().sprite = Resources.Load<Sprite>("notes/normal/" + pic));
        }
    }

    static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Fills a private [SerializeField] field, as the inspector does.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static InputField Field(string name, GameObject parent = null)
    {
        InputField field = Add<InputField>(name, parent);
        field.gameObject.AddComponent<Image>();
        return field;
    }

    static void BuildStart()
    {
        Add<Game>("Game");
        Add<VersionLK>("VersionLK");
    }

    static void BuildLogin()
    {
        Add<EventSystem>("EventSystem");
        LoginLK login = Add<LoginLK>("LoginLK");
        login.inputName = Field("inputName", login.gameObject);
        login.inputPwd = Field("inputPwd", login.gameObject);
        login.rememberToggle = Add<Toggle>("rememberToggle", login.gameObject);
        login.enterBtn = Add<Button>("enterBtn", login.gameObject);
        Add<Text>("Text", login.enterBtn.gameObject).text = "登录";
        login.enterBtn.onClick.AddListener(login.OnClickRequest);
        Add<MusicModuleLK>("ReqModule");

        RegisterUser register = Add<RegisterUser>("RegisterUser");
        register.inputName = Field("regName", register.gameObject);
        register.inputPwd = Field("regPwd", register.gameObject);
        Add<Button>("regBtn", register.gameObject).onClick.AddListener(register.OnClickRequest);

        GameObject countries = Obj("Countries");
        countries.AddComponent<Dropdown>();
        countries.AddComponent<Countries>();
    }

    static void BuildRhythm()
    {
        Add<UIRhythmView>("UIRhythmView");
        GameObject meter = Obj("rhythmMeter");
        meter.AddComponent<RhythmFourTwo>();
        meter.AddComponent<RhythmFourThree>();
        meter.AddComponent<RhythmFourFour>();
        Add<RemoveChild>("NoteItem");
        Obj("MoveLineItem");
        DoCover cover = Add<DoCover>("DoCover");
        cover.CoversItem = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            cover.CoversItem[i] = Add<Image>("cover" + i, cover.gameObject).gameObject;
            cover.CoversItem[i].transform.localPosition = new Vector3(0, -200 * i, 0);
        }
    }

    static void BuildModules()
    {
        ModuleLogic logic = Add<ModuleLogic>("ModuleLogic");
        logic.gameObject.AddComponent<TermNet>();
        logic.ModuleLogText = Add<Text>("ModuleLogText", logic.gameObject);

        GameObject item = GameObject.CreatePrefab("ModuleItem", go =>
        {
            go.AddComponent<LoopListViewItem2>();
            ModuleListItemUI ui = go.AddComponent<ModuleListItemUI>();
            Set(ui, "m_buttonUI", go.AddComponent<Button>());
            Set(ui, "m_Icon", Add<Image>("Icon", go));
            Set(ui, "m_SelectImg", Add<Image>("SelectImg", go));
        });
        LoopListView2 view = Add<LoopListView2>("ModuleList");
        view.ItemPrefabs.Add(item);
        ModuleListUI list = view.gameObject.AddComponent<ModuleListUI>();
        Set(list, "m_view", view);
        Set(list, "m_original", item.GetComponent<ModuleListItemUI>());

        Add<Image>("OneImg");
        Obj("TopBanner").AddComponent<TopBanner>();
        Obj("MoveName");
    }

    static void BuildTerms()
    {
        GameObject parent = Obj("TermBtnParent");
        Add<TermLogic>("TermLogic").BtnParent = parent;
    }

    static void BuildLessons()
    {
        // The lesson list starts the image downloads that the pages show.
        GameObject item = GameObject.CreatePrefab("LessonListItem", go =>
        {
            go.AddComponent<LoopListViewItem2>();
            LessonListItemUI ui = go.AddComponent<LessonListItemUI>();
            Set(ui, "m_buttonUI", go.AddComponent<Button>());
            Set(ui, "m_Icon", Add<Image>("Icon", go));
        });
        LoopListView2 view = Add<LoopListView2>("LessonList");
        view.ItemPrefabs.Add(item);
        view.transform.localPosition = new Vector3(0, -800, 0);
        LessonListUI list = view.gameObject.AddComponent<LessonListUI>();
        Set(list, "m_view", view);
        Set(list, "m_original", item.GetComponent<LessonListItemUI>());

        Add<LessonDetailNet>("LessonListUiObj");
        GameObject content = Obj("LessonContent");
        PageView pageView = Add<PageView>("PageView");
        pageView.content = content;
        LessonPageCtl pages = Add<LessonPageCtl>("LessonPageCtl");
        Set(pages, "pageView", pageView);
        pages.m_Parent = content;
        Obj("ProcessCircle");

        GameObject next = Obj("nextImageBtn");
        next.AddComponent<Image>();
        next.AddComponent<Button>();
        CheckWhichLesson check = Add<CheckWhichLesson>("CheckWhichLesson");
        check.listContent = content;
        check.nextImageBtn = next;
        check.courseTargetText = Add<Text>("courseTargetText");
        check.moduleText = Add<Text>("moduleText");
        check.showtime = Obj("showtime");
        check.showtime.AddComponent<Text>();
    }
}
