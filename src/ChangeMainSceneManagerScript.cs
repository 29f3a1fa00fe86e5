/*
 * Shows a stage title screen while MainScene loads in the background, then switches to it. Start
 * fades the overlay away, labels the stage from the saved clear count and begins an async load
 * that is held back from activating. When the fade finishes, TextFuncCoroutine fades the labels,
 * blinks the loading text and starts ChangeGameGamen. ChangeGameGamen waits for the load, fades to
 * black and lets the scene activate from the fade callback.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ChangeMainSceneManagerScript : MonoBehaviour
{
    public TextMeshProUGUI StageText;
    public TextMeshProUGUI LoadingText;
    public TextMeshProUGUI StartText;

    [HideInInspector] public bool ButtonLock;         //button押下時にフェードの最中に押しても隠されたフレームを押さないようにする
    /// <summary>
    /// Set in Start, before the half-second fade can finish and start the coroutines that read it.
    /// </summary>
    private AsyncOperation Async;
    [SerializeField] private FadeCanvasScript FadeSc;

    private void Awake()
    {
        SingletonMonoBehaviour<GameManagerScript>.Instance.GamenStatus = EN_GAMEN_ST.BATTLE_CHANGE;
    }

    // Use this for initialization
    private void Start()
    {
        //TextColorInit
        StageText.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        StartText.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        LoadingText.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        //文字生成
        FadeSc.gameObject.SetActive(true);
        FadeSc.FadeOut(FadeOutEnd);

        // Every three cleared stages count as one stage: 10 gives 10/3+1 = 4. Values of 96 or more
        // are clamped to 93, so any value from 93 up gives 32, the final stage.
        int StageNo = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.StageClearNo;
        if (StageNo >= 96)
        {
            StageNo = 93;
        }
        StageNo = (StageNo / 3) + 1;

        if (StageNo == 32)
        {
            StageText.text = "最終ステージ";
        }
        else
        {
            StageText.text = StageNo + " ステージ";
        }

        //押した時戻る機能は持たせない
        SingletonMonoBehaviour<GameManagerScript>.Instance.BackButtonAction = null;

        //ロード開始
        NextGamenJyunbi("MainScene");

    }

    /// <summary>
    /// フェードが終わったらテキストアニメーション
    /// </summary>
    /// <param name="ti"></param>
    private void FadeOutEnd(int ti)
    {
        ButtonLock = false;
        FadeSc.gameObject.SetActive(false);
        StartCoroutine(TextFuncCoroutine());
    }

    /// <summary>
    /// テキストのアニメーションをして次へ移行
    /// </summary>
    /// <returns></returns>
    private IEnumerator TextFuncCoroutine()
    {
        //Stageとstart文を消す
        yield return new WaitForSeconds(1.0f);
        StageText.DOFade(0.0f, 1.0f);
        StartText.DOFade(0.0f, 1.0f);

        //ロード文を点滅して出す　おーばーらっぷを少し残す感じ
        yield return new WaitForSeconds(1.0f);
        LoadingText.DOFade(1.0f, 0.5f).SetLoops(-1, LoopType.Yoyo).Play();

        //次の画面に移行
        StartCoroutine(ChangeGameGamen());
    }

    /// <summary>
    /// ゲームシーンのロードを準備
    /// </summary>
    private void NextGamenJyunbi(string scene_name)
    {
        Async = SceneManager.LoadSceneAsync(scene_name);
        Async.allowSceneActivation = false;
    }


    /// <summary>
    /// マージされたらSetActiveTrueをした後ロードしたシーンをスループさせる処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator ChangeGameGamen()
    {
        SingletonMonoBehaviour<AdManager>.Instance.HideBanner();

        // With activation disabled, Unity stops load progress at 0.9, so the loop waits for a
        // value just below that rather than for completion.
        while (Async.progress < 0.899f)//これが完了するまで上ではロードなし
        {
            yield return new WaitForSeconds(0.0f);
        }

        FadeSc.gameObject.SetActive(true);
        // The scene may activate only once the screen is fully black, which FadeBlackCallBack
        // allows.
        FadeSc.FadeBlack(FadeBlackCallBack);

        //ロード解放
        Resources.UnloadUnusedAssets();

        //ガーベージコレクションを使用
        GC.Collect();
        GC.WaitForPendingFinalizers();        //使った後のデータをすべて開放
        GC.Collect();
    }

    private void FadeBlackCallBack(int fout)
    {
        Async.allowSceneActivation = true;//現在のシーンをactiveにして次のシーンを入り込ませる
    }
}
