/*
 * Widens this object by the ratio between the screen's height/width and 0.56338, in either
 * direction, plus 0.01; 1080/1920 gives about 1.0116.
 */
using UnityEngine;
using UnityEngine.UI;

public class WidthScaleScript : MonoBehaviour
{
    private void Awake()
    {
        float ratio = (float)Screen.height / (float)Screen.width;

        Vector3 CanScale = gameObject.transform.localScale;
        if (ratio > 0.56338f)
        {
            CanScale.x = ratio / 0.56338f + 0.01f;
        }
        else if (ratio < 0.56338f)
        {
            CanScale.x = 0.56338f / ratio + 0.01f;
        }
        gameObject.transform.localScale = CanScale;
    }
}
