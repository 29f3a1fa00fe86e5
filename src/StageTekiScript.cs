/*
 * Runs one pooled stage enemy: it scrolls left through MovingObject, may also drift along MoveVec,
 * and plays its attack animation each time it passes one of its precomputed X thresholds.
 * InitStageTeki sets its HP and points, and SetStageTekiData sets its movement and attack timing.
 * The attack animation then calls back into AtkStart, which takes bullets from this enemy's bullet
 * pool. Hits come in through AtariTama, are delayed and scaled in AtariCoroutine, and are applied
 * in DamageKeisan. Each hit ends in either a red flash or DieFunc, which awards points and
 * deactivates the object for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.InfiniteRunnerEngine;

public class StageTekiScript : MonoBehaviour
{
    /// <summary>
    /// HP mantissa: DamageKeisan treats the real value as Hp × 10^HpKeisuu, and RunGameMSc.Seikika
    /// renormalizes the pair after each change.
    /// </summary>
    private double Hp;
    private int HpKeisuu;
    private long Exp;

    /// <summary>
    /// Update and AtariTama compare this by order (&gt;= BATTLE, &lt; DIE, &gt;= DIE), so the
    /// declaration order of the enum values matters.
    /// </summary>
    private EN_TEKI_STATUS Teki_Status;
    private RunGameManagerScript RunGameMSc;

    /// <summary>
    /// Hit cooldown in seconds: AtariTama sets it to 0.2 and rejects further hits until Update
    /// counts it back down to 0.
    /// </summary>
    private float Hani_HitCt;

    [SerializeField]
    private Animator MyAnimator;
    private int[] AnimaID;
    [SerializeField]
    Anima2D.SpriteMeshInstance[] SpMeshArray;
    private Vector3 MoveVec;
    public Transform AtkPos;
    /// <summary>
    /// X positions at which successive attacks start, in descending order; SetStageTekiData fills
    /// it and AtkCt indexes it.
    /// </summary>
    private float[] AtkXPos;
    /// <summary>
    /// Stays true until the first hit after each enabling, and that hit gets the FirstAtk
    /// multiplier.
    /// </summary>
    private bool FirstHitFlg;
    /// <summary>
    /// Combo window: each hit resets it to 1 s, and while it is above 0 later hits get the
    /// RenzokuAtk multiplier.
    /// </summary>
    private float RenzokuTyuuCt;
    [HideInInspector]
    public List<Collider2D> MyColliders;
    private StageTekiDataSt STekiDataSt;

    private int AtkCt; //攻撃回数

    /// <summary>
    /// X scale captured in Awake; SetObjectSize multiplies this base value.
    /// </summary>
    private float OriSize;

    private MovingObject MyMovingObj;

    /// <summary>
    /// Set when SetStageTekiData receives a non-zero fixed vector, so Update applies MoveVec
    /// whatever MoveKind is.
    /// </summary>
    private bool KoteiVecFlg;

    private void Awake()
    {
        if (RunGameMSc == null)
        {
            RunGameMSc = RunGameManagerScript.Instance;
        }
        MyColliders = new List<Collider2D>();
        OriSize = gameObject.transform.localScale.x;
        MyMovingObj = gameObject.GetComponent<MovingObject>();
    }
    void Start()
    {
        AnimaID = new int[2];
        AnimaID[0] = Animator.StringToHash("AtkTrig");
        AnimaID[1] = Animator.StringToHash("DieFlg");
        MyAnimator.SetFloat("Speed", 5);

        // Pooled object: it starts hidden, and whoever takes it from the pool shows it again,
        // which runs OnEnable.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Resets all per-spawn state on every reactivation. Speed, Direction and MyMovingObj.enabled
    /// are reset here, so the speed change and the disabling done in SetStageTekiData only last if
    /// that method runs after activation.
    /// </summary>
    private void OnEnable()
    {
        FirstHitFlg = true;
        RenzokuTyuuCt = 0;
        Hani_HitCt = 0;
        Teki_Status = EN_TEKI_STATUS.BATTLE;
        MyMovingObj.Direction = new Vector3(-1, 0, 0);
        MyMovingObj.SetInitialSpeed(4f);
        MyMovingObj.Speed = 4;
        MyMovingObj.enabled = true;
        ColliderOnOff(true);
        MyAnimator.SetBool("DieFlg", false);
        MyAnimator.Play("Idle", 0, 0);
        MyAnimator.SetFloat("Speed", 5);
        for (int i = 0; i < SpMeshArray.Length; i++)
        {
            SpMeshArray[i].color = Color.white;
        }
    }
    void Update()
    {
        if (RunGameMSc == null)
        {
            return;
        }
        //ヒット感覚管理用
        if (Teki_Status >= EN_TEKI_STATUS.BATTLE && Teki_Status < EN_TEKI_STATUS.DIE)
        {
            // The cooldown counts down only from BATTLE up to, but not including, DIE, and it
            // stops at exactly 0.
            if(Hani_HitCt > 0)
            {
                Hani_HitCt -= Time.deltaTime;

                if(Hani_HitCt <= 0)
                {
                    Hani_HitCt = 0;
                }
            }
        }

        // Crossing x −12 returns the enemy to its pool, whatever its state.
        if(gameObject.transform.position.x < -12.0f)
        {
            gameObject.SetActive(false);
        }
        else if (Teki_Status == EN_TEKI_STATUS.BATTLE && RunGameMSc.Status == EN_GAME_STATUS.RUN)
        {
            //バトル状態中に、開始していたら攻撃する
            if (AtkCt < STekiDataSt.AtkNum)
            {
                // Example: with AtkXPos {6.2, 3.9}, the first attack triggers when x drops below
                // 6.2 and the second below 3.9; the animation event later calls AtkStart to
                // actually fire.
                if (gameObject.transform.position.x < AtkXPos[AtkCt])
                {
                    AtkAnimePlay();

                    //カウントアップ
                    ++AtkCt;
                }
            }

            //やられる前移動処理
            if (Teki_Status == EN_TEKI_STATUS.BATTLE && RenzokuTyuuCt > 0)
            {
                RenzokuTyuuCt -= Time.deltaTime;
            }
        }

        if (!RunGameMSc.GameStatus_GameOver())
        {
            //終了したら
            if (RunGameMSc.Status == EN_GAME_STATUS.RUN_END)
            {
                // At stage end, ano −1 forces Hp to 0 in AtariCoroutine, so every remaining enemy
                // dies; the 0.2 s cooldown lets the call repeat until the DIE state stops it.
                AtariTama(-1, 0, -1, null, 0);
            }
            else
            {
                //line、キャラクタ方向移動、固定方向直進は移動処理
                if (STekiDataSt.MoveKind == EN_STAGE_TEKI_MOVE.MOVE_Y
                    || STekiDataSt.MoveKind == EN_STAGE_TEKI_MOVE.MOVE_PLAYER_VEC
                    || KoteiVecFlg)
                {
                    //やられる前移動処理
                    if (Teki_Status == EN_TEKI_STATUS.BATTLE)
                    {
                        //移動処理
                        transform.Translate(MoveVec * Time.deltaTime, Space.World);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Example: OriSize 2 and fs 1.5 give a uniform scale of 3; scaling from OriSize keeps repeated
    /// calls from compounding.
    /// </summary>
    public void SetObjectSize(float fs)
    {
        float size = OriSize * fs;
        gameObject.transform.localScale = new Vector3(size, size, size);
    }

    /// <summary>
    /// データ設定
    /// </summary>
    public void InitStageTeki(double hp, int hp_keisuu, long exp)
    {
        if (RunGameMSc == null)
        {
            RunGameMSc = RunGameManagerScript.Instance;
        }
        Hp = hp;
        HpKeisuu = hp_keisuu;
        // HP arrives as a mantissa and an exponent and is normalized right away, so DamageKeisan
        // always sees a normalized pair.
        RunGameMSc.Seikika(ref Hp, ref HpKeisuu);
        Exp = exp;
    }

    /// <summary>
    /// 移動データ設定
    /// </summary>
    public void SetStageTekiData(StageTekiDataSt steki_data, Vector3 kotei_vec)
    {
        STekiDataSt = steki_data;

		//移動を考慮する変数
        float move = 1.0f;
        if(STekiDataSt.RandomSpeed != 0)
        {
            // Speed jitter factor: RandomSpeed 0.2 gives a value between 0.8 and 1.2, which scales
            // the player-aimed vector and the MoveXNum speed change.
            move = Random.Range(1.0f - steki_data.RandomSpeed, 1.0f + steki_data.RandomSpeed);
        }

        KoteiVecFlg = false;
        // A non-zero fixed vector overrides every MoveKind.
        if (kotei_vec != Vector3.zero)
        {
            MoveVec = kotei_vec;
            KoteiVecFlg = true;
        }
        else if (STekiDataSt.MoveKind == EN_STAGE_TEKI_MOVE.MOVE_Y)
        {
            //クリアに近くなると上下の動きを激しくする
            float ratio = 1.0f;
            // A negative MoveXNum also divides the vertical speed: MoveXNum −2 gives ratio 2,
            // which turns the 0.2–1.5 range into 0.1–0.75.
            if(STekiDataSt.MoveXNum < 0)
            {
                ratio = -STekiDataSt.MoveXNum;
            }

            //自分が上か下か判定する
            if(gameObject.transform.position.y > 0)
            {
                // Enemies above y 0 drift down and the others drift up, each at a random speed.
                MoveVec = Vector3.down * Random.Range(0.2f,1.5f) / ratio;
            }
            else
            {
                MoveVec = Vector3.up * Random.Range(0.2f, 1.0f) / ratio;
            }
        }
        else if(STekiDataSt.MoveKind == EN_STAGE_TEKI_MOVE.MOVE_PLAYER_VEC)
        {
            //移動方向はキャラクタ
            Vector3 pl_pos = RunGameMSc.CurrentPlayableCharacters.transform.position;
            // Matching Z keeps the direction, and so the rotation, in the 2D plane.
            pl_pos.z = gameObject.transform.position.z;
            //方向求めて移動
            Vector3 v_vec = (pl_pos - gameObject.transform.position).normalized;

            //進行方向を回転
            gameObject.transform.rotation = Quaternion.FromToRotation(Vector3.left, v_vec);

            MoveVec = v_vec * STekiDataSt.MovePara * move;

            //ムービングオブジェクトは向きが固定されてしまうのでオフる
            MyMovingObj.enabled = false;
        }
        else
        {
            MoveVec = Vector3.zero;
        }

        //固定速度変更
        if (STekiDataSt.MoveXNum != 0)
        {
            // Example: with base Speed 4 from OnEnable, MoveXNum −1.5 and move 1, the speed
            // becomes 2.5; the same value is then passed to SetInitialSpeed.
            MyMovingObj.Speed += STekiDataSt.MoveXNum * move;
            MyMovingObj.SetInitialSpeed(MyMovingObj.Speed);
        }

        //攻撃回数
        if (STekiDataSt.AtkNum != 0)
        {
            // The array is sized only on the first call and reused on later spawns.
            if(AtkXPos == null)
            {
                AtkXPos = new float[STekiDataSt.AtkNum];
            }

            // Window for a single attack: FAST shifts it to 5–8, LATE to 2–5, and the default is
            // 3.5–6.5; only AtkNum 1 uses it.
            float up = 6.5f;
            float down = 3.5f;
            if(STekiDataSt.AtkRange == EN_STAGETEKI_ATK_RANGE.FAST)
            {
                up = 8.0f;
                down = 5.0f;
            }
            else if(STekiDataSt.AtkRange == EN_STAGETEKI_ATK_RANGE.LATE)
            {
                up = 5.0f;
                down = 2.0f;
            }

            if (STekiDataSt.AtkNum == 1)
            {
                AtkXPos[0] = Random.Range(down, up);
            }
            else if(STekiDataSt.AtkNum == 2)
            {
                // Each later threshold sits lower than the one before it, e.g. 6.0 then 6.0 − 2.5
                // = 3.5, so attacks fire in order as the enemy moves left.
                AtkXPos[0] = Random.Range(5.0f, 7.0f);
                AtkXPos[1] = AtkXPos[0] - Random.Range(2.0f, 3.5f);
            }
            else if(STekiDataSt.AtkNum == 3)
            {
                AtkXPos[0] = Random.Range(6.0f, 7.0f);
                AtkXPos[1] = AtkXPos[0] - Random.Range(1.5f, 3.0f);
                AtkXPos[2] = AtkXPos[1] - Random.Range(1.5f, 3.0f);
            }
            else if(STekiDataSt.AtkNum == 4)
            {
                AtkXPos[0] = Random.Range(6.0f, 7.0f);
                AtkXPos[1] = AtkXPos[0] - Random.Range(1.0f, 2.0f);
                AtkXPos[2] = AtkXPos[1] - Random.Range(1.0f, 2.0f);
                AtkXPos[3] = AtkXPos[2] - Random.Range(1.0f, 2.0f);
            }
        }

        // Restarts the attack sequence from the first threshold.
        AtkCt = 0;
    }

    /// <summary>
    /// 一直線攻撃
    /// </summary>
    void CreateLine()
    {
        // This enemy type's bullet pool sits at index No*2+1 of StageTekiPoolObj; if there is no
        // pool, the attack is skipped silently.
        if (RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1] == null)
        {
            return;
        }

        GameObject obj = RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1].GetInstance();

        if (obj != null)
        {
            obj.transform.position = AtkPos.position;
            obj.transform.localRotation = Quaternion.identity;
            TekiTamaScript Tmsc = obj.GetComponent<TekiTamaScript>();
            // Fires straight left with no rotation.
            Tmsc.SetTamaData(gameObject, Vector3.left, STekiDataSt.fnum1, true, false, EN_TAMADOUSA.NON, 0, false);
            obj.SetActive(true);
        }
        else
        {
            Debug.LogError("ステージの敵の弾が足りないよ");
        }
    }
    void Create3Ball()
    {
        if (RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1] == null)
        {
            return;
        }

        GameObject obj_loop;
        Vector3 v_pos = AtkPos.position;
        // Z is set to −12 and the first bullet starts one unit above AtkPos; each bullet then
        // steps down one unit, giving rows at +1, 0 and −1.
        v_pos.z = -12f;
        v_pos.y += 1;
        for(int i = 0; i<3; i++)
        {
            obj_loop = RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1].GetInstance();

            if(obj_loop == null)
            {
                Debug.LogError("敵の弾が足りないよ");
                // If the pool runs dry mid-loop, the method stops early and the bullets already
                // fired remain.
                return;
            }

            obj_loop.transform.position = v_pos;
            v_pos.y -= 1;
            TekiTamaScript Tmsc = obj_loop.GetComponent<TekiTamaScript>();
            Tmsc.SetTamaData(gameObject, Vector3.left, STekiDataSt.fnum1, true, false, EN_TAMADOUSA.NON, 0, false);
            obj_loop.SetActive(true);
        }
    }
    void CreateLine3Way_Player()
    {
        if (RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1] == null)
        {
            return;
        }
        if (RunGameMSc.CurrentPlayableCharacters == null)
        {
            return;
        }

        GameObject obj;
        TekiTamaScript Tmsc;

        Vector3 pl_pos = RunGameMSc.CurrentPlayableCharacters.transform.position;
        pl_pos.z = AtkPos.position.z;
        // Aims 3 units ahead of the player, and 2 units lower when the player is below y 0.
        pl_pos.x += 3;

        if (pl_pos.y < 0)
        {
            pl_pos.y -= 2;
        }

        Vector2 pos = new Vector2(AtkPos.position.x, AtkPos.position.y);
        // Example: AtkPos (6, 0) and target (0, −3) give aim ≈ −153.4°, so the spread is −203.4°,
        // −153.4° and −103.4°.
        float aim = GetAim(pos, pl_pos);

        float rad1 = Mathf.Deg2Rad * (aim - 50.0f);
        float rad2 = Mathf.Deg2Rad * aim;
        float rad3 = Mathf.Deg2Rad * (aim + 50.0f);

        Vector3[] v_vec = new Vector3[] { new Vector3(Mathf.Cos(rad1), Mathf.Sin(rad1),0),
            new Vector3(Mathf.Cos(rad2),Mathf.Sin(rad2),0),
            new Vector3(Mathf.Cos(rad3),Mathf.Sin(rad3),0) };

        for (int i = 0; i < 3; i++)
        {
            obj = RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1].GetInstance();
            if (obj == null)
            {
                Debug.LogError("敵の弾が足りないよ");
                return;
            }

            obj.transform.position = AtkPos.position;
            // Rotates each bullet from its left-facing default onto its flight direction.
            obj.transform.rotation = Quaternion.FromToRotation(Vector3.left, v_vec[i]);

            Tmsc = obj.GetComponent<TekiTamaScript>();
            Tmsc.SetTamaData(gameObject, v_vec[i], STekiDataSt.fnum1, true, false, EN_TAMADOUSA.NON, 0, false);
            obj.SetActive(true);
        }
    }
    void CreateLine3Way()
    {
        if (RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1] == null)
        {
            return;
        }

        GameObject obj;
        // Fixed unit directions: tilted up-left, straight left and tilted down-left.
        Vector3[] v_vec = new Vector3[] { new Vector3(-0.64278f, 0.766f,0), new Vector3(-1.0f,0,0), new Vector3(-0.64278f,-0.766f,0) };
        float[] angle = new float[] { -30,0,30};
        for (int i = 0; i < 3; i++)
        {
            obj = RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1].GetInstance();
            if (obj == null)
            {
                Debug.LogError("敵の弾が足りないよ");
                return;
            }
            obj.transform.position = AtkPos.position;
            Vector3 v_pos = obj.transform.position;
            // Same Z of −12 as in Create3Ball.
            v_pos.z = -12f;
            obj.transform.position = v_pos;
            obj.transform.localRotation = Quaternion.Euler(0, 0, angle[i]);
            TekiTamaScript Tmsc = obj.GetComponent<TekiTamaScript>();
            Tmsc.SetTamaData(gameObject, v_vec[i], STekiDataSt.fnum1, true, false, EN_TAMADOUSA.NON, 0, false);
            obj.SetActive(true);
        }
    }
    /// <summary>
    /// プレイヤー攻撃
    /// </summary>
    void CreatePlayerTama()
    {
        if (RunGameMSc.CurrentPlayableCharacters == null)
        {
            return;
        }
        if (RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1] == null)
        {
            return;
        }

        GameObject obj = RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1].GetInstance();

        if (obj != null)
        {
            obj.transform.position = AtkPos.position;
            TekiTamaScript Tmsc = obj.GetComponent<TekiTamaScript>();

            //プレイヤーめがけて移動する方向
            Vector3 pl_pos = RunGameMSc.CurrentPlayableCharacters.transform.position;
			pl_pos.z = AtkPos.position.z;
            // Same target offset as CreateLine3Way_Player, but fires a single normalized shot.
            pl_pos.x += 3;

            if (pl_pos.y < 0)
            {
                pl_pos.y -= 2;
            }
            //方向求めて移動
            Vector3 v_vec = (pl_pos - AtkPos.position).normalized;

            //進行方向を回転
            obj.transform.rotation = Quaternion.FromToRotation(Vector3.left, v_vec);

            Tmsc.SetTamaData(gameObject, v_vec, STekiDataSt.fnum1, true, false, EN_TAMADOUSA.NON, 0, false);
            obj.SetActive(true);
        }
        else
        {
            Debug.LogError("ステージの敵の弾が足りないよ");
        }
    }
    void CreateRandom1Tama()
    {
        if (RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1] == null)
        {
            return;
        }

        GameObject obj = RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1].GetInstance();

        if (obj == null)
        {
            Debug.LogError("敵の弾が足りないよ");
            return;
        }

        obj.transform.position = AtkPos.position;
        TekiTamaScript Tmsc = obj.GetComponent<TekiTamaScript>();

        // A vertical part of up to ±0.5 against −1 horizontal gives about ±26.6° from straight
        // left; SetTamaData receives the unnormalized vector.
        float rand_y = Random.Range(-0.5f, 0.5f);
        //方向求めて移動
        Vector3 v_vec = new Vector3(-1f,rand_y,0);

        //進行方向を回転
        obj.transform.rotation = Quaternion.FromToRotation(Vector3.left, v_vec.normalized);
        v_vec.z = 0;

        Tmsc.SetTamaData(gameObject, v_vec, STekiDataSt.fnum1, true, false, EN_TAMADOUSA.NON, 0, false);
        obj.SetActive(true);
    }
    void CreateGizaGizaTama()
    {
        if (RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1] == null)
        {
            return;
        }

        GameObject obj = RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1].GetInstance();

        if (obj == null)
        {
            Debug.LogError("敵の弾が足りないよ");
            return;
        }

        obj.transform.position = AtkPos.position;
        obj.transform.localRotation = Quaternion.identity;
        TekiTamaScript Tmsc = obj.GetComponent<TekiTamaScript>();
        // Same as CreateLine except that the fifth argument is true.
        Tmsc.SetTamaData(gameObject, Vector3.left, STekiDataSt.fnum1, true, true, EN_TAMADOUSA.NON, 0, false);
        obj.SetActive(true);
    }
    void CreateObject_AtkPos()
    {
        if (RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1] == null)
        {
            return;
        }

        GameObject obj = RunGameMSc.StageCtlSc.StageTekiPoolObj[STekiDataSt.No * 2 + 1].GetInstance();

        if (obj != null)
        {
            // The object is only positioned and shown; no TekiTamaScript setup is done.
            obj.transform.position = AtkPos.position;
            obj.transform.localRotation = Quaternion.identity;
            obj.SetActive(true);
        }
        else
        {
            Debug.LogError("敵の弾が足りないよ");
        }
    }

    /// <summary>
    /// あたり判定
    /// </summary>
    private IEnumerator AtariCoroutine(double damage, int damage_keisuu, int ano, GameObject hit_go, float wait)
    {
        // After the delay the state is checked again, because the enemy may have died in the
        // meantime.
        yield return new WaitForSeconds(wait);

        // Also ignores the enum's zero value.
        if (Teki_Status >= EN_TEKI_STATUS.DIE || Teki_Status == default(EN_TEKI_STATUS))
        {
            yield break;
        }

        //攻撃判定の位置で演出
        if (ano >= 0)
        {
            // The effect is placed at the hitting object with Z 0; hit_go is read only here, so it
            // may be null when ano is negative.
            Vector3 hit_pos = hit_go.transform.position;
            hit_pos.z = 0;
            HitEnshutu(ano, hit_pos);
        }

        // Example: damage 10 with FirstAtk 2 becomes 20; a later hit within 1 s uses RenzokuAtk
        // instead, and an active attack power-up adds a further ×1.5.
        if (FirstHitFlg)
        {
            damage *= RunGameMSc.PlayerData.FirstAtk;
            FirstHitFlg = false;
        }
        else
        {
            if (RenzokuTyuuCt > 0)
            {
                damage *= RunGameMSc.PlayerData.RenzokuAtk;
            }
        }

        //攻撃力UPだったら
        if (RunGameMSc.CurrentPlayableCharacters != null && RunGameMSc.CurrentPlayableCharacters.AtkPowerUpCt > 0)
        {
            damage *= 1.5f;
        }

        // Every hit, first or not, restarts the 1 s combo window.
        RenzokuTyuuCt = 1.0f;

        //0.001~10000どこかの数字になるように調整
        RunGameMSc.Seikika(ref damage, ref damage_keisuu);
        DamageKeisan(damage, damage_keisuu);

        // A negative damage or a negative ano kills outright; the RUN_END call in Update and
        // CounterHit rely on this.
        if(damage < 0)
        {
            Hp = 0;
        }
        if(ano < 0)
        {
            Hp = 0;
        }

        if (Hp < 0)
        {
            Hp = 0;
        }

        //死亡処理
        if (Hp <= 0)
        {
            StartCoroutine(DieFunc());
        }
        else
        {
            StartCoroutine(DamageEnshutu());
        }

        yield break;
    }
    /// <summary>
    /// Entry point for hits. A hit is rejected when the enemy is dead, at game over, or inside the
    /// 0.2 s cooldown; otherwise the cooldown starts at once, before the delayed coroutine applies
    /// the damage.
    /// </summary>
    public void AtariTama(double damage, int damage_keisuu, int ano, GameObject hit_go, float wait = 0)
    {
        if (RunGameMSc == null)
        {
            RunGameMSc = RunGameManagerScript.Instance;
        }

        if (Teki_Status >= EN_TEKI_STATUS.DIE)
        {
            return;
        }

        if(RunGameMSc.GameStatus_GameOver())
        {
            return;
        }

        if(Hani_HitCt > 0)
        {
            return;
        }
        Hani_HitCt = 0.2f;

        // StartCoroutine needs an active object, so an inactive enemy only logs an error.
        if (gameObject.activeSelf)
        {
            StartCoroutine(AtariCoroutine(damage, damage_keisuu, ano, hit_go, wait));
        }
        else
        {
            Debug.LogError("ステージの敵が非アクティブなのに、こルーチン読んだよ");
        }
    }

    private void HitEnshutu(int atkno, Vector3 pos)
    {
        GameObject obj;
        // ano 0 uses the HIT_PA effect; any other non-negative value uses HIT2_PA.
        if (atkno == 0)
        {
            //poolは前後ろ交互に出てくるように設定されている
            obj = RunGameMSc.PlayerPoolObj[(int)EN_POOL_OBJ.HIT_PA].GetInstance();
            if (obj != null)
            {
                obj.transform.position = pos;
            }
        }
        else
        {
            obj = RunGameMSc.PlayerPoolObj[(int)EN_POOL_OBJ.HIT2_PA].GetInstance();
            if (obj != null)
            {
                obj.transform.position = pos;
            }
        }
    }

    private IEnumerator DamageEnshutu()
    {
        yield return new WaitForSeconds(0.05f);

        DamageRed();
    }
    public void DamageRed()
    {
        StartCoroutine(MeshTenmetuCoroutine());
    }
    /// <summary>
    /// Tints every sprite mesh red for 0.3 s and then back to white; OnEnable also restores white
    /// in case the object was disabled mid-flash.
    /// </summary>
    private IEnumerator MeshTenmetuCoroutine()
    {
        if(SpMeshArray.Length == 0)
        {
            yield break;
        }

        //色を赤くして
        for(int i = 0; i<SpMeshArray.Length; i++)
        {
            SpMeshArray[i].color = Color.red;
        }
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < SpMeshArray.Length; i++)
        {
            SpMeshArray[i].color = Color.white;
        }
    }

    /// <summary>
    /// アニメーションイベントで使用
    /// </summary>
    public void AtkStart()
    {
        // Called by the animation event through TekiAniEvent after AtkAnimePlay has triggered the
        // attack animation. It fires only while the enemy is still in BATTLE, and any pattern not
        // listed fires nothing.
        if (Teki_Status == EN_TEKI_STATUS.BATTLE)
        {
            if (STekiDataSt.STekiAtkPatarn == EN_STEKI_ATK_PATARN.ATK_LINE)
            {
                CreateLine();
            }
            else if (STekiDataSt.STekiAtkPatarn == EN_STEKI_ATK_PATARN.ATK_PLAYER)
            {
                CreatePlayerTama();
            }
            else if (STekiDataSt.STekiAtkPatarn == EN_STEKI_ATK_PATARN.ATK_LINE_3WAY)
            {
                CreateLine3Way();
            }
            else if (STekiDataSt.STekiAtkPatarn == EN_STEKI_ATK_PATARN.ATK_3BALL)
            {
                Create3Ball();
            }
            else if (STekiDataSt.STekiAtkPatarn == EN_STEKI_ATK_PATARN.ATK_BLOCK_OTOSI)
            {
                CreateObject_AtkPos();
            }
            else if (STekiDataSt.STekiAtkPatarn == EN_STEKI_ATK_PATARN.ATK_PLAYER_3WAY)
            {
                CreateLine3Way_Player();
            }
            else if (STekiDataSt.STekiAtkPatarn == EN_STEKI_ATK_PATARN.ATK_RANDOM_TAMA)
            {
                CreateRandom1Tama();
            }
            else if(STekiDataSt.STekiAtkPatarn == EN_STEKI_ATK_PATARN.ATK_GIZAGIZA_TAMA)
            {
                CreateGizaGizaTama();
            }
        }
    }

    private void ColliderOnOff(bool tb)
    {
        for(int i = 0; i<MyColliders.Count; i++)
        {
            MyColliders[i].enabled = tb;
        }
    }

    /// <summary>
    /// 死亡演出
    /// </summary>
    IEnumerator DieFunc()
    {
        // Colliders are switched off and DIE is set first, so no further hits or contacts count.
        ColliderOnOff(false);
        Teki_Status = EN_TEKI_STATUS.DIE;

        //演出
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_DIE, true);

        //カウント変更
        RunGameMSc.AddPoints((ulong)Exp);

        // The effect is parented to the enemy so it follows the fall.
        GameObject obj = RunGameMSc.PlayerPoolObj[(int)EN_POOL_OBJ.TEKI_DIE].GetInstance();
        if (obj != null)
        {
            obj.transform.position = gameObject.transform.position;
            obj.transform.parent = gameObject.transform;
        }
        else
        {
            Debug.LogError("TekiDie演出のプール切れ");
        }

        DieAnime();

        // Timeline: a 0.2 s pause, 1.0 s falling down-left under MovingObject, 0.5 s in DESTROY,
        // then back to the pool, 1.7 s in all.
        yield return new WaitForSeconds(0.2f);

        Teki_Status = EN_TEKI_STATUS.DIE_MOVE;
        MyMovingObj.enabled = true;
        MyMovingObj.Direction = new Vector3(-1, -0.7f, 0);

        yield return new WaitForSeconds(1.0f);

        Teki_Status = EN_TEKI_STATUS.DESTROY;
        yield return new WaitForSeconds(0.5f);

        gameObject.SetActive(false);
        yield break;
    }

    /// <summary>
    /// ゲーム内補正計算
    /// </summary>
    private void DamageKeisan(double damage, int damage_keisuu)
    {
        // Exponent gap between HP and damage. Example: Hp 50×10^2 and damage 300×10^1 give a gap
        // of 1, so 50 − 300×0.1 = 20 (2000 left). A gap above 3 leaves HP unchanged, and a
        // negative gap kills.
        int keisuu = HpKeisuu - damage_keisuu;

        if (keisuu < 0)
        {
            Hp = 0;
            HpKeisuu = 0;
        }
        else if (0 <= keisuu && keisuu <= 3)
        {
            double hp = Hp - damage * Mathf.Pow(10, -keisuu);

            if (hp <= 0)
            {
                Hp = 0;
                HpKeisuu = 0;
            }
            else
            {
                Hp = hp;
                RunGameMSc.Seikika(ref Hp, ref HpKeisuu);
            }
        }
    }

    /// <summary>
    /// 待機アニメーション再生
    /// </summary>
    public void IdleAnime()
    {
        if (MyAnimator != null)
        {
            // Uses the hash set up in Start.
            MyAnimator.SetBool(AnimaID[1], false);
        }
    }
    /// <summary>
    /// 死亡アニメーション再生
    /// </summary>
    public void DieAnime()
    {
        if (MyAnimator != null)
        {
            MyAnimator.SetBool(AnimaID[1], true);
        }
    }
    /// <summary>
    /// 攻撃顔アニメーション再生
    /// </summary>
    public void AtkAnimePlay()
    {
        if (MyAnimator != null)
        {
            MyAnimator.SetTrigger(AnimaID[0]);
        }
    }

    /// <summary>
    /// 当たり判定
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Touching the player kills them unless they are invincible, and the enemy is removed
        // either way; COUNTER_HIT skips all of this, so a countered enemy cannot kill.
        if(other.gameObject.CompareTag("Player"))
        {
            if(Teki_Status == EN_TEKI_STATUS.COUNTER_HIT)
            {
                return;
            }

            // The Jumper is looked up on the parent of the touching collider.
            Jumper player = other.transform.parent.gameObject.GetComponent<Jumper>();

            if(player == null)
            {
                return;
            }

            //ダメージを受けている中だったら
            if (!player.GetMutekiFlg())
            {
                RunGameManagerScript.Instance.KillCharacter(player);
            }

            //自身は消える
            ColliderOnOff(false);
            Teki_Status = EN_TEKI_STATUS.DESTROY;
            //強制的にわんわん森スクロールアウト状態にする
            gameObject.SetActive(false);
        }
        else if(other.gameObject.CompareTag("TamaDestroyTag"))
        {
            // TamaDestroyTag objects recycle the enemy without awarding any points.
            ColliderOnOff(false);
            Teki_Status = EN_TEKI_STATUS.DESTROY;
            //強制的にわんわん森スクロールアウト状態にする
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 必殺撃カウンターを入れ食らった時
    /// </summary>
    public void CounterHit(double damage, int damage_keisuu)
    {
        // Clearing the cooldown lets this hit pass AtariTama's gate; damage is ×1000 and ano is
        // −1, which forces HP to 0 when the hit applies.
        Hani_HitCt = 0;
        ColliderOnOff(false);
        Teki_Status = EN_TEKI_STATUS.COUNTER_HIT;

        AtariTama(damage * 1000, damage_keisuu, -1, null, 0);
    }

    /// <summary>
    /// aimを求める
    /// </summary>
    float GetAim(Vector2 p1, Vector2 p2)
    {
        float x = p2.x - p1.x;
        float y = p2.y - p1.y;

        // Atan2 gives −180..180 degrees, with 0 pointing right and 90 pointing up.
        float rad = Mathf.Atan2(y, x);

        return rad * Mathf.Rad2Deg;
    }
}
