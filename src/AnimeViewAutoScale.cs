/*
 * Shrinks the object once, in Start, on screens narrower than 0.5625 width to height.
 */
using UnityEngine;

/// <summary>
/// SSアニメを画面合わせる
/// </summary>
public class AnimeViewAutoScale : MonoBehaviour
{
    void Start()
    {
        if (1f * Screen.width / Screen.height < 0.5625f)
        {
            // At 1080x2340 this is 2340/(1080/640) ≈ 1386.7, so the scale is 1136/1386.7 ≈ 0.82.
            float scale = 1136f / (Screen.height / (Screen.width / 640f));

            this.gameObject.transform.localScale *= scale;
        }
    }
}
