/*
 * Drives a stat-upgrade store panel with six upgrade kinds, each shown in a view row indexed by
 * the integer value of its EN_LV_KIND. A buy button reads the kind's current level from the player
 * data and looks up that level's cost in the parameter table. If the player can afford it, the
 * button deducts the points, raises the level, saves, starts the row's level-up effect and redraws
 * every row through SetPowerUpLabelsAll. A cost of -1 in the table marks the maximum level.
 * Closing the panel tells the result manager whether any purchase happened, then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class PowerUpScript : MonoBehaviour
{
    /// <summary>
    /// One view row per upgrade kind, addressed as PowerViewSc[(int)kind], so the array order has
    /// to match the enum order and hold at least six entries.
    /// </summary>
    [SerializeField]
    public PowerUpViewScript[] PowerViewSc;

    /// <summary>
    /// Shows the player's current point balance, refreshed by SetPointNumLabel.
    /// </summary>
    [SerializeField]
    public TextMeshProUGUI PointNumText;

    /// <summary>
    /// Both references are resolved in Awake; ResultMSc depends on a scene object named
    /// ResultManager that carries a ResultManagerScript component.
    /// </summary>
    PlayerDataManagerScript PDataMSc;
    ResultManagerScript ResultMSc;

    /// <summary>
    /// Set once any purchase succeeds and reported to the result manager on close; only Awake
    /// resets it.
    /// </summary>
    bool PowerUpFlg = false;

    
    /*------------------*/
    /*　　　初期化　    */
    /*------------------*/
    void Awake()
    {
        // プレイヤーマネージャーシングルトンを取得
        PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
        // リザルトマネージャーを取得
        ResultMSc = GameObject.Find("ResultManager").GetComponent<ResultManagerScript>();

		// フラグ初期化
		PowerUpFlg = false;
    }

  
    /*------------------*/
    /*　　　ボタン　    */
    /*------------------*/

    // 戻るボタン
    public void BackButton()
    {
        // 効果音
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);

        // Stops any level-up effect still showing so no row keeps its effect object active while
        // the panel is hidden.
        AllLevelUpEnd();

        // Passes whether anything was bought before the panel deactivates itself.
        ResultMSc.StoreClose(PowerUpFlg);
        gameObject.SetActive(false);
		
    }

    // 全てのレベルアップ演出終了
    void AllLevelUpEnd()
    {
        // Fixed indices 0 to 5 cover the six kinds that SetPowerUpLabelsAll redraws.
        PowerViewSc[0].LevelUpEnd();
        PowerViewSc[1].LevelUpEnd();
        PowerViewSc[2].LevelUpEnd();
        PowerViewSc[3].LevelUpEnd();
        PowerViewSc[4].LevelUpEnd();
        PowerViewSc[5].LevelUpEnd();
    }

    // ラベル全変更
    public void SetPowerUpLabelsAll()
    {
        SetPowerUpLabels(EN_LV_KIND.ATK);
        SetPowerUpLabels(EN_LV_KIND.FIRST_ATK);
        SetPowerUpLabels(EN_LV_KIND.RENZOKU_ATK);
        SetPowerUpLabels(EN_LV_KIND.HP);
        SetPowerUpLabels(EN_LV_KIND.JUMP);
        SetPowerUpLabels(EN_LV_KIND.LUCK);
        // Every purchase ends by calling this method, so refreshing the balance here keeps the
        // shown number in step with the deduction.
        SetPointNumLabel();
    }

    // ポイント数設定
    private void SetPointNumLabel()
    {
        // The #,##0 format groups thousands and shows zero as 0, e.g. 1234567 becomes 1,234,567
        // under a culture that uses comma separators.
        PointNumText.text = string.Format("{0:#,##0}", PDataMSc.GameData.Point);
    }

    // 強化ボタンの設定
    public void SetPowerUpLabels(EN_LV_KIND pkind)
    {
        // The enum value doubles as the index into both LvData and PowerViewSc.
        int tIndex = (int)pkind;

        long tUpNum = 0;

        int tLvNum = 0;
        // The stored level is zero-based: it indexes the param table directly and is shown to the
        // player as tLvNum + 1.
        tLvNum = PDataMSc.GameData.LvData[(int)pkind];

       
        // Each kind reads its own cost column from the param row for the current level; only ATK,
        // HP and JUMP can show the recommendation mark, and only while below their level cutoff
        // and affordable.
        if (pkind == EN_LV_KIND.ATK)
        {
            // For example, at stored level 5 with a cost of 300, a balance of 1,000 shows the mark
            // and a balance of 200 hides it.
            tUpNum = PDataMSc.ExPlayerData.param[tLvNum].AtkPoint;

            // SPレベルで無いとき
            if (tLvNum < 19)
            {
                // カウンターポイントより高い or MAXのレベルの時(あり得無いけど)
                if (tUpNum > PDataMSc.GameData.Point
                     || tUpNum == -1)
                {
                    PowerViewSc[tIndex].SetOsusume(false);
                }
                else
                {
                    PowerViewSc[tIndex].SetOsusume(true);
                }
            }
            else
            {
                PowerViewSc[tIndex].SetOsusume(false);
            }
        }
        else if (pkind == EN_LV_KIND.FIRST_ATK)
        {
            tUpNum = PDataMSc.ExPlayerData.param[tLvNum].FirstAtkPoint;

            // FIRST_ATK and RENZOKU_ATK never get the recommendation mark.
            PowerViewSc[tIndex].SetOsusume(false);
        }
        else if (pkind == EN_LV_KIND.RENZOKU_ATK)
        {
            tUpNum = PDataMSc.ExPlayerData.param[tLvNum].RenzokuAtkPoint;

            PowerViewSc[tIndex].SetOsusume(false);
        }
        else if (pkind == EN_LV_KIND.HP)
        {
            // HP and JUMP use a lower cutoff than ATK, so the mark can appear only at stored
            // levels 0 and 1.
            tUpNum = PDataMSc.ExPlayerData.param[tLvNum].HpNumPoint;

            // SPレベルで無いとき
            if (tLvNum < 2)
            {
                // カウンターポイントより高い or MAXのレベルの時(あり得無いけど)
                if (tUpNum > PDataMSc.GameData.Point
                     || tUpNum == -1)
                {
                    PowerViewSc[tIndex].SetOsusume(false);
                }
                else
                {
                    PowerViewSc[tIndex].SetOsusume(true);
                }
            }
            else
            {
                PowerViewSc[tIndex].SetOsusume(false);
            }

        }
        else if (pkind == EN_LV_KIND.JUMP)
        {
            tUpNum = PDataMSc.ExPlayerData.param[tLvNum].JumpNumPoint;

            // SPレベルで無いとき
            if (tLvNum < 2)
            {
                // カウンターポイントより高い or MAXのレベルの時(あり得無いけど)
                if (tUpNum > PDataMSc.GameData.Point
                     || tUpNum == -1)
                {
                    PowerViewSc[tIndex].SetOsusume(false);
                }
                else
                {
                    PowerViewSc[tIndex].SetOsusume(true);
                }
            }
            else
            {
                PowerViewSc[tIndex].SetOsusume(false);
            }

        }
        else if (pkind == EN_LV_KIND.LUCK)
        {
            // LUCK does not call SetOsusume, so its row keeps whatever mark state it already has.
            tUpNum = PDataMSc.ExPlayerData.param[tLvNum].LuckPoint;
        }

        
        // MAXの時
        if (tUpNum == -1)
            PowerViewSc[tIndex].SetLv("Max");
        else
            PowerViewSc[tIndex].SetLv("" + (tLvNum + 1));


        // MAXの時
        if (tUpNum == -1)
            PowerViewSc[tIndex].SetPoint("");
        else
            PowerViewSc[tIndex].SetPoint(string.Format("{0:#,##0}", tUpNum));




        // Same test the buy buttons use to reject a purchase, so a row is dimmed exactly when its
        // button would do nothing; with 500 points, a cost of 500 stays enabled and 501 is dimmed.
        if (tUpNum > PDataMSc.GameData.Point
            || tUpNum == -1)
            PowerViewSc[tIndex].SetEnable(false);
        else
            PowerViewSc[tIndex].SetEnable(true);

    }


    /*------------------*/
    /* 　　ステUP　 　　*/
    /*------------------*/

    public void AtkPowerUpButton()
    {        
        int tLv = PDataMSc.GameData.LvData[(int)EN_LV_KIND.ATK];
        // The cost is looked up before the level is incremented, so the price paid is the one
        // displayed for the current level.
        decimal tUpPoint = PDataMSc.ExPlayerData.param[tLv].AtkPoint;
        
        // An unaffordable or maxed upgrade returns without sound, deduction or save.
        if (tUpPoint > PDataMSc.GameData.Point
            || tUpPoint == -1)
            return;

        // 効果音
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_POWERUP, false);

        // The cost is negated so AddPoint subtracts it; 1,000 points minus a cost of 300 leaves
        // 700.
        PDataMSc.AddPoint(-tUpPoint);
        PDataMSc.GameData.LvData[(int)EN_LV_KIND.ATK]++;
        // Saved right after the level change and before any UI work.
        PDataMSc.SaveData();

        // The effect starts before the relabel; if the new level is the maximum, SetLv then hides
        // this row's cost widgets.
        PowerViewSc[(int)EN_LV_KIND.ATK].LevelUpStart();

        PowerUpFlg = true;

        // Every row is redrawn, not just this one, because the lower balance can dim or
        // un-recommend the others.
        SetPowerUpLabelsAll();
    }


    /// <summary>
    /// Same flow as AtkPowerUpButton, using the FIRST_ATK level and its FirstAtkPoint cost column.
    /// </summary>
    public void FirstAtkPowerUpButton()
    {
        int tLv = PDataMSc.GameData.LvData[(int)EN_LV_KIND.FIRST_ATK];
        long tUpPoint = PDataMSc.ExPlayerData.param[tLv].FirstAtkPoint;

        if (tUpPoint > PDataMSc.GameData.Point
            || tUpPoint == -1)
            return;

        // 効果音
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_POWERUP, false);

        PDataMSc.AddPoint(-tUpPoint);
        PDataMSc.GameData.LvData[(int)EN_LV_KIND.FIRST_ATK]++;
        PDataMSc.SaveData();

        PowerViewSc[(int)EN_LV_KIND.FIRST_ATK].LevelUpStart();

        PowerUpFlg = true;

        SetPowerUpLabelsAll();
    }

    /// <summary>
    /// Same flow as AtkPowerUpButton, using the RENZOKU_ATK level and its RenzokuAtkPoint cost
    /// column.
    /// </summary>
    public void RenzokuAtkPowerUpButton()
    {
        int tLv = PDataMSc.GameData.LvData[(int)EN_LV_KIND.RENZOKU_ATK];
        long tUpPoint = PDataMSc.ExPlayerData.param[tLv].RenzokuAtkPoint;

        if (tUpPoint > PDataMSc.GameData.Point
            || tUpPoint == -1)
            return;

        // 効果音
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_POWERUP, false);

        PDataMSc.AddPoint(-tUpPoint);
        PDataMSc.GameData.LvData[(int)EN_LV_KIND.RENZOKU_ATK]++;
        PDataMSc.SaveData();

        PowerViewSc[(int)EN_LV_KIND.RENZOKU_ATK].LevelUpStart();

        PowerUpFlg = true;

        SetPowerUpLabelsAll();
    }

    /// <summary>
    /// Same flow as AtkPowerUpButton, using the HP level and its HpNumPoint cost column.
    /// </summary>
    public void HpPowerUpButton()
    {
        int tLv = PDataMSc.GameData.LvData[(int)EN_LV_KIND.HP];
        long tUpPoint = PDataMSc.ExPlayerData.param[tLv].HpNumPoint;

        if (tUpPoint > PDataMSc.GameData.Point
            || tUpPoint == -1)
            return;

        // 効果音
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_POWERUP, false);

        PDataMSc.AddPoint(-tUpPoint);
        PDataMSc.GameData.LvData[(int)EN_LV_KIND.HP]++;
        PDataMSc.SaveData();

        PowerViewSc[(int)EN_LV_KIND.HP].LevelUpStart();

        PowerUpFlg = true;

        SetPowerUpLabelsAll();
    }

    /// <summary>
    /// Same flow as AtkPowerUpButton, using the JUMP level and its JumpNumPoint cost column.
    /// </summary>
    public void JumpPowerUpButton()
    {
        int tLv = PDataMSc.GameData.LvData[(int)EN_LV_KIND.JUMP];
        long tUpPoint = PDataMSc.ExPlayerData.param[tLv].JumpNumPoint;

        if (tUpPoint > PDataMSc.GameData.Point
            || tUpPoint == -1)
            return;

        // 効果音
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_POWERUP, false);

        PDataMSc.AddPoint(-tUpPoint);
        PDataMSc.GameData.LvData[(int)EN_LV_KIND.JUMP]++;
        PDataMSc.SaveData();

        PowerViewSc[(int)EN_LV_KIND.JUMP].LevelUpStart();

        PowerUpFlg = true;

        SetPowerUpLabelsAll();
    }

    /// <summary>
    /// Same flow as AtkPowerUpButton, using the LUCK level and its LuckPoint cost column.
    /// </summary>
    public void LuckPowerUpButton()
    {
        int tLv = PDataMSc.GameData.LvData[(int)EN_LV_KIND.LUCK];
        long tUpPoint = PDataMSc.ExPlayerData.param[tLv].LuckPoint;

        if (tUpPoint > PDataMSc.GameData.Point
            || tUpPoint == -1)
            return;

        // 効果音
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_POWERUP, false);

        PDataMSc.AddPoint(-tUpPoint);
        PDataMSc.GameData.LvData[(int)EN_LV_KIND.LUCK]++;
        PDataMSc.SaveData();

        PowerViewSc[(int)EN_LV_KIND.LUCK].LevelUpStart();

        PowerUpFlg = true;

        SetPowerUpLabelsAll();
    }


}
