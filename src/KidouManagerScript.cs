/*
 * Loads the title scene in the background but holds back its activation. Meanwhile it fades the
 * screen in and then pulses the loading label. Once loading is ready it fades to black, and only
 * the fade's callback lets the scene switch. The two fades are chained through callbacks, and the
 * shared Async handle carries the load from Start to that final callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;

public class KidouManagerScript : MonoBehaviour
{
    public TextMeshProUGUI LoadingText;

    private AsyncOperation Async;       // 読み込み用の変数を宣言

    [SerializeField]
    private FadeCanvasScript FadeSc;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        // The label starts fully transparent so it stays hidden until the fade-in ends and the
        // endless yoyo tween raises its alpha to 1 and back.
        LoadingText.color = new Color(0, 0, 0, 0);

        FadeSc.gameObject.SetActive(true);
        FadeSc.FadeOut(FadeOutEnd);

        NextGamenJyunbi("TitleScene");
    }

    private void FadeOutEnd(int ti)
    {
        FadeSc.gameObject.SetActive(false);

        StartCoroutine(TextFuncCoroutine());
    }

    private void NextGamenJyunbi(string scene_name)
    {
        Async = SceneManager.LoadSceneAsync(scene_name);    // 非同期動作
        Async.allowSceneActivation = false;                 // シーンが読み込まれても遷移しない
    }

    IEnumerator TextFuncCoroutine()
    {
        LoadingText.DOFade(1f, 0.5f).SetLoops(-1, LoopType.Yoyo).Play();
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(ChangeGameGamen());
    }

    IEnumerator ChangeGameGamen()
    {
        // While activation is held back, Unity stops reporting progress just below 0.9, so this
        // threshold means "loaded and waiting". The loop checks once per frame.
        while (Async.progress < 0.899f)
        {
            yield return new WaitForSeconds(0f);
        }

        FadeSc.gameObject.SetActive(true);
        FadeSc.FadeBlack(FadeBlackCallBack);

        Resources.UnloadUnusedAssets();
        // ガベージコレクション呼び出し.
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
    }

    private void FadeBlackCallBack(int fout)
    {
        Async.allowSceneActivation = true;
    }
}
