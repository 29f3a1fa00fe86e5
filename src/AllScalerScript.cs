/*
 * Sets the object's uniform scale once, in Awake, from how far the screen's height-to-width ratio
 * is from 0.56338, plus 0.01. Either way the factor is at least 1.01, and an exactly equal ratio
 * leaves the scale untouched.
 */
using DG.Tweening;
using UnityEngine;
/// <summary>
/// その１　オブジェクトのスケールを画面にフィットさせる。
/// </summary>
public class AllScalerScript : MonoBehaviour
{
    void Awake()
    {
        float ratio = (float)Screen.height / (float)Screen.width;

        //9/16=0.5625 : Full HD
        //2340/1080=2.1666,ratio = 2.2174

        if ( ratio > 0.56338f)
        {
            //拡大率 黒帯を抑えるため　1.01
            float scale = (ratio / 0.56338f)+0.01f;
            this.gameObject.transform.localScale = new Vector3(scale, scale, scale);
        }else if(ratio < 0.56338f)
        {
            // On a 1920x1080 landscape screen the ratio is 0.5625, so the scale is 0.56338/0.5625
            // + 0.01 ≈ 1.0116.
            float scale = (0.56338f / ratio)+0.01f;
            this.gameObject.transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
