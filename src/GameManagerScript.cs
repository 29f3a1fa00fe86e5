/*
 * Persistent app-wide singleton: duplicates destroy themselves, the survivor stays across scene
 * loads, and logging is switched off. On Android the Escape key runs BackButtonAction, which
 * starts as ApplicationQuit. OnApplicationPause pauses a running battle when the app leaves the
 * foreground. On return, it may open one of two prefab dialogs on the dialog canvas, choosing by
 * FirstKidouSt and GamenStatus. Both dialog paths share the same PlayerDataManagerScript flag
 * guards and record the fade canvas state in FadeOnOff before hiding it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class GameManagerScript : SingletonMonoBehaviour<GameManagerScript>
{
    public bool DebugFlg;
    public bool Deb_ClearStageFlg;
    public int Deb_ClearStage;
    public int Deb_StoryNo;
    public int Deb_TutorialSt;
    public bool Deb_PlayerLvFlg;
    public int Deb_AtkLv;
    public int Deb_FirstAtkLv;
    public int Deb_RenzokuAtkLv;
    public int Deb_HpLv;
    public int Deb_JumpLv;
    public int Deb_LuckLv;
    public bool Deb_PointFlg;
    public long Deb_Point;

    private PlayerDataManagerScript PDataMSc;

    [HideInInspector] public bool RakutenErrFlg; // 楽天entitlement取得のエラーが〇回続いてるかフラグ
    [HideInInspector] public Action BackButtonAction; // 戻るボタンのアクション
    public GameObject PreWebViewObj; // アプリ内リンク遷移 Prefab参照用

    [HideInInspector] public bool FadeOnOff; // カスタムバナー、アプリ内リンク時にフェード設定のON・OFFを覚えておくため
    public GameObject PreCustomViewObj; //アプリないカスタムバナー Prefab参照用

    private int FirstKidouSt; // プレイ開始時、中断再開時、カスタムバナー反応用に使用。
                             // 2：プレイ開始時 1:中断再開時 0:カスタムバナーで使用する予定

    [HideInInspector] public EN_GAMEN_ST GamenStatus; // ゲームの状態

    void Awake()
    {
        // A copy arriving with a later scene is destroyed here, so the first instance keeps its
        // FirstKidouSt and BackButtonAction.
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }


        DontDestroyOnLoad(this);
        if (DebugFlg)
        {
            Debug.Log("デバッグアウト出るよ");
        }
        RakutenErrFlg = false;
        if (DebugFlg)
        {
            Debug.LogError("デバッグモードで出してるよ。絶対本番で出さないこと");
        }
        // From here on Debug.Log output is off for every script, including the log in
        // ApplicationQuit.
        Debug.unityLogger.logEnabled = false; // Logを出すかどうか
        // 2 marks launch; the first unpause only lowers it to 1.
        FirstKidouSt = 2;
        // Cached once here; CustomBannerView and WebKoukokuView do nothing if it was null.
        PDataMSc = PlayerDataManagerScript.Instance;
    }
    // Start is called before the first frame update
    void Start()
    {
        BackButtonAction = ApplicationQuit; //中断、再会以外では戻るボタンで終了。
    }

    //戻る
    void Update()
    {
        // Runs only on Android. Other code may replace BackButtonAction, and
        // SetBackButtonApplicationQuit restores quitting.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            if (BackButtonAction != null)
            {
                BackButtonAction();
            }
            return;
        }
    }


    // BackButton戻る。終了するを設定する。
    public void SetBackButtonApplicationQuit()
    {
        BackButtonAction = ApplicationQuit;
    }

    // バックしたら終了させるだけ。
    void ApplicationQuit()
    {
        Debug.Log("ApplicationQuit");
        // アプリケーション終了を呼び出す。
        Application.Quit();
    }


    // ネットワーク通信
    public bool CheckNetwork()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // ネットワーク通信無し
            return false;
        }
        else
        {
            // ネットワーク通信あり
            return true;
        }
    }

    //タダ期間の開始と終了通知
    private void NotifyUserInfoChanged(IDictionary<string, object> userInfo)
    {
        var unclaimedCount = int.Parse(userInfo["unclaimedCount"].ToString());
        Debug.Log("# unclaimedCount: " + unclaimedCount);
    }

    //中断～再開
    void OnApplicationPause(bool pauseStatus)
    {
        // true means the app is leaving the foreground; only the BATTLE state triggers a pause,
        // through the object tagged RunGameManagerTag.
        if (pauseStatus)
        {
            if (GamenStatus == EN_GAMEN_ST.BATTLE)
            {
                GameObject obj = GameObject.FindWithTag("RunGameManagerTag");
                if (obj != null)
                {
                    obj.GetComponent<RunGameManagerScript>().PauseButtonOn();
                }
            }
        }
        else
        {

            //最初に起動するときにフラグを変更しとく。なんかタイミングがずれて2回呼ばれることも
            if (FirstKidouSt == 2)
            {
                // Trace: the launch resume only consumes the 2. The next resume on TITLE or RESULT
                // sees 1 and opens the web view, which sets 0. Later resumes then open the custom
                // banner.
                FirstKidouSt = 1;
                return;
            }

            // 設定で広告削除ではない
            if (!PDataMSc.GameData.DelAdsFlg)
            {
                //-タイトルかリザルト-

                if (GamenStatus == EN_GAMEN_ST.TITLE || GamenStatus == EN_GAMEN_ST.RESULT)
                {
                    //起動時広告表示
                    if (FirstKidouSt == 1)
                    {
                        WebKoukokuView();
                    }
                    //起動時以外（中断再開時）
                    else
                    {
                        CustomBannerView();
                    }
                }
            }
        }
    }

    //カスタムバナー
    void CustomBannerView()
    {
        // ネットワーク接続ないなら処理させない
        if (!CheckNetwork()) { return; }

        if (PDataMSc != null)
        {
            if (PDataMSc.GameData == null) { return; }
            // Nothing is shown while PlayCt is 0.
            if (PDataMSc.GameData.PlayCt == 0) { return; }

            // チュートリアルマッチング中、ゲームプレイ中、対戦中以外に表示する。
            if (PDataMSc.RunPauseFlg) { return; }

            if (PDataMSc.WebWaitFlg)
            {
                // WebWaitFlg suppresses a single attempt and is cleared here, so the next resume
                // can show a dialog again.
                PDataMSc.WebWaitFlg = false;
                return;
            }

            // 課金ダイアログ表示中ならカスタムバナー出さない。
            if (PDataMSc.KakinDialogFlg) { return; }
            if (PDataMSc.CustomBannerDialogFlg) { return; }
            if (PDataMSc.MyWebDialogFlg) { return; }

            if (PDataMSc.GameData != null)
            {
                GameObject DialogCanvasObj = GameObject.FindWithTag("DialogCanvasTag");

                if (DialogCanvasObj != null)
                {
                    // Dialog表示
                    GameObject FadeCanvasObj = GameObject.FindWithTag("FadeCanvasTag");
                    if (FadeCanvasObj != null)
                    {
                        // Remembers whether the fade canvas was visible so it can be restored
                        // after the dialog; with no fade canvas it is false.
                        FadeOnOff = FadeCanvasObj.activeSelf;
                        FadeCanvasObj.SetActive(false);
                    }
                    else
                    {
                        FadeOnOff = false;
                    }
                    Debug.Log("カスタムバナー表示");
                    // While CustomBannerDialogFlg stays true, both dialog methods return early;
                    // timeScale 0 freezes scaled time while the banner is open.
                    PDataMSc.CustomBannerDialogFlg = true;
                    Time.timeScale = 0f;
                    GameObject DiaObj = Instantiate(PreCustomViewObj, DialogCanvasObj.transform);
                }
            }
        }
    }

    #region 楽天コード

    //楽天WEB広告表示
    public void WebKoukokuView()
    {
        // ネットワーク接続ないなら処理させない
        if (!CheckNetwork()) { return; }

        if (PDataMSc != null)
        {
            if (PDataMSc.GameData == null) { return; }
            if (PDataMSc.GameData.PlayCt == 0) { return; }

            // チュートリアルマッチング中、ゲームプレイ中、対戦中以外に表示する。
            if (PDataMSc.RunPauseFlg) { return; }

            if (PDataMSc.WebWaitFlg)
            {
                PDataMSc.WebWaitFlg = false;
                return;
            }

            if (PDataMSc.CustomBannerDialogFlg) { return; }
            if (PDataMSc.KakinDialogFlg) { return; }
            if (PDataMSc.MyWebDialogFlg) { return; }

            if (PDataMSc.GameData != null)
            {
                GameObject DialogCanvasObj = GameObject.FindWithTag("DialogCanvasTag");

                if (DialogCanvasObj != null)
                {
                    // Dialog表示
                    GameObject FadeCanvasObj = GameObject.FindWithTag("FadeCanvasTag");
                    if (FadeCanvasObj != null)
                    {
                        FadeOnOff = FadeCanvasObj.activeSelf;
                        FadeCanvasObj.SetActive(false);
                    }
                    else
                    {
                        FadeOnOff = false;
                    }
                    // Unlike the banner path, this one sets no PlayerDataManagerScript dialog flag
                    // itself, but it does move FirstKidouSt to 0.
                    GameObject DiaObj = Instantiate(PreWebViewObj, DialogCanvasObj.transform);
                    Time.timeScale = 0f;

                    FirstKidouSt = 0;
                }
            }
        }
    }
    #endregion

    // ダイアログの戻り値
    public void DialogCallBack(int no)
    {
    }

}
