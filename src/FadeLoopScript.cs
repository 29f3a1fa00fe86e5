/*
 * Fades this text to transparent and back forever, one second each way, on unscaled time so it
 * keeps running when timeScale is 0.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class FadeLoopScript : MonoBehaviour
{
    void Start()
    {
        gameObject.GetComponent<TextMeshProUGUI>()
        .DOFade(0, 1)
        .SetLoops(-1, LoopType.Yoyo)
        .SetUpdate(true)
        .Play();
    }
}
