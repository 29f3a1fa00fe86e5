/*
 * Fades this object's CanvasGroup over half a second, to transparent with FadeOut or to opaque
 * with FadeBlack, then calls the stored callback with 0 or 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FadeCanvasScript : MonoBehaviour
{
    private System.Action<int> ParentCallBack;
    private CanvasGroup CanvasGp;

    // Use this for initialization
    private void Awake()
    {
        CanvasGp = GetComponent<CanvasGroup>();
    }

    private void OnDestroy()
    {
        ParentCallBack = null;
    }

    /// <summary>
    /// フェードアウト CallBackを入れると最後に呼び出される(黒くなる、真っ白くなる)
    /// </summary>
    /// <param name="callBack"></param>
    public void FadeOut(System.Action<int> callBack = null)
    {
        ParentCallBack = callBack;
        // The callback is read when the tween completes, so a later FadeOut or FadeBlack call
        // replaces it for a tween that is still running.
        CanvasGp.DOFade(0.0f, 0.5f).OnComplete(() => { if (ParentCallBack != null) ParentCallBack(0); });
    }

    /// <summary>
    /// 徐々に黒くする
    /// </summary>
    public void FadeBlack(System.Action<int> callBack = null)
    {
        CanvasGp.alpha = 0.0f;
        ParentCallBack = callBack;
        CanvasGp.DOFade(1.0f, 0.5f).OnComplete(() => { if (ParentCallBack != null) ParentCallBack(1); });
    }
}
