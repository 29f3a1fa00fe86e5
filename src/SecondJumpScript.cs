using UnityEngine;

/// <summary>
/// 2段ジャンプ時のエフェクト処理スクリプト
/// </summary>
public class SecondJumpScript : MonoBehaviour
{
    /// <summary>
    /// Animatorの変数
    /// </summary>
    private Animator MyAnimator;

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Awake()
    {
        // アニメーターの取得
        MyAnimator = this.gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// エフェクト表示開始
    /// </summary>
    public void JumpEffectOn()
    {
        // 初期化
        this.gameObject.SetActive(true);

        // AnimationFunc設定
        MyAnimator.Play("Init", 0, 0);
    }

    /// <summary>
    /// アニメーションが終了した時に呼ばれる関数
    /// </summary>
    private void AnimationEndFunc()
    {
        // アニメーションが終了したので非表示
        this.gameObject.SetActive(false);
    }
}
