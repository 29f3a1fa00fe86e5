/*
 * Settings dialog on the title screen. Start applies the saved mute flag to the sound manager,
 * caches the title manager and the dialog canvas, draws the badge, and points the device back
 * button at CloseButton. Update redraws the badge every frame. Each button handler plays the
 * confirm sound. The sound toggle flips mute and saves it. The start-floor button replaces this
 * dialog with another one under the dialog canvas. The link buttons raise the player data's
 * web-wait flag before opening a page in the system browser.
 */
using UnityEngine;
using TMPro;

public class SettingDialogScript : MonoBehaviour
{
    public TextMeshProUGUI SoundLabel;  //サウンド設定テキスト

    public GameObject PreKaisouDialogObj;   //開始階層ダイアログ

    public TextMeshProUGUI BadgeLabel;  //アイテム受け取り待ち表示
    public GameObject BadeObj;  //アイテム受け取り待ち表示

    private int BadgeNum;

    private TitleManagerScript TMSc;
    private GameObject DialogCanvasObj;

    // Use this for initialization
    void Start()
    {
        // -99 is a value no shown count can equal, so the first BadgeDraw comparison counts as a
        // change.
        BadgeNum = -99;

        // saveflg keeps its default of false here, so restoring the saved mute state does not
        // write the save data again.
        SetSoundData(PlayerDataManagerScript.Instance.GameData.SoundMute);
        TMSc = GameObject.Find("TitleManager").GetComponent<TitleManagerScript>();

        DialogCanvasObj = GameObject.Find("DialogCanvas");

        BadgeDraw();

        // This must run after TMSc is found, because CloseButton writes TMSc.ButtonLock.
        GameManagerScript.Instance.BackButtonAction = CloseButton;
    }

    private void Update()
    {
        BadgeDraw();
    }

    private void BadgeDraw()
    {
        if (BadeObj != null)
        {
            int nokori_num = 0;
            // The badge is only touched when the count differs from BadgeNum, so an unchanged
            // count costs nothing per frame.
            if (nokori_num != BadgeNum)
            {
                if (nokori_num > 0)
                {
                    // The badge shows at most one digit, e.g. a count of 12 is drawn as "9".
                    if (nokori_num > 9)
                    {
                        nokori_num = 9;
                    }

                    BadgeLabel.text = nokori_num.ToString();
                    BadgeLabel.enabled = true;
                    BadeObj.SetActive(true);
                }
                else
                {
                    // A count of zero or less hides both the label and the badge object.
                    BadgeLabel.enabled = false;
                    BadeObj.SetActive(false);

                }
            }
        }
    }

    public void CloseButton()
    {
        // Releases the title manager's button lock so the title buttons respond again once this
        // dialog is gone.
        TMSc.ButtonLock = false;
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        Destroy(gameObject);
        // The back button goes back to quitting the application, the default outside dialogs.
        GameManagerScript.Instance.SetBackButtonApplicationQuit();
    }

    /// <summary>
    /// 開始階層ボタン
    /// </summary>
    public void KaisouButtonOn()
    {
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

        // The replacement dialog is parented to the DialogCanvas found in Start, so it appears on
        // the same canvas that this dialog leaves.
        Instantiate(PreKaisouDialogObj, DialogCanvasObj.transform);
        Destroy(gameObject);

    }

    public void SoundButtonOn()
    {

        // The toggle reads the sound manager's live mute state rather than the saved data, and
        // passes true so the new state is saved.
        if (SoundManager.Instance.volume.Mute)
        {
            SetSoundData(false, true);
        }
        else
        {
            SetSoundData(true, true);
        }
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
    }

    private void SetSoundData(bool mflg, bool saveflg = false)
    {
        SoundManager.Instance.SoundMute(mflg);
        // The label names what the button will do next, so it takes one text while muted and the
        // other while sound plays.
        if (mflg)
        {
            SoundLabel.text = "音を出す";
        }
        else
        {
            SoundLabel.text = "音を消す";
        }
        if (saveflg)
        {
            PlayerDataManagerScript.Instance.GameData.SoundMute = mflg;
            PlayerDataManagerScript.Instance.SaveData();
        }
    }

    public void TwitterButtonOn()
    {
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        // Sets the web-wait flag before Application.OpenURL hands the page to the system browser.
        PlayerDataManagerScript.Instance.WebWaitFlg = true;
        Application.OpenURL("https://twitter.com/sample_studio");
    }

    public void HttpJumpButtonOn()
    {
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        PlayerDataManagerScript.Instance.WebWaitFlg = true;
        Application.OpenURL("http://studio.example/privacy_policy.html");
    }

    public void RakutenButtonOn()
    {
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

    }
}
