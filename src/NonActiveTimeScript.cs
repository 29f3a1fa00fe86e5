/*
 * Retires a pooled particle effect. While active, Update switches the object off once the first
 * particle system stops playing, or after stopping every system once it has drifted left of x -12.
 * OnDisable passes the object to ReversPoolObj only when the game is not over and the object's own
 * active flag is still set.
 */
using UnityEngine;

/// <summary>
/// パーティクルが終わったらプールに戻る
/// </summary>
public class NonActiveTimeScript : MonoBehaviour
{
    public ParticleSystem[] ParticleSys;

    private void OnDisable()
    {
        // A missing manager also enters this branch and ends in an error log.
        if (RunGameManagerScript.Instance == null || RunGameManagerScript.Instance.GameStatus_GameOver() == false)
        {
            // activeSelf is still true here only when a parent or the component was disabled, not
            // after SetActive(false) on this object.
            if (this.gameObject.activeSelf == true)
            {
                if (RunGameManagerScript.Instance != null)
                {
                    RunGameManagerScript.Instance.ReversPoolObj(this.gameObject, false);
                }
                else
                {
                    Debug.LogError("RM Del 6");
                }
            }
        }else{
            // Being disabled after the game has reached GAME_END is logged as an error.
            if (RunGameManagerScript.Instance.Status == EN_GAME_STATUS.GAME_END)
            {
                Debug.LogError("ここでエラーが出ていた。RunManagerのコルーチン");
            }

        }
    }

    private void Update()
    {
        if (this.gameObject.activeSelf == true)
        {
            //パーティクルが消えていたらリターンしてコルーチンが無くても消す
            if (ParticleSys[0].isPlaying == false)
            {
                //プールに戻す
                this.gameObject.SetActive(false);
            }

            //左に行って消えたらリターン
            if (this.gameObject.transform.position.x < -12.0f)
            {
                for (int i = 0;i < ParticleSys.Length; i++){
                    ParticleSys[i].Stop();
                }
                this.gameObject.SetActive(false);
            }
        }
    }
}
