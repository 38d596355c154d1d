/*
 * Shows one lesson in the list and sends a lesson-detail request when it is clicked. SetDisp
 * stores the course and loads its image into the icon. A click plays a shrink-then-restore tween
 * on the icon. When the tween ends, the request goes out only if the stored lesson is the one at
 * CurLessonIndex in the shared static data. SetDisp must run before any click, because the
 * callback reads m_data.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace LessonScrollRect
{
    [DisallowMultipleComponent]
    public sealed class LessonListItemUI : MonoBehaviour
    {
        [SerializeField]
        Button m_buttonUI;

        [SerializeField]
        private Image m_Icon;

        AckCourseDetail m_data;

        void Awake()
        {
            m_buttonUI.onClick.AddListener(() =>
            {
                //播放动画         
                var seq = DOTween.Sequence();

                // 缩小
                var tweenScaleDown = m_Icon.transform.DOScale(0.95f, 0.1f);
                // 放大
                var tweenScaleUp = m_Icon.transform.DOScale(1f, 0.1f);

                tweenScaleDown.SetEase(Ease.OutBack);
                tweenScaleUp.SetEase(Ease.OutBack);

                // Appended tweens run one after another: 0.1 s down to scale 0.95, then 0.1 s back
                // to 1. That is about 0.2 s before the callback fires.
                seq.Append(tweenScaleDown);
                seq.Append(tweenScaleUp);

                seq.AppendCallback(() =>
                {
                    // Navigates only when this item's lesson equals OneCourseList[CurLessonIndex];
                    // a click on any other item just animates.
                    if(m_data.LessonId == MonoSingleton<Game>.Instance.staticData.OneCourseList[MonoSingleton<Game>.Instance.staticData.CurLessonIndex].LessonId)
                    {
                        //播放完动画跳转到对应的课程
                        GoLessonDetail(m_data);
                    }
                });
            });
        }

        public void SetDisp(AckCourseDetail data)
        {
            m_data = data;

            //データを展开。
            AsyncImageDownload asyncDownload = AsyncImageDownload.GetInstance();
            // Loads the image for ImgUrl into m_Icon through the shared AsyncImageDownload
            // instance. LessonListUI starts a download for each course's ImgUrl in Start, before
            // the list is built.
            asyncDownload.OnlyLoadLocal(data.ImgUrl, m_Icon);
        }

        void GoLessonDetail(AckCourseDetail data)
        {
            //网络请求
            GoLessonDetailFromNet(data);
        }


        /// <summary>
        /// 网络请求方式跳转
        /// </summary>
        /// <param name="data"></param>
        void GoLessonDetailFromNet(AckCourseDetail data)
        {
            // GameObject.Find looks the object up by name on each click, so an active
            // "LessonListUiObj" carrying a LessonDetailNet component must exist.
            LessonDetailNet newRequest = GameObject.Find("LessonListUiObj").GetComponent<LessonDetailNet>();
            newRequest.reqLessonDetail(data.LessonId, MonoSingleton<Game>.Instance.staticData.CurToken);
        }


        /// <summary>
        /// 本地方式跳转
        /// </summary>
        /// <param name="data"></param>
        void GoLessonDetailLocal(AckCourseDetail data)
        {
            // LessonType strings "0", "1" and "2" pick the audio, video and rhythm scenes; any
            // other value does nothing.
            switch (data.LessonType)
            {
                case "0":
                    MonoSingleton<Game>.Instance.staticData.CurAudioName = "http://media.example/audio/sample-lesson.mp3";
                    MonoSingleton<Game>.Instance.staticData.CurAudioImgUrl = data.ImgUrl;
                    MonoSingleton<Game>.Instance.LoadLevel((int)SCENE_TYPE.AUDIO);
                    break;
                case "1":
                    MonoSingleton<Game>.Instance.staticData.CurVideoName = data.LessonFile + ".mp4";
                    Debug.Log("CurVideoName ==== " + data.LessonFile);
                    MonoSingleton<Game>.Instance.LoadLevel((int)SCENE_TYPE.VIDEO);
                    break;
                case "2":
                    MonoSingleton<Game>.Instance.staticData.InitRhythmInfo();
                    MonoSingleton<Game>.Instance.staticData.CurRhythmKey = data.LessonId;
                    Debug.Log("data.LessonId == ===== " + data.LessonId);
                    MonoSingleton<Game>.Instance.LoadLevel((int)SCENE_TYPE.UTAU);
                    break;
                default:
                    break;
            }
        }
    }
}
