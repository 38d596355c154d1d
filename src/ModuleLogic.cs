/*
 * Drives the module screen from keys, joystick and mouse. CurIndex is zero-based and mirrors the
 * one-based string SelectModuleID. The arrow keys move it within 0..DicMax-1. Enter asks TermNet
 * for the module's terms if the module is enabled. Escape or a right click returns to the login
 * scene through DoFunWithNoDialog. OnGUI shows the last key code in ModuleLogText.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 登录后的模块界面逻辑
/// </summary>
public class ModuleLogic : MonoBehaviour
{
    #region 属性
    int CurIndex; //记录当前Index
    int DicMax; //最大值
    public Text ModuleLogText;
    #endregion

    #region 方法
    void Start()
    {
        DicMax = Game.Instance.staticData.ModuleDic.Count;
        // SelectModuleID "1" becomes CurIndex 0. This expects numeric keys "1".."N", and int.Parse
        // throws on anything else.
        this.CurIndex = int.Parse(Game.Instance.staticData.SelectModuleID) - 1;
        Game.Instance.staticData.InitTermInfo();
    }

    /// <summary>
    /// TV界面操作  进入循环列表
    /// </summary>
    public void EnterTermSceneWithTV()
    {
        // The module is looked up by its one-based key. An IsEnable value of "1" means the module
        // is enabled; any other value shows the tip instead.
        if (Game.Instance.staticData.ModuleDic[(CurIndex + 1).ToString()].IsEnable == "1")
        {
            TermNet termNet = GameObject.Find("ModuleLogic").GetComponent<TermNet>();
            termNet.reqTerm(Game.Instance.staticData.SelectModuleID, Game.Instance.staticData.CurToken);
        }
        else
        {
            Debug.Log("该模块未授权");
            Game.Instance.minevexUtility.ShowTip("该模块未授权");
        }
    }

    /// <summary>
    /// 返回注册登录界面
    /// </summary>
    void GotoLoginScene()
    {
        Game.Instance.LoadLevel(1);
    }

    void Update()
    {

        // All input is ignored while loading, including the key sound.
        if (Game.Instance.staticData.IsLoading)
        {
            return;
        }
        //播放按键音效
        if (Input.anyKeyDown)
        {
            Game.Instance.sound.PlayEffect("back", 0f);
        }
        //退出操作
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(1))
        {
            // If a tip is open, this press only closes it. A second press goes to level 1.
            Game.Instance.minevexUtility.DoFunWithNoDialog(GotoLoginScene);
        }
        //向左 向右
        if (Input.GetKeyDown(KeyCode.LeftArrow) && (CurIndex > 0))
        {
            CurIndex--;
            Game.Instance.staticData.SelectModuleID = (CurIndex + 1).ToString();
            Debug.Log("Game.Instance.staticData.SelectModuleID == " + Game.Instance.staticData.SelectModuleID);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) && (CurIndex < (DicMax - 1)))
        {
            CurIndex++;
            Game.Instance.staticData.SelectModuleID = (CurIndex + 1).ToString();
            Debug.Log("Game.Instance.staticData.SelectModuleID == " + Game.Instance.staticData.SelectModuleID);
        }
        //Enter操作
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            this.EnterTermSceneWithTV();
        }

    }

    void OnGUI()
    {
        Event e = Event.current;
        if (e.isKey)
        {
            ModuleLogText.text = e.keyCode.ToString();
            Debug.Log("Detected key code: " + e.keyCode);
        }
    }

    #endregion
}
