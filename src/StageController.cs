/*
 * Holds per-stage data and drives stage start-up and wave progression. Start hides the children
 * and builds the enemy pools, then a coroutine waits for ground data and BEFORE_RUN, briefly
 * activates every pooled object to collect the ground scripts, and reports GROUND_OK. StartWave
 * waits, schedules hiding of the previous wave, and waits until the target wave object is
 * inactive. It then sets the area gauge from saved progress, initialises the wave and sets RUN.
 * NowWaveTekiZenmetu advances WaveNo and either ends the stage or starts the next wave. StageDatas
 * is always indexed by RGManager.AreaNaiStageNo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using MoreMountains.InfiniteRunnerEngine;

/// <summary>
/// ステージ切り替えデータclass
/// </summary>
[System.Serializable]
public class StageDataClass
{
    /// <summary>
    /// Supplies the background materials and the ground sprites, which are indexed by the int value
    /// of EN_GROUND_KIND.
    /// </summary>
    public StageImageDataScript StageImageSc;

    /// <summary>
    /// Indexed by WaveNo; its length decides when the stage's last wave is reached.
    /// </summary>
    public GameObject[] WaveObj;                // WAVE用オブジェクト

    /// <summary>
    /// Filled at run time through SetStageGround and reordered by MakeGoundObj.
    /// </summary>
    [HideInInspector]
    public List<GameObject> GroundObj;          // ステージ地形用オブジェクト

    /// <summary>
    /// SetStageGround matches these names against whole object names, while MakeGoundObj matches
    /// them against the part of a name before the first '-'.
    /// </summary>
    public GameObject[] GroundBase;             // ステージ地形用オブジェクト
    public float STekiCtMin = 1.0f;             // サブ敵の基本実績最小秒数
    public float STekiCtMax = 3.0f;             // サブ敵の基本実績最大秒数
    public EN_STAGE_TEKI_KIND[] StageTekiKind;  // ステージの敵種類
}

/// <summary>
/// ステージコントローラクラス
/// </summary>
public class StageControllerScript : MonoBehaviour
{
    /// <summary>
    /// 現在のウェーブ
    /// </summary>
    [HideInInspector]
    public int WaveNo;

    /// <summary>
    /// Ground用のタグオブジェクト
    /// </summary>
    private GameObject[] GroundTagObj = null;

    /// <summary>
    /// ガウンド用のオブジェクト
    /// </summary>
    [HideInInspector]
    public GroundObjScript[] GroundObjSc = null;

    /// <summary>
    /// ステージデータ
    /// </summary>
    public StageDataClass[] StageDatas;

    /// <summary>
    /// ズームアウトフラグ
    /// </summary>
    [HideInInspector]
    public bool ZoomOutFlg;

    /// <summary>
    /// ゲームマネージャ
    /// </summary>
    private RunGameManagerScript RGManager;

    public GameObject[] TekiBaseObj;
    public StageTekiDataSt[] StageTekiData;
    public STekiShutuSt[] StageShutuDatas;
    /// <summary>
    /// Two slots per StageTekiData entry: index i*2 holds the enemy pool and i*2+1 the attack pool,
    /// which stays null when AtkObj is null.
    /// </summary>
    [HideInInspector]
    public PoolScript[] StageTekiPoolObj;           // 使用する敵のプール

    /// <summary>
    /// Each GroundObj list is created here so it exists before SetStageGround can add to it.
    /// </summary>
    private void Awake()
    {
        // ステージウェーブオブジェクト初期化
        for (int i = 0; i < StageDatas.Length; i++)
        {
            StageDatas[i].GroundObj = new List<GameObject>();
        }

        // シングルトンチェック
        RGManager = RunGameManagerScript.Instance;
    }

    private void Start()
    {
        WaveNo = 0;

        ZoomOutFlg = false;

        // Only direct children are deactivated, which also hides everything beneath them.
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            //子オブジェクトを非表示に
            this.gameObject.transform.GetChild(i).gameObject.SetActive(false);
        }

        SetPoolData();

        // The ground lookup is deferred to a coroutine because it must wait on the manager's
        // status.
        StartCoroutine(StartFuncCo());
    }

    /// <summary>
    /// Updateを止めるため、Startになっていた関数をコルーチンへ
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartFuncCo()
    {
        // ゲームOKになるまで待つ
        while (RGManager.MultiPooler.GroundDataOKFlg == false)
        {
            // Polls once per frame until the multi-pooler reports its ground data ready.
            yield return null;
        }

        while (RGManager.Status != EN_GAME_STATUS.BEFORE_RUN)
        {
            yield return null;
        }

        // ゲームOKになったので実際の地面を取得前にSetActive
        RGManager.MultiPooler.SetAllPoolObjectActive(true);
        // Waits one frame after activation, because FindGameObjectsWithTag only returns active
        // objects.
        yield return null;

        // 地面オブジェクトをシーンから探索
        GroundTagObj = GameObject.FindGameObjectsWithTag("GroundSpriteTag");
        // The array is sized to the number of tagged objects found, in the order returned by the
        // search.
        GroundObjSc = new GroundObjScript[GroundTagObj.Length];
        for (int i = 0; i < GroundTagObj.Length; i++)
        {
            GroundObjSc[i] = GroundTagObj[i].GetComponent<GroundObjScript>();
        }

        // The pooled objects are hidden again and a frame passes before GROUND_OK is announced.
        RGManager.MultiPooler.SetAllPoolObjectActive(false);
        yield return null;

        RGManager.SetStatus(EN_GAME_STATUS.GROUND_OK);
    }

    /// <summary>
    /// ステージ地形オブジェクトのセット
    /// </summary>
    /// <param name="go"></param>
    public void SetStageGround(GameObject go, string ground_name)
    {
        // The object is added to every stage whose GroundBase has an entry with exactly this name,
        // so a name that occurs twice adds it twice.
        for (int i = 0; i < StageDatas.Length; i++)
        {
            for (int no = 0; no < StageDatas[i].GroundBase.Length; no++)
            {
                if (ground_name == StageDatas[i].GroundBase[no].name)
                {
                    StageDatas[i].GroundObj.Add(go);
                }
            }
        }
    }

    /// <summary>
    /// 現在の大ステージ番号取得
    /// </summary>
    /// <returns></returns>
    public int GetStageNo()
    {
        // シングルトンチェック
        if (RGManager == null)
        {
            // Fetched lazily so this also works when called before Awake.
            RGManager = RunGameManagerScript.Instance;
        }

        return RGManager.StageNo;
    }

    /// <summary>
    /// 現在のステージ番号セット(ch_flg:章変更時true)
    /// </summary>
    public void SetStageNo(bool ch_flg, bool fflg = false)
    {
        // ch_flg true refreshes the images, resets the wave to 0 and starts the run animation. If
        // ch_flg is false, fflg alone refreshes only the images, and with both false nothing
        // happens.
        if (ch_flg)
        {
            SetStageImage();

            SetBackGroundImage();

            SetWaveNo(0);

            // プレイヤーの走りアニメ
            if (RGManager.CurrentPlayableCharacters != null)
            {
                RGManager.CurrentPlayableCharacters.PlayerAnimeRun();
            }
        }
        else
        {// 画像のみ変更
            if (fflg)
            {
                SetStageImage();

                SetBackGroundImage();
            }
        }
    }

    private void SetBackGroundImage()
    {
        // Layer 0 receives the back material and layer 1 the decoration material of the current
        // stage.
        RGManager.BGImageMSc.SetBackGround(0, StageDatas[RGManager.AreaNaiStageNo].StageImageSc.BackMaterial);
        RGManager.BGImageMSc.SetBackGround(1, StageDatas[RGManager.AreaNaiStageNo].StageImageSc.DecoMaterial);
    }

    /// <summary>
    /// Wave番号のセット
    /// </summary>
    /// <param name="wno"></param>
    public void SetWaveNo(int wno)
    {
        WaveNo = wno;
    }

    /// <summary>
    /// 区間ゲージのアイコン種類設定
    /// </summary>
    /// <param name="areanai"></param>
    public void SetAreaGageKind(int areanai_sno, int wno, bool clear_flg)
    {
        // For example, areanai_sno 1 with wno 0 gives STAGE2_1, and with any nonzero wno gives
        // STAGE2_2. Any areanai_sno other than 0 or 1 falls to the STAGE3 values.
        if (wno == 0)
        {
            if (areanai_sno == 0)
            {
                RGManager.AreaGageKind = EN_AREA_GAGE_KIND.STAGE1_1;
            }
            else if (areanai_sno == 1)
            {
                RGManager.AreaGageKind = EN_AREA_GAGE_KIND.STAGE2_1;
            }
            else
            {
                RGManager.AreaGageKind = EN_AREA_GAGE_KIND.STAGE3_1;
            }
        }
        else
        {
            if (areanai_sno == 0)
            {
                RGManager.AreaGageKind = EN_AREA_GAGE_KIND.STAGE1_2;
            }
            else if (areanai_sno == 1)
            {
                RGManager.AreaGageKind = EN_AREA_GAGE_KIND.STAGE2_2;
            }
            else
            {
                RGManager.AreaGageKind = EN_AREA_GAGE_KIND.STAGE3_2;
            }
        }

        if (clear_flg)
        {
            // A cleared section moves to the next enum value after the chosen one and restarts the
            // gauge count.
            RGManager.AreaGageKind = RGManager.AreaGageKind + 1;

            RGManager.AreaGageCt = 0;
        }

        RGManager.SetAreaGagePlayer();
    }

    /// <summary>
    /// 次ウェーブ開始
    /// </summary>
    public void StartWave(float wait_time, int stageno)
    {
        StartCoroutine(StartNextWaveCoroutine(wait_time, stageno));
    }

    private IEnumerator OldWaveNonActiveCoro()
    {
        yield return new WaitForSeconds(2.0f);

        // 前Waveを非表示化
        NotActiveOldWaveObj();
    }

    /// <summary>
    /// 次のウェーブへ移行するコルーチン
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartNextWaveCoroutine(float wait_time, int stageno)
    {
        // WAIT時間だけ待つ
        yield return new WaitForSeconds(wait_time);

        // Runs alongside this coroutine and hides wave WaveNo-1 two seconds after wait_time has
        // elapsed.
        StartCoroutine(OldWaveNonActiveCoro());

        GameObject targetwaveobj = StageDatas[RGManager.AreaNaiStageNo].WaveObj[WaveNo];//生成するウェーブオブジェクト

        WaveObjScript wsc = targetwaveobj.GetComponent<WaveObjScript>();

        // 非アクティブ化を待つ
        while (wsc.gameObject.activeSelf)
        {
            // If the wave object is already inactive, this loop passes at once.
            yield return null;
        }

        // 初回ウェーブ以外ならBGM再生
        if (WaveNo != 0)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(EN_BGM_KIND.BGM_BATTLE);
        }

        float run_time;

        // For example, StageClearNo 5 on StageNo 2 gives a difference of 3, which is at least 2,
        // so run_time is 2.0 for the first wave and 0.3 after it. Otherwise an already-cleared
        // wave gets 3.0. An uncleared wave gets 8.0 when StageClearNo ≤ StageNo and StageClearNo
        // is not 99, and 3.0 in every other case.
        if ((SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.StageClearNo - RGManager.StageNo) >= 2)
        {
            if (WaveNo == 0)
            {
                run_time = 2.0f;
            }
            else
            {
                run_time = 0.3f;
            }
        }
        else
        {
            int cl_wno = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.StageWaveClearNo[RGManager.StageNo];
            if (cl_wno > WaveNo)
            {
                run_time = 3.0f;
            }
            else if (SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.StageClearNo <= RGManager.StageNo
                && SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.StageClearNo != 99)
            {
                run_time = 8.0f;
            }
            else
            {
                run_time = 3.0f;
            }
        }

        // The gauge base is fixed at 8, and the count starts from the run time chosen above.
        RGManager.BaseAreaGage = 8.0f;
        RGManager.AreaGageCt = run_time;

        SetAreaGageKind(stageno, WaveNo, false);

        wsc.WaveTekiInit(stageno, run_time);

        // Overrides whatever STekiCt WaveTekiInit set, so the first sub-enemy timer starts at 0.5.
        wsc.STekiCt = 0.5f;

        // プレイヤーの走らせ
        RGManager.ChangeRunStatus();

        // A zero-second wait still resumes on a later frame, so RUN is set after ChangeRunStatus
        // has taken effect.
        yield return new WaitForSeconds(0.0f);

        RGManager.SetStatus(EN_GAME_STATUS.RUN);
    }

    /// <summary>
    /// ZoomOutフラグをオンにする(Animationから呼ばれる予定)
    /// </summary>
    private void ZoomOutFunc()
    {
        ZoomOutFlg = true;
    }

    /// <summary>
    /// Zoomフラグを戻す
    /// </summary>
    public void ZoomModosuFunc()
    {
        // Restores the death bounds to x 9 and y 7, leaving z unchanged.
        ZoomOutFlg = false;
        Vector3 v = LevelManager.Instance.DeathBounds.extents;
        v.x = 9.0f;
        v.y = 7.0f;
        LevelManager.Instance.DeathBounds.extents = v;
    }

    /// <summary>
    /// scaleをVECと元サイズから決定
    /// </summary>
    /// <param name="val"></param>
    private void ValueChange(float val)
    {
        float cam_size = 5.0f + 2.5f * val;
        Vector3 transform_val = new Vector3(2.0f + (1.25f + 0.01f) * val, -1.0f, 0.0f);
        Vector3 v = LevelManager.Instance.DeathBounds.extents;
        // For example, val 2 gives x = 3.4 and y = 11.0.
        v.x = 3.0f + 0.2f * val;        // 9.0
        v.y = 8.0f + 1.5f * val;        // 7.0

        LevelManager.Instance.DeathBounds.extents = v;
    }

    /// <summary>
    /// 前Waveを非表示化
    /// </summary>
    public void NotActiveOldWaveObj()
    {
        // 最初のWave以外なら
        if (WaveNo != 0)
        {
            // WaveNo 0 has no previous wave, so nothing is hidden.
            StageDatas[RGManager.AreaNaiStageNo].WaveObj[WaveNo - 1].GetComponent<WaveObjScript>().WaveOnOff(false);
        }
    }

    /// <summary>
    /// 最終Wave判定
    /// </summary>
    public bool CheckLastWave()
    {
        // For example, with 3 wave objects, WaveNo 2 gives 3 >= 3, so it is the last wave.
        if ((WaveNo + 1) >= StageDatas[RGManager.AreaNaiStageNo].WaveObj.Length)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 現在のウェーブの敵を全滅させた時に呼ばれる
    /// </summary>
    public void NowWaveTekiZenmetu()
    {
        // WaveNo is advanced first, so the saved value equals the number of waves cleared, and the
        // save only ever increases.
        WaveNo++;
        if (SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.StageWaveClearNo[RGManager.StageNo] < WaveNo)
        {
            SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.StageWaveClearNo[RGManager.StageNo] = WaveNo;
        }

        // ステージ終了の判定
        if (WaveNo >= StageDatas[RGManager.AreaNaiStageNo].WaveObj.Length)
        {
            // Reached once the cleared wave was the stage's last wave object.
            RGManager.NextStage();
        }
        else
        {
            // 現在区間ステージ番号を渡す(LAST用)
            StartWave(0.1f, RGManager.AreaNaiStageNo);
        }
    }

    /// <summary>
    /// 現在のステージの敵の位置を取得できれば取得してTrue
    /// 今のWAVEオブジェクト内の範囲で取得
    /// </summary>
    /// <param name="fx"></param>
    /// <param name="fy"></param>
    /// <returns></returns>
    public bool NowStageTekiPos(ref float fx, ref float fy)
    {
        // Returns true only when the current stage entry and its current wave object both exist;
        // each bounds check runs before the element it guards is read.
        if (StageDatas.Length < (RGManager.AreaNaiStageNo + 1))
        {
            return false;
        }

        if (StageDatas[RGManager.AreaNaiStageNo] == null)
        {
            return false;
        }

        if (StageDatas[RGManager.AreaNaiStageNo].WaveObj.Length < (WaveNo + 1))
        {
            return false;
        }

        if (StageDatas[RGManager.AreaNaiStageNo].WaveObj[WaveNo] == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ステージの画像セット
    /// </summary>
    public void SetStageImage()
    {
        EN_GROUND_KIND gk;
        // GroundObjSc is only set by StartFuncCo, so this must run after GROUND_OK.
        for (int i = 0; i < GroundObjSc.Length; i++)
        {
            gk = GroundObjSc[i].GroundKind;
            GroundObjSc[i].SetSprite(StageDatas[RGManager.AreaNaiStageNo].StageImageSc.Ground_Sprite[(int)gk]);
        }
    }

    /// <summary>
    /// 地形生成
    /// </summary>
    public void MakeGoundObj()
    {
        // Reorders each stage's GroundObj so objects follow the order of GroundBase, matched on
        // the name part before the first '-'. For example, "Rock-3" matches the base "Rock", and
        // objects within one group keep their registration order.
        int i;
        string[] str;

        for (int j = 0; j < StageDatas.Length; j++)
        {
            List<GameObject> list_objs = new List<GameObject>();

            string[] names = new string[StageDatas[j].GroundObj.Count];
            for (int io = 0; io < StageDatas[j].GroundObj.Count; io++)
            {
                str = StageDatas[j].GroundObj[io].name.Split('-');
                // Split always returns at least one element; a name starting with '-' yields an
                // empty key.
                if (!string.IsNullOrEmpty(str[0]))
                {
                    names[io] = str[0];
                }
                else
                {
                    names[io] = string.Empty;
                }
            }

            for (int no = 0; no < StageDatas[j].GroundBase.Length; no++)
            {
                for(i = 0; i < StageDatas[j].GroundObj.Count; i++)
                {
                    if (names[i].Equals(StageDatas[j].GroundBase[no].name))
                    {
                        list_objs.Add(StageDatas[j].GroundObj[i]);
                    }
                }
            }

            // The list is overwritten in place with the grouped order.
            for (i = 0; i < StageDatas[j].GroundObj.Count; i++)
            {
                StageDatas[j].GroundObj[i] = list_objs[i];
            }
        }
    }


    /// <summary>
    /// プール作成
    /// </summary>
    private void SetPoolData()
    {
        // Two slots per data entry, matching the layout described at StageTekiPoolObj.
        StageTekiPoolObj = new PoolScript[StageTekiData.Length * 2];
        GameObject go;
        int i;
        int j;

        // Every instance fetched below is placed at world position (20, 0, 0).
        Vector3 v = new Vector3(20.0f, 0.0f, 0.0f);

        for (i = 0; i < StageTekiData.Length; i++)
        {
            StageTekiPoolObj[i * 2] = PoolScript.GetObjectPool(StageTekiData[i].TekiObj, 
                StageTekiData[i].PoolNum + 10, StageTekiData[i].PoolNum, 5);
            if (StageTekiData[i].AtkObj != null)
            {
                StageTekiPoolObj[i * 2 + 1] = PoolScript.GetObjectPool(StageTekiData[i].AtkObj, 
                    StageTekiData[i].AtkPoolNum + 10, StageTekiData[i].AtkPoolNum, 5);

                // One attack instance is taken here and AtkPoolNum more in the loop below; for
                // example, AtkPoolNum 3 takes 4 instances.
                go = StageTekiPoolObj[i * 2 + 1].GetInstance();
                if (go != null)
                {
                    go.transform.position = v;
                }
            }

            // Takes PoolNum enemy instances from the pool just created and positions each one.
            for (j = 0; j < StageTekiData[i].PoolNum; j++)
            {
                go = StageTekiPoolObj[i * 2].GetInstance();
                if (go != null)
                {
                    go.transform.position = v;
                }
            }

            for (j = 0; j < StageTekiData[i].AtkPoolNum; j++)
            {
                if (StageTekiData[i].AtkObj != null)
                {
                    go = StageTekiPoolObj[i * 2 + 1].GetInstance();
                    if (go != null)
                    {
                        go.transform.position = v;
                    }
                }
            }
        }
    }
}
