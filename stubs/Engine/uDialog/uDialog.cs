// Stand-in for the uDialog plug-in (UI.Dialogs): a dialog is a live object with a title and a content Text and a
// child object per button; the fluent setters keep their values.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Dialogs
{
    public enum eThemeImageSet
    {
        Default
    }

    public enum eOutlineMode
    {
        None
    }

    public enum eIconType
    {
        None
    }

    public class uDialog : MonoBehaviour
    {
        internal Text m_Title;
        internal Text m_Content;
        internal eThemeImageSet m_ImageSet;
        internal string m_ColorScheme;
        internal eOutlineMode m_OutlineMode;
        internal AudioClip m_ButtonClickSound;
        internal AudioClip m_ShowSound;
        internal eIconType m_Icon;
        internal Vector2 m_Dimensions;
        internal bool m_Modal;
        internal bool m_CloseWhenOverlayIsClicked;
        internal bool m_AllowDraggingViaTitle;
        internal bool m_ShowTitleCloseButton = true;
        internal bool m_CloseWhenAnyButtonClicked;
        internal bool m_DestroyAfterClose;

        public bool isVisible { get; private set; }

        /// <summary>
        /// In this stub the prefab name only names a bare object with a Title and a Content Text,
        /// while the plug-in builds the dialog from its prefab.
        /// </summary>
        public static uDialog NewDialog(string prefabName)
        {
            GameObject go = new GameObject(prefabName);
            uDialog dialog = go.AddComponent<uDialog>();
            dialog.m_Title = NewChild(go, "Title").AddComponent<Text>();
            dialog.m_Content = NewChild(go, "Content").AddComponent<Text>();
            dialog.isVisible = true;
            return dialog;
        }

        internal static GameObject NewChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        internal void AddButton(string text, UnityAction onClick)
        {
            Button button = NewChild(gameObject, text).AddComponent<Button>();
            button.onClick.AddListener(() =>
            {
                onClick();
                if (m_CloseWhenAnyButtonClicked && isVisible)
                {
                    Close();
                }
            });
        }

        public void Close()
        {
            isVisible = false;
            gameObject.SetActive(false);
            if (m_DestroyAfterClose)
            {
                Destroy(gameObject);
            }
        }
    }
}
