/*
 * Shows a native web view over the area of a UI rect. While it is open, the view takes over the
 * back button and hides the banner ad. Closing, by the back button or by the app resuming,
 * destroys the web view and this object, resets the time scale, restores the previous back handler
 * and clears MyWebDialogFlg. OnDisable shows the banner again if it had been visible.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using TMPro;
using UnityEngine;

public class WebViewScript : MonoBehaviour
{
    private WebViewObject webViewObject;
    [SerializeField] private RectTransform _rectTrans;
    private bool StartFlg;
    [HideInInspector] public bool CustomBannerFlg;
    private System.Action BackUpAction;
    /// <summary>
    /// Whether the banner was showing when the view opened, read before it is hidden.
    /// </summary>
    private bool CheckBanner;

    private void Start()
    {
        StartFlg = true;

        webViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
        webViewObject.Init();
        SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.MyWebDialogFlg = true;

        webViewObject.LoadURL("http://webgame.example/game/GW_main2.html?S_girl4");

        Camera Cam = _rectTrans.GetComponentInParent<Canvas>().worldCamera;
        Vector3[] pos = new Vector3[4];
        _rectTrans.GetWorldCorners(pos);
        Vector2 Top = RectTransformUtility.WorldToScreenPoint(Cam, pos[1]);
        Vector2 Bottom = RectTransformUtility.WorldToScreenPoint(Cam, pos[3]);
        // GetWorldCorners lists bottom-left, top-left, top-right, bottom-right, and screen y grows
        // upward, so the margins come out as left, top, right, bottom. A rect from (40,1800) to
        // (1040,200) on a 1080x1920 screen gives 40, 120, 40, 200.
        Vector4 VMargin = new Vector4(Top.x, Screen.height - Top.y, Screen.width - Bottom.x, Bottom.y);

        // マージンを描く処理
        webViewObject.SetMargins((int)VMargin.x, (int)VMargin.y, (int)VMargin.z, (int)VMargin.w);

        webViewObject.SetVisibility(true);//webView表示


        //戻るボタンの処理を
        BackUpAction = SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction;
        SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = CloseButtonOn;


        CheckBanner = SingletonMonoBehaviour<AdManager>.Instance.CheckBanner();
        SingletonMonoBehaviour<AdManager>.Instance.HideBanner();
    }

    private void OnDisable()
    {
        if (CheckBanner)
        {
            SingletonMonoBehaviour<AdManager>.Instance.ShowBanner();
        }
    }
    private void OnDestroy()
    {
        BackUpAction = null;
    }

    /// <summary>
    /// 注意勧告文のボタンを閉じる処理
    /// </summary>
    private IEnumerator CloseButtonCoroutine()
    {
        yield return null;
        webViewObject.SetVisibility(false);
        Destroy(webViewObject.gameObject);
        gameObject.SetActive(false);

        if (SingletonMonoBehaviour<GameManagerScript>.Instance.FadeOnOff)
        {
            GameObject FadeCanvObj;
            FadeCanvObj = GameObject.FindWithTag("FadeCanvasTag");
            if (FadeCanvObj != null)
            {
                FadeCanvObj.SetActive(true);
            }
        }

        // timescaleをリセットしておく
        Time.timeScale = 1;
        SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = BackUpAction;

        SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.MyWebDialogFlg = false;

        yield return null;
        webViewObject = null;
        Destroy(gameObject);
    }

    public void CloseButtonOn()
    {
        //閉じる音
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
        // Runs on the GameManager because the coroutine deactivates this object, which would stop
        // a coroutine started here.
        SingletonMonoBehaviour<GameManagerScript>.Instance.StartCoroutine(CloseButtonCoroutine());
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Resuming the app closes the view through the same path as the button, sound included.
        if (pauseStatus)
        {
        }
        else
        {
            //リセットのため解除してもフラグは変更しない
            CloseButtonOn();
        }
    }
}
