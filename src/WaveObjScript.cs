/*
 * Runs one enemy wave inside a stage. Awake caches the enemies' TekiScript components, the parent
 * StageControllerScript, this wave's growth row and its stage data. WaveTekiInit then activates
 * the wave, and a coroutine waits for the RUN status before showing the warning and setting each
 * enemy's HP and EXP. While the game runs, Update spawns extra pooled stage enemies on a random
 * timer through CheckStageTeki, CreateStageTeki, StageTekiStart, CreateStagePos and
 * SetTekiShutuTime. Every 0.1 s it also checks the wave enemies' statuses and reports a cleared or
 * wiped-out wave to the stage controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaveObjScript : MonoBehaviour
{
    public int StageNo;
    public int LocalStageCt;       //そのウェーブにおける、何番目のステージか
    public int LocalWaveCt;        //ステージの中の、何回目のウェーブか

    public List<GameObject> TekiObj;
    private List<TekiScript> TekiSc;
    private int TekiCt;

    private float MsTimeCt;

    private StageControllerScript StageCtlSc;

    private bool ZenmetuFlg;
    private bool StageClearFlg;

    //敵のHPの伸び具合データ
    private Entity_WaveData.Param ExWaveData;

    //プレイヤーデータ
    private PlayerDataManagerScript PDataMSc;

    //ステージ中の敵の発生管理
    /// <summary>
    /// ステージで、敵が発生するまでのカウンター値
    /// </summary>
    [HideInInspector]
    public float STekiCt;
    //HideInspectorはデバック用、インスペクターを見えなくして、外部から値の確認をできるようにする
    private float WaveRunTime;
    //ステージデータ
    private StageDataClass NowStageDataC;

    /// <summary>
    /// Both arrays are indexed by STekiKind, so every stage enemy kind must fall in 0 to 4; their
    /// fractions scale the wave's base HP and EXP.
    /// </summary>
    private float[] StageTekiHpWari;        //ステージの敵の割合データを保持
    private float[] StageTekiExpWari;       //ステージの敵の割合データを保持



    void Awake()
    {
        //ステージの敵の割合データを作る
        StageTekiHpWari = new float[5] { 0.01f, 0.02f, 0.03f, 0.04f, 0.06f };
        StageTekiExpWari = new float[5] { 0.004f, 0.006f, 0.008f, 0.01f, 0.012f };

        MsTimeCt = 0;
        TekiCt = TekiObj.Count;
        TekiSc = new List<TekiScript>();
        for (int i = 0; i < TekiCt; i++)
        {
            TekiSc.Add(TekiObj[i].GetComponent<TekiScript>());
        }
        // The wave object must be a child of the object that holds StageControllerScript.
        StageCtlSc = this.gameObject.transform.parent.gameObject.GetComponent<StageControllerScript>();
        ZenmetuFlg = false;
        StageClearFlg = false;

        //敵のHP変化曲線を取得
        PDataMSc = PlayerDataManagerScript.Instance;
        // The growth row for this wave is the first wave number of StageNo plus LocalWaveCt.
        ExWaveData = PDataMSc.ExWaveData.param[RunGameManagerScript.Instance.ReqStageNoToStartWaveNo(StageNo) + LocalWaveCt];


        //ステージデータを読み込むで使う
        NowStageDataC = StageCtlSc.StageDatas[LocalStageCt];
        WaveRunTime = 0;
        // A tiny start value makes the first stage-enemy group appear almost as soon as the game
        // enters RUN.
        STekiCt = 0.01f;

    }

    // Update is called once per frame
    void Update()
    {
        // Outside RUN, RUN_START and RUN_END the wave is frozen; once ZenmetuFlg is set, the
        // checks stop until WaveTekiInit clears it.
        if (RunGameManagerScript.Instance.Status != EN_GAME_STATUS.RUN 
            && RunGameManagerScript.Instance.Status != EN_GAME_STATUS.RUN_START
            && RunGameManagerScript.Instance.Status != EN_GAME_STATUS.RUN_END)
        {
            return;
        }

        if(ZenmetuFlg) { return;}

        CheckStageTeki();

        //ウェーブで発生させた、敵が全部死んだ時
        MsTimeCt += Time.deltaTime;
        // Statuses are checked at most every 0.1 s; subtracting 0.1 rather than resetting keeps
        // the leftover time.
        if (MsTimeCt >= 0.1f)
        {
            bool zenmetu = true;
            bool stageclear = true;

            // stageclear stays true only if every enemy has status WAIT or later, and the first
            // enemy below WAIT ends the scan. zenmetu needs DESTROY on each enemy scanned. With no
            // enemies, both stay true.
            for (int i = 0; i < TekiCt; i++)
            {
                if (TekiSc[i].Teki_Status != EN_TEKI_STATUS.DESTROY)
                {
                    zenmetu = false;
                }

                if(TekiSc[i].Teki_Status < EN_TEKI_STATUS.WAIT)
                {
                    stageclear = false;
                    break;
                }
            }

            //敵を全部倒したとき
            if (!StageClearFlg && stageclear)
            {
                // The clear is handled once per wave: it sets RUN_END, and for any wave but the
                // last it also reports the wipe-out right away.
                StageClearFlg = true;

                //ゲームがランゲーでなくなった、ことを伝える
                //カウントを止めるため
                RunGameManagerScript.Instance.SetStatus(EN_GAME_STATUS.RUN_END);

                //ラストウェーブじゃない時
                if (!StageCtlSc.CheckLastWave())
                {
                    StageCtlSc.NowWaveTekiZenmetu();
                    ZenmetuFlg = true;
                }

            }

            //敵の親のゲームオブジェクトが消滅している時
            if(zenmetu)
            {
                // Separately from the clear, DESTROY on every enemy also reports the wipe-out and
                // stops further checks.
                StageCtlSc.NowWaveTekiZenmetu();
                ZenmetuFlg = true;
            }

            MsTimeCt -= 0.1f;
        }
    }

    //ステージの中の敵発生管理
    private void CheckStageTeki()
    {
        if (RunGameManagerScript.Instance.Status == EN_GAME_STATUS.RUN)
        {
            WaveRunTime += Time.deltaTime;

            // While a spawn group is in progress STekiCt stays at or below zero, so no new group
            // starts until SetTekiShutuTime runs at the end of StageTekiStart.
            if(STekiCt <= 0) { return; }

            //敵発生時間のカウント
            STekiCt -= Time.deltaTime;

            if(STekiCt <= 0)
            {
                CreateStageTeki();
            }
        }
    }

    private void CreateStageTeki()
    {
        //敵の種類から、発生させる敵を決める
        int kind_idx = UnityEngine.Random.Range(0, NowStageDataC.StageTekiKind.Length);
        // First a random kind from the stage's list is chosen, then a random spawn pattern allowed
        // for that kind.
        StageTekiDataSt stedata = StageCtlSc.StageTekiData[(int)NowStageDataC.StageTekiKind[kind_idx]];


        //敵の発生から、発生場所を決める
        int shutu_idx = UnityEngine.Random.Range(0, stedata.ShutuKind.Length);
        STekiShutuSt shutu_data = StageCtlSc.StageShutuDatas[(int)stedata.ShutuKind[shutu_idx]];

        //敵の発生場所
        switch (shutu_data.StageTekiShutugenP)
        {
            case EN_STEKI_SHUTU_PATARN.RANDOM_POS:
            case EN_STEKI_SHUTU_PATARN.KOTEI_POS:
            case EN_STEKI_SHUTU_PATARN.VER_4:
            case EN_STEKI_SHUTU_PATARN.HOL_1:
            case EN_STEKI_SHUTU_PATARN.V_KATA:
            case EN_STEKI_SHUTU_PATARN.NANAME_1:
            case EN_STEKI_SHUTU_PATARN.NANAME_2:
            case EN_STEKI_SHUTU_PATARN.UP_DOWN_5_NANAMEMOVE:
            case EN_STEKI_SHUTU_PATARN.DOWN_UP_5_NANAMEMOVE:
            case EN_STEKI_SHUTU_PATARN.NANAME_6_CROSS:
                StartCoroutine(StageTekiStart(shutu_data, stedata, 0));
                break;
            //一対2
            case EN_STEKI_SHUTU_PATARN.HOL_2:
                // HOL_2 runs two coroutines, kind 0 for the upper row and kind 1 for the lower;
                // each resets the timer when it finishes, so the later one sets the final wait.
                StartCoroutine(StageTekiStart(shutu_data, stedata, 0));
                StartCoroutine(StageTekiStart(shutu_data, stedata, 1));
                break;
        }
    }

    /// <summary>
    /// ステージ中の発生の仕方を制御
    /// </summary>
    /// <param name="shutu_data"></param>
    private IEnumerator StageTekiStart(STekiShutuSt shutu_data, StageTekiDataSt steki_data, int kind)
    {

        //敵生成Yポジション初期化
        float ty = -100;
        // ty = -100 marks a random position, and CreateStagePos treats any value below -99 that
        // way.
        int ren_ct = shutu_data.RenzokuCt;

        //Posを決める
        if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.RANDOM_POS)
        {
            //敵発生位置が完全ランダムな場合
            ty = -100f;
        }
        else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.KOTEI_POS)
        {
            //敵発生位置が固定の場合
            ty = shutu_data.fPara1;
        }
        else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.HOL_1)
        {
            //横に一列で敵発生
            ty = Random.Range(-2.5f, 3f);
        }
        else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.HOL_2)
        {
            //横に二列で敵発生
            if (kind == 0)
            {
                ty = Random.Range(0.5f, 3f);
            }
            else
            {
                ty = Random.Range(-2.5f, 0f);
            }
        }
        else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.V_KATA)
        {
            // V_KATA and NANAME override the repeat count so that ct stays inside their fixed
            // tables: 3 steps for Vkata_Num and 4 for the NANAME rows.
            ren_ct = 3;
        }
        else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.NANAME_1 || shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.NANAME_2)
        {
            ren_ct = 4;
        }

        //最初に発生させる
        CreateStagePos(shutu_data, steki_data, ty, 0);

        //連続生成のカウントが一以上あるとき
        if (ren_ct > 0)
        {
            // The first group spawns at once, and ren_ct - 1 more follow every RenzokuTime; with
            // RenzokuCt 0 or 1 only one group spawns. Leaving RUN ends the coroutine without
            // calling SetTekiShutuTime, so STekiCt stays at or below zero and no further groups
            // spawn for this wave.
            for (int i = 0; i < ren_ct - 1; i++)
            {
                yield return new WaitForSeconds(shutu_data.RenzokuTime);
                if (RunGameManagerScript.Instance.Status == EN_GAME_STATUS.RUN)
                {
                    CreateStagePos(shutu_data, steki_data, ty, i + 1);
                }
                else
                {
                    //Runじゃなかった時
                    yield break;
                }

            }
        }

        
        //次の敵までの時間
        SetTekiShutuTime(steki_data.NextTekiWaitBai);
    }

    /// <summary>
    /// ステージ敵の出現時間をセット
    /// </summary>
    private void SetTekiShutuTime(float keisuu)
    {
        //敵出現時間
        STekiCt = UnityEngine.Random.Range(NowStageDataC.STekiCtMin, NowStageDataC.STekiCtMax);

        //中間BOSSと各ステージBOSSが出現したら、STekiCtを短くしてどんどん敵を出すように
        if (RunGameManagerScript.Instance.AreaGageKind == EN_AREA_GAGE_KIND.STAGE1_BOSS
        || RunGameManagerScript.Instance.AreaGageKind == EN_AREA_GAGE_KIND.STAGE2_BOSS
        || RunGameManagerScript.Instance.AreaGageKind == EN_AREA_GAGE_KIND.STAGE3_BOSS
        || RunGameManagerScript.Instance.AreaGageKind == EN_AREA_GAGE_KIND.STAGE1_TYUUBOSS
        || RunGameManagerScript.Instance.AreaGageKind == EN_AREA_GAGE_KIND.STAGE2_TYUUBOSS
        || RunGameManagerScript.Instance.AreaGageKind == EN_AREA_GAGE_KIND.STAGE3_TYUUBOSS)
        {
            //最大で出現間隔を倍にする
            float tf = 2 - (RunGameManagerScript.Instance.AreaGageCt * 0.033f);
            // During boss phases the factor falls by 0.033 per gauge step: AreaGageCt 0 gives 2,
            // 30 gives 1.01, and from 55 on it is held at 0.2.
            if(tf < 0.2f) { tf = 0.2f; }
            STekiCt = STekiCt * tf;
        }
        
        // keisuu is the kind's NextTekiWaitBai; whatever the product, the wait is never below 0.2
        // s.
        STekiCt *= keisuu;
        if(STekiCt <= 0.2f) { STekiCt = 0.2f; }
    }

    /// <summary>
    /// ステージ敵の発生地点を決めて生成
    /// </summary>
    private void CreateStagePos(STekiShutuSt shutu_data, StageTekiDataSt steki_data, float ty, int ct)
    {
        //固定の配置
        float[] SakujoYPos = new float[4] { 2.9f, 1.1f, -0.7f, -2.5f };
        float[] TateGetu_Y = new float[2] {2, -2 };
        float[] TateHoshi_Y = new float[2] { 1f, -1f };
        // Left at its default of zero, so the third V_KATA step places its single enemy at y = 0.
        float[] TateYa_Y = new float[2];
        int[] Vkata_Num = new int[3] { 2, 2, 1 };

        float[] NanameYPos = new float[]
        {
            2.9f, 1.1f, -0.7f, -2.5f     //右下がり
        };
        float[] NanameYPos_Gyaku = new float[]
        {
            -2.5f, -0.7f, 1.1f, 2.9f
        };

        //どっちにもよらない
        float[] UpDown5_YPos = new float[] { 7, 5.5f, 4f, 2.5f, 1f };
        float[] DownUp5_YPos = new float[] { -7, -5.5f, -4f, -2.5f, -1f };

        float[] NanameCross_YPos = new float[] { -5f, -4f, -3f, 3f, 4f, 5f };

        bool KoteiPos = true;

        //調整用
        float TekiYPosTyousei = 0;
        Vector3 t_move_vec = Vector3.zero;


        //敵の発生ポジションがランダムかどうか
        if (ty < -99)
        {
            KoteiPos = false;
        }

        // Base HP is the wave's TekiHp times the kind's fraction; for example, TekiHp 1000 with
        // kind 4 gives 60.
        double hp = ExWaveData.TekiHp * StageTekiHpWari[(int)steki_data.STekiKind];

        //タイムアタックで、時間経過したら追加
        if (RunGameManagerScript.Instance.AreaGageCt > 30)
        {
            // Past gauge count 30, HP grows by 2% per step: AreaGageCt 40 gives a factor of 1.2.
            float tf = (RunGameManagerScript.Instance.AreaGageCt - 30) * 0.02f + 1;
            hp *= tf;
            Debug.Log("時間けいか下から、ステージの敵 tf = " + tf);
        }

        // EXP is truncated to a whole number and floored at 2, then halved in the first wave of
        // the first local stage, where it can therefore be 1.
        long exp = (long)((double)ExWaveData.TekiExp * StageTekiExpWari[(int)steki_data.STekiKind]);
        if (exp < 2)
        {
            exp = 2;
        }

        if(LocalWaveCt == 0 && LocalStageCt == 0)
        {
            //最初の小エビの経験値を多少渋めに
            exp = exp / 2;
        }

        // The number of enemies per group comes from the data unless the pattern fixes it.
        int tekinum = shutu_data.STekiNum;

        //発生パターン別の生成数
        if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.VER_4)
        {
            tekinum = 4;
        }
        //Vカタ
        else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.V_KATA)
        {
            tekinum = Vkata_Num[ct];
        }
        else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.NANAME_1
            || shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.NANAME_2)
        {
            tekinum = 1;
        }
        //ナナメ
        else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.UP_DOWN_5_NANAMEMOVE)
        {
            tekinum = 5;

            // The five-enemy diagonal patterns pick a vertical drift of 0.8 to 2 and shift the
            // whole column by up to 2; UP_DOWN starts high and drifts down, DOWN_UP starts low and
            // drifts up.
            t_move_vec = Vector3.down * Random.Range(0.8f, 2f);
            TekiYPosTyousei = Random.Range(0f, 2f);
        }
        else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.DOWN_UP_5_NANAMEMOVE)
        {
            tekinum = 5;

            t_move_vec = Vector3.up * Random.Range(0.8f, 2f);
            TekiYPosTyousei = Random.Range(-2f, 0f);
        }
        else if(shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.NANAME_6_CROSS)
        {
            tekinum = 6;
        }

        for (int j = 0; j < tekinum; j++)
        {
            if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.VER_4)
            {
                ty = SakujoYPos[j];
            }
            else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.NANAME_1)
            {
                ty = NanameYPos[ct];
            }
            else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.NANAME_2)
            {
                ty = NanameYPos_Gyaku[ct];
            }

            else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.UP_DOWN_5_NANAMEMOVE)
            {
                ty = UpDown5_YPos[j] + TekiYPosTyousei;
            }
            else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.DOWN_UP_5_NANAMEMOVE)
            {
                ty = DownUp5_YPos[j] + TekiYPosTyousei;
            }
            else if(shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.NANAME_6_CROSS)
            {
                // Three enemies start low and move up at 1.2, and three start high and move down,
                // so the two groups cross.
                if(j < 3)
                {
                    t_move_vec = Vector3.up * 1.2f;
                }
                else
                {
                    t_move_vec = Vector3.down * 1.2f;
                }
                ty = NanameCross_YPos[j];

            }

            //縦型
            else if (shutu_data.StageTekiShutugenP == EN_STEKI_SHUTU_PATARN.V_KATA)
            {
                if (ct == 0)
                {
                    ty = TateGetu_Y[j];
                }
                else if (ct == 1)
                {
                    ty = TateHoshi_Y[j];
                }
                else
                {
                    ty = TateYa_Y[0];
                }
            }
            //全て随機
            else if (!KoteiPos)
            {
                // Of the patterns CreateStageTeki starts, only RANDOM_POS arrives here with ty at
                // -100; KOTEI_POS, HOL_1 and HOL_2 keep the ty passed in for every enemy.
                ty = GetYPos(tekinum, j);
            }

            //プールから生成
            GameObject steki = StageCtlSc.StageTekiPoolObj[steki_data.No * 2].GetInstance();

            // Every stage enemy enters at x = 13.
            Vector3 SPos = new Vector3(13f, ty, 0);
            if (steki != null)
            {
                steki.transform.position = SPos;
                StageTekiScript tekis = steki.GetComponent<StageTekiScript>();
                tekis.InitStageTeki(hp, ExWaveData.TekiHpKeisuu, exp);
                tekis.SetStageTekiData(steki_data, t_move_vec);

                tekis.SetObjectSize(steki_data.SizeBai);

                steki.SetActive(true);
            }
            else
            {
                Debug.LogError("敵のプールが足りないよ");
            }

        }
    }

    /// <summary>
    /// ランダムのポジション決定専用
    /// </summary>
    /// <param name="teki_num"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    private float GetYPos(int teki_num, int index)
    {
        // Gives each index its own vertical band between about -2.4 and 3. One enemy may go
        // anywhere, two take the upper and lower halves, and three take three bands. With four or
        // more, indexes 0 to 2 have their own bands and all others share the bottom band from -2.4
        // to -1.5.
        float ty = 0;
        if (teki_num == 1)
        {
            ty = Random.Range(-2.4f, 3f);
        }
        else if (teki_num == 2)
        {
            if (index == 0)
            {
                ty = Random.Range(1f, 3f);
            }
            else
            {
                ty = Random.Range(-2.4f, 0f);
            }
        }
        else if (teki_num == 3)
        {
            if (index == 0)
            {
                ty = Random.Range(1.6f, 3f);
            }
            else if (index == 1)
            {
                ty = Random.Range(-0.2f, 1.1f);
            }
            else
            {
                ty = Random.Range(-2.4f, -0.7f);
            }
        }
        else
        {
            if (index == 0)
            {
                ty = Random.Range(2f, 3f);
            }
            else if (index == 1)
            {
                ty = Random.Range(0.5f, 1.5f);
            }
            else if (index == 2)
            {
                ty = Random.Range(-1f, 0f);
            }
            else
            {
                ty = Random.Range(-2.4f, -1.5f);
            }
        }

        return ty;
    }




    //敵を配置して動かす
    public void WaveTekiInit(int stageno, float wait_ct)
    {
        // Resets the status-check state so that a reused wave can clear again, then shows the wave
        // at the local origin before the setup coroutine starts.
        MsTimeCt = 0;

        ZenmetuFlg = false;
        StageClearFlg = false;
        WaveOnOff(true);

        StartCoroutine(TekiCreateCorotine(wait_ct, stageno));

    }

    //カウントのアニメーションを入れるから、コルーチンで対応
    private IEnumerator TekiCreateCorotine(float wait_ct, int stageno)
    {
        // wait_ct delays the setup, and the loop below then waits frame by frame until the status
        // is RUN.
        yield return new WaitForSeconds(wait_ct);

        //敵をウェーブ別に生成したタイミングで、
        //そのエリアの中間ステージゲージのデータをセットする
        StageCtlSc.SetAreaGageKind(stageno, LocalWaveCt, true);

        //敵の初期化
        while (true)
        {
            //ゲームステータスがランゲー中か
            if (RunGameManagerScript.Instance.Status == EN_GAME_STATUS.RUN)
            {
                //ランゲー中だったら、このウェーブは開始
                break;
            }
            yield return null;
        }

        if (RunGameManagerScript.Instance.Status == EN_GAME_STATUS.RUN)
        {
            //ウォーニング演出
            RunGameManagerScript.Instance.WarrningStart();

            TekiCt = TekiObj.Count;

            //ここからステージ敵のHP計算
            int stage_num = PlayerDataManagerScript.Instance.GameData.StageWaveClearNo[PDataMSc.GameData.StageClearNo] + (PDataMSc.GameData.StageClearNo) * 2;
            // stage_num and wave_num put the player's progress and this wave on one scale of two
            // waves per stage.
            int wave_num = StageNo * 2 + LocalWaveCt;

            //ここのマジックナンバーが、ステージ降下の量を決めている
            double keisuu = 1;
            if (stage_num > wave_num)
            {
                //現在クリアしているステージよりも、自分のステージが低い時
                double[] keisuu_data = new double[6] { 1, 0.75, 0.65, 0.6, 0.55, 0.5 };
                // A wave behind the player's progress gets weaker enemies: 1 behind multiplies HP
                // by 0.75, 3 behind by 0.6, and 5 or more by 0.5; stage_num 7 with wave_num 3
                // gives 0.55.
                int sa = stage_num - wave_num;
                if (sa > 5)
                {
                    sa = 5;
                }
                else if (sa < 0)
                {
                    sa = 0;
                }
                keisuu = keisuu_data[sa];
            }

            //雑魚敵 初期化
            for (int i = 0; i < TekiCt; i++)
            {
                double hp = ExWaveData.TekiHp * TekiSc[i].WaveHpWariai;

                // The 1.3 bonus for local stage 2, wave 1 replaces the boss bonus of 1.2 rather
                // than stacking with it; EXP is not reduced by keisuu.
                if (LocalStageCt == 2 && LocalWaveCt == 1)
                {
                    //ステージ3-2 の敵の強さを保障
                    hp = hp * 1.3f;
                }
                else if(TekiSc[i].TekiType == EN_TEKI_TYPE.BOSS)
                {
                    hp = hp * 1.2f;
                }

                hp = hp * keisuu;
                long exp = (long)((double)ExWaveData.TekiExp * TekiSc[i].WaveExpWariai);

                TekiSc[i].InitTeki(i, hp, ExWaveData.TekiHpKeisuu, exp);

            }
        }
    }

    //WaveObjのオンオフ
    public void WaveOnOff(bool tb)
    {
        // Turning the wave off moves it 30 units right of its parent before deactivating it.
        if (tb)
        {
            this.gameObject.transform.localPosition = Vector3.zero;
        }
        else
        {
            this.gameObject.transform.localPosition = new Vector3(30f, 0, 0);
        }

        this.gameObject.SetActive(tb);
    }

    /// <summary>
    /// Returns the leftmost living enemy (status below WAIT) whose x is under 10 and writes its
    /// position into fx and fy; if none qualifies, it returns false and leaves both untouched.
    /// </summary>
    public bool ReqTekiPos(ref float fx, ref float fy)
    {
        bool ret_b = false;
        float min_x = 10f;

        for (int i = 0; i < TekiCt; i++)
        {
            //生きている敵を調査
            if (TekiSc[i].Teki_Status < EN_TEKI_STATUS.WAIT)
            {
                if(TekiSc[i].gameObject.transform.position.x < min_x)
                {
                    fx = TekiSc[i].gameObject.transform.position.x;
                    fy = TekiSc[i].gameObject.transform.position.y;
                    min_x = fx;
                    ret_b = true;
                }
            }
        }

        return ret_b;
        
    }


}
