/*
 * Builds a scrolling lesson list from the shared OneCourseList. Start copies the list to an array,
 * asks AsyncImageDownload to download each course image, then initialises the LoopListView2 with
 * the count and OnUpdate. The view calls OnUpdate for each index it needs. OnUpdate takes an item
 * from the template named after m_original and passes the course to LessonListItemUI.SetDisp.
 */
using System.Collections.Generic;
using UnityEngine;
using SuperScrollView;
using DG.Tweening;
using UnityEngine.UI;

namespace LessonScrollRect
{
    [DisallowMultipleComponent]
    public sealed class LessonListUI : MonoBehaviour
    {
        [SerializeField]
        LoopListView2 m_view;

        [SerializeField]
        LessonListItemUI m_original;

        AckCourseDetail[] m_list;

        private Image m_img;

        void Start()
        {
            List<AckCourseDetail> ackCourse = MonoSingleton<Game>.Instance.staticData.OneCourseList;

            // The array is a snapshot, so later changes to OneCourseList do not change the count
            // given to InitListView or the items OnUpdate reads.
            m_list = ackCourse.ToArray();

            LoadLocalImage();

            m_view.InitListView(m_list.Length, OnUpdate);
        }

        /// <summary>
        /// ローカルから画像をダウンロードする。
        /// </summary>
        void LoadLocalImage()
        {
            List<AckCourseDetail> ackCourse = MonoSingleton<Game>.Instance.staticData.OneCourseList;

            //データを展开し、画像のダウンロードをさせる。
            foreach (AckCourseDetail course in ackCourse)
            {
                AsyncImageDownload instance = AsyncImageDownload.GetInstance();
                instance.OnlyDownload(course.ImgUrl);
            }
        }


        LoopListViewItem2 OnUpdate(LoopListView2 view, int index)
        {
            if (index < 0 || m_list.Length <= index)
            {
                return null;
            }

            var data = m_list[index];
            var item = view.NewListViewItem(m_original.name);
            var ui = item.GetComponent<LessonListItemUI>();

            ui.SetDisp(data);

            return item;
        }


    }
}
