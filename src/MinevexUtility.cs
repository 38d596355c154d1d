/*
 * A singleton component that gathers the game's popup dialogs and small UI helpers. Dialogs are
 * built with the uDialog fluent API and share the theme fields set in the inspector. m_lkUdialog
 * holds the latest simple dialog, and ShowTip, IsShowDialog and DoFunWithNoDialog all check it, so
 * one tip at a time decides whether input actions run or only close it. The rest are independent
 * helpers: sprite swaps loaded from Resources, welcome-text creation and scrolling, clock text,
 * image alpha, and a loading-timeout counter that can quit the game.
 */
using System;
using System.Text;
using UnityEngine;
using Newtonsoft.Json;
using System.Collections;
using UI.Dialogs;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;
using System.Collections.Generic;

/// <summary>
/// 弹框界面
/// </summary>
public class MinevexUtility : MonoSingleton<MinevexUtility>
{
    #region  //字段

    /// <summary>
    /// 使用的图集
    /// </summary>
    public eThemeImageSet ImageSet;
    /// <summary>
    /// 使用的描边
    /// </summary>
    public eOutlineMode OutlineMode;
    /// <summary>
    /// 颜色
    /// </summary>
    public string ColorScheme = "Light";
    /// <summary>
    /// 点击音乐
    /// </summary>
    public AudioClip OnButtonClickSound;
    /// <summary>
    /// 展示音乐
    /// </summary>
    public AudioClip OnShowSound;
    /// <summary>
    /// 远程弹框
    /// </summary>
    private uDialog m_lkUdialog;
    /// <summary>
    /// 退出弹框
    /// </summary>
    private uDialog m_ConfirmDialog;
    /// <summary>
    /// 退出计时器
    /// </summary>
    private int m_loadingQuit;

    /// <summary>
    /// 随机高度
    /// </summary>
    private int[] m_HighRandom = { -270, -540, -700, -1000 };
    #endregion






    #region 属性
    /// <summary>
    /// 远程弹框
    /// </summary>
    public uDialog LkUdialog
    {
        get { return m_lkUdialog; }
        set { m_lkUdialog = value; }
    }
    /// <summary>
    /// 退出弹框
    /// </summary>
    public uDialog ConfirmDialog
    {
        get { return m_ConfirmDialog; }
        set { m_ConfirmDialog = value; }
    }
    /// <summary>
    /// 退出计时器
    /// </summary>
    public int LoadingQuit
    {
        get { return m_loadingQuit; }
        set { m_loadingQuit = value; }
    }
    #endregion




    #region  方法

    /// <summary>
    /// 延迟一段时间退出游戏
    /// </summary>
    IEnumerator WaitOutGame()
    {
        // The two-second wait keeps the timeout tip on screen before the application quits.
        yield return new WaitForSeconds(2f);
        GameQuit();
    }

    /// <summary>
    /// 倒计时退出
    /// </summary>
    public void CheckQuit()
    {
        // Each call made while loading adds one. Each call made after loading ends takes one away,
        // down to zero. The counter therefore tracks the net number of calls spent loading.
        if (Game.Instance.staticData.IsLoading)
        {
            LoadingQuit++;
        }
        if (!Game.Instance.staticData.IsLoading && LoadingQuit > 0)
        {
            LoadingQuit--;
        }
        // Past 800 the tip is shown (only if no simple dialog is held) and a quit is scheduled two
        // seconds later.
        if (LoadingQuit > 800)
        {
            ShowTip("等待超时，请重新登录。");
            StartCoroutine(WaitOutGame());
        }
    }

    /// <summary>
    /// This is a half-open range test, b &lt;= a &lt; c. For example, IsInArea(5, 5, 10) is true
    /// and IsInArea(10, 5, 10) is false.
    /// </summary>
    public bool IsInArea(float a, float b, float c)
    {
        if (a >= b && a < c)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Exit对话框
    /// </summary>
    public void ShowConfirmDialogExample()
    {
        // The title is set first and then passed into SetContentText. The dialog is a modal
        // 468x192 box with no title close button. Yes quits through Game's utility instance, and
        // No closes the box. Any button closes it, and it is destroyed after closing.
        ConfirmDialog = uDialog_Fluent
            .SetContentText(
                uDialog_Fluent
                .SetTitleText(uDialog.NewDialog("uDialog_Default"), "晨光琴坊", false),
                "确定离开？")
            .SetThemeImageSet(ImageSet)
            .SetColorScheme(ColorScheme)
            .SetOutlineMode(OutlineMode)
            .SetDimensions(468, 192)
            .SetModal(true, false)
            .SetShowTitleCloseButton(false)
            .AddButton(
            "Yes", delegate ()
            {
                Game.Instance.minevexUtility.GameQuit();

            }, true)
            .AddButton(
            "No", (d) =>
            {
                d.Close();
            }, true)
            .SetCloseWhenAnyButtonClicked(true)
            .SetDestroyAfterClose(true);
    }

    /// <summary>
    /// 提示
    /// </summary>
    public void ShowTip(string content)
    {
        // A new tip appears only while no simple dialog reference is held. Otherwise the new
        // content is dropped.
        if (m_lkUdialog == null)
        {
            ShowSimpleDialog("提示", content);
        }

    }
    /// <summary>
    /// 远程弹框
    /// </summary>
    uDialog ShowSimpleDialog(string title, string text, bool closeButton = false, eIconType iconType = eIconType.None)
    {
        // The result is stored in m_lkUdialog, which ShowTip and IsShowDialog use to detect an
        // open tip. The dialog is modal, 384x192, font size 30, can be dragged by its title, and
        // is destroyed on close.
        m_lkUdialog = uDialog_Fluent
            .SetTitleText(uDialog.NewDialog("uDialog_Default"), title, false)
            .SetContentText(text)
            .SetThemeImageSet(ImageSet)
            .SetColorScheme(ColorScheme)
            .SetOutlineMode(OutlineMode)
            .SetOnButtonClickSound(OnButtonClickSound)
            .SetOnShowSound(OnShowSound)
            .SetIcon(iconType)
            .SetContentFontSize(30)
            .SetDimensions(384, 192)
            .SetModal(true, true)
            .SetAllowDraggingViaTitle(true)
            .SetDestroyAfterClose(true);

        //关闭按钮
        if (closeButton)
        {
            // The Close button is added only when the caller asks for it.
            uDialog_Fluent
                .AddButton(m_lkUdialog, "Close", (d) =>
                {
                    d.Close();
                }, true);
        }
        return m_lkUdialog;
    }

    /// <summary>
    /// 执行的方法
    /// </summary>
    public void DoFunWithNoDialog(System.Action actionResult)
    {
        // If a tip is visible, the call only closes it and the action is not run. A second call is
        // needed to perform the action.
        if (!IsShowDialog())
        {
            actionResult();
        }
        else
        {
            m_lkUdialog.Close();
        }

    }

    /// <summary>
    /// 是否显示弹框
    /// </summary>
    public bool IsShowDialog()
    {
        // A null reference means no simple dialog has been created yet.
        if (m_lkUdialog == null)
        {
            return false;
        }
        return m_lkUdialog.isVisible;
    }
    /// <summary>
    /// 音符发光变色
    /// </summary>
    public void ChangeColor(string strObj, string pic, bool isLight)
    {
        GameObject obj = GameObject.Find(strObj);
        if (obj)
        {
            Image img = obj.GetComponent<Image>();
            if (img != null)
            {
                string imgUrl = string.Empty;
                if (isLight)
                {
                    // For example, pic "a" with isLight loads "notes/hightlighted/a". A missing
                    // sprite gives null, and the Image then falls back to its base sprite.
                    imgUrl = "notes/hightlighted/" + pic;
                }
                else
                {
                    imgUrl = "notes/normal/" + pic;
                }
                img.overrideSprite = Resources.Load(imgUrl, typeof(Sprite)) as Sprite;
            }
        }


    }

    /// <summary>
    /// 选择
    /// </summary>
    public void ChangeSelectItem(string strObj, bool isSelect)
    {
        GameObject obj = GameObject.Find(strObj);
        if (obj)
        {
            Image img = obj.GetComponent<Image>();
            if (img != null)
            {
                string imgUrl = string.Empty;
                if (isSelect)
                {
                    // The selected state uses sprite yuan1 and the unselected state uses yuan2,
                    // both under smallIcon.
                    imgUrl = "smallIcon/" + "yuan1";
                }
                else
                {
                    imgUrl = "smallIcon/" + "yuan2";
                }
                img.overrideSprite = Resources.Load(imgUrl, typeof(Sprite)) as Sprite;
            }
        }


    }

    /// <summary>
    /// 从URL地址中获得本地的图片路径
    /// </summary>
    public string GetLocalImgName(string url)
    {
        Debug.Log("GetLocalImgName url ====" + url);

        // The code strips a fixed prefix by its length without checking that the url starts with
        // it. Then it adds "smallIcon/" and cuts the last four characters. For example, prefix +
        // "b.png" becomes "smallIcon/b". A url shorter than the prefix makes Substring throw.
        int ndx = "http://www.musicres.example/imgRes/".Length;
        string imgName = url.Substring(ndx, url.Length - ndx);

        string ImgUrl = "smallIcon/" + imgName;

        string UrlNoType = ImgUrl.Substring(0, ImgUrl.Length - 4);

        return UrlNoType;
    }

    /// <summary>
    /// 创建欢迎语
    /// </summary>
    public void CreateMoveName(out GameObject objMove)
    {
        // The prefab is loaded at the origin into objMove. The nickname is used unless it is
        // empty, in which case the user name is used instead. The text then scales to 1.5 over 0.1
        // seconds.
        Game.Instance.staticData.LoadPrefabByStr("Prefabs/moveprefab", "MoveName", new Vector3(0, 0, 0), out objMove);
        Text TxtMove = objMove.GetComponent<Text>();
        string userName = PlayerPrefs.GetString("NickNamePrefs");
        if (userName.Length <= 0)
        {
            userName = PlayerPrefs.GetString("UserNamePrefs");
        }

        TxtMove.text = userName + "欢迎你,又是美好的一天";
        TxtMove.transform.DOScale(1.5f, 0.1f);
    }
    /// <summary>
    /// 欢迎语滚动显示
    /// </summary>
    public void MoveNameRandom(GameObject obj)
    {
        // While x is above -100, the object moves one unit left per call. After that it jumps to x
        // 2000 at one of four heights. Random.Range(0, 4) gives 0–3, which matches the four
        // entries of m_HighRandom.
        if (obj.transform.localPosition.x > -100)
        {
            Vector3 pos = obj.transform.localPosition;
            pos.x -= 1;
            obj.transform.localPosition = pos;
        }
        else
        {
            int num = UnityEngine.Random.Range(0, 4);
            int Y = m_HighRandom[num];
            obj.transform.localPosition = new Vector3(2000, Y, 0);
        }

    }
    /// <summary>
    /// 图片url中获得本地cache的本地图片名
    /// </summary>
    public string GetLocalImgName2(string url, bool isBig)
    {

        string filename = string.Empty;
        if (isBig)
        {
            filename = "iconPic/" + url;
        }
        else
        {
            filename = "batPic/" + url;
        }
        // The last four characters (the extension) are cut off. For example, isBig with "c.jpg"
        // returns "iconPic/c".
        return filename.Substring(0, filename.Length - 4);
    }

    /// <summary>
    /// 获得当前时间
    /// </summary>
    public void GetCurTime(GameObject ob)
    {
        // The hour is not padded but the minute is zero-padded, so 9:05 shows as "9:05".
        string hour = System.DateTime.Now.Hour.ToString();
        string Min = string.Empty;
        string m = System.DateTime.Now.Minute.ToString();
        if (m.Length < 2)
        {
            Min = "0" + m;
        }
        else
        {
            Min = m;
        }
        string time = hour + ":" + Min;
        Text textCurTime = ob.GetComponent<Text>();
        textCurTime.text = time;
    }

    public void SetCoverImageShow(GameObject imgObj, bool isShow)
    {
        if (imgObj)
        {
            Image imgSel = imgObj.GetComponent<Image>();
            if (imgSel)
            {
                Color col = imgSel.color;
                // Showing sets a fixed alpha of 0.486 and hiding sets alpha 0. The RGB values are
                // kept in both cases.
                col.a = 0.486f;
                if (isShow)
                {
                    imgSel.color = new Color(col.r, col.g, col.b, col.a);

                }
                else
                {
                    imgSel.color = new Color(col.r, col.g, col.b, 0);
                }
            }
        }
    }
    /// <summary>
    /// 获得设备信息
    /// </summary>
    public string GetPcInfo()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }


    /// <summary>
    /// 游戏的退出
    /// </summary>
    public void GameQuit()
    {

        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }

    #endregion

}
