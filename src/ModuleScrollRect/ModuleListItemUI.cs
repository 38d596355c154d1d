/*
 * Each item of the module loop list. SetDisp stores the module data and loads its icon. A click
 * plays a press animation, then enters the module if it is enabled. Every frame the icon grows
 * when the item's key equals SelectModuleID, so arrow-key selection in ModuleLogic shows up on the
 * item.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

/// <summary>
/// 模块中的循环列表
/// </summary>
namespace ModuleScrollRect
{
    [DisallowMultipleComponent]
    public sealed class ModuleListItemUI : MonoBehaviour
    {
        #region 属性字段

        [SerializeField]
        private Button m_buttonUI;
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Image m_SelectImg;

        private LKMusicModuleDataAck m_data;
        private bool IsFirst = true;
        #endregion

        #region 方法
        private void Awake()
        {
            // The icon shrinks to 0.95 and returns to 1, each step taking 0.1 seconds.
            // EnterTermScene runs only after both steps, about 0.2 seconds after the click.
            m_buttonUI.onClick.AddListener(() =>
            {
                Sequence sequence = DOTween.Sequence();

                Tweener tweener = m_Icon.transform.DOScale(0.95f, 0.1f);

                Tweener tweener2 = m_Icon.transform.DOScale(1, 0.1f);

                tweener.SetEase(Ease.OutBack);

                tweener2.SetEase(Ease.OutBack);

                sequence.Append(tweener);

                sequence.Append(tweener2);

                sequence.AppendCallback(() =>
                {
                    this.EnterTermScene();
                });
            });
        }
        /// <summary>
        /// 获取该模块下章节列表
        /// </summary>
        void ReqGetTermInfo(string part)
        {
            TermNet termNet = GameObject.Find("ModuleLogic").GetComponent<TermNet>();
            termNet.reqTerm(part, Game.Instance.staticData.CurToken);
        }
        /// <summary>
        /// 进入模块  章节界面
        /// </summary>
        public void EnterTermScene()
        {
            Debug.Log("m_data.ModuleKey == " + m_data.ModuleKey);
            Debug.Log("m_data IsEnable== " + m_data.IsEnable);
            // The key is stored as SelectModuleID before the request, so ModuleLogic and the other
            // items see the new selection.
            if (m_data.IsEnable == "1")
            {
                Game.Instance.staticData.SelectModuleID = m_data.ModuleKey;
                ReqGetTermInfo(Game.Instance.staticData.SelectModuleID);
            }
            else
            {
                Debug.Log("该模块未授权");
                Game.Instance.minevexUtility.ShowTip("该模块未授权");
            }
        }

        public void MoveIndexSetShow()
        {
            // A new scale tween starts on every call, which means every frame through Update: 1.1
            // when this item is selected, otherwise 1.
            if (m_data.ModuleKey == Game.Instance.staticData.SelectModuleID)
            {
                m_Icon.transform.DOScale(1.1f, 0.1f);
            }
            else
            {
                m_Icon.transform.DOScale(1f, 0.1f);
            }
        }

        public void Update()
        {
            // Update reads m_data, so SetDisp must have run first. The first frame on which key
            // "1" is seen enlarges its icon, and IsFirst then stops this check.
            if (IsFirst)
            {
                if (m_data.ModuleKey == "1")
                {
                    m_Icon.transform.DOScale(1.1f, 0.1f);
                    IsFirst = false;
                }
            }

            MoveIndexSetShow();
        }

        public void SetDisp(LKMusicModuleDataAck data)
        {
            // Only the stored data and the local icon load happen here; selection scaling is left
            // to Update.
            m_data = data;
            AsyncImageDownload asyncDownload = AsyncImageDownload.GetInstance();
            asyncDownload.OnlyLoadLocal(data.ImgUrl, m_Icon);
        }


        #endregion
    }
}
