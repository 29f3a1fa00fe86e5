using UnityEngine;

public class BattleCameraScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Awake()
    {
        // 基準のアスペクト比　横長
        float DefAspectF = 1.775f;

        // 現在の画面アスペクト比
        float NowAspectF = (float)Screen.width / (float)Screen.height;

        // デフォルトに対する、現在のサイズ
        float DefNowF = NowAspectF / DefAspectF;
        Camera cam = Camera.main;
        float DefSize = cam.orthographicSize;
        float WithF = 1.0f / DefNowF;
        cam.orthographicSize = DefSize * WithF;
    }
}
