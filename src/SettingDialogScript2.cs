/*
 * A settings dialog shown over the title screen. It displays and toggles the saved sound mute,
 * opens another dialog in its own place, or opens external pages. Start finds the title manager
 * and the dialog canvas and takes over the back button. Closing the dialog releases the title
 * manager's button lock and hands the back button back to quitting the app.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettingDialogScript2 : MonoBehaviour {
  // ラベル関連
  public TextMeshProUGUI SoundLabel;

  public GameObject PreKaisouDialogObj;

  // タイトルマネージャー
  TitleManagerScript TMSc;

  GameObject DialogCanvasObj;


  //---------------------------------------------------------
  // Use this for initialization
  void Start () {

    // Titleマネージャー取得
    TMSc = GameObject.Find("TitleManager").GetComponent<TitleManagerScript>();

    // Applies the saved mute without saving it again, and sets the label to match.
    SetSoundData ( PlayerDataManagerScript.Instance.GameData.SoundMute );

    DialogCanvasObj = GameObject.Find("DialogCanvas");

    // バックボタン処置登録
    GameManagerScript.Instance.BackButtonAction = CloseDialog;
  }
  //---------------------------------------------------------
  public void CloseDialog(){
    // Releases the lock that TitleManagerScript.MenuButtonOn set when it opened this dialog.
    TMSc.ButtonLock = false;
    SoundManager.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK );

    Destroy( this.gameObject );

    GameManagerScript.Instance.SetBackButtonApplicationQuit();

  }
  //---------------------------------------------------------
  public void KaisouButtonOn(){
    SoundManager.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK );

    // The next dialog is created under the shared canvas before this one is destroyed, and the
    // title lock stays held.
    Instantiate ( PreKaisouDialogObj, DialogCanvasObj.transform );

    Destroy( this.gameObject );

  }

  //---------------------------------------------------------
  public void SoundButtonOn(){
    // Inverts the current mute state and saves the result, so the choice persists.
    if ( SoundManager.Instance.volume.Mute)
    {
      SetSoundData ( false, true );
    }
    else
    {
      SetSoundData ( true, true );
    }

    SoundManager.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK );

  }
  //---------------------------------------------------------
  void SetSoundData ( bool mflg, bool saveflg=false ){
    SoundManager.Instance.SoundMute ( mflg );
    // The label names what the next press will do: while sound is muted it shows the turn-sound-on
    // text.
    if ( mflg )
    {
      SoundLabel.text = "音を出す";
    }
    else
    {
      SoundLabel.text = "音を消す";
    }

    if ( saveflg )
    {
      PlayerDataManagerScript.Instance.GameData.SoundMute = mflg;
      PlayerDataManagerScript.Instance.SaveData();
    }

  }
  //---------------------------------------------------------
  public void TwitterButtonOn(){
    SoundManager.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK );

    // WebWaitFlg is set on PlayerDataManagerScript before the external page opens.
    PlayerDataManagerScript.Instance.WebWaitFlg = true;

    Application.OpenURL ( "https://twitter.com/example_studio" );
  }
  //---------------------------------------------------------
  public void HttpJumpButtonOn(){
    SoundManager.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK );
    PlayerDataManagerScript.Instance.WebWaitFlg = true;

    Application.OpenURL ( "http://studio.example/privacy_policy.html" );
  }
}
