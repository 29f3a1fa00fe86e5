/*
 * Replays a story page by page with a typewriter effect. The list calls SetStoryData right after
 * instantiating the viewer, before Start runs, so Start types page 0 of the chosen story. Update
 * then reveals one character each 0.05 seconds. A tap while typing shows the whole page; a tap on
 * a finished page moves to the next page or, on the last one, shows the Next and Close buttons.
 * Next moves on to the following story, and Close restores the list and destroys the viewer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using System.Text;

public class YomikaesiStoryScript : MonoBehaviour {
  // ---------------------------------------------------
  // Public
  public TextMeshProUGUI  TextMesh;

  public GameObject TouchLabelObj;  // 画面をタッチしてオブジェクト
  public GameObject SkipObj;

  public GameObject NextButtonObj;
  public GameObject CloseButtonObj;


  // ---------------------------------------------------
  // Private
  bool TouchOnFlg;                  // 一つ分タッチしたか
  bool EndFlg;                      // 会話終了


  /// <summary>
  /// Page index within the story; SkipButtonOn sets it to 99 to mark the end.
  /// </summary>
  private int SetumeiNo;
  
  private int ViewClearNo;

  private GTextDataScript GTextDataSc;


  // タイプ文字表示
  bool TypeEffectFlg; //文字送りフラグがオンか
  int FinishMojiNum;  // 文字数
  int TypeMojiCt;     
  float TypeMojiTimeCt;

  /// <summary>
  /// Reused buffers: SB_b holds the shown part, SB_c the rest, and SB_d the rest with alpha tags
  /// added.
  /// </summary>
  StringBuilder SB_b;
  StringBuilder SB_c;
  StringBuilder SB_d;

  private GameObject OyaObj;


  // ---------------------------------------------------------
  void Awake ( ) {
    GTextDataSc = GTextDataScript.Instance;
  }
  // ---------------------------------------------------------
  void Start () {
    SB_b = new StringBuilder();
    SB_c = new StringBuilder();
    SB_d = new StringBuilder();


    //メニュー説明文の初期化
    SetumeiNo = 0;
    EndFlg = false;
    TouchOnFlg = false;
    TypeEffectFlg = false;

    SetTutorialData();

    // Start runs after SetStoryData when that is called right after Instantiate, so this
    // assignment is the one that stays.
    GameManagerScript.Instance.BackButtonAction = CloseButtonOn;

  }
  //---------------------------------------------------------
  void Update () {
    if ( TypeEffectFlg )
      //文字送りフラグがオンの時
    {
      TypeMojiTimeCt = TypeMojiTimeCt - Time.deltaTime;
        // 文字送りのカウント計算
      if ( TypeMojiTimeCt <= 0 )
        // 文字送りのカウントが0になると次の文字表示
      {
        string st = GTextDataSc.GetStory_Text ( ViewClearNo , SetumeiNo );
        // 文字送りのカウントを進める
        // TextMesh は現状の文字　＋１足した文字 - 表示なし
        if ( st[TypeMojiCt] == '<' )
            // TypeMojiはマイカウントだから0からスタート
            // <〜>までは魔法陣だから読み飛ばす
        {
          // A tag is revealed as a whole. For "Hi<b>yo" with the count at 2, this loop advances to
          // the '>' at index 4, and the increment below makes the count 5, so "Hi<b>" appears in
          // one step.
          for( int i = TypeMojiCt + 1 ; i < FinishMojiNum; i ++ )
          {
            TypeMojiCt ++;
            if ( st[i] == '>' )
            {
              break;
            }
          }
        }
        TypeMojiCt ++;

        SB_b.Length = 0;
        SB_b.Append( st.Substring ( 0 , TypeMojiCt ) );

        SB_c.Length = 0;
        SB_c.Append( st.Substring ( TypeMojiCt ) );

        // 残りがないとき 終了
        if ( SB_c.ToString() == string.Empty )
        {
          // Fully revealed: the whole page is drawn opaque and TypeEffectEnd waits for a tap.
          TextMesh.text = "<alpha=#FF>" + SB_b;
          TypeEffectEnd();
          return;
        }
        else
        {
          SB_d.Length = 0;
          for ( int i = 0 ; i < SB_c.Length ; i ++ )
          {
            SB_d.Append( SB_c[i] );
            if ( SB_c[i] == '>' )
            {
              // Re-applies transparency after each tag in the hidden part, so text following a tag
              // stays hidden.
              SB_d.Append ( "<alpha=#00>" );
            }

          }

          // Unrevealed text is drawn transparent rather than left out, so the page layout stays
          // fixed as characters appear.
          TextMesh.text = "<alpha=#FF>" + SB_b + "<alpha=#00>" + SB_d;

          // 文字送りのカウントを0.05秒にセット
          TypeMojiTimeCt += 0.05f;
        }
      }
    }
  }
  //---------------------------------------------------------
  void SetTutorialData (  ){
    //説明文をリセットする
    TextMesh.text = string.Empty;
    TouchLabelObj.SetActive ( false );

    //文字送りをする
    TypeEffectFlg = true;
    TypeMojiCt = 0;
    TypeMojiTimeCt = 0.05f;

    string st = GTextDataSc.GetStory_Text ( ViewClearNo , SetumeiNo );
    FinishMojiNum = st.Length;
  }
  // ---------------------------------------------------
  public void SetStoryData ( int st_no , GameObject oya_obj ) {
    ViewClearNo = st_no;
    OyaObj = oya_obj;


    SkipObj.SetActive(true);
    GameManagerScript.Instance.BackButtonAction = SkipButtonOn;
    StartStoryBGM();


  }

  //---------------------------------------------------------
  public void OnTap(){
    if ( EndFlg )
    {
      return;
    }
    TachFunc();
  }
  //---------------------------------------------------------
  void TachFunc () {
    // A finished page waiting for a tap either advances or ends the story; a page still typing is
    // completed at once.
    if ( TouchOnFlg )
    {
SoundManager.Instance.PlaySE ( EN_SE_SYSTEM.SE_PIKO_OK );
    bool LastPageFlg = false;
    // A page is last when the next text is null or empty, when story 1 reaches page 10, or when
    // SetumeiNo is 99 or more.
    if ( SetumeiNo < 99 )
    {
		if ( String.IsNullOrEmpty( GTextDataSc.GetStory_Text ( ViewClearNo, SetumeiNo + 1 ) ) )
		{
        //次の文章がない時
		LastPageFlg = true;
		}
      // 最後は10番
      else if ( ViewClearNo == 1 && SetumeiNo >= 10 )
      {
        LastPageFlg = true;
      }
    }
    else
    {
      LastPageFlg = true;
    }
    if ( LastPageFlg )
    {
      //チュートリアルエンド
      TouchOnFlg = false;
      TouchLabelObj.SetActive ( false );

      SkipObj.SetActive ( false ) ;

		// 次のストーリーがあるかどうか
      if ( ViewClearNo + 1 >= PlayerDataManagerScript.Instance.GameData.StoryClearNo || ViewClearNo + 1 >= 35 )
	  {
		NextButtonObj.SetActive(false);
        CloseButtonObj.SetActive(true);
        Vector3 temp = CloseButtonObj.transform.localPosition;
        temp.x = 0;
        CloseButtonObj.transform.localPosition = temp;
	  }
	  else
	  {
        if ( PlayerDataManagerScript.Instance.GameData.StoryClearNo == 3 && ( ViewClearNo == 2 || ViewClearNo != 3 ) )
        {
		  NextButtonObj.SetActive(false);
          CloseButtonObj.SetActive(true);
          Vector3 temp = CloseButtonObj.transform.localPosition;
          temp.x = 0;
          CloseButtonObj.transform.localPosition = temp;
          return;
        }
		NextButtonObj.SetActive(true);
        
        CloseButtonObj.SetActive(true);
        Vector3 temp2 = CloseButtonObj.transform.localPosition;
        // While Next is visible, Close moves left to x -150.
        temp2.x = -150;
        CloseButtonObj.transform.localPosition = temp2;
    }

	}
    else
    {
      //次の説明へ
      TouchOnFlg = false;
      SetumeiNo++;
      SetTutorialData();
    }
    }
    else if ( TypeEffectFlg )
    {
      //一つ分すぐ飛ばす
      SoundManager.Instance.PlaySE ( EN_SE_SYSTEM.SE_PIKO_OK );
      TouchOnFlg = true;
      TextMesh.text = GTextDataSc.GetStory_Text ( ViewClearNo, SetumeiNo );
      TypeEffectFlg = false;
      TouchLabelObj.SetActive ( true );
    }
  }

  //---------------------------------------------------------
  public void TypeEffectEnd(){
    if ( EndFlg )
    {
      return;
    }
    TouchOnFlg = true;
    TouchLabelObj.SetActive ( true );
    TypeEffectFlg = false;

  }

  // ---------------------------------------------------------
  public void SkipButtonOn(){
    // Completes a page that is still typing, so TachFunc below takes the finished-page branch.
    if ( TypeEffectFlg )
    {
      //一つ分すぐ飛ばす
      TouchOnFlg = true;
      TextMesh.text = GTextDataSc.GetStory_Text ( ViewClearNo, SetumeiNo );
      TypeEffectFlg = false;
      TouchLabelObj.SetActive ( true );
    }
    if ( ViewClearNo == 1 )
    {// 早送りが終了できないので
      // Story 1 jumps to page 10, which TachFunc treats as its last page.
      SetumeiNo = 10;
      TextMesh.text = GTextDataSc.GetStory_Text ( ViewClearNo, 10 );
    }
    else
    {
      string st = GTextDataSc.GetStory_Text ( ViewClearNo, SetumeiNo );
      // Keeps the last non-empty page before the first empty one, checking up to page 99;
      // SetumeiNo 99 then makes TachFunc end the story.
      for ( int sn = SetumeiNo ; sn < 100 ; sn ++ )
      {
        string stemp = GTextDataSc.GetStory_Text ( ViewClearNo, sn );
        if ( string.IsNullOrEmpty(stemp) )
        {//空があったら終了
          break;
        }
        st = stemp;
      }
      TextMesh.text = st;
      SetumeiNo = 99;
    }
    TachFunc();
    SkipObj.SetActive ( false ) ;

  }

  // ---------------------------------------------------------
  public void NextButtonOn(){
    SoundManager.Instance.PlaySE ( EN_SE_SYSTEM.SE_PIKO_OK );

    if ( ViewClearNo == 1 )
    {// 欠番の対応
      // Story 2 is never shown: from story 1, Next goes to 3, matching the list, which leaves out
      // index 2.
      ViewClearNo += 2;
    }
    else
    {
      ViewClearNo++;
    }
    StartStoryBGM();
    EndFlg = false;
    //メニュー説明文の初期化
    TouchOnFlg = false;
    TypeEffectFlg = false;
    SetumeiNo=0;
    SetTutorialData();
    NextButtonObj.SetActive ( false );
    CloseButtonObj.SetActive(false);
    SkipObj.SetActive(true);
  }

  // ---------------------------------------------------------
  public void CloseButtonOn(){
    SoundManager.Instance.PlaySE ( EN_SE_SYSTEM.SE_PIKO_OK );
    SoundManager.Instance.PlayBGM(EN_BGM_KIND.BGM_MAIN);
    SoundManager.Instance.BGMVolumeChange(0.5f);
    // Gives the back button back to the story list before reactivating it, then destroys this
    // viewer.
    OyaObj.GetComponent<StorySelectScript>().SetBackButtonAction();
    OyaObj.SetActive(true);

    Destroy (this.gameObject);
  }

  // ---------------------------------------------------------
  void StartStoryBGM (){
    SoundManager.Instance.PlayBGM(EN_BGM_KIND.BGM_MAIN);
  }
}
