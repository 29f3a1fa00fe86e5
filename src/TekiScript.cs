/*
 * Runs one enemy in a side-scrolling shooter, from spawn to death. InitTeki places it at Init_Pos,
 * sets its HP as a mantissa and exponent pair, and arms JyunbiOKFlg. Update then tweens it to
 * Start_Pos, and StartPosEnd and BasePosEnd carry it to Base_Pos and into BATTLE, where one
 * self-rescheduling movement loop chains tweens through OnComplete. In BATTLE, Update counts AtkCt
 * down and starts the base enemy's attack animation; the animation event AtkStart calls
 * TamaCreate, which picks an entry of BaseTekiSc.AtkData and spawns pooled bullets. Hits arrive
 * through AtariTama or CounterHit, are applied after a delay by AtariCoroutine and DamageKeisan,
 * and zero HP runs DieFunc; every status at or above DIE counts as dead, so the enum's order
 * matters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using DG.Tweening;
using MoreMountains.InfiniteRunnerEngine;

/// <summary>
/// Sits on the enemy root object; the child created by InitBaseTeki supplies colliders, animations,
/// attack data, muzzle transform and bullet pools, so InitBaseTeki must run before InitTeki.
/// </summary>
public class TekiScript : MonoBehaviour
{
	//敵の種類

	//エリア敵の種類(今のところ通常敵(ステージのやつ)かミーティア固定)
	public EN_BASETEKI_KIND AreaTekiKind;

	//Bossか中ボスか
	public EN_TEKI_TYPE TekiType;

	//ベースの敵
	private BaseTekiScript BaseTekiSc;

	/// <summary>
	/// AtkTamaBai multiplies each spawned bullet's localScale and TamaSpeedBai multiplies the
	/// AtkData speed handed to the bullet; 1.0 leaves both as authored.
	/// </summary>
	public float AtkTamaBai = 1.0f;
	public float TamaSpeedBai = 1.0f;


	//ゲットする経験値のWAVE倍率
	public float WaveExpWariai;

	//ゲットする経験値
	private long Exp;

	//Hpを計算するWAVE倍率
	public float WaveHpWariai;

	//最大のHp(仮数部)、指数部
	private double MaxHp;
	/// <summary>
	/// HP is held as a mantissa and a power-of-ten exponent, as DamageKeisan treats it: MaxHp 5.0
	/// with MaxHpKeisuu 3 stands for 5000.
	/// </summary>
	private int MaxHpKeisuu;

	//現在のHp(仮数部)、指数部
	private double Hp;
	/// <summary>
	/// Current HP pair; SetHp starts it equal to the max pair, and DamageKeisan and AtariCoroutine
	/// rewrite it.
	/// </summary>
	private int HpKeisuu;

	//(WAVEが上がったりして)、敵の攻撃間隔が縮まっているかも
	public float AtkKankaku = 3.0f;

	//攻撃のパターン
	public EN_ATKPATARN[] AtkPatarn;

	//敵の初期の攻撃間隔を記録しておくとこ　とりあえず
	private float BaseAtkKankaku;

	/// <summary>
	/// MoveSpeed is passed to DOLocalMove as a duration in seconds, so a larger value means a
	/// slower move; MoveWait is the SetDelay before each move.
	/// </summary>
	public float MoveSpeed = 3.0f;
	public float MoveWait = 1.0f;
	/// <summary>
	/// Either flag widens its value to a range of 70% to 130% in SetMoveData: MoveSpeed 3.0 gives
	/// durations from 2.1 to 3.9 seconds.
	/// </summary>
	public bool MoveSpeedRandomFlg = false;
	public bool MoveWaitRandomFlg = false;

	/// <summary>
	/// TekiMovePatarn picks the loop BasePosEnd starts; any value without a branch there leaves the
	/// enemy standing at Base_Pos while it still attacks.
	/// </summary>
	public EN_TEKI_MOVE TekiMovePatarn;
	/// <summary>
	/// Cast to int, MoveKyori indexes the three-entry distance tables in SetMoveData, so it must
	/// map to 0, 1 or 2.
	/// </summary>
	public EN_TEKI_MOVE_KYORI MoveKyori;

	/// <summary>
	/// These six enum values are cast to int and used as indices into RunGameMSc.TekiPosX and
	/// TekiPosY, so each must fall inside those arrays.
	/// </summary>
	public EN_TEKI_POS_X Init_PosX;
	public EN_TEKI_POS_Y Init_PosY;
	public EN_TEKI_POS_X Start_PosX;
	public EN_TEKI_POS_Y Start_PosY;
	public EN_TEKI_POS_X Base_PosX;
	public EN_TEKI_POS_Y Base_PosY;

	//プレイヤー追従で40秒たったら、ボスなら踊るよ
	public bool TimeOverPlayerMoveFlg = true;


	/// <summary>
	/// Hidden from the Inspector because InitTeki, the tween callbacks, CounterHit and DieFunc
	/// drive it at run time.
	/// </summary>
	[HideInInspector]
	public EN_TEKI_STATUS Teki_Status;



	/// <summary>
	/// When true, InitTeki creates a PreHpBar instance under the UI canvas, LateUpdate keeps it on
	/// the enemy, AtariCoroutine updates its ratio and DieFunc destroys it.
	/// </summary>
	[SerializeField]
	//敵のHpのバーを持つかどうか
	private bool HpBarFlg = false;

	//敵のHpのバー
	[SerializeField]
	private GameObject PreHpBar;

	/// <summary>
	/// Null unless HpBarFlg is set, so each use of it sits behind an HpBarFlg check.
	/// </summary>
	private TekiHpSliderScript HpSliderSc;

	/// <summary>
	/// Added to the slider's local y in InitTeki: the default -1.0 sets the bar one unit lower than
	/// the prefab places it.
	/// </summary>
	[SerializeField]
	private float HpBarYPos = -1.0f;

	/// <summary>
	/// Looked up by tag in Awake; the HP bar needs it as its parent.
	/// </summary>
	private GameObject UICanvasObj;

	//上に行くところで下に行くフラグ
	private bool MoveUpFlg;

	//キエテルのにキエテナイやつセットするやつ
	private bool KieteruFlg;

	//キエテルカウント
	private float KieteruTimeCt;

	//連続攻撃中のカウンター
	private int RenzokuAtkCt;

	//連続攻撃NO
	private int RenzokuAtkNo;

	//出現してからの時間
	private float ShutugenTime;

	//ゲームコントローラー
	private RunGameManagerScript RunGameMSc;

	//準備が整ったらtrue
	private bool JyunbiOKFlg;

	//自分自身の当たり判定用
	private float Hani_HitCt;

	//攻撃カウンター
	private float AtkCt;

	//攻撃しているか
	private bool AtkFlg;

	/// <summary>
	/// Init_Pos is the spawn point, Start_Pos the target of the 0.4 s entry tween, and Base_Pos the
	/// centre that every battle movement loop works around.
	/// </summary>
	private Vector3 Init_Pos;//InitPos
	private Vector3 Start_Pos;//StartPos
	private Vector3 Base_Pos;//BasePos
	/// <summary>
	/// Half-widths of the random offsets around Base_Pos, filled from the distance tables in
	/// SetMoveData.
	/// </summary>
	private float Random_X;
	private float Random_Y;
	//スピードのランダム
	private float Random_Speed_Min;
	/// <summary>
	/// Bounds handed to Random.Range for tween durations; equal when MoveSpeedRandomFlg is off.
	/// </summary>
	private float Random_Speed_Max;
	//待機のランダム
	private float Random_Wait_Min;
	/// <summary>
	/// Bounds handed to Random.Range for tween delays; equal when MoveWaitRandomFlg is off.
	/// </summary>
	private float Random_Wait_Max;


	//z座標
	private float Pos_z;

	//Tweener管理く～ん
	private Tweener MoveTweener;

	//死んだ演出表示用
	private GameObject DieEnshutuObj;

	//始めて当たり判定があるかどうか
	private bool FirstHitFlg;

	//連続の攻撃受けてるときに、0になる
	private float RenzokuTyuuCt;



	/// <summary>
	/// Runs once per object, before any InitTeki call, so it records the Inspector's attack
	/// interval for later resets.
	/// </summary>
	private void Awake()
	{
		// Start, SetMoveData and Awake each fetch the singleton when the field is still null, so
		// whichever runs first fills it.
		if(RunGameMSc == null)
		{
			RunGameMSc = RunGameManagerScript.Instance;
		}
		// BaseAtkKankaku keeps the authored interval; InitTeki copies it back into AtkKankaku each
		// time the enemy is reused.
		BaseAtkKankaku = AtkKankaku;
		// Default depth; InitTeki replaces it with a value based on the spawn index.
		Pos_z = 2.0f;
		UICanvasObj = GameObject.FindWithTag("MainCanvasTag");
		// Lets the game-over branch of Update call MoveStop once.
		DoMoveStopFlg = false;
	}

	// Use this for initialization
	void Start()
	{
		if(RunGameMSc == null)
		{
			RunGameMSc = RunGameManagerScript.Instance;
		}

		//敵の登場時なので、連続の攻撃判定中ではないですよ
		FirstHitFlg = true;

		//おんなじく不要だわ
		RenzokuTyuuCt = 0.0f;

		RenzokuAtkCt = 0;

		Teki_Status = EN_TEKI_STATUS.INIT;
		//自分自身の当たり判定用
		Hani_HitCt = 0.0f;
		//攻撃フラグ
		AtkFlg = false;

		// Restarts KieteruTimeCt at one second and clears KieteruFlg.
		AnimationOnOff(true, 1.0f);

		MoveUpFlg = false;
	}


	// Update is called once per frame
	void Update()
	{
		// Read once and reused by both the entry check and the game-over stop below.
		bool game_over_flg = RunGameMSc.GameStatus_GameOver();
		// JyunbiOKFlg is set by InitTeki, so the first frame after an init starts the entry tween,
		// clears the flag and returns, skipping this frame's timers.
		if(JyunbiOKFlg == true && game_over_flg == false)
		{
			// The collider stays off during the entry move; StartPosEnd turns it back on.
			BaseTekiSc.ColliderOnOff(false);
			// Ease.OutBack overshoots Start_Pos slightly before settling, over 0.4 seconds.
			MoveTweener = gameObject.transform.DOLocalMove(Start_Pos, 0.4f)
				.SetEase(Ease.OutBack)
				.OnComplete(() => {
				// START_MOVE is only brief, as StartPosEnd sets BASE_MOVE straight away unless the
				// game is over.
				Teki_Status = EN_TEKI_STATUS.START_MOVE;
				StartPosEnd();
			});
			JyunbiOKFlg = false;
			return;
		}


		//Hp0になると行動しない
		if(Teki_Status < EN_TEKI_STATUS.DIE && Teki_Status > EN_TEKI_STATUS.INIT)
		{
			// Hani_HitCt is the 0.15 s window started by AtariTama; it counts down only while the
			// game status is RUN, so a pause holds it.
			if(RunGameMSc.Status == EN_GAME_STATUS.RUN && Hani_HitCt > 0.0f)
			{
				Hani_HitCt -= Time.deltaTime;
				if(Hani_HitCt <= 0.0f)
				{
					Hani_HitCt = 0.0f;
					// Ending the window restores the collider that AtariTama switched off.
					BaseTekiSc.ColliderOnOff(true);
				}
			}
		}

		// Attack timing and ShutugenTime advance only in BATTLE during RUN, so entry moves and
		// pauses do not speed up later attacks.
		if(Teki_Status == EN_TEKI_STATUS.BATTLE && RunGameMSc.Status == EN_GAME_STATUS.RUN)
		{
			//出現してからの時間
			ShutugenTime += Time.deltaTime;

			//攻撃中は攻撃間隔の時間を数える
			if(AtkCt > 0.0f)
			{
				// AtkCt is reloaded the moment an attack begins, so the interval runs from the
				// start of the animation, not from when bullets appear.
				AtkCt -= Time.deltaTime;
			}
			else
			{
				//攻撃カウンターが終了した
				if(AtkFlg == false)
				{
					// AtkFlg blocks a new attack until the animation event AtkStart clears it, so
					// a long animation delays the next attack even after AtkCt hits zero.
					AtkFlg = true;
					BaseTekiSc.AtkAnimePlay();//実際の攻撃はここで行う(このスクリプトにあるとこにアニメーションイベントをおいて、そこに攻撃処理を入れるのもあり)
					// During a burst GetAtkKankaku returns 0 and TamaCreate may zero AtkCt again,
					// so the next volley starts as soon as AtkStart has run.
					AtkCt = GetAtkKankaku();
					AnimationOnOff(true, 1.0f);
				}
			}

			//攻撃中にオチルカドウカ
			if(RenzokuTyuuCt > 0.0f)
			{
				// RenzokuTyuuCt is set to one second by each applied hit and decays here toward
				// zero.
				RenzokuTyuuCt -= Time.deltaTime;
			}

			//キエテルクンなら振動
			if(Teki_Status < EN_TEKI_STATUS.DIE && Teki_Status > EN_TEKI_STATUS.INIT)
			{
				// Only the KIERU kind runs this timer; once KieteruTimeCt reaches zero the
				// KieteruFlg branch calls AnimationOnOff, whose true path resets the timer.
				if(BaseTekiSc.TekiKind == EN_TEKI_KIND.KIERU)
				{
					KieteruTimeCt -= Time.deltaTime;
					if(KieteruTimeCt <= 0.0f)
					{
						if(KieteruFlg == true)
						{
							AnimationOnOff(true, 1.0f);
						}
						else
						{
							//ビブラートに
							AnimationOnOff(false, 10.0f, true);
						}
					}
				}
			}
		}
		else if(DoMoveStopFlg == false && game_over_flg == true)
		{
			MoveStop();
			// Set here as well as inside MoveStop so this branch does not repeat.
			DoMoveStopFlg = true;
		}
	}

	/// <summary>
	/// LateUpdate runs after this frame's tweens have moved the enemy, so the bar is placed at the
	/// final position.
	/// </summary>
	private void LateUpdate()
	{
		//HPゲージつけたら
		if(HpBarFlg == true)
		{
			// After death the bar is no longer followed; DieFunc destroys it and clears
			// HpSliderSc.
			if(Teki_Status < EN_TEKI_STATUS.DIE)
			{
				HpSliderSc.gameObject.transform.position = gameObject.transform.position;
			}
		}
	}

	/// <summary>
	/// The base enemy is a child created by InitBaseTeki, so it is destroyed with its parent.
	/// </summary>
	private void OnDestroy()
	{
		if(BaseTekiSc != null)
		{
			Destroy(BaseTekiSc.gameObject);
			BaseTekiSc = null;
		}
	}

	/// <summary>
	/// はげしくぶつかってくる感じのカウンター
	/// </summary>
	/// <param name="damage"></param>
	/// <param name="damage_keisuu"></param>
	public void CounterHit(double damage, int damage_keisuu)
	{
		// The collider goes off at once and the status leaves BATTLE, so Update stops scheduling
		// attacks and AtkStart spawns nothing from here on.
		BaseTekiSc.ColliderOnOff(false);
		Teki_Status = EN_TEKI_STATUS.COUNTER_HIT;
		// Passes five times the mantissa with ano -1, so no hit effect plays and the null hit_go
		// is never read; damage 2.0 with exponent 3 arrives as 10.0 with exponent 3, which
		// AtariCoroutine re-normalizes before subtracting.
		AtariTama(damage * 5, damage_keisuu, -1, null, 0.0f);
	}

	/// <summary>
	/// 自分で設定した攻撃時間に達したときに、AnimationEventで呼び出す
	/// </summary>
	public void AtkStart()
	{
		// Bullets are spawned only in BATTLE, but AtkFlg is cleared in every state so Update can
		// schedule again.
		if(Teki_Status == EN_TEKI_STATUS.BATTLE)
		{
			TamaCreate();
		}
		AtkFlg = false;
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="pre_go"></param>
	public void InitBaseTeki(GameObject pre_go)
	{
		// The prefab is created as a child of this object, so it moves with the tweens and is
		// removed in OnDestroy.
		GameObject inst_go = Instantiate(pre_go, gameObject.transform);
		BaseTekiSc = inst_go.GetComponent<BaseTekiScript>();
		// Hands the root object to the new base enemy.
		BaseTekiSc.SetTekiScript(gameObject);
	}

	/// <summary>
	/// 
	/// </summary>
	private void SetMoveData()
	{
		// Three distance steps per axis indexed by MoveKyori: index 1 gives Random_X 1.0 and
		// Random_Y 0.8, so random moves stay within 1.0 units in x and 0.8 in y of Base_Pos.
		float[] tekimovekyori_x = { 0.5f, 1.0f, 1.5f };
		float[] tekimovekyori_y = { 0.4f, 0.8f, 1.2f };

		if(RunGameMSc == null)
		{
			RunGameMSc = RunGameManagerScript.Instance;
		}
		// Positions come from the manager's shared tables; z comes from Pos_z, so InitTeki sets
		// Pos_z before calling this.
		Init_Pos.x = RunGameMSc.TekiPosX[(int)Init_PosX];
		Init_Pos.y = RunGameMSc.TekiPosY[(int)Init_PosY];
		Init_Pos.z = Pos_z;

		Start_Pos.x = RunGameMSc.TekiPosX[(int)Start_PosX];
		Start_Pos.y = RunGameMSc.TekiPosY[(int)Start_PosY];
		Start_Pos.z = Pos_z;

		Base_Pos.x = RunGameMSc.TekiPosX[(int)Base_PosX];
		Base_Pos.y = RunGameMSc.TekiPosY[(int)Base_PosY];
		Base_Pos.z = Pos_z;

		//移動の距離のrandomもBaseのPositionから何処までランダムに動くか
		Random_X = tekimovekyori_x[(int)MoveKyori];
		Random_Y = tekimovekyori_y[(int)MoveKyori];

		//お連室の心臓の移動のランダム(動きつづけると疲れますから)
		if(MoveSpeedRandomFlg == true)
		{
			// Spread of plus or minus 30 percent: MoveSpeed 3.0 gives a range of 2.1 to 3.9.
			Random_Speed_Min = MoveSpeed * 0.7f;
			Random_Speed_Max = MoveSpeed * 1.3f;
		}
		else
		{
			Random_Speed_Max = MoveSpeed;
			Random_Speed_Min = MoveSpeed;
		}

		//待機用
		if(MoveWaitRandomFlg == true)
		{
			// Same 70 to 130 percent spread for the delay: MoveWait 1.0 gives 0.7 to 1.3 seconds.
			Random_Wait_Min = MoveWait * 0.7f;
			Random_Wait_Max = MoveWait * 1.3f;
		}
		else
		{
			Random_Wait_Max = MoveWait;
			Random_Wait_Min = MoveWait;
		}
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="tb"></param>
	/// <param name="tct"></param>
	private void AnimationOnOff(bool tb, float tct, bool randomflg = false)
	{
		// With randomflg the time is jittered by plus or minus 20 percent: 10.0 becomes something
		// from 8.0 to 12.0.
		if(randomflg == true)
		{
			tct = Random.Range(tct * 0.8f, tct * 1.2f);
		}


		//OnにしたときにOnにしとくだけやん(Onのtb==trueのときにtctは10になってるかも、キエテルのなら)
		if(tb == true)
		{
			// The true path clears KieteruFlg and reloads the KIERU countdown; other paths leave
			// both as they are.
			KieteruFlg = false;
			KieteruTimeCt = tct;

			if(HpBarFlg == true)
			{
			}

		}
		else
		{
		}
	}

	/// <summary>
	/// 
	/// </summary>
	private void SetHp()
	{
		//実際にまるめ込んでぇ(=･ｪ･=)
		RunGameMSc.Seikika(ref MaxHp, ref MaxHpKeisuu);
		// Normalizing the max pair first and then copying it gives Hp and MaxHp the same exponent
		// at spawn, which the HP-bar ratio in AtariCoroutine relies on.
		Hp = MaxHp;
		HpKeisuu = MaxHpKeisuu;
	}

	///<summary></summary>
	/// <param name="hp"></param>
	/// <param name="hp_keisuu"></param>
	/// <param name="exp"></param>
	public void InitTeki(int no, double hp, int hp_keisuu, long exp)
	{
		// Each spawn index moves the enemy 0.01 closer on z: no 0 gives 2.0, no 3 gives 1.97, so
		// enemies placed together get distinct depths.
		Pos_z = no * -0.01f + 2.0f;
		SetMoveData();
		MaxHp = hp;
		MaxHpKeisuu = hp_keisuu;
		Exp = exp;

		// MaxHp and Exp must be set before this call, since SetHp normalizes the max pair and
		// copies it into Hp.
		SetHp();

		//攻撃間隔は初期化する　どうしよっかな→(WAVEが上がったりして)、敵の攻撃間隔が縮まっているかも
		if(BaseAtkKankaku <= 0.0f)
		{
			// Fallback for a zero or negative stored interval; the current AtkKankaku becomes the
			// base.
			BaseAtkKankaku = AtkKankaku;
		}
		//当たり判定出しとく
		Hani_HitCt = 0.0f;
		// The next applied hit uses the FirstAtk multiplier instead of RenzokuAtk.
		FirstHitFlg = true;

		Teki_Status = EN_TEKI_STATUS.INIT;

		// Teleports to the spawn point; the entry tween starts from here on the next Update.
		gameObject.transform.localPosition = Init_Pos;

		//敵の横の判定を持つComponentをOFFに
		BaseTekiSc.ColliderOnOff(false);

		RenzokuAtkCt = 0;
		RenzokuAtkNo = 0;

		ShutugenTime = 0.0f;
		// Resets the interval for reused enemies and ShutugenTime restarts the speed-up clock in
		// GetAtkKankaku.
		AtkKankaku = BaseAtkKankaku;
		// Consumed by the next Update, which starts the move to Start_Pos.
		JyunbiOKFlg = true;
		// Enemies are deactivated at the end of DieFunc, so this brings a reused one back.
		gameObject.SetActive(true);

		if(HpBarFlg == true)
		{
			// A new bar is created under the UI canvas for each InitTeki call with HpBarFlg set.
			GameObject inst_go = Instantiate(PreHpBar, UICanvasObj.transform);
			HpSliderSc = inst_go.GetComponent<TekiHpSliderScript>();
			inst_go.transform.position = gameObject.transform.position;
			// Only the slider child is shifted by HpBarYPos; the bar's root keeps following the
			// enemy in LateUpdate.
			Vector3 pos = HpSliderSc.HpSlider.gameObject.transform.localPosition;
			//固定値取ってるとこ(TekiScriptのprefabのとこのHpSliderのY座標に（足し算なので）マイナスの上の下のみや)
			pos.y += HpBarYPos;
			HpSliderSc.HpSlider.gameObject.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// 
	/// </summary>
	/// <returns></returns>
	private float GetAtkKankaku()
	{
		// Starts from AtkKankaku, shortens it with time on screen, clamps it and adds random
		// jitter.
		float tmpkankaku = AtkKankaku;

		// While more than one volley of a burst remains, the wait is zero so the volleys come back
		// to back.
		if(RenzokuAtkCt > 1)
		{
			Debug.Log("連続攻撃中なので、0で返すよ RenzokuAtkCt = " + RenzokuAtkCt);
			return 0.0f;
		}

		//ボスと中ボス
		if(TekiType == EN_TEKI_TYPE.BOSS)
		{
			//20秒過ぎたら、早くなるよ
			if(ShutugenTime >= 20.0f)
			{
				// Bosses lose 2 percent per second after 20 s: at 30 s wariai is 80, so an
				// interval of 3.0 becomes 2.4.
				float wariai = 100.0f - ((ShutugenTime - 20.0f) * 2.0f);
				tmpkankaku *= (wariai / 100.0f);
			}
		}
		else if(TekiType == EN_TEKI_TYPE.TYUUBOSS)
		{
			//15秒過ぎたら、早くなるよ
			if(ShutugenTime >= 15.0f)
			{
				// Mid-bosses lose 2.5 percent per second after 15 s: at 25 s wariai is 75, so 3.0
				// becomes 2.25.
				float wariai = 100.0f - ((ShutugenTime - 15.0f) * 2.5f);
				tmpkankaku *= (wariai / 100.0f);
			}
		}
		else//普通
		{
			//15秒過ぎたら、早くなるよ
			if(ShutugenTime >= 15.0f)
			{
				// Others lose 3 percent per second after 15 s: at 45 s wariai is 10 and 3.0
				// becomes 0.3, and past about 48 s wariai turns negative.
				float wariai = 100.0f - ((ShutugenTime - 15.0f) * 3.0f);
				tmpkankaku *= (wariai / 100.0f);
			}
		}

		//限界
		if(tmpkankaku < 0.2f)
		{
			// The clamp keeps a negative or tiny product at a 0.2 s floor.
			tmpkankaku = 0.2f;
		}

		// Jitter is applied after the clamp, so the real wait can be as low as 0.16 s; 2.4 becomes
		// something from 1.92 to 2.88.
		return Random.Range(tmpkankaku * 0.8f, tmpkankaku * 1.2f);
	}

	/// <summary>
	/// 
	/// </summary>
	private void StartPosEnd()
	{
		// After game over the chain stops here, leaving the enemy at Start_Pos.
		if(RunGameMSc.GameStatus_GameOver() == true)
		{
			return;
		}

		//敵の横の判定を持つComponentをONに
		BaseTekiSc.ColliderOnOff(true);

		//Base_Posに移動を再開させる
		Teki_Status = EN_TEKI_STATUS.BASE_MOVE;
		// A 0.5 s linear move to Base_Pos whose completion starts battle.
		MoveTweener = gameObject.transform.DOLocalMove(Base_Pos, 0.5f)
			.SetEase(Ease.Linear)
			.OnComplete(() => {
			BasePosEnd();
		});
	}

	private void BasePosEnd()
	{
		//Base_Posに移動してたら、そこからの動きってえんですわ
		if(Teki_Status >= EN_TEKI_STATUS.DIE)
		{
			return;
		}

		Teki_Status = EN_TEKI_STATUS.BATTLE;
		//攻撃開始までの時間を演算、そのままだとひとつの攻撃終わるよか早く攻撃すんねん
		//リセットされてんちゃうやろか→(WAVEが上がったりして)、敵の攻撃間隔が縮まっているかも
		float rndct = Random.Range(0.2f, 1.0f);
		AtkCt = GetAtkKankaku() * rndct;

		//移動始め
		if(TekiMovePatarn == EN_TEKI_MOVE.MOVE_Y1)
		{
			// Clearing MoveUpFlg makes the up-and-down loop start by moving up.
			MoveUpFlg = false;
			BattlePosMoveEnd();
		}
		else if(TekiMovePatarn == EN_TEKI_MOVE.MOVE_PLAYER_TUIJYUU)
		{
			PlayerTuijyuuMove();
		}
		else if(TekiMovePatarn == EN_TEKI_MOVE.MOVE_PLAYER_TUIJYUU_RANDOM)
		{
			PlayerTuijyuuMoveRandom();
		}
		else if(TekiMovePatarn == EN_TEKI_MOVE.MOVE_BASEPOS_RANDOM)
		{
			BaseMoveRandom();
		}
	}

	/// <summary>
	/// 
	/// </summary>
	/// <returns></returns>
	private bool CheckBossShutugenTimeOver()
	{
		//登場ん時間が長いとだれるので、強制的に移動させます ボスなら 40秒
		if(TekiType == EN_TEKI_TYPE.BOSS)
		{
			if(ShutugenTime >= 40.0f)
			{
				// PlayerTuijyuuMove reschedules itself, so the enemy keeps following the player's
				// height from then on.
				PlayerTuijyuuMove();
				return true;
			}
		}
		else
		{
			//ボス以外は35秒
			if(ShutugenTime >= 35.0f)
			{
				Debug.Log("Time Over");
				PlayerTuijyuuMove();
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// プレイヤー追従
	/// </summary>
	private void PlayerTuijyuuMove()
	{
		// Game over ends the chain, since no further tween is created.
		if(RunGameMSc.GameStatus_GameOver() == true)
		{
			return;
		}

		var player_go = RunGameMSc.CurrentPlayableCharacters;
		if(player_go == null)
		{
			// Without a player the enemy returns to Base_Pos using the minimum duration and delay,
			// then tries again.
			MoveTweener = gameObject.transform.DOLocalMove(Base_Pos, Random_Speed_Min)
				.SetEase(Ease.Linear)
				.SetDelay(Random_Wait_Min)
				.OnComplete(() => {
				PlayerTuijyuuMove();
			});
			return;
		}

		float base_y = player_go.transform.position.y;
		// Clamps the target height to between -4 and 4: a player at y 6 is followed only to 4.
		if(base_y > 4.0f)
		{
			base_y = 4.0f;
		}
		else if(base_y < -4.0f)
		{
			base_y = -4.0f;
		}

		//移動時間と待機時間
		float speed = Random.Range(Random_Speed_Min, Random_Speed_Max);
		float wait = Random.Range(Random_Wait_Min, Random_Wait_Max);

		//移動場所
		Vector3 tmppos = Base_Pos;
		// x stays at Base_Pos.x, so only the height follows the player.
		tmppos.y = base_y;

		//移動移動
		MoveTweener = gameObject.transform.DOLocalMove(tmppos, speed)
		    .SetEase(Ease.Linear)
		    .SetDelay(wait)
		    .OnComplete(() => {
		    // The chain has no status check of its own; it ends when MoveStop kills the tween or
		    // the game-over check above returns.
		    PlayerTuijyuuMove();
	    });
	}

	/// <summary>
	/// プレイヤー追従でランダム
	/// </summary>
	private void PlayerTuijyuuMoveRandom()
	{
		bool base_flg = false;

		//移動時間と待機時間
		float speed = Random.Range(Random_Speed_Min, Random_Speed_Max);
		// Duration and delay are drawn before the checks, so every path below uses the same pair.
		float wait = Random.Range(Random_Wait_Min, Random_Wait_Max);

		if(RunGameMSc.GameStatus_GameOver() == true)
		{
			return;
		}

		var player_go = RunGameMSc.CurrentPlayableCharacters;
		if(player_go == null)
		{
			base_flg = true;
		}

		//プレイヤーがいないならBasePosへ
		if(base_flg == true)
		{
			Vector3 basepos = Base_Pos;
			basepos.z = Pos_z;


			// With no player the enemy returns to Base_Pos and keeps retrying at the drawn pace.
			MoveTweener = gameObject.transform.DOLocalMove(basepos, speed)
				.SetEase(Ease.Linear)
				.SetDelay(wait)
				.OnComplete(() => {
				PlayerTuijyuuMoveRandom();
			});
			return;
		}


		float base_y = player_go.transform.position.y;
		if(base_y > 4.0f)
		{
			base_y = 4.0f;
		}
		else if(base_y < -4.0f)
		{
			base_y = -4.0f;
		}

		//移動場所 RandomX
		float wariaix = Random.Range(-Random_X, Random_X);
		float wariaiy = Random.Range(-Random_Y, Random_Y);

		// Target is a random point around Base_Pos.x and the clamped player height: player at y 2
		// with Random_Y 0.8 gives a height from 1.2 to 2.8.
		Vector3 tmppos = new Vector3(Base_Pos.x + wariaix, base_y + wariaiy, Pos_z);

		//移動移動
		if(wait != 0.0f)
		{
			MoveTweener = gameObject.transform.DOLocalMove(tmppos, speed)
				.SetEase(Ease.Linear)
				.SetDelay(wait)
				.OnComplete(() =>
				{
					PlayerTuijyuuMoveRandom();
				});
		}
		else
		{
			MoveTweener = gameObject.transform.DOLocalMove(tmppos, speed)
				.SetEase(Ease.Linear)
				.OnComplete(() =>
				{
					PlayerTuijyuuMoveRandom();
				});
		}
	}

	/// <summary>
	/// 
	/// </summary>
	private void BaseMoveRandom()
	{
		// A dead enemy ends the chain; MoveStop also kills the pending tween.
		if(Teki_Status >= EN_TEKI_STATUS.DIE)
		{
			return;
		}

		// Outside RUN, RUN_START and RUN_END the chain stops, and in this class only BasePosEnd
		// starts it again.
		if(RunGameMSc.Status != EN_GAME_STATUS.RUN && RunGameMSc.Status != EN_GAME_STATUS.RUN_START && RunGameMSc.Status != EN_GAME_STATUS.RUN_END)
		{
			return;
		}

		//40秒すぎたらボスなら移動開始
		if(TimeOverPlayerMoveFlg == true)
		{
			// When the time limit has passed, CheckBossShutugenTimeOver has already started the
			// player-follow chain, so this loop ends.
			if(CheckBossShutugenTimeOver() == true)
			{
				return;
			}
		}

		//BasePosの周りをグルグル 移動場所 RandomX
		float wariaix = Random.Range(-Random_X, Random_X);
		float wariaiy = Random.Range(-Random_Y, Random_Y);

		// Each step goes to a fresh random point in the box around Base_Pos, so the enemy drifts
		// around its base.
		Vector3 tmppos = new Vector3(Base_Pos.x + wariaix, Base_Pos.y + wariaiy, Pos_z);

		//移動時間と待機時間
		float speed = Random.Range(Random_Speed_Min, Random_Speed_Max);
		float wait = Random.Range(Random_Wait_Min, Random_Wait_Max);

		MoveTweener = gameObject.transform.DOLocalMove(tmppos, speed)
			.SetEase(Ease.Linear)
			.SetDelay(wait)
			.OnComplete(() =>
			{
				BaseMoveRandom();
			});
	}

	/// <summary>
	/// 
	/// </summary>
	private void BattlePosMoveEnd()
	{
		// Same end conditions as BaseMoveRandom: death, a non-running game status, or the time
		// limit.
		if(Teki_Status >= EN_TEKI_STATUS.DIE)
		{
			return;
		}

		if(RunGameMSc.Status != EN_GAME_STATUS.RUN && RunGameMSc.Status != EN_GAME_STATUS.RUN_START && RunGameMSc.Status != EN_GAME_STATUS.RUN_END)
		{
			return;
		}

		//40秒すぎたらボスなら移動開始
		if(TimeOverPlayerMoveFlg == true)
		{
			if(CheckBossShutugenTimeOver() == true)
			{
				return;
			}
		}

		//移動時間と待機時間
		float speed = Random.Range(Random_Speed_Min, Random_Speed_Max);
		float wait = Random.Range(Random_Wait_Min, Random_Wait_Max);

		// Moves only on y, alternating between Base_Pos.y plus and minus Random_Y: base 1.0 and
		// Random_Y 0.8 give 1.8, then 0.2, then 1.8.
		if(MoveUpFlg == false)
		{
			MoveTweener = gameObject.transform.DOLocalMoveY(Base_Pos.y + Random_Y, speed)
				.SetEase(Ease.Linear)
				.SetDelay(wait)
				.OnComplete(() =>
				{
					BattlePosMoveEnd();
				});
			MoveUpFlg = true;
		}
		else
		{
			MoveTweener = gameObject.transform.DOLocalMoveY(Base_Pos.y - Random_Y, speed)
				.SetEase(Ease.Linear)
				.SetDelay(wait)
				.OnComplete(() =>
				{
					BattlePosMoveEnd();
				});
			MoveUpFlg = false;
		}
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="damage"></param>
	/// <param name="damage_keisuu"></param>
	/// <param name="ano"></param>
	/// <param name="hit_go"></param>
	/// <param name="wait"></param>
	/// <returns></returns>
	private IEnumerator AtariCoroutine(double damage, int damage_keisuu, int ano, GameObject hit_go, float wait)
	{
		// The wait lets a caller delay when damage lands; CounterHit passes 0.
		yield return new WaitForSeconds(wait);

		//AnoのマイナスはWeaponじゃない当たり判定なので
		if(ano >= 0)
		{
			Vector3 hit_pos = hit_go.transform.position;
			hit_pos.z = 0.0f;
			HitEnshutu(ano, hit_pos);
		}

		//初めてだったら倍に
		if(FirstHitFlg == true)
		{
			// The first applied hit after InitTeki uses FirstAtk, and every later one uses
			// RenzokuAtk.
			damage *= RunGameMSc.PlayerData.FirstAtk;
			FirstHitFlg = false;
		}
		else
		{
			damage *= RunGameMSc.PlayerData.RenzokuAtk;//始めてじゃなかったら連続攻撃の倍率
		}

		//player's buff
		if(RunGameMSc.CurrentPlayableCharacters != null && RunGameMSc.CurrentPlayableCharacters.AtkPowerUpCt > 0.0f)
		{
			// While the player's AtkPowerUpCt is running, damage is raised by half again.
			damage *= 1.5;
		}

		//たぶん連続攻撃カウンターを設定する
		RenzokuTyuuCt = 1.0f;

		//射撃した時に演算してるけど、なんかWeaponが違う時はダメージ違うわな？
		RunGameMSc.Seikika(ref damage, ref damage_keisuu);
		DamageKeisan(damage, damage_keisuu);

		//Hpをあっち・・・だ
		if(Hp <= 0.0d)
		{
			Hp = 0.0d;
		}

		if(Hp <= 0.0d)
		{
			// A zero result hands over to DieFunc, which sets DIE and makes AtariTama ignore
			// further hits.
			StartCoroutine(DieFunc());
		}
		else
		{
			AnimationOnOff(true, 1.0f);
			StartCoroutine(DamageEnshutu());
			if(HpBarFlg == true)
			{
				// Brings Hp onto MaxHp's exponent before dividing: MaxHp 5.0 exponent 3 with Hp
				// 8.0 exponent 2 gives a difference of -1, 0.8 divided by 5.0, so the slider is at
				// 0.16.
				int seisuu_keta = HpKeisuu - MaxHpKeisuu;
				double scaled_hp = Hp * Mathf.Pow(10.0f, (float)(seisuu_keta));
				float slider_wariai = (float)(scaled_hp / MaxHp);
				HpSliderSc.SetHpSlider(slider_wariai);
			}
		}
	}


	/// <summary>
	/// プレイヤーのタマごとに当たり判定を入れる（エナジーとか）
	/// </summary>
	/// <param name="damage"></param>
	/// <param name="damage_keisuu"></param>
	/// <param name="ano"></param>
	/// <param name="hit_go"></param>
	/// <param name="wait"></param>
	public void AtariTama(double damage, int damage_keisuu, int ano, GameObject hit_go, float wait = 0.0f)
	{

		//Hp0になると当たり判定が無くなるよ
		if(Teki_Status >= EN_TEKI_STATUS.DIE)
		{
			//タマが新しくなった時に当たるから、invokeに入れて当たり判定OFFはシステム的に出来ない
			return;
		}

		//ゲームオーバー(負けた時してる)
		if(RunGameMSc.GameStatus_GameOver() == true)
		{
			return;
		}

		// Only one hit is accepted per 0.15 s window, and hits inside it are discarded, not
		// queued.
		if(Hani_HitCt > 0.0f)
		{
			//Hani_HitCtしてる間は当たり判定事態が無いですよ、
			return;
		}
		else//Hani_HitCtが終わった瞬間に当たり判定ある
		{
			//0.15秒間の当たり判定用
			Hani_HitCt = 0.15f;
			//敵の横の判定を持つComponentをOFF
			BaseTekiSc.ColliderOnOff(false);
		}

		//呼び出し先で当たり判定ofになるのは良くないよ
		StartCoroutine(AtariCoroutine(damage, damage_keisuu, ano, hit_go, wait));
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	/// <param name="pos"></param>
	private void HitEnshutu(int atkno, Vector3 pos)
	{
		GameObject tmp_go;

		// ano 0 uses the HIT_PA pool and any other non-negative value uses HIT2_PA; an empty pool
		// just skips the effect.
		if(atkno == 0)
		{
			tmp_go = RunGameMSc.PlayerPoolObj[(int)EN_POOL_OBJ.HIT_PA].GetInstance();
			if(tmp_go != null)
			{
				tmp_go.transform.position = pos;
			}
		}
		else
		{
			tmp_go = RunGameMSc.PlayerPoolObj[(int)EN_POOL_OBJ.HIT2_PA].GetInstance();
			if(tmp_go != null)
			{
				tmp_go.transform.position = pos;
			}
		}
	}


	/// <summary>
	/// Hitする演出でぇ
	/// </summary>
	/// <returns></returns>
	private IEnumerator DamageEnshutu()
	{
		yield return new WaitForSeconds(0.05f);//何秒見せるかだー
		// Calls DamageRed after a 0.05 s delay.
		BaseTekiSc.DamageRed();
	}


	/// <summary>
	/// Hpの計算です
	/// </summary>
	/// <param name="damage"></param>
	/// <param name="damage_keisuu"></param>
	private void DamageKeisan(double damage, int damage_keisuu)
	{
		//小数点の位置を合わせる	
		int seisuu_keta = HpKeisuu - damage_keisuu;

		//ダメージの桁がHpより大きいので倒れる
		if(seisuu_keta < 0)
		{
			// Damage with a larger exponent than HP is always lethal, whatever the mantissas.
			Hp = 0.0d;
			HpKeisuu = 0;
			return;
		}
		else if(0 <= seisuu_keta && seisuu_keta <= 3)
		{
			//ダメージ量
			double tmp_damage = damage * Mathf.Pow(10.0f, -(seisuu_keta));

			//ダメージ与えてみるけど
			double tmphp = Hp - tmp_damage;

			//Hpが0以下だったら
			if(tmphp <= 0.0d)
			{
				// With gap 0, Hp 4.0 and damage 5.0 give -1.0, so HP is zeroed and the exponent
				// reset.
				Hp = 0.0d;
				HpKeisuu = 0;
				return;
			}
			else//Hpが0以上だったら、正規化して返しましょう。
			{
				Hp = tmphp;

				//正規化をここで挟む。
				RunGameMSc.Seikika(ref Hp, ref HpKeisuu);
			}
		}
	}

	/// <summary>
	/// すべての動きを止める
	/// </summary>
	private void MoveStop()
	{
		// DOKill stops every tween on this transform; OnComplete does not fire for killed tweens,
		// so each movement chain ends here.
		gameObject.transform.DOKill();
		if(MoveTweener != null)
		{
			MoveTweener.Kill();
		}
		DoMoveStopFlg = true;
	}


	/// <summary>
	/// Set by MoveStop and the game-over branch of Update; Awake clears it.
	/// </summary>
	private bool DoMoveStopFlg = false;
	/// <summary>
	/// 
	/// </summary>
	/// <returns></returns>
	private IEnumerator DieFunc()
	{
		// AtkFlg is cleared, and the collider off plus DIE make AtariTama and the movement loops'
		// status checks reject further work before any yield.
		AtkFlg = false;
		//敵の横の判定を持つComponentをOFF
		BaseTekiSc.ColliderOnOff(false);

		Teki_Status = EN_TEKI_STATUS.DIE;

		//進行を止める
		MoveStop();

		//アニメを止める
		AnimationOnOff(true, 100.0f);

		//ボス死ぬときの音違うのあれやな～
		if(TekiType == EN_TEKI_TYPE.BOSS)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_DIE, false);
		}
		else
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_BOM, false);
		}

		//HpBar消しちゃおうね　最初からboolで
		if(HpBarFlg == true)
		{
			Destroy(HpSliderSc.gameObject);
			// Waits one frame after destroying the bar before clearing the reference, so
			// LateUpdate (already skipped by the DIE check) never sees a half-removed bar.
			yield return null;
			HpSliderSc = null;
		}

		//敵の処理なくなったらスコア入れとこう
		RunGameMSc.AddPoints((ulong)Exp);

		//死んだ演出を出すやで。
		if(TekiType == EN_TEKI_TYPE.BOSS || TekiType == EN_TEKI_TYPE.TYUUBOSS)
		{
			DieEnshutuObj = RunGameMSc.PlayerPoolObj[(int)EN_POOL_OBJ.BOSS_DIE].GetInstance();
		}
		else
		{
			DieEnshutuObj = RunGameMSc.PlayerPoolObj[(int)EN_POOL_OBJ.TEKI_DIE].GetInstance();
		}
		DieEnshutuObj.transform.position = gameObject.transform.position;
		// The death effect is parented to the enemy, so it moves with it during the fall below.
		DieEnshutuObj.transform.parent = gameObject.transform;

		BaseTekiSc.DieAnime();

		yield return new WaitForSeconds(0.2f);

		Teki_Status = EN_TEKI_STATUS.DIE_MOVE;
		// MovingObject must be on this object; after 0.2 s it carries the enemy along (-1, -0.7,
		// 0).
		GetComponent<MovingObject>().enabled = true;
		GetComponent<MovingObject>().Direction = new Vector3(-1.0f, -0.7f, 0.0f);

		yield return new WaitForSeconds(1.0f);

		Teki_Status = EN_TEKI_STATUS.DESTROY;
		yield return new WaitForSeconds(0.5f);

		if(DieEnshutuObj != null)
		{
			DieEnshutuObj.SetActive(false);
		}
		// Deactivation ends coroutines still running on this object, including pending volleys;
		// the object is reactivated by InitTeki.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 攻撃パターン取る
	/// </summary>
	/// <returns></returns>
	private int ReqKougekiNo()
	{
		// A burst in progress keeps the attack chosen at its start.
		if(RenzokuAtkCt != 0)
		{
			return RenzokuAtkNo;
		}

		int atkpatarn;
		//攻撃が一個しかないんなら、0一択や
		if(BaseTekiSc.AtkData.Length == 1)
		{
			// With one attack entry, index 0 is used and AtkPatarn is not read.
			atkpatarn = 0;
		}
		else//攻撃いっぱいあるんやったら、
		{
			//ランダムで決める！
			atkpatarn = Random.Range(0, AtkPatarn.Length);

			// A random AtkPatarn entry is cast to int and used as an index into AtkData; int
			// Random.Range excludes its upper bound.
			atkpatarn = (int)AtkPatarn[atkpatarn];//おりゃ

			//飛ばしてるところなので、おかしかったら0で攻撃してｎ
			if(atkpatarn >= BaseTekiSc.AtkData.Length)
			{
				Debug.LogError("攻撃パターンが攻撃の数を超えてるよ");
				// An entry past the end of AtkData falls back to attack 0 and logs an error.
				atkpatarn = 0;
			}
		}
		return atkpatarn;
	}

	/// <summary>
	/// 見て分かるやつ
	/// </summary>
	private void TamaCreate()
	{
		//攻撃なに使う？のアレ
		int atkno = ReqKougekiNo();

		//ここで設定すればCoroutineとかでするより楽やわ、やったぜ
		if(BaseTekiSc.AtkData[atkno].RenzokuAtkCt > 0)
		{
			// A burst count of 3 gives four volleys: this call sets the counter, and the next
			// three each lower it by one while GetAtkKankaku returns 0 until it reaches 1.
			if(RenzokuAtkCt == 0)
			{
				//連続攻撃中ならそちらを進める
				RenzokuAtkCt = BaseTekiSc.AtkData[atkno].RenzokuAtkCt;
				RenzokuAtkNo = atkno;

				//連続攻撃中は攻撃間隔なくす
				AtkCt = 0.0f;//なんかリセットして0にするあれやん
			}
			else
			{
				// The last volley lets AtkCt keep the normal interval Update already set, so a
				// normal wait follows the burst.
				RenzokuAtkCt--;
				if(RenzokuAtkCt > 0)
				{
					//連続攻撃中は攻撃間隔なくす
					AtkCt = 0.0f;
				}
			}
		}

		// Most kinds go through CreateTekiAtk with RenshaCt and RenshaWait; the diagonal,
		// screen-edge and Shutugen kinds spawn directly and ignore both values.
		switch(BaseTekiSc.AtkData[atkno].AtkKind)
		{
			//1発
			case EN_TEKI_ATK_PATARN.ATK_LINE:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateLine);
				break;

			//プレイヤーの方向に1発
			case EN_TEKI_ATK_PATARN.ATK_PLAYER:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreatePlayerTama);
				break;
			
			case EN_TEKI_ATK_PATARN.ATK_LINE_3WAY:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateLine3Way);
				break;

			case EN_TEKI_ATK_PATARN.ATK_LINE_2WAY:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateLine2Way);
				break;

			//直線に飛ぶタマ　プレイヤーを狙わないぞ、35度のあいだ
			case EN_TEKI_ATK_PATARN.ATK_LINE_3WAY_SEMAI35:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateLine3Way_Semai35);
				break;
			//直線に飛ぶタマ　プレイヤーを狙わないぞ、25度のあいだ
			case EN_TEKI_ATK_PATARN.ATK_LINE_3WAY_SEMAI25:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateLine3Way_Semai25);
				break;

			//直線に扇状に4発
			case EN_TEKI_ATK_PATARN.ATK_LINE_4WAY:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateLine4Way);
				break;
			//狭い角度で直線に扇状に4発
			case EN_TEKI_ATK_PATARN.ATK_LINE_4WAY_SEMAI:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateLine4Way_Semai);
				break;

			//プレイヤーの方向に3way
			case EN_TEKI_ATK_PATARN.ATK_PLAYER_3WAY:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateLine3Way_Player);
				break;

			//プレイヤーの方向に2way
			case EN_TEKI_ATK_PATARN.ATK_PLAYER_2WAY:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateLine2Way_Player);
				break;

			//プレイヤーの方向に3way幅30度、
			case EN_TEKI_ATK_PATARN.ATK_3WAY_SEMAI_PLAYER:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, Create3WaySemai_Player);
				break;

			//縦に並んだ3発
			case EN_TEKI_ATK_PATARN.ATK_3BALL:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, Create3Ball);
				break;

			case EN_TEKI_ATK_PATARN.ATK_3BALL_PLAYER:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, Create3Ball_Player);
				break;

			//縦に並んだ2発
			case EN_TEKI_ATK_PATARN.ATK_2BALL:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, Create2Ball);
				break;

			//プレイヤーを狙う2発
			case EN_TEKI_ATK_PATARN.ATK_2BALL_PLAYER:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, Create2Ball_Player);
				break;

			//Block落とし
			case EN_TEKI_ATK_PATARN.ATK_BLOCK_OTOSI:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateObject_AtkPos);
				break;

			//フォグ
			case EN_TEKI_ATK_PATARN.ATK_FOG:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateObject_ZeroPos);
				break;

			//下から突き出す
			case EN_TEKI_ATK_PATARN.ATK_TUKIDASU:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateUnderPos);
				break;

			case EN_TEKI_ATK_PATARN.ATK_RANDOM_TAMA:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateRandom1Tama);
				break;
			case EN_TEKI_ATK_PATARN.ATK_RANDOM_TAMA_WIDE:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateRandom1TamaWide);
				break;
			case EN_TEKI_ATK_PATARN.ATK_ATK_POS_RANDOM_FIX_TAMA:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateFixTama_AtkPosRandom);
				break;

			case EN_TEKI_ATK_PATARN.ATK_GIZAGIZA_TAMA:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateGizaGizaTama);
				break;

			case EN_TEKI_ATK_PATARN.ATK_RIGHT_TO_LEFT_5BALL:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateRightLeft5Tama);
				break;

			case EN_TEKI_ATK_PATARN.ATK_NANAME_POS_RANDOM:
				// int Random.Range with upper bound 3 gives 0, 1 or 2, each choosing one of the
				// diagonal start heights.
				int rnd = Random.Range(0, 3);
				CreateNanameTama(atkno, rnd);
				break;

			case EN_TEKI_ATK_PATARN.ATK_NANAME_POS1_3:
				CreateNanameTama(atkno, 0);
				CreateNanameTama(atkno, 2);
				break;

			case EN_TEKI_ATK_PATARN.ATK_NANAME_POS1_2_3:
				StartCoroutine(NanameTama3(atkno));
				break;

			case EN_TEKI_ATK_PATARN.ATK_NANAME_3BALL_RANDOM:
				rnd = Random.Range(0, 3);
				StartCoroutine(CreateNanameTama3Ren(atkno, rnd));
				break;

			case EN_TEKI_ATK_PATARN.ATK_YOKO_LINE_3BALL_POSY_RANDOM:
				rnd = Random.Range(0, 3);
				StartCoroutine(CreateGamenOutYokoLineTama3Ren(atkno, rnd));
				break;

			case EN_TEKI_ATK_PATARN.ATK_YOKO_LINE_3BALL_ATKPOS:
				// Kind 3 makes CreateGamenOutLineTama use the player's height.
				StartCoroutine(CreateGamenOutYokoLineTama3Ren(atkno, 3));
				break;

			case EN_TEKI_ATK_PATARN.ATK_TATE_LINE_3BALL_POSY_RANDOM:
				rnd = Random.Range(0, 3);
				CreateGamenOutTateLineTama3Ren(atkno, rnd);
				break;

			case EN_TEKI_ATK_PATARN.ATK_TATE_LINE_3BALL_ATKPOS:
				CreateGamenOutTateLineTama3Ren(atkno, 3);
				break;

			case EN_TEKI_ATK_PATARN.ATK_TATEZURASI_LINE_3BALL_POSY_RANDOM:
				rnd = Random.Range(0, 3);
				StartCoroutine(CreateGamenOutTateZurasiLineTama3Ren(atkno, rnd));
				break;

			case EN_TEKI_ATK_PATARN.ATK_TATEZURASI_LINE_3BALL_ATKPOS:
				StartCoroutine(CreateGamenOutTateZurasiLineTama3Ren(atkno, 3));
				break;

			case EN_TEKI_ATK_PATARN.ATK_UESITA_4BALL:
				CreateTekiAtk(atkno, BaseTekiSc.AtkData[atkno].RenshaCt, BaseTekiSc.AtkData[atkno].RenshaWait, CreateRightLeftUesita4Tama);
				break;

			case EN_TEKI_ATK_PATARN.ATK_3TAMA_SHUTUGEN_LINE:
				Create3TamaShutugen(atkno, EN_TAMADOUSA.LINE);
				break;

			case EN_TEKI_ATK_PATARN.ATK_WAIT_3TAMA_PLAYER:
				Create3TamaShutugen(atkno, EN_TAMADOUSA.PLAYER);
				break;

			case EN_TEKI_ATK_PATARN.ATK_2TAMA_SHUTUGEN_LINE:
				Create2TamaShutugen(atkno, EN_TAMADOUSA.LINE);
				break;

			case EN_TEKI_ATK_PATARN.ATK_WAIT_2TAMA_PLAYER:
				Create2TamaShutugen(atkno, EN_TAMADOUSA.PLAYER);
				break;

			case EN_TEKI_ATK_PATARN.ATK_1TAMA_SHUTUGEN_LINE:
				Create1TamaShutugen(atkno, EN_TAMADOUSA.LINE);
				break;

			case EN_TEKI_ATK_PATARN.ATK_WAIT_1TAMA_PLAYER:
				Create1TamaShutugen(atkno, EN_TAMADOUSA.PLAYER);
				break;

			case EN_TEKI_ATK_PATARN.ATK_5TAMA_SHUTUGEN_LINE:
				Create5TamaShutugen(atkno, EN_TAMADOUSA.LINE);
				break;

			case EN_TEKI_ATK_PATARN.ATK_WAIT_5TAMA_PLAYER:
				Create5TamaShutugen(atkno, EN_TAMADOUSA.PLAYER);
				break;

			// An unlisted kind spawns nothing, though the attack still uses up its animation and
			// interval.
			default:
				break;
		}
	}


	/// <summary>
	/// 何かするとき、いる
	/// </summary>
	/// <param name="atkno"></param>
	/// <param name="ct"></param>
	/// <param name="wait_ct"></param>
	/// <param name="Func"></param>
	private void CreateTekiAtk(int atkno, int ct, float wait_ct, System.Action<int> Func)
	{
		// Runs in a coroutine so repeat volleys can wait between shots.
		StartCoroutine(CreateTekiAtkCoroutine(atkno, ct, wait_ct, Func));
	}

	/// <summary>
	/// 何するとき　いる
	/// </summary>
	/// <param name="atkno"></param>
	/// <param name="ct"></param>
	/// <param name="wait_ct"></param>
	/// <param name="Func"></param>
	/// <returns></returns>
	private IEnumerator CreateTekiAtkCoroutine(int atkno, int ct, float wait_ct, System.Action<int> Func)
	{
		//1回目
		Func(atkno);

		// The first volley fires at once; then ct-1 more follow wait_ct apart, where zero or less
		// becomes 0.3: ct 3 with wait 0 fires at 0, 0.3 and 0.6 s.
		if(wait_ct <= 0.0f)
		{
			wait_ct = 0.3f;
		}

		for(int i = 0; i < ct - 1; i++)
		{
			yield return new WaitForSeconds(wait_ct);
			// Death between repeats ends the series, so a dying enemy does not keep firing.
			if(Teki_Status >= EN_TEKI_STATUS.DIE)
			{
				yield break;
			}
			Func(atkno);
		}
	}

	/// <summary>
	/// 直線に1発
	/// </summary>
	/// <param name="atkno"></param>
	private void CreateLine(int atkno)
	{
		GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
		// An exhausted pool skips the shot with an error log and does not retry.
		if(tmp_go == null)
		{
			Debug.LogError("ステージの敵の弾が足りないよ");
			return;
		}

		tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;
		// The multiplication is applied to the scale the pooled object already has.
		tmp_go.transform.localScale *= AtkTamaBai;

		tmp_go.transform.localRotation = Quaternion.identity;

		TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
		// Passes this enemy, a straight-left direction and the scaled speed.
		tamasc.SetTamaData(gameObject, Vector3.left, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
		tmp_go.SetActive(true);
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	private void CreatePlayerTama(int atkno)
	{
		var player_go = RunGameMSc.CurrentPlayableCharacters;
		if(player_go == null)
		{
			return;
		}

		GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
		if(tmp_go == null)
		{
			Debug.LogError("敵の弾が足りないよ");
			return;
		}
		tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;

		TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();

		//プレイヤーのPositionでもいいんやけどキャラの中心座標狙うと、あたりにくいから(自分の当たり判定が)
		//どっちでもいいんやけどね、ちょっとだけ離すのがキアイージャン
		Vector3 playerpos = player_go.transform.position;
		// Aims at a point shifted from the player: x plus 3 and, when below y 0, 2 lower; a player
		// at (-5, -1) gives the target (-2, -3). z matches the muzzle so the direction stays in
		// the plane.
		playerpos.z = BaseTekiSc.AtkPointTransform.position.z;
		playerpos.x = playerpos.x + 3.0f;
		if(playerpos.y < 0.0f)
		{
			playerpos.y = playerpos.y - 2.0f;
		}

		Vector3 muki = (playerpos - BaseTekiSc.AtkPointTransform.position).normalized;

		// Turns the bullet from its left-facing rest pose toward the travel direction.
		tmp_go.transform.rotation = Quaternion.FromToRotation(Vector3.left, muki);
		tmp_go.transform.localScale *= AtkTamaBai;
		tamasc.SetTamaData(gameObject, muki, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
		tmp_go.SetActive(true);
	}

	/// <summary>
	/// Puts a pooled object at the muzzle and parents it to the enemy so it follows the movement;
	/// no scale or bullet data is set.
	/// </summary>
	private void CreateBarrier(int atkno)
	{
		GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
		if(tmp_go == null)
		{
			Debug.LogError("敵の弾が足りないよ");
			return;
		}

		tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;
		tmp_go.transform.parent = gameObject.transform;
		tmp_go.SetActive(true);


	}


	private void Create2Ball(int atkno)
	{
		GameObject tmp_go;

		Vector3 tmppos = BaseTekiSc.AtkPointTransform.position;

		// Two shots 1.2 apart, starting 0.6 above the muzzle, so they sit at plus and minus 0.6,
		// on a fixed z of -12.
		tmppos.z = -12.0f;
		tmppos.y += 0.6f;

		for(int i = 0; i < 2; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = tmppos;
			tmppos.y -= 1.2f;

			tmp_go.transform.localScale *= AtkTamaBai;
			tmp_go.transform.localRotation = Quaternion.identity;

			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, Vector3.left, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}

	}

	private void Create2Ball_Player(int atkno)
	{
		var player_go = RunGameMSc.CurrentPlayableCharacters;
		if(player_go == null)
		{
			return;
		}

		Vector3 bullet_pos = BaseTekiSc.AtkPointTransform.position;
		//プレイヤーのPositionでもいいんやけどキャラの中心座標狙うと、あたりにくいから(自分の当たり判定が)
		//どっちでもいいんやけどね、ちょっとだけ離すのがキアイージャン
		bullet_pos.y += 0.6f;
		Vector3 playerpos = player_go.transform.position;
		playerpos.z = BaseTekiSc.AtkPointTransform.position.z;
		playerpos.x = playerpos.x + 3.0f;
		if(playerpos.y < 0.0f)
		{
			playerpos.y = playerpos.y - 2.0f;
		}
		// Muzzle and target move down by the same step, so both bullets share one direction and
		// fly parallel toward the player.
		playerpos.y += 0.6f;
		for(int i = 0; i < 2; i++)
		{
			GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}
			tmp_go.transform.position = bullet_pos;

			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();

			Vector3 muki = (playerpos - bullet_pos).normalized;

			tmp_go.transform.rotation = Quaternion.FromToRotation(Vector3.left, muki);
			tmp_go.transform.localScale *= AtkTamaBai;
			bullet_pos.y -= 1.2f;
			playerpos.y -= 1.2f;
			tamasc.SetTamaData(gameObject, muki, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	private void Create3Ball(int atkno)
	{
		GameObject tmp_go;

		Vector3 tmppos = BaseTekiSc.AtkPointTransform.position;
		// Three shots one unit apart: muzzle height plus 1, 0 and minus 1.
		tmppos.z = -12.0f;
		tmppos.y += 1.0f;

		for(int i = 0; i < 3; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = tmppos;
			tmppos.y -= 1.0f;
			tmp_go.transform.localRotation = Quaternion.identity;
			tmp_go.transform.localScale *= AtkTamaBai;
			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, Vector3.left, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	private void Create3Ball_Player(int atkno)
	{
		var player_go = RunGameMSc.CurrentPlayableCharacters;
		if(player_go == null)
		{
			return;
		}

		Vector3 bullet_pos = BaseTekiSc.AtkPointTransform.position;
		//プレイヤーのPositionでもいいんやけどキャラの中心座標狙うと、あたりにくいから(自分の当たり判定が)
		//どっちでもいいんやけどね、ちょっとだけ離すのがキアイージャン
		bullet_pos.y += 1.0f;
		Vector3 playerpos = player_go.transform.position;
		playerpos.z = BaseTekiSc.AtkPointTransform.position.z;
		playerpos.x = playerpos.x + 3.0f;
		if(playerpos.y < 0.0f)
		{
			playerpos.y = playerpos.y - 2.0f;
		}
		// As in Create2Ball_Player, equal offsets on both ends make the three directions
		// identical, giving a parallel column aimed at the player.
		playerpos.y += 1.0f;
		for(int i = 0; i < 3; i++)
		{
			GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}
			tmp_go.transform.position = bullet_pos;
			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			Vector3 muki = (playerpos - bullet_pos).normalized;
			tmp_go.transform.rotation = Quaternion.FromToRotation(Vector3.left, muki);
			tmp_go.transform.localScale *= AtkTamaBai;
			bullet_pos.y -= 1.0f;
			playerpos.y -= 1.0f;
			tamasc.SetTamaData(gameObject, muki, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	private void CreateLine2Way(int atkno)
	{
		GameObject tmp_go;

		// muki[i] is the travel direction and rot[i] the sprite's z rotation; the two tables are
		// read with the same index.
		Vector3[] muki = { new Vector3(-0.9397f, 0.342f, 0.0f), new Vector3(-0.9397f,-0.342f, 0.0f) };
		float[] rot = { -10.0f, 10.0f };

		for(int i = 0; i < 2; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;
			Vector3 tmppos = tmp_go.transform.position;
			// The fixed z of -12 replaces the muzzle depth.
			tmppos.z = -12.0f;
			tmp_go.transform.position = tmppos;
			tmp_go.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rot[i]);
			tmp_go.transform.localScale *= AtkTamaBai;
			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, muki[i], BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	private void CreateLine3Way(int atkno)
	{
		GameObject tmp_go;

		// Three directions, the middle one straight left, each paired with the rotation of the
		// same index.
		Vector3[] muki = { new Vector3(-0.64278f, 0.766f, 0.0f), new Vector3(-1.0f, 0.0f, 0.0f), new Vector3(-0.64278f, -0.766f, 0.0f), };
		float[] rot = { -30.0f, 0.0f, 30.0f };

		for(int i = 0; i < 3; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;
			Vector3 tmppos = tmp_go.transform.position;
			tmppos.z = -12.0f;
			tmp_go.transform.position = tmppos;
			tmp_go.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rot[i]);
			tmp_go.transform.localScale *= AtkTamaBai;
			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, muki[i], BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	private void CreateLine3Way_Semai35(int atkno)
	{
		GameObject tmp_go;

		// A narrower three-way spread than CreateLine3Way, again paired by index with rot.
		Vector3[] muki = {
			new Vector3(-0.8192f, 0.5736f, 0.0f),
			new Vector3(-1.0f, 0.0f, 0.0f),
			new Vector3(-0.8192f, -0.5736f, 0.0f),
		};
		float[] rot = { -20.0f, 0.0f, 20.0f };

		for(int i = 0; i < 3; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;
			Vector3 tmppos = tmp_go.transform.position;
			tmppos.z = -12.0f;
			tmp_go.transform.position = tmppos;
			tmp_go.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rot[i]);
			tmp_go.transform.localScale *= AtkTamaBai;
			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, muki[i], BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	private void CreateLine3Way_Semai25(int atkno)
	{
		GameObject tmp_go;

		// The narrowest three-way table, the middle shot straight left.
		Vector3[] muki = {
			new Vector3(-0.9063f, 0.4226f, 0.0f),
			new Vector3(-1.0f, 0.0f, 0.0f),
			new Vector3(-0.9063f, -0.4226f, 0.0f),
		};
		float[] rot = { -13.0f, 0.0f, 13.0f };

		for(int i = 0; i < 3; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;
			Vector3 tmppos = tmp_go.transform.position;
			tmppos.z = -12.0f;
			tmp_go.transform.position = tmppos;
			tmp_go.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rot[i]);
			tmp_go.transform.localScale *= AtkTamaBai;
			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, muki[i], BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	private void CreateLine2Way_Player(int atkno)
	{
		var player_go = RunGameMSc.CurrentPlayableCharacters;
		if(player_go == null)
		{
			return;
		}

		GameObject tmp_go;
		TekiTamaScript tamasc;
		Vector3 playerpos = player_go.transform.position;

		//プレイヤーのPositionでもいいんやけどキャラの中心座標狙うと、あたりにくいから(自分の当たり判定が)
		//どっちでもいいんやけどね、ちょっとだけ離すのがキアイージャン
		playerpos.z = BaseTekiSc.AtkPointTransform.position.z;
		playerpos.x = playerpos.x + 3.0f;
		if(playerpos.y < 0.0f)
		{
			playerpos.y = playerpos.y - 2.0f;
		}

		Vector2 tekipos = new Vector2(BaseTekiSc.AtkPointTransform.position.x, BaseTekiSc.AtkPointTransform.position.y);
		// Angle in degrees from the muzzle to the shifted player target; the muzzle is reduced to
		// 2D first.
		float aim = GetAim(tekipos, playerpos);

		//30度ずらす
		float radan1 = (aim - 30.0f) * Mathf.Deg2Rad;
		// Two shots 30 degrees either side of the aim: aim 180 gives 150 and 210, so the player's
		// own line gets no shot.
		float radan2 = (aim + 30.0f) * Mathf.Deg2Rad;

		Vector3[] muki = { new Vector3(Mathf.Cos(radan1), Mathf.Sin(radan1), 0.0f)
						, new Vector3(Mathf.Cos(radan2), Mathf.Sin(radan2), 0.0f) };

		for(int i = 0; i < 2; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;
			tmp_go.transform.rotation = Quaternion.FromToRotation(Vector3.left, muki[i]);
			tmp_go.transform.localScale *= AtkTamaBai;
			tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, muki[i], BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	private void CreateLine3Way_Player(int atkno)
	{
		var player_go = RunGameMSc.CurrentPlayableCharacters;
		if(player_go == null)
		{
			return;
		}

		GameObject tmp_go;
		TekiTamaScript tamasc;
		Vector3 playerpos = player_go.transform.position;

		//プレイヤーのPositionでもいいんやけどキャラの中心座標狙うと、あたりにくいから(自分の当たり判定が)
		//どっちでもいいんやけどね、ちょっとだけ離すのがキアイージャン
		playerpos.z = BaseTekiSc.AtkPointTransform.position.z;
		playerpos.x = playerpos.x + 3.0f;
		if(playerpos.y < 0.0f)
		{
			playerpos.y = playerpos.y - 2.0f;
		}

		Vector2 tekipos = new Vector2(BaseTekiSc.AtkPointTransform.position.x, BaseTekiSc.AtkPointTransform.position.y);
		float aim = GetAim(tekipos, playerpos);

		//50度ずらす
		float radan1 = (aim - 50.0f) * Mathf.Deg2Rad;
		float radan2 = aim * Mathf.Deg2Rad;
		float radan3 = (aim + 50.0f) * Mathf.Deg2Rad;

		Vector3[] muki = {  new Vector3(Mathf.Cos(radan1), Mathf.Sin(radan1), 0.0f) ,
							new Vector3(Mathf.Cos(radan2), Mathf.Sin(radan2), 0.0f) ,
							new Vector3(Mathf.Cos(radan3), Mathf.Sin(radan3), 0.0f) };

		for(int i = 0; i < 3; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;
			tmp_go.transform.rotation = Quaternion.FromToRotation(Vector3.left, muki[i]);
			tmp_go.transform.localScale *= AtkTamaBai;
			tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, muki[i], BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	private void Create3WaySemai_Player(int atkno)
	{
		var player_go = RunGameMSc.CurrentPlayableCharacters;
		if(player_go == null)
		{
			return;
		}

		GameObject tmp_go;
		TekiTamaScript tamasc;
		Vector3 playerpos = player_go.transform.position;

		//プレイヤーのPositionでもいいんやけどキャラの中心座標狙うと、あたりにくいから(自分の当たり判定が)
		//どっちでもいいんやけどね、ちょっとだけ離すのがキアイージャン
		playerpos.z = BaseTekiSc.AtkPointTransform.position.z;
		playerpos.x = playerpos.x + 3.0f;
		if(playerpos.y < 0.0f)
		{
			playerpos.y = playerpos.y - 2.0f;
		}

		Vector2 tekipos = new Vector2(BaseTekiSc.AtkPointTransform.position.x, BaseTekiSc.AtkPointTransform.position.y);
		float aim = GetAim(tekipos, playerpos);

		//30度ずらす
		float radan1 = (aim - 30.0f) * Mathf.Deg2Rad;
		float radan2 = (aim) * Mathf.Deg2Rad;
		float radan3 = (aim + 30.0f) * Mathf.Deg2Rad;

		Vector3[] muki = {  new Vector3(Mathf.Cos(radan1), Mathf.Sin(radan1), 0.0f) ,
							new Vector3(Mathf.Cos(radan2), Mathf.Sin(radan2), 0.0f) ,
							new Vector3(Mathf.Cos(radan3), Mathf.Sin(radan3), 0.0f) };

		for(int i = 0; i < 3; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;
			tmp_go.transform.rotation = Quaternion.FromToRotation(Vector3.left, muki[i]);
			tmp_go.transform.localScale *= AtkTamaBai;
			tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, muki[i], BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	private void CreateLine4Way(int atkno)
	{
		GameObject tmp_go;

		// Four directions symmetric about straight left, wider at the outside, each paired with
		// the rot entry of the same index.
		Vector3[] muki = {new Vector3(-0.1736f, 0.9848f, 0.0f), new Vector3(-0.891f, 0.454f, 0.0f), new Vector3(-0.891f, -0.454f, 0.0f), new Vector3(-0.1736f, -0.9848f, 0.0f)};
		float[] rot = {-60.0f, -20.0f, 20.0f, 60.0f};

		for(int i = 0; i < 4; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;
			tmp_go.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rot[i]);
			tmp_go.transform.localScale *= AtkTamaBai;
			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, muki[i], BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	private void CreateLine4Way_Semai(int atkno)
	{
		GameObject tmp_go;

		// A tighter four-way table, again symmetric about straight left and paired with rot by
		// index.
		Vector3[] muki = {
			new Vector3(-0.5f, 0.866f, 0.0f),
			new Vector3(-0.9397f, 0.342f, 0.0f),
			new Vector3(-0.9397f,-0.342f, 0.0f),
			new Vector3(-0.5f, -0.866f, 0.0f) };

		float[] rot = {
			-50.0f, -15.0f,
			15.0f, 50.0f};

		for(int i = 0; i < 4; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;
			tmp_go.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rot[i]);
			tmp_go.transform.localScale *= AtkTamaBai;
			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, muki[i], BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	private void CreateObject_AtkPos(int atkno)
	{
		GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
		if(tmp_go == null)
		{
			Debug.LogError("敵の弾が足りないよ");
			return;
		}

		// Only placed at the muzzle and activated; no bullet data, scale or rotation change is
		// applied beyond identity rotation.
		tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;
		tmp_go.transform.localRotation = Quaternion.identity;
		tmp_go.SetActive(true);
	}

	/// <summary>
	/// フォグ
	/// </summary>
	/// <param name="atkno"></param>
	private void CreateObject_ZeroPos(int atkno)
	{
		GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
		if(tmp_go == null)
		{
			Debug.LogError("敵の弾が足りないよ");
			return;
		}

		// Always appears at (0, 0, -14), wherever the enemy is.
		tmp_go.transform.position = new Vector3(0.0f, 0.0f, -14.0f);
		tmp_go.transform.localRotation = Quaternion.identity;
		tmp_go.SetActive(true);
	}

	/// <summary>
	/// 下から出す
	/// </summary>
	/// <param name="atkno"></param>
	private void CreateUnderPos(int atkno)
	{
		GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
		if(tmp_go == null)
		{
			Debug.LogError("敵の弾が足りないよ");
			return;
		}

		Vector3 tmppos = BaseTekiSc.AtkPointTransform.position;
		// A height between -10 and -8.5, three units right of the muzzle.
		float random_y = Random.Range(-8.5f, -10.0f);
		tmppos.y = random_y;
		tmppos.x = tmppos.x + 3.0f;

		tmp_go.transform.position = tmppos;
		tmp_go.transform.localRotation = Quaternion.identity;
		tmp_go.SetActive(true);
	}

	/// <summary>
	/// ランダムに飛ばす
	/// </summary>
	/// <param name="atkno"></param>
	private void CreateRandom1Tama(int atkno)
	{
		GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
		if(tmp_go == null)
		{
			Debug.LogError("敵の弾が足りないよ");
			return;
		}

		tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;

		TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();

		// The vertical part is up to 0.5 against an x of -1, so the angle from straight left is at
		// most about 26.6 degrees; the rotation uses the normalized vector while SetTamaData gets
		// the raw one.
		float random_y = Random.Range(-0.5f, 0.5f);
		Vector3 muki = new Vector3(-1.0f, random_y, 0.0f);

		tmp_go.transform.rotation = Quaternion.FromToRotation(Vector3.left, muki.normalized);

		tmp_go.transform.localScale *= AtkTamaBai;

		muki.z = 0.0f;
		tamasc.SetTamaData(gameObject, muki, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
		tmp_go.SetActive(true);
	}

	/// <summary>
	/// ランダムに飛ばす
	/// </summary>
	/// <param name="atkno"></param>
	private void CreateRandom1TamaWide(int atkno)
	{
		GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
		if(tmp_go == null)
		{
			Debug.LogError("敵の弾が足りないよ");
			return;
		}

		tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;

		TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();

		// The wider version allows up to 0.8 vertical, an angle of at most about 38.7 degrees from
		// straight left.
		float random_y = Random.Range(-0.8f, 0.8f);
		Vector3 muki = new Vector3(-1.0f, random_y, 0.0f);

		tmp_go.transform.rotation = Quaternion.FromToRotation(Vector3.left, muki.normalized);

		tmp_go.transform.localScale *= AtkTamaBai;

		muki.z = 0.0f;
		tamasc.SetTamaData(gameObject, muki, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
		tmp_go.SetActive(true);
	}

	/// <summary>
	/// 攻撃位置のランダムな高さに固定のタマ
	/// </summary>
	/// <param name="atkno"></param>
	private void CreateFixTama_AtkPosRandom(int atkno)
	{
		GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
		if(tmp_go == null)
		{
			Debug.LogError("敵の弾が足りないよ");
			return;
		}

		Vector3 pos = BaseTekiSc.AtkPointTransform.position;
		float random_y = Random.Range(-1.5f, 1.5f);
		// The height varies by up to 1.5 units either way from the muzzle.
		pos.y += random_y;

		tmp_go.transform.position = pos;

		tmp_go.transform.localRotation = Quaternion.identity;

		tmp_go.transform.localScale *= AtkTamaBai;

		TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();

		//方向、speedを0にして固定のタマ
		tamasc.SetTamaData(gameObject, Vector3.zero, 0f, true, false, EN_TAMADOUSA.NON, 0.0f, false);
		tmp_go.SetActive(true);
	}

	/// <summary>
	/// ギザギザタマ
	/// </summary>
	/// <param name="atkno"></param>
	private void CreateGizaGizaTama(int atkno)
	{
		GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
		if(tmp_go == null)
		{
			Debug.LogError("敵の弾が足りないよ");
			return;
		}

		tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;


		tmp_go.transform.localRotation = Quaternion.identity;

		tmp_go.transform.localScale *= AtkTamaBai;

		TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
		// Differs from CreateLine only in the fifth SetTamaData argument being true.
		tamasc.SetTamaData(gameObject, Vector3.left, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, true, EN_TAMADOUSA.NON, 0.0f, false);
		tmp_go.SetActive(true);
	}

	/// <summary>
	/// 右からに5つのタマ
	/// </summary>
	/// <param name="atkno"></param>
	private void CreateRightLeft5Tama(int atkno)
	{
		// Five fixed start points at x from 12 to 28; with one speed, bullets further right arrive
		// later, so the middle one at x 28 trails the one at x 12 by 16 units.
		Vector3[] atkpos = {
			new Vector3(12.0f, 3.0f, -12.0f),
			new Vector3(20.0f, 1.5f, -12.0f),
			new Vector3(28.0f, 0.0f, -12.0f),
			new Vector3(24.0f, -1.5f, -12.0f),
			new Vector3(16.0f, -3.0f, -12.0f)
		};
		GameObject tmp_go;
		for(int i = 0; i < 5; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}
			tmp_go.transform.position = atkpos[i];
			tmp_go.transform.localRotation = Quaternion.identity;
			tmp_go.transform.localScale *= AtkTamaBai;
			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, Vector3.left, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	/// <returns></returns>
	private IEnumerator NanameTama3(int atkno)
	{
		// Fires from heights 10, 8, then 6, half a second apart.
		CreateNanameTama(atkno, 2);

		yield return new WaitForSeconds(0.5f);

		CreateNanameTama(atkno, 1);

		yield return new WaitForSeconds(0.5f);

		CreateNanameTama(atkno, 0);
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	/// <param name="no"></param>
	/// <returns></returns>
	private IEnumerator CreateNanameTama3Ren(int atkno, int no)
	{
		// Three shots from the same start point 0.2 s apart.
		CreateNanameTama(atkno, no);

		yield return new WaitForSeconds(0.2f);
		CreateNanameTama(atkno, no);

		yield return new WaitForSeconds(0.2f);
		CreateNanameTama(atkno, no);
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	/// <param name="kind"></param>
	private void CreateNanameTama(int atkno, int kind)
	{
		GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
		if(tmp_go == null)
		{
			Debug.LogError("敵の弾が足りないよ");
			return;
		}

		// kind 0, 1 and anything else start at y 6, 8 and 10, all at x 12.
		if(kind == 0)
		{
			tmp_go.transform.position = new Vector3(12.0f, 6.0f, -12.0f);
		}
		else if(kind == 1)
		{
			tmp_go.transform.position = new Vector3(12.0f, 8.0f, -12.0f);
		}
		else
		{
			tmp_go.transform.position = new Vector3(12.0f, 10.0f, -12.0f);
		}

		tmp_go.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 45);
		tmp_go.transform.localScale *= AtkTamaBai;

		TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();

		// Equal x and y parts send the bullet down-left at 45 degrees, matching the 45-degree
		// rotation.
		Vector3 direction = new Vector3(-0.8f, -0.8f, 0.0f);

		tamasc.SetTamaData(gameObject, direction, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
		tmp_go.SetActive(true);
	}


	/// <summary>
	/// 画面外から
	/// </summary>
	/// <param name="atkno"></param>
	/// <param name="kind"></param>
	/// <returns></returns>
	private IEnumerator CreateGamenOutYokoLineTama3Ren(int atkno, int kind)
	{
		// kind times ten plus 1 keeps the offset at zero, so all three shots share one height.
		CreateGamenOutLineTama(atkno, (kind * 10) + 1);

		yield return new WaitForSeconds(0.2f);
		CreateGamenOutLineTama(atkno, (kind * 10) + 1);

		yield return new WaitForSeconds(0.2f);
		CreateGamenOutLineTama(atkno, (kind * 10) + 1);
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	/// <param name="kind"></param>
	/// <returns></returns>
	private IEnumerator CreateGamenOutTateZurasiLineTama3Ren(int atkno, int kind)
	{
		// Offsets step from -1 through 0 to +1, with 0.2 s between shots.
		CreateGamenOutLineTama(atkno, (kind * 10) + 0);

		yield return new WaitForSeconds(0.2f);
		CreateGamenOutLineTama(atkno, (kind * 10) + 1);

		yield return new WaitForSeconds(0.2f);
		CreateGamenOutLineTama(atkno, (kind * 10) + 2);
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	/// <param name="kind"></param>
	private void CreateGamenOutTateLineTama3Ren(int atkno, int kind)
	{
		// All three offsets fire at once, giving a vertical line of three.
		CreateGamenOutLineTama(atkno, (kind * 10) + 0);
		CreateGamenOutLineTama(atkno, (kind * 10) + 1);
		CreateGamenOutLineTama(atkno, (kind * 10) + 2);
	}

	/// <summary>
	/// kindは10の位が位置の種類(3ならプレイヤーの高さ)、1の位(0～2)がY座標のずらし
	/// </summary>
	private void CreateGamenOutLineTama(int atkno, int kind)
	{
		GameObject tmp_go;
		// Tens digit picks the base height and units digit the offset: kind 20 gives -2 with -1,
		// so y is -3; kind 31 gives the player's y plus 0.4.
		int tmpkind = kind / 10;
		int y_kind = kind % 10;
		float random_y = 0.0f;
		if(y_kind == 0)
		{
			random_y = -1.0f;
		}
		else if(y_kind == 2)
		{
			random_y = 1.0f;
		}

		if(tmpkind == 3)
		{
			var player_go = RunGameMSc.CurrentPlayableCharacters;
			if(player_go == null)
			{
				return;
			}

			Vector3 playerpos = player_go.transform.position;
			playerpos.y = playerpos.y + 0.4f;
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}
			// In the player branch the bullet keeps the z it already had; the fixed heights below
			// use z 0.
			Vector3 tmppos = tmp_go.transform.position;
			tmppos.x = 12.0f;
			tmppos.y = playerpos.y + random_y;
			tmp_go.transform.position = tmppos;
		}
		else
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			if(tmpkind == 0)
			{
				tmp_go.transform.position = new Vector3(12.0f, 2.0f + random_y, 0.0f);
			}
			else if(tmpkind == 1)
			{
				tmp_go.transform.position = new Vector3(12.0f, 0.0f + random_y, 0.0f);
			}
			else
			{
				tmp_go.transform.position = new Vector3(12.0f, -2.0f + random_y, 0.0f);
			}
		}

		tmp_go.transform.localRotation = Quaternion.identity;
		tmp_go.transform.localScale *= AtkTamaBai;

		TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
		tamasc.SetTamaData(gameObject, Vector3.left, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
		tmp_go.SetActive(true);
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	private void CreateRightLeftUesita4Tama(int atkno)
	{
		// A zig-zag of four bullets at x 12, 15, 18 and 21, alternating one unit below and above
		// the muzzle height.
		float y = BaseTekiSc.AtkPointTransform.position.y;

		Vector3[] atkpos = {
			new Vector3(12.0f, y - 1.0f, 0.0f),
			new Vector3(15.0f, y + 1.0f, 0.0f),
			new Vector3(18.0f, y - 1.0f, 0.0f),
			new Vector3(21.0f, y + 1.0f, 0.0f)
		};

		GameObject tmp_go;
		TekiTamaScript tamasc;
		for(int i = 0; i < 4; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = atkpos[i];

			tmp_go.transform.localRotation = Quaternion.identity;
			tmp_go.transform.localScale *= AtkTamaBai;
			tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tamasc.SetTamaData(gameObject, Vector3.left, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, EN_TAMADOUSA.NON, 0.0f, false);
			tmp_go.SetActive(true);
		}
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	/// <param name="dousa"></param>
	private void Create3TamaShutugen(int atkno, EN_TAMADOUSA dousa)
	{
		GameObject tmp_go;

		Vector3 tmppos = BaseTekiSc.AtkPointTransform.position;
		tmppos.y += 1.0f;
		// Three bullets at plus 1, 0 and minus 1 from the muzzle, half a unit left of it.
		tmppos.x -= 0.5f;

		for(int i = 0; i < 3; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}

			tmp_go.transform.position = tmppos;
			tmppos.y -= 1.0f;

			tmp_go.transform.localRotation = Quaternion.identity;
			tmp_go.transform.localScale *= AtkTamaBai;

			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			// Parented to the enemy and given a zero direction; LINE passes 3.0 as the seventh
			// argument, PLAYER passes 1.0, 1.5 and 2.0 for the three bullets.
			tmp_go.transform.parent = gameObject.transform;

			if(dousa == EN_TAMADOUSA.LINE)
			{
				tamasc.SetTamaData(gameObject, Vector3.zero, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, dousa, 3.0f, false);
			}
			else
			{
				tamasc.SetTamaData(gameObject, Vector3.zero, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, dousa, (i * 0.5f) + 1, false);
			}

			tmp_go.SetActive(true);
		}
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	/// <param name="dousa"></param>
	private void Create2TamaShutugen(int atkno, EN_TAMADOUSA dousa)
	{
		GameObject tmp_go;
		Vector3 tmppos = BaseTekiSc.AtkPointTransform.position;
		// Two bullets at plus and minus 0.5 from the muzzle; the seventh argument follows the same
		// rule as in Create3TamaShutugen.
		tmppos.y += 0.5f;
		tmppos.x -= 0.5f;

		for(int i = 0; i < 2; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}
			tmp_go.transform.position = tmppos;
			tmppos.y -= 1.0f;
			tmp_go.transform.localRotation = Quaternion.identity;
			tmp_go.transform.localScale *= AtkTamaBai;
			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tmp_go.transform.parent = gameObject.transform;
			if(dousa == EN_TAMADOUSA.LINE)
			{
				tamasc.SetTamaData(gameObject, Vector3.zero, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, dousa, 3.0f, false);
			}
			else
			{
				tamasc.SetTamaData(gameObject, Vector3.zero, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, dousa, (i * 0.5f) + 1, false);
			}

			tmp_go.SetActive(true);
		}
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	/// <param name="dousa"></param>
	private void Create1TamaShutugen(int atkno, EN_TAMADOUSA dousa)
	{
		GameObject tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
		if(tmp_go == null)
		{
			Debug.LogError("敵の弾が足りないよ");
			return;
		}

		tmp_go.transform.position = BaseTekiSc.AtkPointTransform.position;

		TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
		// One bullet parented to the enemy; PLAYER passes 1.0 and LINE passes 3.0.
		tmp_go.transform.parent = gameObject.transform;
		tmp_go.transform.localRotation = Quaternion.identity;
		tmp_go.transform.localScale *= AtkTamaBai;
		if(dousa == EN_TAMADOUSA.LINE)
		{
			tamasc.SetTamaData(gameObject, Vector3.zero, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, dousa, 3.0f, false);
		}
		else
		{
			tamasc.SetTamaData(gameObject, Vector3.zero, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, dousa, 1.0f, false);
		}

		tmp_go.SetActive(true);
	}

	/// <summary>
	/// 
	/// </summary>
	/// <param name="atkno"></param>
	/// <param name="dousa"></param>
	private void Create5TamaShutugen(int atkno, EN_TAMADOUSA dousa)
	{
		GameObject tmp_go;
		Vector3 tmppos = BaseTekiSc.AtkPointTransform.position;
		// Five bullets from plus 2 down to minus 2; under PLAYER the seventh argument runs 1.0,
		// 1.5, 2.0, 2.5 and 3.0.
		tmppos.y += 2.0f;
		tmppos.x -= 0.5f;

		for(int i = 0; i < 5; i++)
		{
			tmp_go = BaseTekiSc.TekiTamaPoolObj[atkno].GetInstance();
			if(tmp_go == null)
			{
				Debug.LogError("敵の弾が足りないよ");
				return;
			}
			tmp_go.transform.position = tmppos;
			tmppos.y -= 1.0f;
			TekiTamaScript tamasc = tmp_go.GetComponent<TekiTamaScript>();
			tmp_go.transform.parent = gameObject.transform;
			tmp_go.transform.localRotation = Quaternion.identity;
			tmp_go.transform.localScale *= AtkTamaBai;
			if(dousa == EN_TAMADOUSA.LINE)
			{
				tamasc.SetTamaData(gameObject, Vector3.zero, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, dousa, 3.0f, false);
			}
			else
			{
				tamasc.SetTamaData(gameObject, Vector3.zero, BaseTekiSc.AtkData[atkno].Speed * TamaSpeedBai, true, false, dousa, (i * 0.5f) + 1, false);
			}

			tmp_go.SetActive(true);
		}
	}

	/// <summary>
	/// プレイヤーがいる角度取りたいよね(Vector2同士での演算)
	/// </summary>
	/// <param name="p1"></param>
	/// <param name="p2"></param>
	/// <returns></returns>
	public float GetAim(Vector2 p1, Vector2 p2)
	{
		float dx = p2.x - p1.x;
		float dy = p2.y - p1.y;

		// Atan2 returns the angle from p1 to p2 within plus or minus 180 degrees: p1 (0, 0) and p2
		// (-1, 1) give 135.
		float rad = Mathf.Atan2(dy, dx);
		return rad * Mathf.Rad2Deg;
	}
}
