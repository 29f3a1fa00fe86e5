using UnityEngine;
using UnityEngine.UI;

public class WidthScaleScript : MonoBehaviour
{
    private void Awake()
    {
        float Height = (float)Screen.height / (float)Screen.width;

        Vector3 CanScale = gameObject.transform.localScale;
        if (Height > 0.56338f)
        {
            CanScale.x = Height / 0.56338f + 0.01f;
        }
        else if (Height < 0.56338f)
        {
            CanScale.x = 0.56338f / Height + 0.01f;
        }
        gameObject.transform.localScale = CanScale;
    }
}
