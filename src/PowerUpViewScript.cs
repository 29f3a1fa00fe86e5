/*
 * Renders one upgrade row of the store: level text, cost, enabled look, a language-dependent
 * recommendation mark and a timed level-up effect. PowerUpScript calls SetOsusume, SetLv, SetPoint
 * and SetEnable on each refresh, and calls LevelUpStart or LevelUpEnd around a purchase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class PowerUpViewScript : MonoBehaviour
{
    [SerializeField]
    public TextMeshProUGUI LvText;

    [SerializeField]
    public TextMeshProUGUI LvNumText;

    [SerializeField]
    public Image PointImage;

    [SerializeField]
    public TextMeshProUGUI PointNumText;

    [SerializeField]
    public Image UpImage;

    [SerializeField]
    public Image KindImage;

    [SerializeField]
    public TextMeshProUGUI SetumeiText;

    /// <summary>
    /// Optional here, since SetOsusume checks it for null while the other references are used
    /// unchecked.
    /// </summary>
    [SerializeField]
    public GameObject OsusumeObj;


    [SerializeField]
    public Animator LevelupAnimator;




    public void SetOsusume(bool tb)
    {
        if (OsusumeObj != null)
        {

            // The mark shows only when the device language is Japanese; in any other language it
            // stays hidden whatever tb is.
            if (Application.systemLanguage == SystemLanguage.Japanese)
                OsusumeObj.SetActive(tb);
            else
                OsusumeObj.SetActive(false);

        }
    }

    public void SetLv(string ts)
    {
        // The text "Max" switches the row to its maxed layout; of the hidden widgets, SetPoint
        // later re-shows only the cost text and SetEnable only the up image.
        if (ts.Equals("Max"))
        {
            LvNumText.text = "MAX";

            PointImage.gameObject.SetActive(false);
            UpImage.gameObject.SetActive(false);
            PointNumText.gameObject.SetActive(false);
        }
        else
        {

            LvNumText.text =  ts;
        }
    }

    public void SetPoint(string ts)
    {
        // An empty string hides the cost; a non-empty one shows the text but leaves PointImage as
        // it is.
        if (string.IsNullOrEmpty(ts))
        {
            PointNumText.gameObject.SetActive(false);
            PointImage.gameObject.SetActive(false);

        }
        else
        {
            PointNumText.gameObject.SetActive(true);
            
            PointNumText.text = ts;
        }
    }

    public void SetEnable(bool tb)
    {
        Color tcol1;
        Color tcol2;

        if (tb)
        {
            tcol1 = Color.white;
            tcol2 = Color.white;

        }
        else
        {

            // Disabled rows are drawn white-tinted at 30% opacity.
            tcol1 = new Color(1f, 1f, 1f, 0.3f);
            tcol2 = new Color(1f, 1f, 1f, 0.3f);
        }

        // When disabled, the up image is hidden entirely rather than only dimmed.
        UpImage.gameObject.SetActive(tb);

        LvText.color = tcol1;
        LvNumText.color = tcol1;

        PointImage.color =  tcol2;
        PointNumText.color = tcol1;
        UpImage.color = tcol1;
        KindImage.color = tcol1;
        SetumeiText.color = tcol1;
    }

    // レベルアップ演出(開始)
    public void LevelUpStart()
    {
        LevelupAnimator.gameObject.SetActive(true);

        // Restarts the Init state on layer 0 from normalized time 0, so a repeat purchase replays
        // the effect from the start.
        LevelupAnimator.Play("Init", 0, 0);

        StartCoroutine(LevelUpCoroutine());
    }

    // レベルアップ演出コルーチン
    IEnumerator LevelUpCoroutine()
    {
        // Hides the effect after a fixed 1.4 seconds of scaled time.
        yield return new WaitForSeconds(1.4f);
        LevelupAnimator.gameObject.SetActive(false);

    }


    // レベルアップ演出終了
    public void LevelUpEnd()
    {
        // Lets PowerUpScript hide the effect at once when the panel closes, without waiting for
        // the coroutine.
        LevelupAnimator.gameObject.SetActive(false);
    }

}
