/*
 * Returns a scrolling far-background piece to RunGameManagerScript's pool. While the game is not
 * over, Update switches the piece off and hands it back once it passes x -12 or is inactive in the
 * hierarchy. OnDisable does the same when the piece is disabled while still flagged active.
 */
using UnityEngine;

/// <summary>
/// マップステージなどの背景
/// 遠景ステージ用です
/// </summary>
public class LeftMoveNonActiveScript : MonoBehaviour
{
    private RunGameManagerScript RunGManager;

    void Start()
    {
        RunGManager = RunGameManagerScript.Instance;
    }

    void Update()
    {
        if (RunGManager.GameStatus_GameOver() == false)
        {
            //左に行って消えたらリターン
            if (this.gameObject.transform.position.x < -12.0f)
            {
                // SetActive(false) comes first, so the OnDisable it triggers sees activeSelf false
                // and skips its own return. That leaves exactly one ReversPoolObj call, the one
                // here.
                this.gameObject.SetActive(false);
                if (RunGManager != null)
                {
                    RunGManager.ReversPoolObj(this.gameObject, false);
                }
                else{
                    Debug.LogError("RM Del 3");
                }
            }
            //おかしな状態の時
            if (this.gameObject.activeInHierarchy == false)
            {
                this.gameObject.SetActive(false);
                if (RunGManager != null)
                {
                    RunGManager.ReversPoolObj(this.gameObject, false);
                }
                else
                {
                    Debug.LogError("RM Del 4");
                }
            }
        }
    }

    private void OnDisable()
    {
        if (RunGManager.GameStatus_GameOver() == false)
        {
            // activeSelf is still true during OnDisable only when a parent was deactivated or this
            // component was disabled, not when SetActive(false) was called on this object.
            if (this.gameObject.activeSelf == true)
            {
                this.gameObject.SetActive(false);
                if (RunGManager != null)
                {
                    RunGManager.ReversPoolObj(this.gameObject, false);
                }
                else
                {
                    Debug.LogError("RM Del 5");
                }
            }
        }
    }

}
