// Stand-in for the uDialog plug-in's fluent setters: each keeps its value on the dialog and returns it.
using UI.Dialogs;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Unlike the uDialog plug-in, these setters only store their values: nothing here redraws the
/// dialog, plays the click or show sound, or applies the theme, icon, size or modality.
/// </summary>
public static class uDialog_Fluent
{
    public static uDialog SetTitleText(this uDialog dialog, string text, bool dontSetName)
    {
        dialog.m_Title.text = text;
        if (!dontSetName)
        {
            dialog.name = text;
        }
        return dialog;
    }

    public static uDialog SetContentText(this uDialog dialog, string text)
    {
        dialog.m_Content.text = text;
        return dialog;
    }

    public static uDialog SetThemeImageSet(this uDialog dialog, eThemeImageSet imageSet)
    {
        dialog.m_ImageSet = imageSet;
        return dialog;
    }

    public static uDialog SetColorScheme(this uDialog dialog, string colorScheme)
    {
        dialog.m_ColorScheme = colorScheme;
        return dialog;
    }

    public static uDialog SetOutlineMode(this uDialog dialog, eOutlineMode outlineMode)
    {
        dialog.m_OutlineMode = outlineMode;
        return dialog;
    }

    public static uDialog SetOnButtonClickSound(this uDialog dialog, AudioClip clip)
    {
        dialog.m_ButtonClickSound = clip;
        return dialog;
    }

    public static uDialog SetOnShowSound(this uDialog dialog, AudioClip clip)
    {
        dialog.m_ShowSound = clip;
        return dialog;
    }

    public static uDialog SetIcon(this uDialog dialog, eIconType icon)
    {
        dialog.m_Icon = icon;
        return dialog;
    }

    public static uDialog SetContentFontSize(this uDialog dialog, int fontSize)
    {
        dialog.m_Content.fontSize = fontSize;
        return dialog;
    }

    public static uDialog SetDimensions(this uDialog dialog, float width, float height)
    {
        dialog.m_Dimensions = new Vector2(width, height);
        return dialog;
    }

    public static uDialog SetModal(this uDialog dialog, bool modal, bool closeWhenOverlayIsClicked)
    {
        dialog.m_Modal = modal;
        dialog.m_CloseWhenOverlayIsClicked = closeWhenOverlayIsClicked;
        return dialog;
    }

    public static uDialog SetAllowDraggingViaTitle(this uDialog dialog, bool allow)
    {
        dialog.m_AllowDraggingViaTitle = allow;
        return dialog;
    }

    public static uDialog SetShowTitleCloseButton(this uDialog dialog, bool show)
    {
        dialog.m_ShowTitleCloseButton = show;
        return dialog;
    }

    public static uDialog SetCloseWhenAnyButtonClicked(this uDialog dialog, bool close)
    {
        dialog.m_CloseWhenAnyButtonClicked = close;
        return dialog;
    }

    public static uDialog SetDestroyAfterClose(this uDialog dialog, bool destroy)
    {
        dialog.m_DestroyAfterClose = destroy;
        return dialog;
    }

    public static uDialog AddButton(this uDialog dialog, string text, UnityAction onClick, bool showButtons)
    {
        dialog.AddButton(text, onClick);
        return dialog;
    }

    public static uDialog AddButton(this uDialog dialog, string text, UnityAction<uDialog> onClick, bool showButtons)
    {
        dialog.AddButton(text, () => onClick(dialog));
        return dialog;
    }
}
