/*
 * In Awake, sets the CanvasScaler on this object to match height (1) when the height-to-width
 * ratio is below 0.56338, and to match width (0) otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScreenAutoFix : MonoBehaviour
{
    void Awake()
    {
        if (1f * Screen.height / Screen.width < 0.56338f)
        {
            this.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
        }
        else
        {
            this.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
        }
    }
}
