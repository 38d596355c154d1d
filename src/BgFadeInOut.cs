/*
 * Blinks the Image by setting its alpha each frame to |cos(π·Speed·time)|, which falls from 1 to 0
 * and back every 1/Speed seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图片透明度渐隐渐现 (光标闪烁)
/// </summary>
public class BgFadeInOut : MonoBehaviour
{
    public float Speed = 1f; //每秒闪烁次数
    private Image m_Image;

    void Awake()
    {
        m_Image = GetComponent<Image>();
    }

    void Update()
    {
        Color col = m_Image.color;
        col.a = (float)Math.Abs(Math.Cos(Time.time * Speed * Math.PI));
        m_Image.color = col;
    }
}
