/*
 * Drives the result screen shown after a run. Start fades in, writes the current, best and total
 * point labels, and runs StageClearTextView to maybe play a story. It then queues review,
 * reward-movie and ending dialogs through flags. ShowDialog shows at most one queued dialog per
 * call, and each dialog's callback or StoryEnd calls it again, so the queue drains in a fixed
 * order before the back action falls to the title. ButtonLock is shared by every handler: true
 * blocks all buttons, and each modal sets it before opening and clears it on close. Update polls
 * the player-data flags raised when a reward movie ends and grants the points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

/// <summary>
/// リザルト画面のクラス
/// </summary>
public class ResultManagerScript : MonoBehaviour {
    /// <summary>
    /// Scene load started by ChangeGameGamen; kept so activation can be allowed once loading
    /// reaches its hold point.
    /// </summary>
    private AsyncOperation Async;

    [SerializeField] public FadeCanvasScript FadeSc;

    /// <summary>
    /// True while a fade, dialog, story, sub-screen or scene change is active; CheckButton returns
    /// it, so every button handler returns early while it is set.
    /// </summary>
    private bool ButtonLock;

    private PlayerDataManagerScript PDataMSc;
    private AdManager AdMSc;

	[SerializeField] public TextMeshProUGUI HiScoreText;
	[SerializeField] public TextMeshProUGUI NowScoreText;
	[SerializeField] public TextMeshProUGUI PointText;

	[SerializeField] public GameObject PrezentObj;

	[SerializeField] private GameObject PreMini1ButtonDialog;
	[SerializeField] private GameObject PreReviewDialogObj;
	[SerializeField] private GameObject PreDougaDialogObj;
	[SerializeField] private GameObject PreHowToDialog;
	[SerializeField] private GameObject PrePointUpParticle;
	[SerializeField] private GameObject PreStoryObj;

	/// <summary>
	/// Clear numbers read from saved data and from this run, and the story numbers they map to
	/// through ClearNoToStoryNo; all filled by StageClearTextView.
	/// </summary>
	private int StageClearStartNo;
	private int StageClearEndNo;
	private int StoryStartNo;
	private int StoryEndNo;
	[SerializeField] private GameObject DialogCanvasObj;
	/// <summary>
	/// Queued dialog flags consumed by ShowDialog in the order review, present, end.
	/// </summary>
	private bool PresentDialogFlg;
	private bool ReviewDialogFlg;
	private bool EndDialogFlg;

	/// <summary>
	/// Set when a real reward movie starts with sound muted; Update uses it to restore the saved
	/// mute setting once the movie closes.
	/// </summary>
	private bool DougaOn_Flg;

	[SerializeField] public GameObject UpImageObj;
	[SerializeField] public Transform PointUpTransform;

	[SerializeField] public Animator KanjyouAnimator;
	[SerializeField] public GameObject ReStartAnimeObj;
	[SerializeField] public GameObject StartAnimeObj;

	[SerializeField] public PowerUpScript PowerUpSc;
	[SerializeField] public GameObject PreLineDialogObj;
	[SerializeField] public ShopManagerScript ShopSc;


	void Awake () {
        Application.targetFrameRate = 30;
        PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
        AdMSc = SingletonMonoBehaviour<AdManager>.Instance;

		SingletonMonoBehaviour<GameManagerScript>.Instance.GamenStatus = EN_GAMEN_ST.RESULT;
    }

	void Start () {
		SingletonMonoBehaviour<Purchaser>.Instance.PurchaserInit();
		AdMSc.ShowBanner();
		PDataMSc.DougaOK = false;
		PDataMSc.DougaClose = false;
		// Buttons stay locked until the fade-out callback FadeOutEnd runs.
		ButtonLock = true;

		PresentDialogFlg = false; 
		ReviewDialogFlg = false;
		EndDialogFlg = false;

		StageClearStartNo = 0;
		StoryStartNo = 0;
		StoryEndNo = 0;
		FadeSc.gameObject.SetActive(true);
        FadeSc.FadeOut( FadeOutEnd );
		// The format {0:#,##0} adds group separators, e.g. 1234567 becomes 1,234,567.
		NowScoreText.text = string.Format("{0:#,##0}", PDataMSc.KonkaiPoint);
		HiScoreText.text = string.Format("{0:#,##0}", PDataMSc.GameData.MaxPoint);
		PointTextDraw();




		// The interstitial is requested only while the ad manager's flag is false, so later visits
		// to this screen skip the request.
		if (AdMSc.InitAdmobZenmenFlg == false) {
			AdMSc.RequestInterstitial();
			AdMSc.InitAdmobZenmenFlg = true;
		}

		bool stclr_flg = false;
		// Must run before the decisions below: a true result means a story was spawned, which
		// suppresses the BGM, interstitial, review request and ShowDialog; StoryEnd resumes the
		// queue later.
		stclr_flg = StageClearTextView();  //初期化

		//テキスト表示
		//スートー表示してたらBGMON
		if (stclr_flg == false)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(EN_BGM_KIND.BGM_MAIN);
		}

		if (PDataMSc.AreaClearFlg) {
			StartAnimeObj.SetActive(true);
			ReStartAnimeObj.SetActive(false);

		} else {
			StartAnimeObj.SetActive(false);
			ReStartAnimeObj.SetActive(true);

		}

		//ダイアログテスト

		if (PDataMSc.GameData.PlayCt % 3 == 0 && PDataMSc.GameData.PlayCt != 0){
			// Reached every third play (3, 6, 9 and so on); the present button and queued dialog
			// appear only if a reward movie is ready.
			if (AdMSc.CheckMoviewJyunbi ()) {
				PresentDialogFlg = true;
				PrezentObj.SetActive (true);
			} else {
				PrezentObj.SetActive (false);
			}
		}
		else {
			PrezentObj.SetActive (false);
		}

		//広告表示
		if (stclr_flg == false) {
			// Interstitial on every fifth play (5, 10, 15); on play 15 the present check above
			// also passes.
			if (PDataMSc.GameData.PlayCt != 0 && PDataMSc.GameData.PlayCt % 5 == 0)
			{
				AdMSc.ShowInterstitial();
			}
		}

		//レビューを促す
		if (PDataMSc.GameData.ReviewCt == 0 && stclr_flg == false)
		{
			// A ReviewCt of 0 asks for a review; ReviewCallBack sets it to -1 or 10, and Update
			// resets it to 0 on the fifth rewarded movie.
			Debug.Log("レビュー依頼");
			ReviewDialogFlg = true;
		}

		// Runs after PresentDialogFlg is decided, because a pending present shows the gift icon
		// instead of the score-based one.
		SetKanjyouIcon();



		if (stclr_flg == false) {
			ShowDialog();
		}

		// When a story played, the updated clear numbers are saved now; StoryEnd saves again when
		// the story closes.
		if (stclr_flg) {
			PDataMSc.SaveData();
		}
		PDataMSc.CheckStoreNew (UpImageObj);

	}


	void Update()
	{
		// DougaClose is raised outside this method when a reward movie ends, or directly by the
		// debug path in DougaDialogCallBack; DougaOK tells whether the reward was earned. Both are
		// cleared in each branch so the outcome is handled once.
		if (PDataMSc.DougaClose)
		{
			if (DougaOn_Flg)
			{
				DougaOn_Flg = false;
				SingletonMonoBehaviour<SoundManager>.Instance.SoundMute(SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute);
			}

			if (PDataMSc.DougaOK)
			{
				Debug.Log("報酬あげるよ");

                ulong get_point = 0;
                GetMovieKoukokuPoint(ref get_point);
				// A zero MaxPoint yields zero, and then no point is added.
				if (get_point != 0) {
					PDataMSc.AddPoint(get_point);
				}

				PDataMSc.GameData.MovieMitaCt++;
				// Exact compare, so the review request is re-armed only on the fifth movie and not
				// on later ones.
				if (PDataMSc.GameData.MovieMitaCt == 5)
				{
					PDataMSc.GameData.ReviewCt = 0;         //５回目レビューしてくれてないので出す
				}

				PointTextDraw();

                //ステータス保存
                PDataMSc.SaveData();
				PDataMSc.CheckStoreNew(UpImageObj);


				//点滅する★
				GameObject particle_object = GameObject.Instantiate(PrePointUpParticle, DialogCanvasObj.transform);
				// The star particle is parented to the dialog canvas and placed at
				// PointUpTransform's world position.
				particle_object.transform.position = PointUpTransform.position;
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_CHIRIN);


				PDataMSc.DougaOK = false;
				PDataMSc.DougaClose = false;
				ButtonLock = false;
				// Resumes the dialog queue after the reward.
				ShowDialog();
			}
			else
			{
				// Movie closed without a reward: the flags are cleared and the error dialog is
				// shown; its callback unlocks buttons and resumes the queue.
				Debug.LogError("なんか動画広告が変だよ");
				PDataMSc.DougaOK = false;
				PDataMSc.DougaClose = false;
				//動画広告がNGだったダイアログ
				DougaNGDialog();
			}
		}

	}

    //点数描画
    public void PointTextDraw()
    {
        PointText.text = string.Format("{0:#,##0}", PDataMSc.GameData.Point);
    }


	//課金買い物画面を閉じる
	public void KakinClose() {
		PointTextDraw ();
		ButtonLock = false;
		PDataMSc.KakinDialogFlg = false;
		SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = TitleButtonOn;
	}
	//課金買い物画面を閉じる
	public void StoreClose(bool powerup_flg) {
		PointTextDraw ();
		if (powerup_flg) {
			SetKanjyouIcon (true);
		}
		PDataMSc.CheckStoreNew (UpImageObj);
		ButtonLock = false;
		SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = TitleButtonOn;
	}

	//ゲットできる動画広告のポイント計算(最高記録の1.5倍貰える)
    //最高記録が200,000点の場合200,000*1.5＝300,000点もらえる
	private void GetMovieKoukokuPoint(ref ulong get_point)
	{
		// The product is a double and the cast truncates, e.g. MaxPoint 1,001 gives 1,501.5 and
		// then 1,501 points.
		get_point = (ulong)(PDataMSc.GameData.MaxPoint * 1.5);
	}

    //フェードメソッド
    void FadeOutEnd(int ti)
    {
        // Fade-in finished: unlocks buttons and hides the fade canvas so it no longer covers
        // input.
        ButtonLock = false;
        FadeSc.gameObject.SetActive(false);
    }

	//感情アイコンを設定
	private void SetKanjyouIcon(bool up_flg = false){
		// Priority is an upgrade from the store, then a pending present, then the score test
		// below.
		if (up_flg) {
			SetAnimatorKanjyouIcon (EN_KANJYOU_ICON.UPGRADE);
			return;
		}
		if (PresentDialogFlg) {
			SetAnimatorKanjyouIcon (EN_KANJYOU_ICON.GIFT);
			return;
		}
		//今回の点数で判定
		if ((float)PDataMSc.GameData.MaxPoint * 0.1f > (float)PDataMSc.KonkaiPoint) {
			// BAD when this run scored under a tenth of the best, e.g. best 50,000 and this run
			// 4,000 gives 5,000 > 4,000.
			SetAnimatorKanjyouIcon (EN_KANJYOU_ICON.BAD);
		} else {
			SetAnimatorKanjyouIcon (EN_KANJYOU_ICON.GOOD);
		}
	}
	//アニメーションをセットする
	private void SetAnimatorKanjyouIcon(EN_KANJYOU_ICON kind){
		// The Animator parameter Status takes the enum's integer value, so the controller's
		// transitions must use the same numbers.
		KanjyouAnimator.SetInteger ("Status", (int)kind);
	}

    //ダイアログを出す
    private void ShowDialog()
    {
        //レビューの依頼
        if (ReviewDialogFlg)
        {
            // Each call shows at most one queued dialog, in the order review, present, end; its
            // flag is cleared when shown, and the dialog's callback calls ShowDialog again. With
            // nothing left, the back action returns to the title.
            ButtonLock = true;
            PopupScript sc = Instantiate(PreReviewDialogObj, DialogCanvasObj.transform).GetComponent<PopupScript>();
            sc.SetButtonCallBack(ReviewCallBack);
            // The back key acts as the review dialog's second button.
            SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = sc.Button2;
            ReviewDialogFlg = false;

        }
        //プレゼントの依頼
        else if (PresentDialogFlg)
        {
            ButtonLock = true;
            StartPresentDialogDraw();
            PresentDialogFlg = false;
        }

		else if (EndDialogFlg)
		{
			ButtonLock = true;
			EndDialogDraw();
			EndDialogFlg = false;
		}


        else
        {
            //戻る動作をタイトルにする
            SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = TitleButtonOn;
        }
    }

	private void EndDialogDraw()
	{
		// Ending dialog queued when the story range reaches 35; its single button leads to
		// EndDialogCallBack.
		PopupScript Sc = Instantiate(PreMini1ButtonDialog, DialogCanvasObj.transform).GetComponent<PopupScript>();
		Sc.SetButtonCallBack(EndDialogCallBack);
		Sc.SetTitle("全ステージクリア");
		Sc.SetSetumei("クリアおめでとうございます。\n\nシルエット少女　斬をプレイして頂きありがとうございました。",32.0f);
		SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = Sc.Button0;
	}
	private void EndDialogCallBack(int kind)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		ButtonLock = false;
		ShowDialog();
	}

	private void ReviewCallBack(int kind)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		ButtonLock = false;		//すぐに終了
		// Kind 0 opens the store review page for the platform and kind 1 declines; both set
		// ReviewCt to -1. Any other value sets it to 10. Either way the ReviewCt == 0 check in
		// Start stops firing until Update resets it.
		if (kind == 0)
		{
            //Webを開くとLoadされるのでデータ保存して置く
            PDataMSc.WebWaitFlg = true;

            //レビューを書くを押した
            if (Application.platform == RuntimePlatform.IPhonePlayer)
			{

                string url;
                if (SingletonMonoBehaviour<GameManagerScript>.Instance.DebugFlg)
                {
                    // DebugFlg selects a separate store page from the release one.
                    url = "itms-apps://itunes.apple.com/app/idYOUR_DEBUG_APP_ID?mt=8&action=write-review";
                }
                else
                {
                    url = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID?mt=8&action=write-review";
                }


                Application.OpenURL(url);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
                if (SingletonMonoBehaviour<GameManagerScript>.Instance.DebugFlg)
                {
                    Application.OpenURL("market://details?id=com.examplestudio.silhouettegirl2");
                }
                else
                {
                    Application.OpenURL("market://details?id=com.examplestudio.silhouettegirlzan");
                }
			}
            //レビュー依頼を出さない
			PDataMSc.GameData.ReviewCt = -1;
		}
		else if (kind == 1){
			//あとで
			PDataMSc.GameData.ReviewCt = -1;
		}
		else{
			//あとでＮ回みたし
			PDataMSc.GameData.ReviewCt = 10;
		}
        // Saved before chaining to the next dialog, so the new ReviewCt persists.
        PDataMSc.SaveData();

		ShowDialog ();

	}



	private void StartPresentDialogDraw(){
		// Also reached from PrezentButtonOn without going through ShowDialog; the present button
		// stays hidden until the dialog is answered.
		ButtonLock = true;

		//獲得できるポイントをとる
		ulong get_point = 0;
		// The amount shown is the same value Update grants later, as long as MaxPoint has not
		// changed.
		GetMovieKoukokuPoint (ref get_point);


		PopupScript sc = Instantiate(PreDougaDialogObj, DialogCanvasObj.transform).GetComponent<PopupScript>();
		sc.SetButtonCallBack(DougaDialogCallBack);
		//説明文設定
		//ポイント文字を装飾
		string setumei = "動画広告を見ると、\n<color=#FFE824> " + string.Format("{0:#,##0}", get_point) + 
			" </color> ポイント\nを入手できます。\nって立て札に書いてあるわ。\n動画広告って何かしら？\n貴方はこれいる？"
		;
		sc.SetSetumei(setumei,32.0f);
		SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = sc.Button0;
			
        PrezentObj.SetActive(false);
	}
		

	private void DougaDialogCallBack(int kind)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        // Kind 1 means watch; any other value declines, re-shows the present button and resumes
        // the queue.
        if (kind == 1){
			Debug.Log("動画見るよ");
			if (SingletonMonoBehaviour<GameManagerScript>.Instance.DebugFlg == true)
			{
				// The debug build skips the ad and raises both flags, so the next Update grants
				// the reward.
				PDataMSc.DougaClose = true;
				PDataMSc.DougaOK = true;

                Debug.Log("AsobikataCallBack BackにTitleButton設定");
                SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = TitleButtonOn;
                
			}
			else
			{
				if (SingletonMonoBehaviour<GameManagerScript>.Instance.CheckNetwork())
					{
					if (AdMSc.CheckMoviewJyunbi() == true)
					{
						//サウンド切る
						SingletonMonoBehaviour<SoundManager>.Instance.SoundMute(true);
						// Sound is muted for the movie, and DougaOn_Flg lets Update restore the
						// saved mute setting afterwards.
						DougaOn_Flg = true;
						AdMSc.MovieRewardPlay();
					}
					else
					{
						DougaNGDialog();
					}
				}
				else
				{
					DougaNGDialog();
				}
			}
		} 
		//見ない
		else{
			ButtonLock = false;
            PrezentObj.SetActive(true);

			ShowDialog ();
		}
	}

    //ネットワークが無なしダイアログ
	private void DougaNGDialog()
	{
		// Shown when the network is down, when no movie is ready, or when a movie closed without a
		// reward; buttons stay locked until its callback runs.
		ButtonLock = true;
		Debug.Log("動画NGダイアログ表示");
		PopupScript sc = Instantiate(PreMini1ButtonDialog, DialogCanvasObj.transform).GetComponent<PopupScript>();
		sc.SetButtonCallBack(DougaNGDialogCallBack);
		sc.SetTitle("通信異常");
		sc.SetSetumei("通信に異常がありました。\n通信状態を確認して下さい。", 32.0f);
		SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = sc.Button0;
	}
	private void DougaNGDialogCallBack(int kind)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        // Restores the present button so the movie can be tried again.
        PrezentObj.SetActive(true);
		ButtonLock = false;
        ShowDialog();
	}

    //更新したステージNoのストーリー読むかどうかチェック  更新してたら読む
    private bool StageClearTextView()
    {
        bool ret = false;
        // 96 is the top clear number; at or beyond it no story plays and no clear number is
        // updated.
        if (PDataMSc.GameData.StageClearNo >= 96)
        {
            return ret;
        }

        //おはなし該当番地クリアしてたらおはなしは見ない(クリアのおはなし)
        if (PDataMSc.GameData.TutorialSt == 1)
        {
            // TutorialSt 1 plays stories 1 to 2 once and moves TutorialSt to 2, so later visits
            // take the clear-number path.
            StoryStartNo = 1;
            StoryEndNo = 2;
			GameObject story_object = Instantiate(PreStoryObj, DialogCanvasObj.transform);
			story_object.GetComponent<StageStartStoryScript>().SetStoryData(StoryStartNo,StoryEndNo,this.gameObject);
            PDataMSc.GameData.TutorialSt = 2;
            ret = true;
            //ストーリードリブンＮО
            PDataMSc.GameData.StoryClearNo = StoryEndNo;
        }
        else
        {


            // Start is the saved clear number and end is this run's.
            StageClearStartNo = PDataMSc.GameData.StageClearNo;
            StageClearEndNo = PDataMSc.KonkaiClearStageNo;


            // Clamped to 96 only when progress grew; otherwise end is not above start, which is
            // below 96, so both indices into ClearNoToStoryNo stay at most 96.
            if ((StageClearEndNo-StageClearStartNo)>0)
            {
                if (StageClearEndNo >= 96)
                {
                    StageClearEndNo = 96;
                }
                if (StageClearStartNo >= 96)
                {
                    StageClearStartNo = 96;
                }
            }



            // A story plays only when the story number mapped from this run's clear number is
            // above the one mapped from the saved number.
            StoryStartNo = SingletonMonoBehaviour<GTextDataScript>.Instance.ClearNoToStoryNo[StageClearStartNo];
            StoryEndNo = SingletonMonoBehaviour<GTextDataScript>.Instance.ClearNoToStoryNo[StageClearEndNo];


            if (StoryEndNo > StoryStartNo)
            {
                // Story 35 counts as the end of the game: it records a custom analytics event with
                // the play count and queues the ending dialog.
                if (StoryEndNo == 35)
                {

                    //最後まで見たらアナリティクスに記録
					Analytics.CustomEvent(
						"GameClear",
						new Dictionary<string, object>() {
							{ "PlayCt", PDataMSc.GameData.PlayCt },
						}
					);

					EndDialogFlg = true;


                }

                //テキスト表示
				GameObject story_object = Instantiate(PreStoryObj, DialogCanvasObj.transform);
				// When SetStoryData returns false, the object is destroyed and the method returns
				// before the clear numbers below are updated.
				bool story_flg = story_object.GetComponent<StageStartStoryScript>().SetStoryData(StoryStartNo,StoryEndNo,this.gameObject);
				if (story_flg == false) {
					Destroy (story_object);
					ret = false;
					return ret;
				}


                ret = true;
            }



            //ステージクリア番号更新
            if (PDataMSc.GameData.StageClearNo < StageClearEndNo)
            {
                // The comparison uses the clamped end number, but the unclamped value from this
                // run is stored.
                PDataMSc.GameData.StageClearNo = PDataMSc.KonkaiClearStageNo;
                PDataMSc.GameData.StoryClearNo = StoryEndNo;

            }

            return ret;
        }
        return ret;
    }






	/// <summary>
	/// Unlocks buttons, saves progress and resumes the dialog queue that was skipped while the
	/// story was shown.
	/// </summary>
	public void StoryEnd() {
		ButtonLock = false;
        PDataMSc.SaveData();
        ShowDialog();
	}


    /// <summary>
    /// ボタンを押せるかどうか
    /// </summary>
    private bool CheckButton()
    {

        // True means locked, so handlers return early on true.
        return ButtonLock;
    }


    /// <summary>
    /// ロードシーン開始
    /// </summary>
    /// <param name="scene_name">遷移先シーン名</param>
    /// <returns></returns>
    private IEnumerator ChangeGameGamen(string scene_name)
    {
        // Fades to black, frees unused assets and forces garbage collection, then loads with
        // activation held. Unity stops progress near 0.9 until allowSceneActivation is set, so the
        // loop waits for that point.
        FadeSc.gameObject.SetActive(true);
        FadeSc.FadeBlack(FadeBlackCallBack);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		Async = SceneManager.LoadSceneAsync(scene_name);
		Async.allowSceneActivation = false;
		while(Async.progress < 0.899f)
		{
			// WaitForSeconds(0) yields, so the progress is checked again on a later frame.
			yield return new WaitForSeconds(0);
		}
		Async.allowSceneActivation = true;
     
    }

    void FadeBlackCallBack(int fout){
    }

	//タイトルボタン
	public void TitleButtonOn(){

        if (CheckButton()){
            return;
        }

        Debug.Log("タイトルボタンON");

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		// Stays locked, because the scene change ends this screen.
		ButtonLock = true;
        //全面広告
        PDataMSc.ZenmenKoukouFlg = true;

        StartCoroutine(ChangeGameGamen("TitleScene"));

    }
	//スタートボタン
	public void StartButtonOn(){

		if (CheckButton()){
			return;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		ButtonLock = true;
		StartCoroutine(ChangeGameGamen("ChangeMainScene"));
	}
	//パワーアップボタン
	public void PowerUpButtonOn(){
		if (CheckButton()){
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		ButtonLock = true;
		// ButtonLock stays set here; only KakinClose, StoreClose and the dialog callbacks in this
		// class clear it.
		PowerUpSc.gameObject.SetActive (true);
		PowerUpSc.SetPowerUpLabelsAll();
		SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = PowerUpSc.BackButton;

	}
	//購入ボタン
	public void ShopButtonOn(){
		if (CheckButton()){
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		ButtonLock = true;
		ShopSc.gameObject.SetActive (true);
		ShopSc.ReDrawBuyObj ();
		// KakinDialogFlg marks the shop as open, and KakinClose clears it.
		PDataMSc.KakinDialogFlg = true;
		SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = ShopSc.BackButtonOn;
	}
	//プレゼントボタン
	public void PrezentButtonOn(){
		if (CheckButton()){
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		// Does not set ButtonLock itself; StartPresentDialogDraw does.
		StartPresentDialogDraw();
	}


	public void LineButtonOn(){
		Debug.Log ("LINE表示");
		if (CheckButton()){
			return;
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		ButtonLock = true;	//全部使えなくなる

		GameObject line_object = Instantiate(PreLineDialogObj, DialogCanvasObj.transform);
		LineDialogScript sc = line_object.GetComponent<LineDialogScript>();
		sc.SetButtonCallBack(LineDialogCallBack);
		SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = sc.CloseButtonOn;
	}

	//リザルト表示
	private void LineDialogCallBack(int kind)
	{
		// Resumes the dialog queue after the side dialog closes.
		ButtonLock = false;
		ShowDialog ();
	}


	//遊び方の表示ボタン
	public void AsobikataButtonOn(){
		if (CheckButton()){
			return;
		}
		ButtonLock = true;
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

		GameObject how_to_object = Instantiate(PreHowToDialog, DialogCanvasObj.transform);
		AsobikataScript sc = how_to_object.GetComponent<AsobikataScript>();
        sc.SetCallBackFunc(AsobikataCallBack);
		SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = sc.CloseButtonOn;
	}

	//遊び方から戻ってきた
	public void AsobikataCallBack(bool flg)
	{
		// Only restores the title back action and does not call ShowDialog.
		ButtonLock = false;
        Debug.Log("AsobikataCallBack BackにTitleButton設定");
        SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = TitleButtonOn;
    }


	//開発者の名前をタッチすると開く
	public void SpecialButtonOn(){
		if (CheckButton()){
			return;
		}
        // Opens the developer page for the platform without locking buttons.
        PDataMSc.WebWaitFlg = true;

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			Application.OpenURL("https://itunes.apple.com/jp/developer/example-studio/idYOUR_DEVELOPER_ID");
		}
		else if(Application.platform == RuntimePlatform.Android){
			Application.OpenURL( "https://play.google.com/store/apps/developer?id=Example Studio&hl=ja" );
		}
	}





}
