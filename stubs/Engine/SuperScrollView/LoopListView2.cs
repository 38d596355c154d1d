// Stand-in for the SuperScrollView plug-in: the list view asks for every item at once and lays them out in a row.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SuperScrollView
{
    public class LoopListViewInitParam
    {
    }

    public class LoopListViewItem2 : MonoBehaviour
    {
    }

    public class LoopListView2 : MonoBehaviour
    {
        /// <summary>
        /// The item prefabs the scene gives the view, found by name.
        /// </summary>
        public List<GameObject> ItemPrefabs = new List<GameObject>();

        /// <summary>
        /// Room an item takes in the row.
        /// </summary>
        public float ItemWidth = 300f;

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex, LoopListViewInitParam initParam = null)
        {
            for (int i = 0; i < itemTotalCount; i++)
            {
                LoopListViewItem2 item = onGetItemByIndex(this, i);
                if (item != null)
                {
                    // Named by index, so that each item can be told apart.
                    item.name = item.name.Replace("(Clone)", i.ToString());
                    item.transform.localPosition = new Vector3(i * ItemWidth, 0, 0);
                }
            }
        }

        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            GameObject prefab = ItemPrefabs.Find(p => p.name == itemPrefabName);
            GameObject go = Instantiate(prefab);
            go.transform.SetParent(transform, false);
            return go.GetComponent<LoopListViewItem2>();
        }
    }
}
