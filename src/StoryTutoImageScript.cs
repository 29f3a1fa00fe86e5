/*
 * Fills one tutorial card. The title, sprite name and description are read from the same index of
 * GTextDataScript's arrays, and the sprite is taken from the serialized atlas.
 */
using UnityEngine.U2D;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StoryTutoImageScript : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI TitleLabel;    //表示先
    [SerializeField]
    private TextMeshProUGUI SetumeiLabel;    //表示先

    [SerializeField]
    private SpriteAtlas TutoSpAtlas;       //チュートリアル画像のスプライトアトラス

    [SerializeField]
    private Image ImageView;    //表示先

    /// <summary>
    /// チュートリアル画像をセットする
    /// </summary>
    /// <param name="no"></param>
    public void SetTutoImage(int no)
    {
        // no must be a valid index in all three arrays.
        TitleLabel.text = GTextDataScript.Instance.TutoTitleString[no];
        ImageView.sprite = TutoSpAtlas.GetSprite(GTextDataScript.Instance.TutoSpriteName[no]);
        SetumeiLabel.text = GTextDataScript.Instance.TutoSetumeiString[no];
    }
}
