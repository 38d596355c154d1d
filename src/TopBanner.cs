/*
 * On start, creates the welcome text and animates the OneImg logo to world x -200 while it scales
 * to 0.8 over three seconds. Every frame scrolls the welcome text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 模块界面logo动画
/// </summary>
public class TopBanner : MonoBehaviour
{
    GameObject moveName; //欢迎语

    void Start()
    {
        Game.Instance.minevexUtility.CreateMoveName(out moveName);
        RectTransform logo = GameObject.Find("OneImg").GetComponent<RectTransform>();

        Sequence sequence = DOTween.Sequence();

        Tweener move = logo.DOMoveX(-200, 3);

        Tweener scale = logo.DOScale(0.8f, 3);
        sequence.Append(move);
        sequence.Join(scale);
    }

    void Update()
    {
        // Needs moveName from Start. Each frame moves it one unit left, or moves it back to the
        // right edge.
        Game.Instance.minevexUtility.MoveNameRandom(moveName);
    }
}
