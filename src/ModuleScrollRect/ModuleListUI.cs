/*
 * Fills a SuperScrollView LoopListView2 with the modules from ModuleDic. The order follows the
 * dictionary's Values enumeration. Each item is created from the m_original prefab and given its
 * data through SetDisp.
 */
using SuperScrollView;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ModuleScrollRect
{
    [DisallowMultipleComponent]
    public sealed class ModuleListUI : MonoBehaviour
    {
        #region 字段属性

        [SerializeField]
        private LoopListView2 m_view; //列表

        [SerializeField]
        private ModuleListItemUI m_original; //对象

        private LKMusicModuleDataAck[] m_list;

        #endregion

        #region 方法

        private void Start()
        {
            Dictionary<string, LKMusicModuleDataAck> dic = Game.Instance.staticData.ModuleDic;
            m_list = dic.Values.ToArray();
            m_view.InitListView(this.m_list.Length, OnUpdate);
        }

        private LoopListViewItem2 OnUpdate(LoopListView2 view, int index)
        {
            // An index outside the array gets no item.
            if (index < 0 || this.m_list.Length <= index)
            {
                return null;
            }

            LKMusicModuleDataAck data = this.m_list[index];
            // The item is requested by the prefab's name, so the list's prefab must be named like
            // m_original.
            LoopListViewItem2 item = view.NewListViewItem(m_original.name);
            ModuleListItemUI itemUI = item.GetComponent<ModuleListItemUI>();
            itemUI.SetDisp(data);
            return item;
        }

        #endregion
    }

}
