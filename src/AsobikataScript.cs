/*
 * Shows a five-page how-to-play viewer. Start opens page 0, and the back and next buttons move
 * PageNo by one and redraw it. Each page's title, text and atlas sprite name come from
 * GTextDataScript arrays indexed by page. Closing reports false through the registered callback
 * and destroys the viewer.
 */
using System;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using TMPro;

public class AsobikataScript : MonoBehaviour
{
    public GameObject BackButtonObj;
    public GameObject NextButtonObj;
    public TextMeshProUGUI TitleLabel;
    public TextMeshProUGUI SetumeiLabel;
    public SpriteAtlas TutoSpAtlas;
    public Image ImageView;

    private int PageNo;

    private Action<bool> CloseButtonCallBack;

    // Use this for initialization
    void Start()
    {
        PageNo = 0;
        DrawAsobikata();
    }

    public void SetCallBackFunc(Action<bool> callBack)
    {
        CloseButtonCallBack = callBack;
    }

    private void OnDestroy()
    {
        CloseButtonCallBack = null;
    }

    void DrawAsobikata()
    {
        // Pages run from 0 to 4. Hiding back on the first page and next on the last keeps PageNo
        // inside the arrays, since the handlers do not check bounds.
        if(PageNo == 0)
        {
            BackButtonObj.SetActive(false);
            NextButtonObj.SetActive(true);
        }
        else if(PageNo == 4)
        {
            BackButtonObj.SetActive(true);
            NextButtonObj.SetActive(false);
        }
        else
        {
            BackButtonObj.SetActive(true);
            NextButtonObj.SetActive(true);
        }

        // The three GTextDataScript arrays need an entry for each page from 0 to 4.
        TitleLabel.text = SingletonMonoBehaviour<GTextDataScript>.Instance.TutoTitleString[PageNo];
        ImageView.sprite = TutoSpAtlas.GetSprite(SingletonMonoBehaviour<GTextDataScript>.Instance.TutoSpriteName[PageNo]);
        SetumeiLabel.text = SingletonMonoBehaviour<GTextDataScript>.Instance.TutoSetumeiString[PageNo];
    }

    public void ModoruButtonOn()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK,false);

        PageNo --;
        DrawAsobikata();
    }

    public void NextButtonOn()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);

        PageNo ++;
        DrawAsobikata();
    }

    public void CloseButtonOn()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK,false);
        // コールバック
        CloseButtonCallBack(false);
        Destroy(gameObject);
    }
}
