/*
 * Shows AdManager's medium-rectangle banner as a dialog that freezes the game with timeScale 0.
 * CloseButtonOn hides the banner, clears the dialog flag, destroys the object and sets timeScale
 * back to 1. The normal banner is hidden on open and is shown again from OnDisable, which also
 * runs on destroy, if it existed when the dialog opened.
 */
using UnityEngine;

public class CustomBannerScript : MonoBehaviour
{
    private bool CheckBanner;    //バナー表示破棄から表示するか
    private System.Action BackUpAction;

    // Use this for initialization
    void Start()
    {
        //バナー表示確認
        CheckBanner = AdManager.Instance.CheckBanner();
        AdManager.Instance.HideBanner();

        AdManager.Instance.AdShowCustomBanner();

        //戻るボタンアクションセット
        BackUpAction = GameManagerScript.Instance.BackButtonAction;
        // Saving the previous action lets CloseButtonOn restore it, and until then the back button
        // closes this dialog.
        GameManagerScript.Instance.BackButtonAction = CloseButtonOn;

        Time.timeScale = 0;
    }

    //非表示の時
    void OnDisable()
    {
        if (CheckBanner)
        {
            AdManager.Instance.ShowBanner();
        }
    }

    //終了
    void OnDestroy()
    {
        BackUpAction = null;
    }



    public void CloseButtonOn()
    {
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
        AdManager.Instance.AdHideCustomBanner();

        //戻るボタンアクション戻す
        GameManagerScript.Instance.BackButtonAction = BackUpAction;

        PlayerDataManagerScript.Instance.CustomBannerDialogFlg = false;

        Destroy(this.gameObject);

        Time.timeScale = 1;
    }
}
