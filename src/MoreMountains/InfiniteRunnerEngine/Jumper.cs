/*
 * Drives the runner's player character. Each Update measures the distance to the ground with a
 * downward ray, feeds the animation controller, pulls the body back toward its start x while
 * grounded, checks death, refills jumps on landing, and counts down the invincibility blink and
 * three power-up timers. Jump input is split across frames: MainActionStart validates and raises a
 * flag that the next FixedUpdate turns into a force plus a counter sweep, and MainActionEnd starts
 * a coroutine that keeps asking FixedUpdate to damp upward speed. SetPlayerData must run before
 * any gravity change, since only it fetches the Rigidbody2D.
 */
using MoreMountains.Tools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace MoreMountains.InfiniteRunnerEngine
{
	public class Jumper : MonoBehaviour
	{
        [HideInInspector]
        public bool Muteki_Flg = false;
        [HideInInspector]
        public bool MutekiAnime_Flg = false;
        [HideInInspector]
        public bool Die_Flg = false;
        [HideInInspector]
        public float MutekiTime = 0;
        /// if this is true, the character will be teleported back to its initial position (minus an x offset) on the beginning of each game
        public bool ShouldResetPosition = true;
		/// the speed at which the character teleports back to its wanted position
		public float ResetPositionSpeed = 2f;

        /// <summary>
        /// Start position that ResetPosition steers the x velocity toward; it stays at zero until
        /// SetInitialPosition is called.
        /// </summary>
        protected Vector3 _initialPosition;
        protected bool _grounded;
        /// <summary>
        /// Length of the downward ground ray; the same 50 is stored as DistanceToTheGround when the
        /// ray hits nothing.
        /// </summary>
        protected float _distanceToTheGroundRaycastLength = 50f;
        /// <summary>
        /// The body counts as grounded while the ground ray is shorter than this.
        /// </summary>
        protected float _groundDistanceTolerance = 0.8f;
        protected RigidbodyInterface _rigidbodyInterface;

        /*----------------*/
        public PlayerAnimeController PAniCtl;
        /*----------------*/
        protected LayerMask _collisionMaskSave;


        // jumping properties -------------------------------------------------
        [Header("Jump")]
        /// the force to apply when jumping
        public float JumpForce = 10;
        /// the number of jumps allowed
        public int NumberOfJumpsAllowed = 2;
        /// how fast the character should release when the jump button is released
        public float JumpReleaseSpeed = 50;
        /// the object the character should be checking when trying to jump (if left empty, will default to the Levelmanager's Ground Mask)
        public LayerMask GroundMask;
        /// how long the character should wait at least between two jumps
        public float CooldownBetweenJumps;
        /// if this is set to true, the character will jump only if it is grounded
        public bool JumpsAllowedWhenGroundedOnly;
        /// the distance to the ground
        public float DistanceToTheGround { get; protected set; }
        /// the number of jumps left to the character
        public int _numberOfJumpsLeft;

        /// <summary>
        /// True from a successful Jump until the end of the next Update, so the animator and the
        /// landing check see it for about one frame.
        /// </summary>
        protected bool _jumping;
        /// <summary>
        /// Used both for the cooldown between air jumps and for the 0.1 s landing guard.
        /// </summary>
        protected float _lastJumpTime;

        private SecondJumpScript SJumpSc;   //ジャンプスクリプト

        /// <summary>
        /// Set by SetPlayerData when the player drops in with low gravity; the first landing or
        /// jump restores normal gravity and clears it.
        /// </summary>
        private bool UekaraFuruFlg;

        /// <summary>
        /// Requests raised by input and handled on the next physics step, which applies them and
        /// clears them.
        /// </summary>
        private bool JumpFlg;                   //ジャンプフラグ
        private bool JumpSlowFlg;               //ジャンプ緩やかフラグ

        private Rigidbody2D Player_rigidbody;
        public SpriteRenderer SpRen;            //buki
        public SpriteRenderer SpRen2;           //buki2

        public GameObject BlueOuraObj;          //青オーラ
        public GameObject YellowOuraObj;        //黄色いオーラ
        public GameObject RedOuraObj;           //赤オーラ

        private Vector3 TempVector3;
        private Vector3 TempResetVec;

        [HideInInspector]
        public float JumpMaxY;                  //ジャンプ時のＹ座標MAX

        private RunGameManagerScript RGManagerSc;

        private float StartYPos;                //ドロップ時のＹ位置
        private bool MoveYFlg;                  //移動フラグ

        private Camera MCamera;                //MainCamera用

        public GameObject AtkPointObj;                   //攻撃判定

        public GameObject AtariObj;         //プレイヤー当たり判定用

        public AtkHaniScript AtkHaniSc;         //攻撃範囲のスクリプト
        /// <summary>
        /// Result buffer reused by every counter sweep; its length of 5 caps how many objects one
        /// counter can hit.
        /// </summary>
        private Collider2D[] CounterGetCol;     //一時的に格納するコライダ

        /// <summary>
        /// Power-up seconds left. Update counts these down only while the game status is RUN, and
        /// hides the matching aura when a timer reaches zero.
        /// </summary>
        [HideInInspector]
        public float RengekiPowerUpCt = 0;           //連射アップ中

        private float HaniPowerUpCt = 0;             //範囲アップ中
        [HideInInspector]
        public float AtkPowerUpCt = 0;           //攻撃アップ中

        private void Awake()
        {
            Initialize();
        }

        //Initialize 
        private void Initialize()
        {
            _rigidbodyInterface = this.gameObject.GetComponent<RigidbodyInterface>();
            TempResetVec = new Vector3(0, 0, 0);

            if (_rigidbodyInterface == null)
            {
                return;
            }
        }

        // Use this for initialization
        void Start()
        {
            RGManagerSc = RunGameManagerScript.Instance;

            RengekiPowerUpCt = 0;
            HaniPowerUpCt = 0;
            AtkPowerUpCt = 0;

            CounterGetCol = new Collider2D[5];

            MCamera = Camera.main;
            MoveYFlg = false;

            StartYPos = -99999;

            _lastJumpTime = Time.time;
            _numberOfJumpsLeft = NumberOfJumpsAllowed;

            JumpFlg = false;
            JumpSlowFlg = false;

            // The SecondJump effect is found by object name and kept hidden until an air jump
            // shows it.
            SJumpSc = GameObject.Find("SecondJump").GetComponent<SecondJumpScript>();
            SJumpSc.gameObject.SetActive(false);

            TempVector3 = Vector3.zero;

            SJumpSc.gameObject.SetActive(false);

            // The attack range starts in its normal, non-enlarged state.
            AtkHaniSc.SetAtkHani(false);

        }

        private void Update()
        {
            // Order matters here: the ground distance is measured first, so the animator, the
            // position pull and the landing check all use this frame's grounded state.
            ComputeDistanceToTheGround();
            UpdateAnimator();
            ResetPosition();
            CheckDeathConditions();

            //接地判定
            StageGroundUpdate();

            //無敵なら
            if (Muteki_Flg)
            {
                MutekiTime -= Time.deltaTime;
                // Blink period is 0.1 s, decided by the remaining time in tenths. For example,
                // 1.25 s gives 12 (even, hidden) and 1.15 s gives 11 (odd, shown). This timer runs
                // whatever the game status is.
                if ((int)(MutekiTime * 10) % 2 == 0)
                {
                    SSAnimeOnOff(false);
                }
                else
                {
                    SSAnimeOnOff(true);
                }
                // On expiry the hit object and the animation model are both switched back on.
                if (MutekiTime <= 0)
                {
                    SetMutekiFlg(false);
                    MutekiTime = 0;
                    PlayerAtariHantei(true);
                    SSAnimeOnOff(true);
                    SetMutekiAnimeFlg(false);
                }
            }

            // Outside the RUN status the power-up timers freeze.
            if (RGManagerSc.Status == EN_GAME_STATUS.RUN)
            {
                //強化タイムがあるなら
                if (HaniPowerUpCt > 0)
                {
                    HaniPowerUpCt -= Time.deltaTime;
                    if (HaniPowerUpCt <= 0)
                    {
                        YellowOuraObj.SetActive(false);
                        AtkHaniSc.SetAtkHani(false);
                    }

                }

                //連射強化あるなら
                if (RengekiPowerUpCt > 0)
                {
                    RengekiPowerUpCt -= Time.deltaTime;
                    if (RengekiPowerUpCt <= 0)
                    {
                        BlueOuraObj.SetActive(false);
                        // Attack speed returns to 1 from the 1.5 set by a RENSHA_UP item.
                        PAniCtl.SetAtkSpeed(1);
                    }
                }

                //攻撃力増加あるなら
                if (AtkPowerUpCt > 0)
                {
                    AtkPowerUpCt -= Time.deltaTime;
                    if (AtkPowerUpCt <= 0)
                    {
                        RedOuraObj.SetActive(false);
                    }
                }
            }
            // Clears the one-frame jump marker after everything in this Update has read it.
            _jumping = false;
        }

        private void FixedUpdate()
        {
            //着地
            StageGroundFixedUpdate();
        }

        /// <summary>
        /// /着地update
        /// </summary>
        void StageGroundUpdate()
        {
            // The 0.1 s guard keeps the jump count from refilling right after take-off, while the
            // body is still inside the ground tolerance.
            if ((_grounded) && (!_jumping) && (Time.time - _lastJumpTime > 0.1f))
            {
                _numberOfJumpsLeft = NumberOfJumpsAllowed;
                // Ends the slow drop started by SetPlayerData with first false by restoring
                // gravity scale 4.5.
                if (UekaraFuruFlg)
                {
                    //重力をもとに戻す
                    SetGravityScale();
                    UekaraFuruFlg = false;
                }
            }
        }

        /// <summary>
        /// 高さの最高点のスコアを計算する
        /// </summary>
        /// <param name="ty">チェック値</param>
        /// <param name="kyousei">最高点より低くても強制的にそうする？</param>
        public void SetJumpMaxY(float ty,bool kyousei = false)
        {
            // Keeps the highest value seen. kyousei overwrites even with a lower value, which is
            // how each jump resets the tracking to -99.
            if( (JumpMaxY < ty) || kyousei)
            {
                JumpMaxY = ty;
            }
        }
        
         
        /// <summary>
        /// カウンター
        /// </summary>
        void CheckCounter()
        {
            // Sweeps a circle of radius 1.2, centered 0.07 below the player, for objects on layers
            // 15, 17, 18 and 25. Any hit plays the counter animation and sound once. Each hit
            // object then gets an effect and is handled according to its layer.
            Vector2 gopos = new Vector2(this.gameObject.transform.position.x, this.gameObject.transform.position.y - 0.07f);
			//マスク値(敵当たり・敵弾・接触物)
			const int layer_mask = (1 << 15) | (1 << 17) | (1 << 18) | (1 << 25);

			// The non-allocating query fills CounterGetCol and returns at most its length, 5.
			int num_hits = Physics2D.OverlapCircleNonAlloc(gopos, 1.2f, CounterGetCol, layer_mask);
			
            //カウンター成功
            if(num_hits != 0){
                PAniCtl.CounterAtkAnimeStart();
                SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_ATK_MIKIRI);

                // Only slots below num_hits are read; later slots may still hold colliders from
                // earlier sweeps.
                for( var hitNo = 0; hitNo < num_hits; hitNo++){
                    //KILLエフェクトオン(カウンターの姿を出す必要はない)
                    GameObject kill_ef = RGManagerSc.PlayerPoolObj[(int)EN_POOL_OBJ.MIKIRI_PA].GetInstance();
                    kill_ef.transform.position = CounterGetCol[hitNo].gameObject.transform.position;

                    //弾だったら消す
                    if((CounterGetCol[hitNo].gameObject.layer == 17) || (CounterGetCol[hitNo].gameObject.layer == 18)){
                        // Layers 17 and 18 are expected to carry TekiTamaScript, layer 15 a
                        // TekiHitBaiScript with a stage enemy, and layer 25 KillsPlayerOnTouch.
                        CounterGetCol[hitNo].gameObject.GetComponent<TekiTamaScript>().CounterDestroy();
                    }else if(CounterGetCol[hitNo].gameObject.layer == 15){
                        //敵だったらダメージ
                        CounterGetCol[hitNo].gameObject.GetComponent<TekiHitBaiScript>().MyStageTekiScript.CounterHit(RGManagerSc.PlayerData.Atk, RGManagerSc.PlayerData.AtkKeisuu);
                    }else if(CounterGetCol[hitNo].gameObject.layer == 25){
                        CounterGetCol[hitNo].gameObject.GetComponent<KillsPlayerOnTouch>().CounterDestroy();
                    }
                    
                    //攻撃力増加スタート
                    AtkPowerUpCt = 3;
                    // Each counter hit resets the attack power-up to 3 seconds rather than adding
                    // to it.
                    RedOuraObj.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Runs in FixedUpdate, so forces and velocity changes requested by input land on a physics
        /// step.
        /// </summary>
        void StageGroundFixedUpdate()
        {
            //ジャンプ時の力入れ
            if (JumpFlg)
            {
                // Each jump restarts the max-height tracking.
                SetJumpMaxY(-99, true);

                // Jump has already zeroed the velocity, so every jump gets the same force
                // regardless of the earlier fall speed.
                _rigidbodyInterface.AddForce(Vector3.up * JumpForce);

                // The counter sweep runs on the physics step of every jump, air jumps included.
                CheckCounter();

                JumpFlg = false;
            }

            //ジャンプ時緩める力入れ
            if (JumpSlowFlg)
            {
                // Damps only while rising. With JumpReleaseSpeed 200 and a 0.02 s step
                // (Time.deltaTime returns the fixed step inside FixedUpdate), 8 becomes 4, then 0.
                // The clamp keeps the damping from ever turning the body downward.
                if (_rigidbodyInterface.Velocity.y > 0)
                {
                    float slowed_velocity_y = _rigidbodyInterface.Velocity.y - JumpReleaseSpeed * Time.deltaTime;

                    if (slowed_velocity_y < 0)
                    {
                        slowed_velocity_y = 0;
                    }
                    Vector3 jump_and_release_force = Vector3.up * slowed_velocity_y;

                    // Only y is replaced; x and z velocity are kept.
                    TempVector3.x = _rigidbodyInterface.Velocity.x;
                    TempVector3.y = jump_and_release_force.y;
                    TempVector3.z = _rigidbodyInterface.Velocity.z;
                    _rigidbodyInterface.Velocity = TempVector3;
                }
                // Cleared each step. JumpSlow raises it again every frame while the body still
                // rises, so damping happens at most once per rendered frame.
                JumpSlowFlg = false;
            }
        }
        
        /// <summary>
        /// Switch gravity back on
        /// </summary>
        public void ResetGravity()
        {
            // Only a falling body is stopped; a rising one keeps its velocity.
            if (_rigidbodyInterface.Velocity.y < 0)
            {
                _rigidbodyInterface.Velocity = Vector3.zero;
            }
        }

        /// <summary>
        /// Sets the initial position.
        /// </summary>
        /// <param name="initialPosition">Initial position.</param>
        public void SetInitialPosition(Vector3 initialPosition)
        {
            _initialPosition = initialPosition;
        }

        /// <summary>
        /// Resets the jumps number when the player's feet touch the ground
        /// </summary>
        public void ResetJumpNum()
        {
            _numberOfJumpsLeft = NumberOfJumpsAllowed;
        }

        /// <summary>
        /// 無敵を設定する
        /// </summary>
        /// <param name="tb">フラグ</param>
        public void SetMutekiFlg(bool tb)
        {
            Muteki_Flg = tb;
        }
        /// <summary>
        /// 無敵点滅設定する
        /// </summary>
        /// <param name="tb">フラグ</param>
        public void SetMutekiAnimeFlg(bool tb)
        {
            MutekiAnime_Flg = tb;
        }

        /// <summary>
        /// 無敵を取得する
        /// </summary>
        /// <returns>あったてます</returns>
        public bool GetMutekiFlg()
        {
            return Muteki_Flg;
        }
        /// <summary>
        /// 無敵点滅を取得する
        /// </summary>
        /// <returns>あったてます</returns>
        public bool GetMutekiAnimeFlg()
        {
            return MutekiAnime_Flg;
        }

        /// <summary>
        /// 死亡情報を設定する
        /// </summary>
        /// <param name="tb">フラグ</param>
        public void SetDieFlg(bool tb)
        {
            Die_Flg = tb;
        }

        /// <summary>
        /// 現在のＲＡＮＫの情報を入れる
        /// </summary>
        /// <param name="jump_ct">ジャンプ回数</param>
        public void SetPlayerData(int jump_ct, bool first = true)
        {
            // Also refills the jumps, so a new jump count takes effect at once.
            NumberOfJumpsAllowed = jump_ct;
            _numberOfJumpsLeft = NumberOfJumpsAllowed;

            // The only place Player_rigidbody is fetched, so SetGravityScale and ChangeStage rely
            // on this having run.
            Player_rigidbody = this.gameObject.GetComponent<Rigidbody2D>();
            // A non-first call drops the player from rest with gravity scale 0.5 until
            // StageGroundUpdate or Jump restores 4.5.
            if(first == false){
                Player_rigidbody.gravityScale = 0.5f;

                UekaraFuruFlg = true;
                Player_rigidbody.velocity = Vector3.zero;
            }else{
                UekaraFuruFlg = false;
            }
        }

        /// <summary>
        /// Updates the animator.
        /// </summary>
        private void UpdateAnimator()
        {
            if (PAniCtl == null)
            {
                return;
            }

            UpdateAllMecanimAnimators();
        }

        /// <summary>
        /// Updates all mecanim animators.
        /// </summary>
        private void UpdateAllMecanimAnimators()
        {
            // Sends the jump, grounded, vertical speed, blink and death state to the animation
            // controller every frame.
            PAniCtl.UpdateAnimeData(_jumping, _grounded, _rigidbodyInterface.Velocity.y, MutekiAnime_Flg, Die_Flg);
        }


        /// <summary>
        /// Called at the beginning of a press or down
        /// we initiate the jump
        /// </summary>
        public void MainActionStart()
        {
            if(Die_Flg)
            {
                return;
            }
            Jump();
        }

        /// <summary>
        /// Makes the character jump
        /// </summary>
        private void Jump()
        {
            // Guards run in this order: grounded-only rule, no jumps left, dead, cooldown, height
            // cap. The cooldown applies only to air jumps; with a full count (the first jump) the
            // time since the last jump is not checked.
            if (JumpsAllowedWhenGroundedOnly && !_grounded)
            {
                return;
            }

            if (_numberOfJumpsLeft == 0)
            {
                return;
            }

            if (Die_Flg)
            {
                return;
            }

            if ((Time.time - _lastJumpTime < CooldownBetweenJumps) && (_numberOfJumpsLeft != NumberOfJumpsAllowed))
            {
                return;
            }

            // No jump starts above y 5.0, which caps how high repeated air jumps can climb.
            if(this.gameObject.transform.position.y > 5.0f){
                return;
            }

            //「ぽん」のＳＥを入れる
            SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_JUMP);


            // Air jumps (count below the maximum) show the SecondJump effect 0.7 below the player.
            if (_numberOfJumpsLeft != NumberOfJumpsAllowed)
            {
                //２回目以降はふわぽよんON
                SJumpSc.JumpEffectOn();

                Vector3 tmp_pos = this.gameObject.transform.position;
                tmp_pos.y -= 0.7f;
                SJumpSc.gameObject.transform.position = tmp_pos;
            }

            // Example with 2 allowed: the first jump goes 2 to 1 and the air jump 1 to 0. Further
            // presses then return at the zero check until a landing refills the count.
            _numberOfJumpsLeft--;

            // The force itself is applied later, by StageGroundFixedUpdate, when it sees JumpFlg.
            _rigidbodyInterface.Velocity = Vector3.zero;
            JumpFlg = true;                         //ジャンプフラグオン
            _lastJumpTime = Time.time;
            _jumping = true;

            // A jump during the slow drop ends it.
            if(UekaraFuruFlg){
                //重力をもとに戻す
                SetGravityScale();
                UekaraFuruFlg = false;
            }
        }

        /// <summary>
        /// Called at the end of a press or down
        /// we cut the jump short if needed
        /// </summary>
        public void MainActionEnd()
        {
            // Releasing the button starts the damping; a release while falling ends the coroutine
            // at once.
            StartCoroutine(JumpSlow());
        }

        public IEnumerator JumpSlow()
        {
            // Yields each frame while rising, raising JumpSlowFlg again for the next physics step.
            while(_rigidbodyInterface.Velocity.y > 0)
            {

                JumpSlowFlg = true;         //ジャンプ緩やかON

                yield return 0;
            }
        }

        /// <summary>
        /// Whichs teki has been hit by the atarihan is returned
        /// and the number of hits occurred is returned.
        /// </summary>
        /// <param name="Teki_Go">ヒットゲームオブジェクト</param>
        /// <param name="Hit_Pos">ヒットポジション</param>
        /// <returns>当たりが見つかったらＴＲＵＥ</returns>
        public bool CheckHitTeki(ref GameObject Teki_Go, ref Vector2 Hit_Pos)
        {
            RaycastHit2D hit;
            // Casts 16 units to the right from the attack point on GroundMask. Only the first
            // collider hit is examined, so an untagged object in front hides enemies behind it.
            const float rayLength = 16.0f;

            //回転プレイヤーとの当たり判定
            hit = Physics2D.Raycast((Vector2)GetAtkPoint(), Vector2.right, rayLength, GroundMask);

            // Outputs are written only on success; on false the ref arguments keep their values.
            if(hit){
                if ( hit.transform.CompareTag("TekiTag") || hit.transform.CompareTag("TekiTamaAtkOkTag") ||  hit.transform.CompareTag("StageTekiTag")) {
                    Teki_Go = hit.collider.gameObject;
                    Hit_Pos = hit.point;

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 敵に攻撃
        /// </summary>
        /// <param name="teki_go">当たったテキ</param>
        /// <param name="atkno">当たり位置</param>
        public void HitTekiAction(GameObject teki_go,int atkno)
        {
            TekiHitBaiScript Teki_hantei;

            Teki_hantei = teki_go.GetComponent<TekiHitBaiScript>();
            // A base enemy script takes priority over a stage enemy; if neither reference is set,
            // nothing happens.
            if(Teki_hantei.MyBaseTekiScript != null){
                Teki_hantei.MyBaseTekiScript.MyTekiSc.AtariTama(RGManagerSc.PlayerData.Atk, RGManagerSc.PlayerData.AtkKeisuu, atkno, teki_go, 0.05f);
            }else if (Teki_hantei.MyStageTekiScript != null){
                Teki_hantei.MyStageTekiScript.AtariTama(RGManagerSc.PlayerData.Atk, RGManagerSc.PlayerData.AtkKeisuu, atkno, teki_go, 0.05f);
            }
        }

        /// <summary>
        /// プレイヤーの弾を作る
        /// </summary>
        /// <param name="atkno">弾の種類</param>
        public void CreatePlayerTama(int atkno)
        {
            // Damage values are read now, when the attack starts, and passed into the coroutine.
            StartCoroutine(PlayerTamaHit(RGManagerSc.PlayerData.Atk,RGManagerSc.PlayerData.AtkKeisuu,atkno));
        }

        /// <summary>
        /// Sets the damage, plays the attack sound, waits 0.05 s, then opens the attack range for
        /// atkno. It then plays a 0.02 s slash flash: alpha goes 0.3, then 1, then 0, while the
        /// sprite slides outward and stretches.
        /// </summary>
        private IEnumerator PlayerTamaHit(double damage,int keisuu,int atkno)
        {
            AtkHaniSc.SetDamage(damage, keisuu);
            SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_ATK);		//全体攻撃ＳＥ

            yield return new WaitForSeconds(0.05f);

            AtkHaniSc.HaniOn(atkno);

            //攻撃範囲ELにエフェクト入れる
            //１（横撃の場合）
            if(atkno == 0){
                // atkno 0 uses SpRen for a horizontal slash; any other value uses SpRen2.
                SpRen.gameObject.transform.localPosition = new Vector3(2, 0.19f, -3);
                SpRen.gameObject.transform.localScale = new Vector3(0.3f, 1, 1);
                SpRen.color = new Vector4(1, 1, 1, 0.3f);
                SpRen.enabled = true;

                SpRen.DOColor(Color.white, 0.02f).OnComplete(() => {
                    SpRen.DOColor(new Vector4(1, 1, 1, 0), 0.02f).OnComplete(() => {
                        SpRen.enabled = false;
                    });
                });
                SpRen.gameObject.transform.DOLocalMove(new Vector3(7, 0.19f, -3), 0.02f);

                // While the range power-up is active, SpRen's flash ends twice as wide (x scale 2
                // instead of 1).
                if(HaniPowerUpCt <= 0){
                    SpRen.gameObject.transform.DOScale(new Vector3(1, 5, 1), 0.02f);
                }else{
                    SpRen.gameObject.transform.DOScale(new Vector3(2, 5, 1), 0.02f);
                }

            }else{
                SpRen2.gameObject.transform.localPosition = new Vector3(2.58f, 0.38f, -3);
                SpRen2.gameObject.transform.localScale = new Vector3(1.5f, 0.6f, 1);
                SpRen2.color = new Vector4(1, 1, 1, 0.3f);
                SpRen2.enabled = true;

                SpRen2.DOColor(Color.white, 0.02f).OnComplete(() => {
                    SpRen2.DOColor(new Vector4(1, 1, 1, 0), 0.02f).OnComplete(() => {
                        SpRen2.enabled = false;
                    });
                });
                SpRen2.gameObject.transform.DOLocalMove(new Vector3(8, 0.38f, -3), 0.02f);

                // While the range power-up is active, SpRen2's flash ends twice as tall (y scale
                // 1.2 instead of 0.6).
                if(HaniPowerUpCt <= 0){
                    SpRen2.gameObject.transform.DOScale(new Vector3(5, 0.6f, 1), 0.02f);
                }else{
                    SpRen2.gameObject.transform.DOScale(new Vector3(5, 1.2f, 1), 0.02f);
                }
            }
            yield return new WaitForSeconds(0.02f);
        }

        private void GetItem(EN_DROP_ITEM_KIND btype,Vector3 p_pos)
        {
            GameObject Get_ef = RGManagerSc.PlayerPoolObj[(int)EN_POOL_OBJ.ITEM_GET].GetInstance();
            Get_ef.transform.position = p_pos;
        }

        /// <summary>
        /// Raises the trigger enter2 d event.
        /// When entering a trigger we check for hearts and items
        /// </summary>
        /// <param name="collidingObject">Colliding object.</param>
        void OnTriggerEnter2D(Collider2D collidingObject)
        {
            // Hearts and items are told apart by tag; items are further split by the ItemKind on
            // SetItemObjScript.
            if (collidingObject.gameObject.CompareTag("HeartTag"))
            {
                SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_HEAL);
                GameObject heal = RGManagerSc.PlayerPoolObj[(int)EN_POOL_OBJ.HEAL].GetInstance();
                // With no pooled heal effect, the method returns before GetHeartItem and before
                // hiding the heart, so the heart is neither counted nor removed.
                if(heal == null){
                    Debug.LogError("ハート２つでとったよ");
                    return;
                }
                heal.transform.position = collidingObject.transform.position;
                // Parented to the player at local zero so the heal effect follows the character.
                heal.transform.parent = this.gameObject.transform;
                heal.transform.localPosition = new Vector3(0, 0, 0);
                RGManagerSc.GetHeartItem();

                collidingObject.gameObject.SetActive(false);
            }else if(collidingObject.gameObject.CompareTag("ItemTag")){

                //get_item
                EN_DROP_ITEM_KIND ktype = collidingObject.GetComponent<SetItemObjScript>().ItemKind;

                //コインは別に処理する
                if ((ktype == EN_DROP_ITEM_KIND.COIN_BRONZE) || (ktype == EN_DROP_ITEM_KIND.COIN_SILVER) || (ktype == EN_DROP_ITEM_KIND.COIN_GOLD))
                {
                    SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_COIN,true);

                    //kirakira
                    GameObject k_go = RGManagerSc.PlayerPoolObj[(int)EN_POOL_OBJ.COIN_GET_PA].GetInstance();
                    // The coin is still hidden and scored when no sparkle effect is available.
                    if(k_go != null){
                        k_go.transform.position = collidingObject.transform.position;
                    }
                    collidingObject.gameObject.SetActive(false);

                    // GetCoinScore also counts silver and gold coins on the manager.
                    ulong tmp_score = GetCoinScore(collidingObject.gameObject.GetComponent<SetItemObjScript>().ItemKind);
                    RGManagerSc.AddPoints(tmp_score);
                }else if(ktype == EN_DROP_ITEM_KIND.HANI_UP){
                    SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_ITEM_GET);
                    GameObject get_ef = RGManagerSc.PlayerPoolObj[(int)EN_POOL_OBJ.ITEM_GET].GetInstance();
                    if (get_ef != null){
                        get_ef.transform.position = collidingObject.transform.position;
                    }
                    collidingObject.gameObject.SetActive(false);

                    YellowOuraObj.SetActive(true);
                    // Picking up another range item restarts the timer at ItemTime rather than
                    // extending it.
                    HaniPowerUpCt = RGManagerSc.PlayerData.ItemTime;                        //範囲アップ開始
                    AtkHaniSc.SetAtkHani(true);
                }
                else if (ktype == EN_DROP_ITEM_KIND.RENSHA_UP)
                {
                    SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_ITEM_GET);
                    GameObject get_ef = RGManagerSc.PlayerPoolObj[(int)EN_POOL_OBJ.ITEM_GET].GetInstance();
                    if(get_ef != null){
                        get_ef.transform.position = collidingObject.transform.position;
                    }
                    collidingObject.gameObject.SetActive(false);

                    BlueOuraObj.SetActive(true);
                    RengekiPowerUpCt = RGManagerSc.PlayerData.ItemTime;                     //連射アップ開始
                    // The faster attack lasts until RengekiPowerUpCt runs out in Update.
                    PAniCtl.SetAtkSpeed(1.5f);
                }
            }
        }

        /// <summary>
        /// Bronze and any other kind give CoinScore, silver 10 times that and gold 50 times. For
        /// example, CoinScore 3 gives 3, 30 or 150. The result is never below 1, so a CoinScore of
        /// 0 still yields 1 point.
        /// </summary>
        private ulong GetCoinScore(EN_DROP_ITEM_KIND coin_kind)
        {
            ulong tmp_add_score = 0;
            ulong tmp_coin_score = 0;

            tmp_coin_score = RGManagerSc.CoinScore;

            //銀の場合は１０倍
            //金の場合は５０倍
            if (coin_kind == EN_DROP_ITEM_KIND.COIN_SILVER)
            {
                RGManagerSc.GetStageSCoinNum++;
                tmp_add_score = tmp_coin_score * 10;

            }else if (coin_kind == EN_DROP_ITEM_KIND.COIN_GOLD)
            {
                RGManagerSc.GetStageGCoinNum++;
                tmp_add_score = tmp_coin_score * 50;
            }else{
                tmp_add_score = tmp_coin_score;
            }

            if (tmp_add_score < 1){
                tmp_add_score = 1;
            }

            return tmp_add_score;
        }

        /// <summary>
        /// Normal gravity scale, also used to end the slow drop.
        /// </summary>
        private void SetGravityScale()
        {
            Player_rigidbody.gravityScale = 4.5f;
        }

        /// <summary>
        /// ステージ毎の調整値を取得
        /// </summary>
        /// <param name="dflg">多段ジャンプ専用フラグ</param>
        public void ChangeStage(bool dflg = false)
        {
            // Resets the stage tuning: jump force 16, release damping 200, no drag, non-kinematic
            // body, full jumps and zero velocity. dflg picks low gravity 0.5 instead of 4.5.
            JumpForce = 16;
            if (dflg){
                Player_rigidbody.gravityScale = 0.5f;
            }
            else{
                Player_rigidbody.gravityScale = 4.5f;
            }
            JumpReleaseSpeed = 200;
            Player_rigidbody.drag = 0f;
            ResetPositionSpeed = 2f;
            Player_rigidbody.isKinematic = false;

            _numberOfJumpsLeft = NumberOfJumpsAllowed;
            _rigidbodyInterface.Velocity = Vector3.zero;
        }

        /// <summary>
        /// Computes the distance to the ground.
        /// </summary>
        void ComputeDistanceToTheGround()
        {
            // 2D and 3D bodies use separate ray calls against the same three named layers.
            if (_rigidbodyInterface.Is2D)
            {
				int mask = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("BlockLayer")) | (1 << LayerMask.NameToLayer("TamaYukaLayer"));

                var hit = MMDebug.RayCast(transform.position, Vector2.down, _distanceToTheGroundRaycastLength, mask, true, Color.gray, true);

                if ( hit )
                {
                    DistanceToTheGround = hit.distance;
                }
                else
                {
                    // 50 matches the ray length, meaning nothing below within range, which always
                    // counts as airborne.
                    DistanceToTheGround = 50;
                }
                // Grounded depends only on the distance: against the 0.8 tolerance, 0.5 is
                // grounded and 0.9 is not.
                _grounded = DetermineIfGroudedConditionsAreMet();
            }

            if (_rigidbodyInterface.Is3D)
            {
				int mask = (1 << LayerMask.NameToLayer("Ground")) | (1 << LayerMask.NameToLayer("BlockLayer")) | (1 << LayerMask.NameToLayer("TamaYukaLayer"));

                RaycastHit hit;
                hit = MMDebug.Raycast3D(transform.position, Vector3.down, _distanceToTheGroundRaycastLength, mask, true, Color.green, true);

                // A 3D hit with no transform means nothing was hit.
                if (hit.transform != null)
                {
                    DistanceToTheGround = hit.distance;
                }
                else
                {
                    DistanceToTheGround = 50;
                }
                _grounded = DetermineIfGroudedConditionsAreMet();
            }
            

        }

        /// <summary>
        /// Determines if the ground distance conditions are met.
        /// </summary>
        bool DetermineIfGroudedConditionsAreMet()
        {
            // if we're below the specified distance, we're grounded
            if (DistanceToTheGround < _groundDistanceTolerance)
            {
                return true;
            }
            return false;
        }
        
        private void ResetPosition()
        {
            if (ShouldResetPosition && _grounded)
            {
                // Horizontal speed is proportional to the offset. Start x 0, current x -1 and
                // speed 2 give vx 2 toward the start. The y and z speeds are kept, and the pull
                // applies only while grounded.
                TempResetVec.x = (_initialPosition.x - transform.position.x) * ResetPositionSpeed;
                TempResetVec.y = _rigidbodyInterface.Velocity.y;
                TempResetVec.z = _rigidbodyInterface.Velocity.z;
                
                _rigidbodyInterface.Velocity = TempResetVec;
            }
        }

		private void CheckDeathConditions()
		{
            // LevelManager decides death from the player's bounds; the manager's KillCharacter
            // does the rest.
            if (LevelManager.Instance.CheckDeathCondition(GetPlayableCharacterBounds()))
            {
                RGManagerSc.KillCharacter(this, true);
            }
		}

		/// <summary>
		/// Returns the playable character's collider bounds.
		/// </summary>
		/// <returns>The player's bounds.</returns>
		private Bounds GetPlayableCharacterBounds()
		{
			// Falls back to the Renderer bounds when no 2D collider is attached.
			Collider2D collider = GetComponent<Collider2D>();
			if (collider != null)
			{
				return gameObject.GetComponent<Collider2D>().bounds;
			}
			else
			{
				return gameObject.GetComponent<Renderer>().bounds;
			}
		}

        /// <summary>
        /// プレイヤー死亡
        /// </summary>
        public void Die()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// プレイヤーの当たり判定を変更
        /// </summary>
        /// <param name="mflg"></param>
        public void PlayerAtariHantei(bool mflg)
        {
            // Switches the separate hit-detection object; Update turns it back on when
            // invincibility ends.
            AtariObj.SetActive(mflg);
        }

        /// <summary>
        /// スプライトスタジオのアニメーションオンオフ
        /// </summary>
        /// <param name="tb">ＴＲＵＥ通常</param>
        public void SSAnimeOnOff(bool tb)
        {
            // Shows or hides both parts of the animation model; the invincibility blink uses this.
            PAniCtl.AnimeMeshObj.SetActive(tb);
            PAniCtl.AnimeBoneObj.SetActive(tb);
        }

        public void PlayerAnimeRun()
        {
            PAniCtl.RunAnimeStart();
        }

        /// <summary>
        /// 空中での、 ２段目のジャンプかどうか
        /// </summary>
        /// <returns>２段目ならTRUE</returns>
        public bool CheckSecondJump()
        {
            // Counts the jumps used and returns true when that count is even. With 3 allowed, 1
            // left means 2 used (true) and 2 left means 1 used (false); a full count returns
            // false.
            bool sflg = false;

            if(_numberOfJumpsLeft != NumberOfJumpsAllowed){
                int jumpct = NumberOfJumpsAllowed - _numberOfJumpsLeft;
                if(jumpct % 2 == 0){
                    sflg = true;
                }
            }

            return sflg;
        }

        /// <summary>
        /// ジャンプだいON
        /// </summary>
        /// <param name="jump_kind">0:そのまま 1:ナナメ上</param>
        public void JumpDaiOn(int jump_kind)
        {
            // Refills jumps and stops the body, then pushes straight up at 1.7 times JumpForce or
            // diagonally at (0.2, 1.3) times it. With JumpForce 16 that is 27.2 up or (3.2, 20.8).
            // Any other kind only refills and stops.
            _numberOfJumpsLeft = NumberOfJumpsAllowed;
            _rigidbodyInterface.Velocity = Vector3.zero;

            if(jump_kind == 0){     //真上
                _rigidbodyInterface.AddForce(Vector3.up * (JumpForce*1.7f));
            }else if(jump_kind == 1){
                _rigidbodyInterface.AddForce(new Vector3(JumpForce*0.2f, JumpForce*1.3f,0));
            }
        }

        /// <summary>
        /// 攻撃範囲の中心地を知る
        /// </summary>
        /// <returns>攻撃判定の座標</returns>
        public Vector3 GetAtkPoint()
        {
            return AtkPointObj.transform.position;
        }

        public void ChangeAnimation()
        {
 
        }







    }
}
