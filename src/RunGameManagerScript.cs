/*
 * Runs one play session of the runner battle scene, from loading an area to handing off to the
 * result scene. Awake scales the death bounds, camera and background to the screen's aspect ratio,
 * picks the area from the saved clear number, and prepares its enemies; Start fills the pools,
 * sets score and HP, and moves to BEFORE_RUN. Once the status becomes GROUND_OK, Update spawns the
 * character, fades in and starts the waves. During the run it refills the attack gauge, fires
 * automatically and advances the area gauge. Stage changes and game over run through fade
 * callbacks. Status gates nearly every method, and SetStatus freezes it once GAMEOVER is reached.
 */
using System;
using UnityEngine;
using System.Collections;
using MoreMountains.Tools;
using MoreMountains.InfiniteRunnerEngine;
using TMPro;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Analytics;
using ui = UnityEngine.UI;
using UnityEngine.SceneManagement;


public class RunGameManagerScript : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake so that entry n is n * 2. Added to StageCtlSc.WaveNo, it gives the row of
    /// PDataMSc.ExWaveData.param for the current wave.
    /// </summary>
    int[] StageNoToStartWaveNo;
    /// <summary>
    /// Absolute stage number. It starts at the first stage of the loaded area (a multiple of 3) and
    /// is incremented on each stage change, including the area-clearing one.
    /// </summary>
    [HideInInspector]public int StageNo;
    /// <summary>
    /// Index into StageCtlSc.StageDatas for the stage being played. It starts at 0 and is compared
    /// with that array's length to detect the last stage of the area.
    /// </summary>
    [HideInInspector] public int AreaNaiStageNo;
    [HeaderAttribute("Prefabs")] public GameObject StartingPosition;
    public Jumper PlayableCharacters;
    /// <summary>
    /// Read from the wave table in ChangeRunStatus; IncrementScore adds a tenth of it every 0.1
    /// seconds.
    /// </summary>
    protected long PointsPerSecond;
    /// <summary>
    /// Shadow copy kept equal to NowPoints + 100 by AddPoints and SetPoints. When the two disagree,
    /// the scoring methods log an error and rebuild NowPoints from this value.
    /// </summary>
    [HideInInspector] public ulong ChNowPoints;
    [HideInInspector]public float TimeScale;
    [HideInInspector]public PlayerDataManagerScript PDataMSc;
    public MultipleObjectPooler MultiPooler;
    public BGImageManagerScript BGImageMSc;

    public int CurrentHp { get; protected set; }

    public Jumper CurrentPlayableCharacters { get; set; }
    
    public ulong NowPoints { get; protected set; }

    /// <summary>
    /// Time scale that ResetTimeScale restores; SetTimeScale overwrites it each time it is called.
    /// </summary>
    protected float _savedTimeScale;
    /// <summary>
    /// Status saved by Pause and restored by UnPause.
    /// </summary>
    protected EN_GAME_STATUS _statusBeforePause;
    /// <summary>
    /// The enum is compared numerically. The range BEFORE_RUN..RUN_END accepts touch input, and
    /// GAMEOVER or anything declared after it counts as game over.
    /// </summary>
    [HideInInspector] public EN_GAME_STATUS Status { get; protected set; }
    [HideInInspector] public int GetStageGCoinNum;
    [HideInInspector] public int GetStageSCoinNum;
	/// <summary>
	/// Indexed by EN_POOL_OBJ and sized to PrePoolObj, so PrePoolObj needs a prefab at every index
	/// that SetPoolData uses.
	/// </summary>
	[HideInInspector] public PoolScript[] PlayerPoolObj;
    [SerializeField] TextMeshProUGUI ScoreLabel;
    [SerializeField] GameObject DamageObj;

    /// <summary>
    /// Result-scene load, held back at the activation step until FadeBlackCallBack releases it.
    /// </summary>
    protected AsyncOperation Async;

    [SerializeField] FadeCanvasScript FadeSc;

    
    
    [HideInInspector] public StageControllerScript StageCtlSc;
    public GameObject BaseGroundObj;

    AdManager AdMSc;

    [SerializeField] GameObject PreStoryObj;


    [SerializeField] GameObject PrePauseObj;

    [SerializeField] GameObject DialogCanvasObj;

    [SerializeField] Camera MainCamera;
    [SerializeField] GameObject HeartObj;
    [SerializeField] WarrningScript WarrningSc;


    GameObject AreaObjct;
    /// <summary>
    /// Filled by reference from CheckHitTeki on every NormalGunShoot call, together with Hit_Pos.
    /// </summary>
    GameObject Teki_Go;
    Vector2 Hit_Pos;
    [HideInInspector] public ST_PlayerData PlayerData;

    //HP
    public GameObject[] HpViewObjs;
    public GameObject[] HpOnObjs;




	// Pooled objects

	public GameObject[] PrePoolObj;



	// Singleton pattern
	protected static RunGameManagerScript _instance;

    /// <summary>
    /// Assigned in Awake; null before that, and it refers to the most recently awakened instance.
    /// </summary>
    public static RunGameManagerScript Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Coin value for the current wave, refreshed through ReqCoinScore whenever ChangeRunStatus
    /// runs.
    /// </summary>
    [HideInInspector] public ulong CoinScore;
    float TweenVal;
    [HideInInspector] public int RenzokuCt;

    /// <summary>
    /// Starts full in Start and refills in Update at AtkGage1SUp per second, never above
    /// MaxAtkGage. Each successful shot in NormalGunShoot costs 100.
    /// </summary>
    [HideInInspector] public float AtkGage;
    [HideInInspector] public EN_AREA_GAGE_KIND AreaGageKind;
    public GameObject AreaGagePlayerObj;
    /// <summary>
    /// In the six STAGEn_1 and STAGEn_2 kinds it counts down to a floor of 0. Under any other kind
    /// except INIT it counts up. SetAreaGagePlayer reads it against BaseAreaGage.
    /// </summary>
    [HideInInspector]public float AreaGageCt;
    [HideInInspector] public float BaseAreaGage;
    [HideInInspector] public int WaveLuckLvNo;

    [HideInInspector] public float[] TekiPosX;
    [HideInInspector] public float[] TekiPosY;


    /// <summary>
    /// Indexed by the clamped StageClearNo / 3, so the highest index reached is 95 / 3 = 31.
    /// </summary>
    string[] AreaObjNames = new string[] { "Area1Obj", "Area2Obj", "Area3Obj", "Area4Obj", "Area5Obj", "Area6Obj", "Area7Obj", "Area8Obj"
	, "Area9Obj", "Area10Obj", "Area11Obj", "Area12Obj", "Area13Obj", "Area14Obj", "Area15Obj", "Area16Obj", "Area17Obj", "Area18Obj"
	,"Area19Obj", "Area20Obj", "Area21Obj", "Area22Obj", "Area23Obj", "Area24Obj" , "Area25Obj" , "Area26Obj" ,"Area27Obj" , "Area28Obj"
	 ,"Area29Obj" , "Area30Obj" , "Area31Obj", "Area32Obj" , "Area33Obj"};

    /// <summary>
    /// Defaults only; Awake replaces both with 3 and 5 times the aspect correction.
    /// </summary>
    float CameraSizeMin = 3f;
    float CameraSizeMax = 5f;


    public void Awake()
    {
		Application.targetFrameRate = 60;// ターゲットとなるフレームレートを毎秒60fpsに設定する
		
		TekiPosX = new float[] { -20f, -16f, -13f, 2f, 3.5f, 5f, 6.5f, 8f, 12f, 16f, 20f };
        TekiPosY = new float[] { 17f, 12f, 7f, 3f, 2f, 1.5f, 1f, 0f, -0.5f, -1f, -7f, -12f, -17f };

        // One entry per stage for 99 stages; ReqStageNoToStartWaveNo and the wave-table lookups
        // index it with no bounds check.
        StageNoToStartWaveNo = new int[99];
        for (int ii = 0; ii < 99; ii++) StageNoToStartWaveNo[ii] = ii * 2;

		
        _instance = this;

        //LevelManagerスク内と同じ
        const float BASE_ASPECT = 1.775f;
        // On a 2436x1125 screen the aspect is about 2.165, so aspectRate is about 1.22 and the
        // death bound's x extent becomes about 10.98. Screens narrower than 1.775 are clamped to
        // 1, which keeps the extent at 9.
        float nowAspect = (float)Screen.width / (float)Screen.height;
        float aspectRate = nowAspect / BASE_ASPECT;
        float cameraRate = aspectRate;
        if (cameraRate < 1.0f) cameraRate = 1.0f;
        Vector3 deathVec = LevelManager.Instance.DeathBounds.extents;
        deathVec.x = 9.0f * cameraRate;
        deathVec.y = 7.0f;
        LevelManager.Instance.DeathBounds.extents = deathVec;


        //LevelManagerスク内と逆
        float revVec = 1.0f / aspectRate;
        if (revVec < 1.0f) revVec = 1.0f;
        CameraSizeMin = 3 * revVec;
        CameraSizeMax = 5 * revVec;

        BGImageMSc.gameObject.transform.localScale = new Vector3(revVec, revVec, revVec);

        PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
        AdMSc = SingletonMonoBehaviour<AdManager>.Instance;

        // Clamping to 95 keeps the area index at 31 or below and StageNo at 93 or below. For
        // example, StageClearNo 7 gives StageNo 6 and loads AreaObjNames[2].
        int next_no = PDataMSc.GameData.StageClearNo;
        if (next_no >= 96)
            next_no = 95;
		
		StageNo = (next_no / 3) * 3;

		AreaNaiStageNo = 0;

        // The prefab must exist under Resources/AreaData; Instantiate receives whatever
        // Resources.Load returns.
        string obj_str = "AreaData/" + AreaObjNames[next_no / 3];
		AreaObjct = Resources.Load(obj_str) as GameObject;
        GameObject iko = Instantiate(AreaObjct);
        iko.transform.localPosition = Vector3.zero;
        StageCtlSc = iko.GetComponent<StageControllerScript>();


        // Visits every enemy of every wave of every stage in the area. Each enemy gets the base
        // object from TekiBaseObj chosen by its AreaTekiKind.
        for (int ii = 0; ii < StageCtlSc.StageDatas.Length; ii++)
        {
            for (int jj = 0; jj < StageCtlSc.StageDatas[ii].WaveObj.Length; jj++)
            {
                WaveObjScript wave_sc = StageCtlSc.StageDatas[ii].WaveObj[jj].GetComponent<WaveObjScript>();

                for (int kk = 0; kk < wave_sc.TekiObj.Count; kk++)
                {
                    TekiScript teki_sc = wave_sc.TekiObj[kk].GetComponent<TekiScript>();
                    teki_sc.InitBaseTeki(StageCtlSc.TekiBaseObj[(int)teki_sc.AreaTekiKind]);
                }
            }
        }



        SingletonMonoBehaviour<GameManagerScript>.Instance.GamenStatus = EN_GAMEN_ST.BATTLE;

    }


    void Start()
    {
        // The kind is set to INIT before positioning the gauge marker, so the marker starts at x =
        // -228.
        AreaGageKind = EN_AREA_GAGE_KIND.INIT;
        SetAreaGagePlayer();
        MultipleObjectPooler.Instance.FillObjectPool(StageCtlSc);

        // ChNowPoints is set to 100 before SetPoints so that its consistency check (NowPoints ==
        // ChNowPoints - 100) passes for a score of 0.
        NowPoints = 0;
        ChNowPoints = 100;
        SetPoints(NowPoints);
        TimeScale = 1f;
        // Time.timeScale is global and survives scene loads, so it is reset to 1 here.
        _savedTimeScale = TimeScale;
        Time.timeScale = TimeScale;
        GetStageGCoinNum = 0;
        GetStageSCoinNum = 0;
        HeartObj.SetActive(false);

		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(EN_BGM_KIND.BGM_BATTLE);
        SingletonMonoBehaviour<SoundManager>.Instance.SoundMute(SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute);

        FadeSc.gameObject.SetActive(true);
        WarrningSc.gameObject.SetActive(false);
        SetStatus(EN_GAME_STATUS.INIT);
        // PlayerData must be filled before the attack gauge and HP are read from it.
        SetPlayerData();

        AtkGage = PlayerData.MaxAtkGage;
		
        SetPoolData();
 

        // Reads the wave table using StageNo and the stage controller's current WaveNo.
        ChangeRunStatus();
        // SetHp lights the filled hearts, and SetHpDraw shows only the slots below HpNum.
        SetHp(PlayerData.HpNum);
        SetHpDraw();
        SetStatus(EN_GAME_STATUS.BEFORE_RUN);


        AdMSc.HideBanner();
        // The area number sent is StageNo / 3; for example, StageNo 6 reports area 2.
        Dictionary<string, object> prop = new Dictionary<string, object>() { { "AreaNo", StageNo / 3 }
                                                                           ,  { "PlayCt", PDataMSc.GameData.PlayCt}};
        Analytics.CustomEvent("Play", prop);

        SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = PauseButtonOn;

    }



    void Update()
	{
        
        // Runs once, because the same block moves the status on to RUN_START.
        if (Status == EN_GAME_STATUS.GROUND_OK)
        {
            StageCtlSc.SetStageNo(false, true);
            InstantiateCharacters(true);

            // The second GC.Collect reclaims objects released by the finalizers that the wait let
            // run.
            Resources.UnloadUnusedAssets();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();


            // FadeOutEnd runs when the fade finishes; it hides the fader and may open a story
            // dialog.
            FadeSc.FadeOut(FadeOutEnd);
            SetStatus(EN_GAME_STATUS.RUN_START);
            // The score coroutine is started only here and keeps running across later stage
            // changes.
            AutoIncrementScore(true);
            CurrentPlayableCharacters.ChangeStage(false);
			StageCtlSc.StartWave(0.1f,AreaNaiStageNo);
            StartZoomOutFunc();
        }
        else if ((Status == EN_GAME_STATUS.RUN) || (Status == EN_GAME_STATUS.RUN_START)
                                                || (Status == EN_GAME_STATUS.RUN_END))
        {
			if (CurrentPlayableCharacters != null)
			{
				// For example, with AtkGage1SUp at 50 and 60 frames per second, the gauge gains
				// about 0.83 per frame, then clamps at MaxAtkGage.
				if (AtkGage < PlayerData.MaxAtkGage)
				{
					AtkGage += PlayerData.AtkGage1SUp * Time.deltaTime;
					if (AtkGage > PlayerData.MaxAtkGage)
						AtkGage = PlayerData.MaxAtkGage;

				}
			}
			{
                // Auto-fire happens only in RUN, when the gauge is full and neither the Muteki
                // animation nor an attack animation is playing. NormalGunShoot(0) only succeeds if
                // an enemy is found.
                if (Status == EN_GAME_STATUS.RUN)
                {
                    if (CurrentPlayableCharacters != null)
                    {
                        if (AtkGage >= PlayerData.MaxAtkGage)
                        {
                            if ((!CurrentPlayableCharacters.MutekiAnime_Flg)
                                 && (!CurrentPlayableCharacters.PAniCtl.AtkAnimeFlg))
                            {


                                if (NormalGunShoot(0))
                                {
                                    CurrentPlayableCharacters.PAniCtl.Atk1AnimeStart();
                                }

                            }
                        }
					}
                }

				




                // Only these countdown kinds move the marker each frame. Other kinds only
                // accumulate AreaGageCt.
                if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE1_1 || AreaGageKind == EN_AREA_GAGE_KIND.STAGE2_1 || AreaGageKind == EN_AREA_GAGE_KIND.STAGE3_1 ||
                   AreaGageKind == EN_AREA_GAGE_KIND.STAGE1_2 || AreaGageKind == EN_AREA_GAGE_KIND.STAGE2_2 || AreaGageKind == EN_AREA_GAGE_KIND.STAGE3_2)
                {
                    AreaGageCt -= Time.deltaTime;
                    if (AreaGageCt < 0) AreaGageCt = 0;
                    SetAreaGagePlayer();
                }
				else if (AreaGageKind != EN_AREA_GAGE_KIND.INIT)
				{
                    AreaGageCt += Time.deltaTime;
					
				}
			}
        }
		
	}




    /// <summary>
    /// Numeric comparison, so any status declared at or after GAMEOVER counts as game over.
    /// </summary>
    public bool GameStatus_GameOver()
    {
        if ((int)Status >= (int)EN_GAME_STATUS.GAMEOVER)
            return true;
        return false;
    }


    /// <summary>
    /// sno must be between 0 and 98.
    /// </summary>
    public int ReqStageNoToStartWaveNo(int sno)
    {
        return StageNoToStartWaveNo[sno];
    }

    /// <summary>
    /// ゲームのステータスが変わった時に呼ぶ
    /// </summary>
    public void ChangeRunStatus()
	{
		// For example, StageNo 4 and WaveNo 1 read param[4 * 2 + 1] = param[9]. This runs in Start
		// and after each stage change, refreshing the luck level, score rate and coin score
		// together.
		WaveLuckLvNo = PDataMSc.ExWaveData.param[StageNoToStartWaveNo[StageNo] + StageCtlSc.WaveNo].StageLuck;
		PointsPerSecond = PDataMSc.ExWaveData.param[StageNoToStartWaveNo[StageNo] + StageCtlSc.WaveNo].RunScore;
		ReqCoinScore();

    }



	/// <summary>
	/// Nothing happens when go is null, when the pool transform is null, or when go is that
	/// transform itself. Otherwise the reparent is deferred to a coroutine.
	/// </summary>
	public void ReversPoolObj(GameObject go, bool nowflg = false)
	{
		if (go != null)
		{
			Transform objp = PoolScript.GetTransform();
			if (objp != null)
			{
				if (go.transform != objp)
				{
					if(this != null)
					{
						StartCoroutine(ParentChangeCoroutine(go));
					}
					else
					{
						Debug.LogError("RunManager消えてるよ");
					}
				}
			}
		}
	}



    /// <summary>
    /// Waits one frame before reparenting and skips it entirely after game over. The conditions are
    /// checked again because the object or the pool may have changed during the frame.
    /// </summary>
    IEnumerator ParentChangeCoroutine(GameObject go)
    {
        yield return null;
        if (this == null)
        {
            Debug.LogError("RunManager消えてるよ2");
        }

        if (GameStatus_GameOver()) yield break;
        
        if (go != null)
        {
            Transform objp = PoolScript.GetTransform();
            if (objp != null)
            {
                if (go.transform != objp)
                {
                    go.transform.parent = PoolScript.GetTransform();
                }
            }
        }
    }



    /// <summary>
    /// Needs at least 100 gauge, the cost of one shot. It fires only in RUN and not during the
    /// Muteki animation; unlike Update, it does not check the attack animation.
    /// </summary>
    public bool CheckNextAtk(int atk_no)
    {
        if (AtkGage < 100) return false;
        if (Status == EN_GAME_STATUS.RUN || Status == EN_GAME_STATUS.RUN_START || Status == EN_GAME_STATUS.RUN_END)
        {
            if (CurrentPlayableCharacters != null)
            {
                if ((Status == EN_GAME_STATUS.RUN) && (!CurrentPlayableCharacters.MutekiAnime_Flg))
                {
                    if (NormalGunShoot(atk_no))
                        return true;
                }
            }
        }
        return false;
    }


  

    public void TouchDown()
    {
        if (CurrentPlayableCharacters == null) return;

        // Input counts only while Status lies between BEFORE_RUN and RUN_END inclusive, by enum
        // order.
        if ((Status < EN_GAME_STATUS.BEFORE_RUN) || (EN_GAME_STATUS.RUN_END < Status))  return;


        CurrentPlayableCharacters.MainActionStart();

    }

    public void TouchUp()
    {
        if (CurrentPlayableCharacters == null) return;

        if ((Status < EN_GAME_STATUS.BEFORE_RUN) || (EN_GAME_STATUS.RUN_END < Status)) return;

        CurrentPlayableCharacters.MainActionEnd();
    }




    /// <summary>
    /// The camera starts offset and zoomed in at CameraSizeMin. After a one-second delay, it tweens
    /// over one second to the origin and to CameraSizeMax.
    /// </summary>
    void StartZoomOutFunc()
	{
		MainCamera.gameObject.transform.localPosition = new Vector3(-3.68f,-1.4f , 0);
		MainCamera.gameObject.transform.DOLocalMove(Vector3.zero, 1).SetDelay(1);
		MainCamera.orthographicSize = CameraSizeMin;
		MainCamera.DOOrthoSize(CameraSizeMax, 1).SetDelay(1);

	}





	/// <summary>
	/// Holds the running coroutine so that AutoIncrementScore(false) can stop it; starting it again
	/// replaces the reference.
	/// </summary>
	private IEnumerator ScoreRoutine;     // 動いているスコア増加のコルーチン

	/// <summary>
	///スコアの増加　
	/// </summary>
	public virtual void AutoIncrementScore(bool status)
    {
        if (status)
        {
            StartCoroutine(ScoreRoutine = IncrementScore());
        }
        else
        {
            StopCoroutine(ScoreRoutine);
        }
    }


    /// <summary>
    /// Integer division per 0.1-second tick: a rate of 25 adds 2 per tick, so 20 per second, and
    /// rates below 10 add nothing. WaitForSeconds uses scaled time, so a pause also halts it.
    /// </summary>
    protected virtual IEnumerator IncrementScore()
    {
        while (true)
        {
            if ((Status == EN_GAME_STATUS.RUN) || (Status == EN_GAME_STATUS.RUN_START)
                                                || (Status == EN_GAME_STATUS.RUN_END))
            {
                if (PointsPerSecond != 0)
                    AddPoints((ulong)(PointsPerSecond / 10));
				
            }
            yield return new WaitForSeconds(0.1f);
        }
    }





    float ReqGunNextCt()
    {
        return 1.5f;
    }

	


	/// <summary>
	/// Does not check the gauge itself, so callers must; on a hit it spends 100, damages the enemy
	/// and spawns a projectile.
	/// </summary>
	bool NormalGunShoot(int atk_no)
    {

		Teki_Go = null;
        if (CurrentPlayableCharacters.CheckHitTeki(ref Teki_Go, ref Hit_Pos))
        {
            { 
                AtkGage -= 100;
                CurrentPlayableCharacters.HitTekiAction(Teki_Go, atk_no);
				CurrentPlayableCharacters.CreatePlayerTama(atk_no);
				return true;
            }
        }
        return false;
    }





    /// <summary>
    /// For example, with HpNum 3 and five slots, slots 0 to 2 are shown and slots 3 and 4 are
    /// hidden.
    /// </summary>
    protected void SetHpDraw()
    {
        for(int ii = 0; ii < HpViewObjs.Length; ii++)
        {
            if (ii < PlayerData.HpNum)
                HpViewObjs[ii].SetActive(true);
            else
                HpViewObjs[ii].SetActive(false);
        }
    }

    /// <summary>
    /// Loops up to HpNum, so HpOnObjs needs at least that many entries. Any zan_hp of 0 or below
    /// switches every heart off.
    /// </summary>
    protected void HpDraw(int zan_hp)
    {
        for (int ii = 0; ii < PlayerData.HpNum; ii++)
        {
            if (ii < zan_hp)
                HpOnObjs[ii].SetActive(true);
            else
                HpOnObjs[ii].SetActive(false);
        }
    }

    public void GetHeartItem()
    {
        ChangeHp(1);
    }

    public virtual void SetHp(int lives)
    {
       
        CurrentHp = lives;


        
        HpDraw(CurrentHp);
        
    }

    /// <summary>
    /// Capped at HpNum but not floored. GameOverFunc's ChangeHp(-10) can drive CurrentHp negative,
    /// which simply shows no hearts.
    /// </summary>
    public virtual void ChangeHp(int lives)
    {
        CurrentHp += lives;
        if (CurrentHp > PlayerData.HpNum)
            CurrentHp = PlayerData.HpNum;
        
        HpDraw(CurrentHp);

    }

    

    protected void ReqCoinScore()
    {
        CoinScore = (ulong)PDataMSc.ExWaveData.param[StageNoToStartWaveNo[StageNo] + StageCtlSc.WaveNo].CoinScore;
    }

    void SetPlayerData()
    {
        PDataMSc.SetPlayerData(ref PlayerData);
    }
    


    /// <summary>
    /// True in the three run states and both stage-change states.
    /// </summary>
    public bool CheckHaikeiMove()
    {
        if ((Status == EN_GAME_STATUS.RUN) || (Status == EN_GAME_STATUS.RUN_START)
                                            || (Status == EN_GAME_STATUS.RUN_END) ||( Status == EN_GAME_STATUS.STAGE_CHANGE) || (Status == EN_GAME_STATUS.STAGE_CHANGE_INIT))
            return true;
        return false;
    }


    /// <summary>
    /// ステータス変更。オーバーライト行ってるので気をつける
    /// </summary>
    /// <param name="newStatus"></param>
    public virtual void SetStatus(EN_GAME_STATUS newStatus)
    {
        
        // Below GAMEOVER any status is accepted; from GAMEOVER only GAME_END is. Later Pause or
        // UnPause calls therefore cannot revive a finished run.
        if ((int)Status < (int)EN_GAME_STATUS.GAMEOVER)
        {
            Status = newStatus;
        }
        else
        {
            if(Status == EN_GAME_STATUS.GAMEOVER && newStatus == EN_GAME_STATUS.GAME_END)
            {
                Status = newStatus;
            }
        }



    }


    public void NextStage()
    {
        StageChangeCoroutine();
    }

    /// <summary>
    /// Does nothing after game over. Otherwise it resets the per-stage coin counts and fades to
    /// black; the actual change happens in StageChangeFadeBlack.
    /// </summary>
    void StageChangeCoroutine()
    {
        if (GameStatus_GameOver()) return;
        GetStageGCoinNum = 0;
        GetStageSCoinNum = 0;
        SetStatus(EN_GAME_STATUS.STAGE_CHANGE_INIT);
        FadeSc.gameObject.SetActive(true);
        FadeSc.FadeBlack(StageChangeFadeBlack);
    }


    void StageChangeFadeBlack(int kind)
    {
        SetStatus(EN_GAME_STATUS.STAGE_CHANGE);

        // With three stages in the area and AreaNaiStageNo 2, 2 + 1 >= 3, so the area counts as
        // cleared. The run then ends through GameOverFunc(true).
        if (AreaNaiStageNo + 1 >= StageCtlSc.StageDatas.Length)
        {

            StageNo++;
			PDataMSc.StageClearFlg = true;
            // Set to true only when the incremented StageNo goes past the saved StageClearNo.
            if (PDataMSc.GameData.StageClearNo < StageNo)
                PDataMSc.ResultNextAreaFlg = true;
            else
                PDataMSc.ResultNextAreaFlg = false;

            GameOverFunc(true);

            return;
        }
        else
        {
            // For the next stage in the same area, old waves are disabled, the ground is reset to
            // x = -7.9, and every pooled object is deactivated before both stage counters advance.
            Resources.UnloadUnusedAssets();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            if (GameStatus_GameOver()) return;

            StageCtlSc.NotActiveOldWaveObj();
            Vector3 newpos = BaseGroundObj.transform.position;
            newpos.x = -7.9f;
            BaseGroundObj.transform.position = newpos;
            BaseGroundObj.SetActive(true);
            MultiPooler.AllPoolObject_NotActive();


            StageNo++;
			AreaNaiStageNo++;
            StageCtlSc.SetStageNo(true,false);
        }



        // Wave parameters must be refreshed after the counters change so that luck, score rate and
        // coin score match the new stage.
        ChangeRunStatus();


        CurrentPlayableCharacters.ChangeStage(false);

        // Rolls for the heart item before the player is moved back to the start position.
        ViewHeartObj();
        CurrentPlayableCharacters.transform.position = StartingPosition.transform.position;
        CurrentPlayableCharacters.SetJumpMaxY(-99f, true);



        FadeSc.FadeOut(StageChangeFadeOut);
        SetStatus(EN_GAME_STATUS.RUN_START);

		StageCtlSc.StartWave(0.1f,AreaNaiStageNo);
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(EN_BGM_KIND.BGM_BATTLE);
    }


    void StageChangeFadeOut(int kind)
    {
		FadeSc.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each luck level above the wave adds 0.1, up to 1.5 at five levels. Each level below
    /// subtracts 0.15, down to 0. For example, LuckLv 2 against wave luck 4 gives 1 - 0.3 = 0.7.
    /// </summary>
    public float GetItemKaku()
    {
        float rt;
        int sagak = PlayerData.LuckLv - WaveLuckLvNo;
        if (sagak >= 0)
        {
            rt = 1.0f + sagak * 0.1f;
            if (rt > 1.5f) rt = 1.5f;
        }
        else
        {
            rt = 1.0f + sagak *  0.15f;
            if (rt < 0) rt = 0;
        }
        return rt;
    }

    void ViewHeartObj()
    {
        // For example, LuckLv 3 and wave luck 5 give 35 - 20 = 15. Random.Range(0, 100) returns 0
        // to 99, so the heart appears for 15 of those 100 values. With HpNum 1 it never appears.
        int heart_kaku = PlayerData.LuckLv * 5 + 20;
        heart_kaku -= (WaveLuckLvNo - 1) * 5;
        if (heart_kaku < 0) heart_kaku = 0;

        bool view_flg = false;
        if (PlayerData.HpNum == 1)
            view_flg = false;
        else if (heart_kaku != 0)
        {
            int rd = UnityEngine.Random.Range(0, 100);
            if (rd < heart_kaku)
                view_flg = true;
            Debug.Log("rd = " + rd);
        }

        if (view_flg)
            HeartObj.SetActive(true);
        else
            HeartObj.SetActive(false);



    }

    
    public void WarrningStart()
    {
        // StageWaveClearNo is indexed by StageNo, so it must cover every stage number that can be
        // reached.
        int clear_wave_no = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.StageWaveClearNo[StageNo];

        if (PDataMSc.GameData.StageClearNo <= StageNo && PDataMSc.GameData.StageClearNo != 99 && clear_wave_no <= StageCtlSc.WaveNo)
        {

            SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(EN_BGM_KIND.BGM_BOSS);
            WarrningSc.WarnningStart();
        }
    }




    void SetPoolData()
    {
        // Each pool's second GetObjectPool argument equals the number of instances drawn from it
        // below; for example, COIN_BRONZE uses 50 in both places.
        PlayerPoolObj = new PoolScript[PrePoolObj.Length];
        PlayerPoolObj[(int)EN_POOL_OBJ.COIN_GET_PA] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.COIN_GET_PA], 60, 30, 5);
        PlayerPoolObj[(int)EN_POOL_OBJ.COIN_BRONZE] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.COIN_BRONZE], 200, 50, 5);
        PlayerPoolObj[(int)EN_POOL_OBJ.COIN_SILVER] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.COIN_SILVER], 60, 15, 5);
        PlayerPoolObj[(int)EN_POOL_OBJ.COIN_GOLD] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.COIN_GOLD], 20, 5, 5);
        PlayerPoolObj[(int)EN_POOL_OBJ.ITEM_GET] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.ITEM_GET], 5, 2, 5);
        PlayerPoolObj[(int)EN_POOL_OBJ.HIT_PA] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.HIT_PA], 50,30 , 5);
        PlayerPoolObj[(int)EN_POOL_OBJ.HIT2_PA] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.HIT2_PA], 50, 30, 5);
		PlayerPoolObj[(int)EN_POOL_OBJ.HIT3_PA] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.HIT3_PA], 50, 30, 5);
		PlayerPoolObj[(int)EN_POOL_OBJ.TEKI_DIE] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.TEKI_DIE], 15, 10, 5);
		PlayerPoolObj[(int)EN_POOL_OBJ.BOSS_DIE] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.BOSS_DIE], 4, 2, 5);
		PlayerPoolObj[(int)EN_POOL_OBJ.HEAL] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.HEAL], 1, 1, 5);
		PlayerPoolObj[(int)EN_POOL_OBJ.MIKIRI_PA] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.MIKIRI_PA], 15, 10, 5);
		PlayerPoolObj[(int)EN_POOL_OBJ.RENGEKI_ITEM] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.RENGEKI_ITEM], 5, 2, 5);
		PlayerPoolObj[(int)EN_POOL_OBJ.HANI_ZANGEKI_ITEM] = PoolScript.GetObjectPool(PrePoolObj[(int)EN_POOL_OBJ.HANI_ZANGEKI_ITEM], 5, 2, 5);

		

        {
			// Instances are drawn from each pool and parked at x = -20.
			Vector3 offscreen_pos = new Vector3(-20, 0, 0);

			GameObject pooled;

			for (int ii = 0; ii < 30; ii++)
				{
					pooled = PlayerPoolObj[(int)EN_POOL_OBJ.COIN_GET_PA].GetInstance();
					if(pooled != null)
					{
						pooled.transform.position = offscreen_pos;
					}
				}


			for (int ii = 0; ii < 30; ii++)
			{

				pooled = PlayerPoolObj[(int)EN_POOL_OBJ.HIT_PA].GetInstance();
				if (pooled != null)
				{
					pooled.transform.position = offscreen_pos;
				}
				 pooled = PlayerPoolObj[(int)EN_POOL_OBJ.HIT2_PA].GetInstance();

				if (pooled != null)
				{
					pooled.transform.position = offscreen_pos;
				}
				pooled = PlayerPoolObj[(int)EN_POOL_OBJ.HIT3_PA].GetInstance();
				if (pooled != null)
				{
					pooled.transform.position = offscreen_pos;
				}


			}

			for (int ii = 0; ii < 50; ii++)
			{
				pooled = PlayerPoolObj[(int)EN_POOL_OBJ.COIN_BRONZE].GetInstance();
				if (pooled != null)
				{
					pooled.transform.position = offscreen_pos;
				}
			}

			for (int ii = 0; ii < 15; ii++)
			{
				pooled = PlayerPoolObj[(int)EN_POOL_OBJ.COIN_SILVER].GetInstance();
				if (pooled != null)
				{
					pooled.transform.position = offscreen_pos;
				}
			}
			for (int ii = 0; ii < 5; ii++)
			{
				pooled = PlayerPoolObj[(int)EN_POOL_OBJ.COIN_GOLD].GetInstance();
				if (pooled != null)
				{
					pooled.transform.position = offscreen_pos;
				}
			}

			for (int ii = 0; ii < 10; ii++)
			{
				pooled = PlayerPoolObj[(int)EN_POOL_OBJ.MIKIRI_PA].GetInstance();
				if (pooled != null)
				{
					pooled.transform.position = offscreen_pos;
				}
				pooled = PlayerPoolObj[(int)EN_POOL_OBJ.TEKI_DIE].GetInstance();
				if (pooled != null)
				{
					pooled.transform.position = offscreen_pos;
				}
			}
			for (int ii = 0; ii < 2; ii++)
			{
				pooled = PlayerPoolObj[(int)EN_POOL_OBJ.ITEM_GET].GetInstance();
				if (pooled != null)
				{
					pooled.transform.position = offscreen_pos;
				}
				pooled = PlayerPoolObj[(int)EN_POOL_OBJ.RENGEKI_ITEM].GetInstance();
				if (pooled != null)
				{
					pooled.transform.position = offscreen_pos;
				}
				pooled = PlayerPoolObj[(int)EN_POOL_OBJ.HANI_ZANGEKI_ITEM].GetInstance();
				if (pooled != null)
				{
					pooled.transform.position = offscreen_pos;
				}
				pooled = PlayerPoolObj[(int)EN_POOL_OBJ.BOSS_DIE].GetInstance();
				if (pooled != null)
				{
					pooled.transform.position = offscreen_pos;
				}
			}
			
			pooled = PlayerPoolObj[(int)EN_POOL_OBJ.HEAL].GetInstance();
			if (pooled != null)
			{
				pooled.transform.position = offscreen_pos;
			}
			
		}
    }

    public void StoryEnd()
    {
        // Frees memory, restores the time scale and status saved by Pause, and routes the back
        // button to pausing again.
        Resources.UnloadUnusedAssets();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();

        UnPause();
        SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = PauseButtonOn;
    }
    
    void CreateStory(int story_no)
    {

        GameObject iko = Instantiate(PreStoryObj, DialogCanvasObj.transform);
        StageStartStoryScript SStorySc = iko.GetComponent<StageStartStoryScript>();
        // When SetStoryData returns false, the dialog object is destroyed immediately.
        bool create_flg = SStorySc.SetStoryData(story_no, story_no, this.gameObject, true);
        SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = SStorySc.SkipButtonOn;

        if (create_flg == false)
        {
            Destroy(iko);
        }
        else
        {
        }
    }


    void CheckHatuStageStory()
    {
        //  ttyuかのストーリーを表示
        if (PDataMSc.GameData.TutorialSt == 0)
        {
            CreateStory(0);
            Pause(false);
        }
        //  ステージ１のストーリーを表示
        else if (PDataMSc.GameData.TutorialSt == 2)
        {
            CreateStory( 2);
            Pause(false);

            PDataMSc.GameData.TutorialSt = -1;
        }
        

    }



    /// <summary>
    /// Splits a value into mantissa and exponent. For example, 12345 with kei 0 becomes 1.2345 with
    /// kei 4. Values between 0 and 1 with kei above 0 take a single step, so 0.5 with kei 3 becomes
    /// 5 with kei 2. Zero and negatives are left unchanged.
    /// </summary>
    public void Seikika(ref double num, ref int kei)
    {
        double number = num;
        int ji = 0;
        if (number >= 10)
        {
            while (number >= 10)
            {
                number /= 10;
                ji += 1;
            }
        }
        else if (0 < number && number < 1 && kei > 0)
        {
            number *= 10;
            --ji;
        }
        num = number;
        kei += ji;
    }




    /// <summary>
    /// Checks the shadow copy first, then adds, caps at ulong.MaxValue - 5 and refreshes the shadow
    /// copy. The label uses group separators, so 1234567 shows as 1,234,567.
    /// </summary>
    public virtual void AddPoints(ulong pointsToAdd)
    {
        if (NowPoints != ChNowPoints - 100)
        {
            Debug.LogError("ポイントが変だよ");
            NowPoints = ChNowPoints - 100;
        }

        NowPoints += pointsToAdd;

        if (NowPoints >= (ulong.MaxValue - 5))
        {
            NowPoints = ulong.MaxValue - 5;
            Debug.LogError("ポイントが最大値を超えたよ");
        }

        ChNowPoints = NowPoints + 100;
        ScoreLabel.text = string.Format("{0:#,##0}", NowPoints);
    }

    public virtual void SetPoints(ulong points)
    {
        if (NowPoints != ChNowPoints - 100)
        {
            Debug.LogError("ポイントが変だよ");
            NowPoints = ChNowPoints - 100;
        }


        // Replaces the score instead of adding to it; the same check, cap and label update apply.
        NowPoints = points;
        

        if (NowPoints >= (ulong.MaxValue - 5))
        {
            NowPoints = ulong.MaxValue-5;
            Debug.LogError("ポイントが最大値を超えたよ");
        }

        ChNowPoints = NowPoints + 100;

        ScoreLabel.text = string.Format("{0:#,##0}", NowPoints);
    }

    public void SetTimeScale(float newTimeScale)
    {
        // Only one level is remembered. A second call before ResetTimeScale saves the scale set by
        // the first call.
        _savedTimeScale = Time.timeScale;
        Time.timeScale = newTimeScale;
    }

    public void ResetTimeScale()
    {
        Time.timeScale = _savedTimeScale;
    }


    public void PauseButtonOn()
    {
        if ((Status == EN_GAME_STATUS.RUN) || (Status == EN_GAME_STATUS.RUN_START) || (Status == EN_GAME_STATUS.RUN_END))
        {
        
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
            

            // The flag is cleared again in UnPause.
            PDataMSc.RunPauseFlg = true;
            Pause(true);
            
        }
    }

    public void Pause(bool pause_view = true)
    {

        // Acts as a toggle keyed on Time.timeScale: a running game is paused and a frozen one is
        // unpaused. Passing false skips the dialog, as the story flow does.
        if (Time.timeScale > 0)
        {
            SetTimeScale(0);
            _statusBeforePause = Status;
            SetStatus(EN_GAME_STATUS.PAUSE);
            if (pause_view)
            {
                GameObject iko = Instantiate(PrePauseObj, DialogCanvasObj.transform);
                PauseDialogScript pausesc = iko.GetComponent<PauseDialogScript>();
                SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = pausesc.TapEvent;

            }

        }
        else
        {
            UnPause();
            Debug.Log("UnPause");
        }
    }

    public virtual void UnPause()
    {
        // Goes through Instance, the singleton, to restore the time scale and the status saved by
        // Pause.
        Instance.ResetTimeScale();
        Instance.SetStatus(_statusBeforePause);
        PDataMSc.RunPauseFlg = false;
    }

    protected virtual void InstantiateCharacters(bool first_flg)
    {
        Jumper chara = Instantiate(PlayableCharacters);
        // The first spawn uses StartingPosition; other spawns drop in from y = 6.3 or y = 5.0,
        // depending on the stage's ZoomOutFlg.
        if (first_flg)
        {
            chara.transform.position = new Vector2(StartingPosition.transform.position.x, StartingPosition.transform.position.y);
        }
        else
        {
            if (StageCtlSc.ZoomOutFlg)
            {
                chara.transform.position = new Vector2(0, 6.3f);
            }
            else
            {
                chara.transform.position = new Vector2(0, 5.0f);
            }
        }

        chara.SetInitialPosition(new Vector3(-7, 0, 0));
        chara.SetPlayerData(PlayerData.JumpCt, first_flg);
        CurrentPlayableCharacters = chara;
        CurrentPlayableCharacters.ChangeStage(first_flg == false);

    }

    public virtual void KillCharacter(Jumper player, bool otita_flg = false)
    {
        // After game over, only falls (otita_flg) still call Die on the player; hits are ignored.
        if (GameStatus_GameOver())
        {
            if (otita_flg == true)
            {
                player.Die();
            }
            return;
        }
        StartCoroutine(KillCharacterCo(player, otita_flg));



    }

    protected virtual IEnumerator KillCharacterCo(Jumper player, bool otita_flg)
    {

        // Hits outside the run states, or while Muteki_Flg is set, cost nothing.
        if ((Status != EN_GAME_STATUS.RUN) && (Status != EN_GAME_STATUS.RUN_START) && (Status != EN_GAME_STATUS.RUN_END)) yield break;

        if (CurrentPlayableCharacters.Muteki_Flg == true)
        {
            yield break;
        }
        else
        {

            // A hit on the last HP sets the die flag, hides the three auras and ends the run
            // through AllCharactersAreDead.
            if ((CurrentHp <= 1) && (otita_flg == false)) 
            {
                SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_DIE, false);
                CurrentPlayableCharacters.SetDieFlg(true);
                CurrentPlayableCharacters.BlueOuraObj.SetActive(false);
                CurrentPlayableCharacters.RedOuraObj.SetActive(false);
                CurrentPlayableCharacters.YellowOuraObj.SetActive(false);
                AllCharactersAreDead(otita_flg);
                CurrentPlayableCharacters.SSAnimeOnOff(true);
                yield break;
            }


            if (otita_flg == true)
            {
                SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_DIE, false);
                if (CurrentHp <= 1)
                {
                    
                    AllCharactersAreDead(otita_flg);
                    if (CurrentPlayableCharacters != null)
                    {
                        CurrentPlayableCharacters.transform.position = new Vector3(-100, 100, 0);
                    }
                }
                else
                {

                    AllCharactersAreDead(otita_flg);
                }
            }
            else
            {
                // A survivable hit resets gravity and jumps, grants 1.5 seconds of Muteki and
                // disables collision. After one frame, AllCharactersAreDead removes one HP.
                SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_DIE, false);
                player.ResetGravity();
                player.ResetJumpNum();
                player.SetMutekiFlg(true);
                player.SetMutekiAnimeFlg(true);
                player.MutekiTime = 1.5f;
				CurrentPlayableCharacters.PlayerAtariHantei(false);
					
				yield return null;


				AllCharactersAreDead(otita_flg);


            }
        }
        
    }


    protected virtual void AllCharactersAreDead(bool otita_flg)
    {
        // For example, with CurrentHp 3 a hit leaves 2 and flashes DamageObj. With CurrentHp 1 the
        // run ends, and only then does HP drop.
        if (CurrentHp <= 1)
        {
            PDataMSc.StageClearFlg = false;
            GameOverFunc(false);
            ChangeHp(-1);
        }
        else
        {
            // After a survivable fall, the player respawns at (-7, 5) with 1.5 seconds of Muteki.
            if (otita_flg == true)
            {
                GC.Collect();
                ReStartPosMove();
                CurrentPlayableCharacters.SetMutekiFlg(true);
                CurrentPlayableCharacters.MutekiTime = 1.5f;
				CurrentPlayableCharacters.PlayerAtariHantei(false);

			}
            else
            {

            }
            StartCoroutine(DieEnshutu());
            ChangeHp(-1);
        }

    }

    private void ReStartPosMove()
    {
        CurrentPlayableCharacters.transform.position = new Vector2(-7, 5);
        CurrentPlayableCharacters.SetInitialPosition(new Vector3(-7, 0, 0));
        CurrentPlayableCharacters.SetPlayerData(PlayerData.JumpCt, false);
        CurrentPlayableCharacters.ChangeStage(true);

        

    }



    void GameOverFunc(bool area_clear)
    {
        // Guards against a second game over, so points are saved once.
        if (GameStatus_GameOver())
        {
            Debug.LogError("ゲームオーバーが２回きてるよ。今までなら問題が起こっている");
            return;
        }
        // Clears every heart, locks the status, then stops pooled objects and the background.
        ChangeHp(-10);
        SetStatus(EN_GAME_STATUS.GAMEOVER);
        AllStageObjectStop();
        StartCoroutine(DieEnshutu());

		// The shadow copy is checked once more before the score is recorded and saved.
		if (NowPoints != ChNowPoints - 100)
		{
			Debug.LogError("ポイントが変だよ");
			NowPoints = ChNowPoints - 100;
		}


		if (PDataMSc.GameData.MaxPoint < (long)NowPoints)
        {
            PDataMSc.GameData.MaxPoint = (long)NowPoints;
        }


		PDataMSc.KonkaiPoint = NowPoints;
        PDataMSc.AddPoint(NowPoints);

        PDataMSc.KonkaiClearStageNo = StageNo;
		PDataMSc.AreaClearFlg = false;

		if (area_clear == true)
            PDataMSc.AreaClearFlg = true;

        // A first run with TutorialSt 0 moves it to 1; later runs decrement ReviewCt while it is
        // above 0.
        if (PDataMSc.GameData.TutorialSt == 0)
            PDataMSc.GameData.TutorialSt = 1;
        else
        {
            if (PDataMSc.GameData.ReviewCt > 0)
                --PDataMSc.GameData.ReviewCt;
        }

        PDataMSc.GameData.PlayCt++;
        PDataMSc.SaveData();

		// An area clear moves on after 0.5 seconds and a loss after 2 seconds.
		if (area_clear == true)
			StartCoroutine(ChangeGameGamen("ResultScene", 0.5f));
		else
			StartCoroutine(ChangeGameGamen("ResultScene", 2f));
	}


    void AllStageObjectStop()
    {
        MultiPooler.AllPoolObject_MoveStop();
        BGImageMSc.StopBackGround();

    }


    /// <summary>
    /// DamageObj is shown for 0.3 seconds of scaled time.
    /// </summary>
    IEnumerator DieEnshutu()
    {
        DamageObj.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        DamageObj.SetActive(false);
    }



    void FadeWhiteCallBack(int ti)
    {
    }


    void WhiteFadeOutEnd(int ti)
    {
    }


    void FadeOutEnd(int ti)
    {
        FadeSc.gameObject.SetActive(false);


        // Only the first fade-in checks for a story dialog, because stage changes end in
        // StageChangeFadeOut instead.
        CheckHatuStageStory();
    }



    IEnumerator ChangeGameGamen(string scene_name, float wait_time = 0f)
    {
        yield return new WaitForSeconds(wait_time);
        // With activation off, load progress stops at 0.9, so the loop polls each frame until that
        // point. An area clear is already faded to black by the stage change, so it skips the
        // fade.
        Async = SceneManager.LoadSceneAsync(scene_name);
        Async.allowSceneActivation = false;

        while (Async.progress < 0.899f)
        {
            yield return new WaitForSeconds(0);
        }

		if (PDataMSc.AreaClearFlg == false)
		{
			FadeSc.gameObject.SetActive(true);
			FadeSc.FadeBlack(FadeBlackCallBack);
		}
		else
		{
			FadeBlackCallBack(0);
		}
		
    }

    void FadeBlackCallBack(int fout )
    {
        // GAME_END is the only status SetStatus accepts after GAMEOVER. Memory is freed before the
        // loaded scene is activated.
        SetStatus(EN_GAME_STATUS.GAME_END);
        Resources.UnloadUnusedAssets();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();


        Async.allowSceneActivation = true;
    }

    public void SetAreaGagePlayer()
    {
        if (GameStatus_GameOver()) return;
        float syc_gauge;
        // The fixed marker positions are spaced 75 apart, from -228 to 222.
        if (AreaGageKind == EN_AREA_GAGE_KIND.INIT)
            syc_gauge = -228;
        else if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE1_BOSS) syc_gauge = -78;
        else if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE2_BOSS) syc_gauge = 72;
        else if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE3_BOSS) syc_gauge = 222;
        else if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE1_TYUUBOSS) syc_gauge = -153;
        else if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE2_TYUUBOSS) syc_gauge = -3;
        else if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE3_TYUUBOSS) syc_gauge = 147;
        else
        {
            float next_gauge = -228;
            if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE1_1) next_gauge = -228;
            else if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE2_1) next_gauge = -78;
            else if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE3_1) next_gauge = 72;
            else if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE1_2) next_gauge = -153;
            else if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE2_2) next_gauge = -3;
            else if (AreaGageKind == EN_AREA_GAGE_KIND.STAGE3_2) next_gauge = 147;

            // Moves 75 units from the segment's start as AreaGageCt runs down. For example,
            // STAGE2_1 with BaseAreaGage 30 and AreaGageCt 10 gives -78 + 20 * 2.5 = -28.
            syc_gauge = next_gauge + (BaseAreaGage - AreaGageCt) * (75 / BaseAreaGage);
        }
        AreaGagePlayerObj.transform.localPosition = new Vector3(syc_gauge, 0, 0);
    }


}
