/*
 * Runs the title screen. It starts the fade canvas's fade-out, applies the saved mute, plays the
 * main music, may show a full-screen ad, and handles the menu, line, special and start buttons.
 * ButtonLock keeps those buttons off during the fade and while a dialog or a scene change is in
 * progress. SettingDialogScript2's close and LineDialogCallBack clear the lock. The start button
 * fades to black and loads the main scene asynchronously, switching to it only once loading is
 * nearly done.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;

public class TitleManagerScript : MonoBehaviour {
  AdManager AdManagerSc;


  [SerializeField] FadeCanvasScript FadeSc = null;
  [SerializeField] GameObject DialogCanvasObj = null;

  [SerializeField] GameObject PreOKDialog = null;
  [SerializeField] GameObject PreLineDialog = null;
  [SerializeField] GameObject PreSettingDialog = null;
  [SerializeField] GameObject PreSettingDialog2Obj = null;

  [HideInInspector] public bool ButtonLock;


  AsyncOperation Async;

  //---------------------------------------------------------
  void Awake(){
    //画面ステータスをタイトル
    GameManagerScript.Instance.GamenStatus = EN_GAMEN_ST.TITLE;

  }
	// Use this for initialization
	//---------------------------------------------------------
	void Start () {
  Application.targetFrameRate = 30;
  FadeSc.gameObject.SetActive(true);
	// FadeOutEnd runs when the fade completes, and it is what unlocks the buttons.
	FadeSc.FadeOut( FadeOutEnd );

  //--------------------------------------
  // PlayerPrefsによるセーブデータのロード
  SetSoundData ( PlayerDataManagerScript.Instance.GameData.SoundMute );
  SoundManager.Instance.PlayBGM(EN_BGM_KIND.BGM_MAIN);
  // Locked until FadeOutEnd, so presses made during the fade are ignored.
  ButtonLock = true;
  //---------------------------------------------
  //広告
  AdManagerSc = GameObject.Find("AdManager").GetComponent<AdManager>();

  // The flag is cleared at once, so the interstitial is shown at most once each time something
  // else sets the flag.
  if ( PlayerDataManagerScript.Instance.ZenmenKoukouFlg )
  {
    StartCoroutine (ShowInt ());
    PlayerDataManagerScript.Instance.ZenmenKoukouFlg = false;
  }
  //--------------------------------------
  // バックボタンはアプリ終了
  GameManagerScript.Instance.SetBackButtonApplicationQuit();
  //--------------------------------------

  }
  //---------------------------------------------------------
  void FadeOutEnd(int ti){
    ButtonLock = false;

    // The banner is requested once the fade ends, whether or not an interstitial was tried.
    AdManagerSc.ShowBanner();
	FadeSc.gameObject.SetActive(false);
  }
  //---------------------------------------------------------
  void SetSoundData ( bool mflg, bool saveflg=false ){
    SoundManager.Instance.SoundMute ( mflg );
    if ( saveflg )
    {
      PlayerDataManagerScript.Instance.GameData.SoundMute = mflg;
      PlayerDataManagerScript.Instance.SaveData();
    }
  }
  //---------------------------------------------------------
  IEnumerator ShowInt () {
    yield return new WaitForSeconds ( 0.1f );
    ShowInterstitial();
  }
  //---------------------------------------------------------
  void ShowInterstitial(){
    // If the interstitial cannot be shown, the banner is shown instead, unless CheckBanner reports
    // one is already up.
    if ( !AdManagerSc.ShowInterstitial() )
    {
      Debug.Log ( "全面広告 失敗で、 showBanner" );
      if ( !AdManagerSc.CheckBanner() )
      {//バナーが出ていなければ
        AdManagerSc.ShowBanner();
      }
    }
  }

  //---------------------------------------------------------
  bool CheckButton(){
    // Returns true while locked; each of the four title buttons returns early when this is true.
    if ( ButtonLock )
    {
      return true;
    }
    return false;
  }
  //---------------------------------------------------------
  public void MenuButtonOn() {
    if ( CheckButton() )
    {
      return;
    }

	SoundManager.Instance.PlaySE ( EN_SE_SYSTEM.SE_PIKO_OK );
    // Held until the settings dialog closes; SettingDialogScript2.CloseDialog clears it.
    ButtonLock = true;

  	// Same dialog choice as the story list's close button.
  	if ( !GameManagerScript.Instance.RakutenErrFlg && Application.platform != RuntimePlatform.Android )
    {
      GameObject obj = Instantiate ( PreSettingDialog, DialogCanvasObj.transform );
    }
    else
    {
      GameObject obj = Instantiate ( PreSettingDialog2Obj, DialogCanvasObj.transform );
    }
  }

  //---------------------------------------------------------
  void OKDialogCallBack(int kind){
    SoundManager.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK );

    //OKを押されたとき
    //アプリを閉じる
    GameManagerScript.Instance.SetBackButtonApplicationQuit();

  }
  //---------------------------------------------------------
  void LineDialogCallBack(int kind){
    SoundManager.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK );
    // Unlocks the title buttons that LineButtonOn locked.
    ButtonLock = false;
    //LineのCloseを押されたとき

    GameManagerScript.Instance.SetBackButtonApplicationQuit();

  }
  //---------------------------------------------------------
  public void LineButtonOn() {
    Debug.Log ( "LINE表示" );

    if ( CheckButton() )
    {
      return;
    }

     SoundManager.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK );
     ButtonLock = true;
    //LineのDialog表示
    GameObject obj = Instantiate ( PreLineDialog, DialogCanvasObj.transform );
    // The dialog is given LineDialogCallBack so it can call back into this screen, and the back
    // button closes the dialog through its own CloseButtonOn.
    LineDialogScript LDSc = obj.GetComponent<LineDialogScript>();

    //Lineのアチーブメントからの報酬
    LDSc.SetButtonCallBack ( LineDialogCallBack );

    // バックボタン処置登録
    GameManagerScript.Instance.BackButtonAction = LDSc.CloseButtonOn;

  }

  // ---------------------------------------------------
  public void SpecialButtonOn(){
    if ( CheckButton() )
    {
      return;
    }
    Debug.Log ( "スペシャル" );

    SoundManager.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK );

    // Only iPhone and Android open a page; on any other platform nothing happens. This button
    // never takes the lock.
    if ( Application.platform == RuntimePlatform.IPhonePlayer )
	    {
        Application.OpenURL ( "https://itunes.apple.com/jp/developer/example-studio/id000000000" );
	    }
    else if (Application.platform == RuntimePlatform.Android)
    {
       Application.OpenURL( "https://play.google.com/store/apps/developer?id=Example Studio&hl=ja");
    }

  }

  //---------------------------------------------------------
  public void StartButtonOn() {
    if ( CheckButton() )
    {
      return;
    }
    // Not cleared in this script: the lock holds until the scene switches away.
    ButtonLock = true;
	SoundManager.Instance.PlaySE ( EN_SE_SYSTEM.SE_PIKO_OK );
	StartCoroutine( ChangeGameGamen("ChangeMainScene"));

  }

	//---------------------------------------------------------
	IEnumerator ChangeGameGamen( string scene_name ){

		//フェード開始
    FadeSc.gameObject.SetActive(true);
		// FadeBlackCallBack does nothing, and loading below starts without waiting for the fade.
		FadeSc.FadeBlack( FadeBlackCallBack );

    //--------------------------------------------------
    //  メモリ断片化防止（こうすると↑のフェードが止まることが多い）
    Resources.UnloadUnusedAssets();
    // Collects, waits for finalizers, then collects again, so objects freed by finalizers are
    // reclaimed before the new scene loads.
    System.GC.Collect();
    System.GC.WaitForPendingFinalizers();
    System.GC.Collect();

    //シーンを非同期で読み込む
    Async = SceneManager.LoadSceneAsync( scene_name );


    //シーンをまだ切り替えない
    Async.allowSceneActivation = false;

    //0.899fまで読み込む
    //なんか終わりに小数が入ってるから半端
    while ( Async.progress < 0.899f ){
      // With activation held, Unity stops progress at 0.9, so the loop ends just below that value.
      // The zero-second wait resumes on a later frame, so progress is polled about once per frame.
      yield return new WaitForSeconds(0.0f);
    }

    //シーンを実際に切り替える
    Async.allowSceneActivation = true;
	}
	void FadeBlackCallBack(int fout){
	}

}
