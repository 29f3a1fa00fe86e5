using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class AdManager : SingletonMonoBehaviour<AdManager>
{
    public string ios_UnityAdsID;
    public string Android_UnityAdsID;

    public string Android_Banner;
    public string Android_Interstitial;
    public string Android_CustomBanner;
    public string Android_Reward;
    //
    public string ios_Banner;
    public string ios_Interstitial;
    public string ios_CustomBanner;
    public string ios_Reward;

    private InterstitialAd interstitial;
    private AdRequest Request_Interstitial;
    private BannerView bannerView;

    private bool is_close_interstitial;
    private BannerView custom_bannerView;

    public string[] TestDeviceID;

    private bool InitMovieFlg;
    private PlayerDataManagerScript PDataMSc;
    private bool BGMPauseFlg;
    private bool DougaStartFlg;
    private GameObject AdfuriResultObj;
    private bool CustomBannerFlg;
    private bool CustomBannerFirstFlg;
    [HideInInspector] public bool InitAdmobZenmenFlg;
    [HideInInspector] public bool KakinDialogFlg;

    //リワード用
    private AdRequest adRewardRequest;
    private RewardBasedVideoAd rewardBasedVideo;
    private System.Action rewardedHandler;
    private bool rewardBasedEventHandlersSet;


    void Awake()
    {
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this);

        CustomBannerFlg = false;
        KakinDialogFlg = false;
    }

    // Use this for initialization
    void Start()
    {
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize("ca-app-pub-0000000000000000~0000000000");

        InitBanner();

        InitAdmobZenmenFlg = false;
        DougaStartFlg = false;
        BGMPauseFlg = false;
        is_close_interstitial = false;
        InitMovieFlg = false;
        CustomBannerFirstFlg = false;

        if (PDataMSc == null)
        {
            PDataMSc = PlayerDataManagerScript.Instance;
        }


        RequestInterstitial();

        InitAdmobReward();

    }


    void AddTestDevice(AdRequest request)
    {
        ////テスト広告表示用(シュミレーター)
        request.TestDevices.Add("SIMULATOR");

        for (int i = 0; i < TestDeviceID.Length; i++)
        {
            request.TestDevices.Add(TestDeviceID[i]);
        }
    }


    // ネットワークがつながっているかどうか
    public bool CheckNetwork()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    #region //***Admob広告　バナー***

    public void InitBanner()
    {
        string banner_id = null;
        //banner_idの選択
#if UNITY_ANDROID
        {
            banner_id = Android_Banner;
        }
#elif UNITY_IPHONE
         {
             banner_id = ios_Banner;
         }
#elif UNITY_EDITOR
            {
                //防御

            }
#endif

        if (PDataMSc == null)
        {
            PDataMSc = PlayerDataManagerScript.Instance;
        }

        //広告削除フラグがあれば広告表示しない
        if (PDataMSc.GameData.DelAdsFlg)
        { return; }


        // Create a 320x50 banner at the bottom of the screen.
        bannerView = new BannerView(banner_id, AdSize.Banner, AdPosition.Bottom);

        ////AdMobのデフォルトの広告リクエスト処理
        //// Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();


        // prepare the test devices
        AddTestDevice(request);

        //AdMobのデフォルトの広告リクエスト処理
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    public void ShowBanner()
    {
        //広告削除フラグがあれば広告表示しない
        if (PDataMSc.GameData.DelAdsFlg)
        { return; }

        bannerView.Show();
    }

    public void HideBanner()
    {
        // 画面から非表示にする
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void DestroyBanner()
    {
        // 画面から非表示にする
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }

    public bool CheckBanner()
    {
        if (bannerView == null)
        { return false; }

        return true;
    }

    #endregion //***Admob広告　バナー***


    #region //***admob 動画広告***

    void InitAdmobReward()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        adRewardRequest = new AdRequest.Builder().Build();
        AddTestDevice(adRewardRequest);

        if (!rewardBasedEventHandlersSet)
        {
            // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
            rewardBasedEventHandlersSet = true;
        }

        string reward_id = null;
        //動画の選択
#if UNITY_ANDROID
        {
            reward_id = Android_Reward;
        }
#elif UNITY_IPHONE
         {
             reward_id = ios_Reward;
         }
#elif UNITY_EDITOR
            {
                //防御
            }
#endif

        //リクエスト
        rewardBasedVideo.LoadAd(adRewardRequest, reward_id);
    }

    public bool Show(System.Action handler)
    {
        Debug.Log("動画 Show");

        if (rewardBasedVideo.IsLoaded())
        {
            Debug.Log("ロードあるよ");
            rewardedHandler = handler;
            rewardBasedVideo.Show();
            Debug.Log("Showしたよ");
            return true;
        }
        return false;
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoLoaded");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, System.EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoFailedToLoad");
        if (DougaStartFlg)
        {
            PDataMSc.DougaClose = true;
            DougaStartFlg = false;
        }
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoOpened");
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoStarted");
    }

    //動画の再生が完了したとき
    public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
    {
        Debug.Log("HandleRewardBasedVideoRewarded");
        rewardedHandler();
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoClosed");

        //リクエスト
        if (!rewardBasedVideo.IsLoaded())
        {
#if UNITY_IPHONE
            string reward_id = ios_Reward;
#else
            string reward_id = Android_Reward;
#endif
            rewardBasedVideo.LoadAd(adRewardRequest, reward_id);
        }


        if (DougaStartFlg)
        {
            //Google ビデオ途中終了
            PDataMSc.DougaOK = false;
            PDataMSc.DougaClose = true;
        }

        DougaStartFlg = false;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        Debug.Log("HandleRewardBasedVideoLeftApplication");
    }


    private void ShowCallBack()
    {
        Debug.Log("ShowCallBack 成功");
        PDataMSc.DougaOK = true;
        PDataMSc.DougaClose = true;
        DougaStartFlg = false;
    }

    #endregion //***admob 動画広告***


    #region //***admob 全面広告***

    public void RequestInterstitial()
    {
        string interstitial_id = null;
        //interstitial_idの選択
#if UNITY_ANDROID
        {
            interstitial_id = Android_Interstitial;
        }
#elif UNITY_IPHONE
        {
            interstitial_id = ios_Interstitial;
        }
#elif UNITY_EDITOR
            {
                //広告出ない可能性あり
                //防御
            }
#endif

        //広告削除フラグがあれば広告表示しない
        if (PDataMSc.GameData.DelAdsFlg)
        { return; }


        //注意：テスト広告か否かにかかわらず、表示可能な Interstitial はインスタンス毎に 1 回のみ表示できます。
        //一度閉じた全面広告は使わないでdestroyでnullにして　再度インスタンス化する　注意：リワードはこのままでまだ大丈夫　全面広告は2度目以降調べる
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        //全面広告比較　https://developers.google.com/admob/unity/quick-start?hl=ja
        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(interstitial_id);

        // Create an empty ad request.
        Request_Interstitial = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        AddTestDevice(Request_Interstitial);

        //広告のロード開始
        interstitial.LoadAd(Request_Interstitial);

        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleOnAdClosed;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when ad leaving the application.
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        // Called when the ad is opening.
        interstitial.OnAdOpening += HandleOnAdOpening;

        //ロードが終わったかどうか調べるフラグ
        is_close_interstitial = false;
    }

    //成功で true を返す
    public bool ShowInterstitial()
    {
        bool ret = false;

        //広告削除フラグがあれば広告表示しない
        if (PDataMSc.GameData.DelAdsFlg)
        { return ret; }

        PDataMSc.WebWaitFlg = true;

        if (interstitial != null)
        {
            if (interstitial.IsLoaded())
            {
                PDataMSc.KoukokuWaitFlg = true;
                interstitial.Show();
                ret = true;
            }
            else
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    RequestInterstitial();
                }
            }
        }
        else
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                RequestInterstitial();
            }
        }

        return ret;
    }

    void HandleOnAdClosed(object sender, System.EventArgs e)
    {
        Debug.Log("全面広告 閉じたよ HandleOnAdClosed");

        is_close_interstitial = true;
        //全面広告のロード開始
        RequestInterstitial();

        PDataMSc.KoukokuWaitFlg = false;

        //BGM ONに
        if (BGMPauseFlg)
        {
            Debug.Log("BGM ポーズ解除");

            SoundManager.Instance.SoundMute(PlayerDataManagerScript.Instance.GameData.SoundMute);

            BGMPauseFlg = false;

            //バナーOnに
            if (CheckBanner() == false)
            {
                ShowBanner();
            }
        }
    }
    void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("全面広告 動画読み込み失敗 HandleOnAdFailedToLoad");

        Debug.Log("HandleFailedToReceiveAd event received with message: " + e.Message);

        is_close_interstitial = true;
    }
    void HandleOnAdLeavingApplication(object sender, System.EventArgs e)
    {
        Debug.Log("全面広告  HandleOnAdLeavingApplication");
        //バナーOnに
        if (CheckBanner() == false)
        {
            ShowBanner();
        }

        is_close_interstitial = true;

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            RequestInterstitial();
        }

        //BGM ONに
        if (BGMPauseFlg)
        {
            Debug.Log("BGM ポーズ解除");

            SoundManager.Instance.SoundMute(PlayerDataManagerScript.Instance.GameData.SoundMute);

            BGMPauseFlg = false;

            //バナーOnに
            if (CheckBanner() == false)
            {
                ShowBanner();
            }
        }
    }

    void HandleOnAdLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("全面広告 動画読み込み完了 HandleOnAdLoaded");
    }
    void HandleOnAdOpening(object sender, System.EventArgs e)
    {
        Debug.Log("全面広告  HandleOnAdOpening");

        //BGM ポーズ
        BGMPauseFlg = true;

        SoundManager.Instance.SoundMute(true);
    }

    #endregion //***admob 全面広告***

    #region //***Unity Ads ***

    public void UnityAdsReInit()
    {
        if (!UnityEngine.Advertisements.Advertisement.isInitialized)
        {
            UnityAdsInit();
        }
    }

    private void UnityAdsInit()
    {
#if UNITY_ANDROID
        string unityAdsId = Android_UnityAdsID;
#elif UNITY_IOS
        string unityAdsId = ios_UnityAdsID; 
#else
        string unityAdsId = Android_UnityAdsID; 
#endif
        Advertisement.Initialize(unityAdsId, false);
    }


    public bool ShowInterstitial_UnityAd()
    {
        bool ret = false;

        //広告削除フラグがあれば広告表示しない
        if (PDataMSc.GameData.DelAdsFlg)
        { return ret; }

        if (UnityEngine.Advertisements.Advertisement.isInitialized)
        {
            if (UnityEngine.Advertisements.Advertisement.IsReady("video"))
            {
                UnityEngine.Advertisements.Advertisement.Show("video");
                PDataMSc.KoukokuWaitFlg = true;

                ret = true;
            }
        }
        else
        {
            UnityAdsInit();
        }

        return ret;
    }
    #endregion //***Unity Ads　***

    #region //***admobでと、Unity動画広告***
    public bool CheckMoviewJyunbi()
    {
        bool ret = false;

        //ネット確認
        if (CheckNetwork())
        {
            //Unity
            if (UnityEngine.Advertisements.Advertisement.isInitialized)
            {
                //ロード済みで再生できるか
                if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
                {
                    ret = true;
                    Debug.Log("動画リワード Unity 準備OK");
                }
                else
                {
                    Debug.Log("CheckMoviewJyunbi Unityの動画準備出来ていない");
                }
            }
            else
            {
                UnityAdsInit();
                Debug.Log("CheckMoviewJyunbi Unityの動画初期化出来ていない");
            }

            //Unityが使えない場合admobで使う
            if (ret == false)
            {
                Debug.Log("Unityの広告切れたよ。");

                ret = rewardBasedVideo.IsLoaded();
                Debug.Log("admobの動画状態 ret = " + ret);
            }
        }

        Debug.Log("CheckMoviewJyunbi ret = " + ret);
        return ret;
    }

    public void MovieRewardPlay()
    {
        bool useAdmobFlg = true;
        DougaStartFlg = true;
        PDataMSc.DougaOK = false;
        PDataMSc.DougaClose = false;
        PDataMSc.WebWaitFlg = true;

        Debug.Log("動画開始");

        //Unity
        if (UnityEngine.Advertisements.Advertisement.isInitialized)
        {
            //ロード済みで再生できるか
            if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
            {
                Debug.Log("Unity Ads リワード広告開始");
                var options = new UnityEngine.Advertisements.ShowOptions { resultCallback = HandleShowResult }; ;
                UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);

                useAdmobFlg = false;
            }
            else
            {
                Debug.Log("Unity 動画の準備が出来ていない");
            }
        }
        else
        {
            //Unity使えないので初期化
            Debug.Log("Unity のイニシャライズ　再設定");
            UnityAdsInit();
        }

        //admob
        if (useAdmobFlg)
        {
            Debug.Log("admob開始");
            Show(ShowCallBack);
        }
    }

    private void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        Debug.Log("Unity 動画リワードCallBack result = " + result);

        if (!DougaStartFlg)
        {
            return;
        }

        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                PDataMSc.DougaOK = true;
                PDataMSc.DougaClose = true;
                DougaStartFlg = false;
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                PDataMSc.DougaClose = true;
                DougaStartFlg = false;
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                PDataMSc.DougaClose = true;
                DougaStartFlg = false;
                break;
        }
    }


    #endregion

    #region　//***カスタムバナー表示***

    public void AdInitCustomBanner()
    {
        string Android_ID = Android_CustomBanner;
        string ios_ID = ios_CustomBanner;
        string unit_id = null;

#if UNITY_ANDROID
        {
            unit_id = Android_ID;
        }
#elif UNITY_IPHONE
        {
            unit_id = ios_ID;
        }
#else
        {
            unit_id = ios_ID;
        }
#endif

        //ここでバナー読みこみ
        custom_bannerView = new BannerView(unit_id, AdSize.MediumRectangle, AdPosition.Top);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        AddTestDevice(request);
        custom_bannerView.LoadAd(request);

        CustomBannerFlg = true;
    }

    public void AdShowCustomBanner()
    {
        if (CustomBannerFlg)
        {
            return;
        }

        if (CustomBannerFirstFlg == false)
        {
            AdInitCustomBanner();

            CustomBannerFirstFlg = true;
        }
        else
        {
            custom_bannerView.Show();
        }

        CustomBannerFlg = true;
    }

    public void AdHideCustomBanner()
    {
        if (CustomBannerFlg == false)
        {
            return;
        }

        custom_bannerView.Hide();
        CustomBannerFlg = false;
    }


    #endregion
}
