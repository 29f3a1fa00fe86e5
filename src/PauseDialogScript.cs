/*
 * Closes the pause dialog on tap: it plays a confirm sound, calls Pause(true) on the run manager,
 * destroys itself and makes the back button call PauseButtonOn again.
 */
using UnityEngine;

public class PauseDialogScript : MonoBehaviour
{

    private RunGameManagerScript RunManagerSc;

    // Start is called before the first frame update
    void Start()
    {
        RunManagerSc = GameObject.Find("RunGameManager").GetComponent<RunGameManagerScript>();
    }

    public void TapEvent()
    {
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
        RunManagerSc.Pause(true);   //ポーズ終わり
        // Destroy is deferred to the end of the frame, so the line below still runs.
        Destroy(this.gameObject);


        GameManagerScript.Instance.BackButtonAction = RunManagerSc.PauseButtonOn;//戻るボタンでポーズボタン処理を呼ぶ
    }
}
