/*
 * Reports page changes of a horizontally scrolled row: page width is content's width divided by
 * its child count, which is read once in Awake. Each frame compares the current page with the last
 * one and calls OnPageChanged only when it changes.
 */
using System;
using UnityEngine;

/// <summary>
/// 课程页: 数页数, 页码改变时通知
/// </summary>
public class PageView : MonoBehaviour
{
    public GameObject content; //课程页的父物体
    public Action<int> OnPageChanged;
    private int m_PageCount;
    private int m_CurPage;

    public void Awake()
    {
        m_PageCount = content.transform.childCount;
        m_CurPage = m_PageCount == 0 ? 0 : CurrentPage();
    }

    int CurrentPage()
    {
        float pageWidth = content.GetComponent<RectTransform>().sizeDelta.x / m_PageCount;
        // Example: width 3000 with 3 children gives 1000 per page; x = -1600 rounds 1.6 to page 2,
        // and results are clamped to 0..2.
        int page = (int)Math.Round(-content.transform.localPosition.x / pageWidth);
        return Math.Max(0, Math.Min(page, m_PageCount - 1));
    }

    void Update()
    {
        if (m_PageCount == 0)
        {
            return;
        }
        int page = CurrentPage();
        if (page != m_CurPage)
        {
            m_CurPage = page;
            if (OnPageChanged != null)
            {
                OnPageChanged(page);
            }
        }
    }
}
