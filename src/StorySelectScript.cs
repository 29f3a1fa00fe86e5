/*
 * The story list screen. It builds one bar per story the player has unlocked, and when a bar is
 * pressed it hides itself and opens the story viewer for that number. The viewer later reactivates
 * it and calls SetBackButtonAction to take the back button back. Closing opens a settings dialog
 * and destroys this screen.
 */
using UnityEngine;
using UnityEngine.UI;


public class StorySelectScript : MonoBehaviour {
  // プレ
  public GameObject PreStoryBar;
  public GameObject SViewObj;

  PlayerDataManagerScript PDataMSc;

  public GameObject PreSettingDialog;
  public GameObject PreSettingDialog2Obj;

  // DialogCanvasObj
  GameObject DialogCanvasObj;

  // story
  public GameObject PreStoryObj;

  // 最初にストーリーを見れません
  public GameObject NonStoryTextObj;

  // ---------------------------------------------------------
  void Start () {
    DialogCanvasObj = GameObject.Find("DialogCanvas");
    PDataMSc = PlayerDataManagerScript.Instance;
    // With StoryClearNo 0 no bars are built, so the no-story text is shown.
    int storyclearno = PDataMSc.GameData.StoryClearNo;
    if ( storyclearno == 0 )
    {
      NonStoryTextObj.SetActive(true);
    }
    else
    {
      NonStoryTextObj.SetActive(false);
    }

    // At most 35 bars are built, and index 2 is skipped, so StoryClearNo 4 gives bars 0, 1 and 3.
    if ( storyclearno > 35 )
    {
      storyclearno = 35;
    }
    for ( int i = 0; i < storyclearno ; i ++ )
    {
      if ( i == 2 )
      {// 欠番
        continue;
      }
      GameObject obj = Instantiate ( PreStoryBar , SViewObj.transform );
      obj.GetComponent<StorySelectBarScript>().SetStoryBar(i, BarButtonOn );
    }

    SetBackButtonAction();
  }
  // ---------------------------------------------------------
  public void SetBackButtonAction(){
    // バックボタン処置登録
    GameManagerScript.Instance.BackButtonAction = CloseButton;
  }
  // ---------------------------------------------------------
  public void BarButtonOn(int sno){

	SoundManager.Instance.PlaySE ( EN_SE_SYSTEM.SE_PIKO_OK );

    GameObject obj = Instantiate ( PreStoryObj , DialogCanvasObj.transform );
    obj.GetComponent<YomikaesiStoryScript>().SetStoryData ( sno , this.gameObject );
    // Hidden rather than destroyed, so the story viewer can bring it back.
    this.gameObject.SetActive(false);
  }
  // ---------------------------------------------------------
  public void CloseButton(){
    SoundManager.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK );

	// The first settings dialog is used only when the GameManagerScript error flag is clear and
	// the platform is not Android.
	if ( !GameManagerScript.Instance.RakutenErrFlg && Application.platform != RuntimePlatform.Android )
    {
      GameObject obj = Instantiate ( PreSettingDialog, DialogCanvasObj.transform );
    }
    else
    {
      GameObject obj = Instantiate ( PreSettingDialog2Obj, DialogCanvasObj.transform );
    }

    Destroy ( this.gameObject );
  }
}
