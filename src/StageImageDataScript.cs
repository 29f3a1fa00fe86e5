using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ステージ画像データ
/// </summary>
public class StageImageDataScript : MonoBehaviour
{
    public Material BackMaterial;       // 背後背景画像
    public Material DecoMaterial;       // 景色用画像
    public Sprite[] Ground_Sprite;      // 地形用画像
}
