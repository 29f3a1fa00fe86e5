/*
 * Story and tutorial text pages shown between stages or in battle, typed out one character at a
 * time. SetStoryData must be called before Start: it decides whether the story for a clear number
 * is shown and records the parent manager, the range of clear numbers and the scene type. Start
 * then loads the first page from the ViewClearNo that SetStoryData set. Taps first finish the
 * typing, then move page by page. After the last page of a clear number the tutorial images for it
 * are shown, then the next number starts. Finally the parent manager's StoryEnd is called and this
 * object is destroyed. Clear number 1 is the interactive tutorial, where some pages wait for a
 * specific button, and the device back button is re-pointed at every step.
 */
using System.Text;
using UnityEngine.Analytics;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class StageStartStoryScript : MonoBehaviour
{
    public TextMeshProUGUI TextMesh;    //表示先
    public GameObject TouchLabelObj;    //次のページボタン

    private bool TouchOnFlg;   //選択ボタンから話がすすんだかのフラグ
    private bool EndFlg;       //次のページOK

    //今のページのチュートリアルが何ページ目か
    private int SetumeiNo;
    //表示中のクリア数
    private int ViewClearNo;
    //左ターン終了クリア数
    private int EndClearNo;
    //親のマネージャーオブジェクト
    private GameObject OyaManagerObj;

    //バトルシーンフラグ
    private bool BattleSceneFlg;
    private GTextDataScript GTextDataSc;

    private bool TypeEffectFlg;
    private int ImageNo;
    private int FinishMojiNum;
    private int TypeMojiCt;
    private float TypeMojiTimeCt;
    //1文字ずつ表示させるとき用のやつ
    private StringBuilder SB_b;
    private StringBuilder SB_c;
    private StringBuilder SB_d;

    public GameObject SkipObj;

    private EN_RESULT_TUTORIAL_KIND[] TouchKind;
    [SerializeField]
    private Image BackImage;   //背景画像
    public GameObject BackImageObj;
    [SerializeField]
    private GameObject TutoKyoukaObj;       //選択強化キャラで指示する画像
    [SerializeField]
    private GameObject TutoPowerUpObj;      //強化ボタンで指示する画像
    [SerializeField]
    private GameObject TutoCloseObj;        //強化を閉じるで指示する画像

    [SerializeField]
    private GameObject OyaObj;     //チュートリアル画像の親
    [SerializeField]
    private GameObject PreStoryImageObj;  //チュートリアル画像のprefab
    private GameObject ViewTutoImageObj;                //今表示中のチュートリアル画像
    private int ImageViewNo;

    [SerializeField]
    private GameObject RightUpObj;

    private void Awake()
    {
        GTextDataSc = GTextDataScript.Instance;

        BattleSceneFlg = false;


        // Indexed by page number (SetumeiNo) and read only for clear number 1. The 19 entries
        // cover pages 0 to 18: page 11 starts the hands-on part, pages 13, 14 and 17 wait for the
        // enhance, attack-up and close buttons, and the rest wait for a tap.
        TouchKind = new EN_RESULT_TUTORIAL_KIND[] {
            EN_RESULT_TUTORIAL_KIND.TAP_NEXT,EN_RESULT_TUTORIAL_KIND.TAP_NEXT ,EN_RESULT_TUTORIAL_KIND.TAP_NEXT,EN_RESULT_TUTORIAL_KIND.TAP_NEXT,  //0
            EN_RESULT_TUTORIAL_KIND.TAP_NEXT,EN_RESULT_TUTORIAL_KIND.TAP_NEXT ,EN_RESULT_TUTORIAL_KIND.TAP_NEXT,EN_RESULT_TUTORIAL_KIND.TAP_NEXT,  //4
            EN_RESULT_TUTORIAL_KIND.TAP_NEXT,EN_RESULT_TUTORIAL_KIND.TAP_NEXT ,EN_RESULT_TUTORIAL_KIND.TAP_NEXT,EN_RESULT_TUTORIAL_KIND.TAP_TUTO_START, //8
            EN_RESULT_TUTORIAL_KIND.TAP_NEXT,EN_RESULT_TUTORIAL_KIND.TAP_KYOUKABUTTON ,EN_RESULT_TUTORIAL_KIND.TAP_ATKUP,EN_RESULT_TUTORIAL_KIND.TAP_NEXT,  //12
            EN_RESULT_TUTORIAL_KIND.TAP_NEXT,EN_RESULT_TUTORIAL_KIND.TAP_CLOSE,EN_RESULT_TUTORIAL_KIND.TAP_NEXT  //16
        };


    }
    // Use this for initialization
    void Start()
    {


        SB_b = new StringBuilder();
        SB_c = new StringBuilder();
        SB_d = new StringBuilder();

        SetumeiNo = 0;
        ImageNo = 0;
        EndFlg = false;
        TouchOnFlg = false;
        TypeEffectFlg = false;
        SetTutorialData();

    }

    // Update is called once per frame
    void Update()
    {
        if (TypeEffectFlg)
        {
            // The timer uses unscaled time, so typing still advances while Time.timeScale is 0.
            TypeMojiTimeCt -= Time.unscaledDeltaTime;
            if (TypeMojiTimeCt <= 0.0f)
            {
                string ViewText = GTextDataSc.GetStory_Text(ViewClearNo, SetumeiNo);
                //タグは'>'まで一度に進める
                if(ViewText[TypeMojiCt] == '<')
                {
                    for (int i = TypeMojiCt + 1; i < FinishMojiNum; i++)
                    {
                        TypeMojiCt++;

                        if (ViewText[i] == '>')
                        {
                            break;
                        }

                    }
                }


                TypeMojiCt++;
                // The shown part goes in SB_b and the rest in SB_c. The rest is still drawn but at
                // alpha 0, so line wrapping does not shift as characters appear.
                SB_b.Length = 0;
                SB_b.Append(ViewText.Substring(0, TypeMojiCt));
                SB_c.Length = 0;
                SB_c.Append(ViewText.Substring(TypeMojiCt));

                // When nothing remains, the full text is shown opaque and typing ends.
                if (SB_c.ToString() == string.Empty)
                {
                    TextMesh.text = "<alpha=#FF>" + SB_b;
                    TypeEffectEnd();
                }
                else
                {
                    SB_d.Length = 0;

                    for (int i = 0; i < SB_c.Length; i++)
                    {
                        SB_d.Append(SB_c[i]);

                        // A fresh invisible alpha tag follows every '>' in the hidden part, so a
                        // tag inside it cannot make the hidden text visible.
                        if (SB_c[i] == '>')
                        {
                            SB_d.Append("<alpha=#00>");
                        }

                    }

                    TextMesh.text = "<alpha=#FF>" + SB_b + "<alpha=#00>" + SB_d;
                    // Adding 0.05 instead of assigning it carries any leftover negative time
                    // forward, but at most one step runs per frame.
                    TypeMojiTimeCt += 0.05f;
                }
            }
        }

    }

    private void SetImageViewNo(int sno)
    {
        ImageViewNo = -1;

        // The last matching entry wins. -1 means this clear number has no tutorial images.
        for (int i = 0; i < GTextDataSc.TutoStoryStageNo.Length; i++)
        {
            if (GTextDataSc.TutoStoryStageNo[i] == sno)
            {
                ImageViewNo = i;
            }
        }
    }

    public bool SetStoryData(int sno, int eno, GameObject oya_obj, bool bflg = false)
    {
        BattleSceneFlg = bflg;

        // The local copy shadows the field, which is set only when the story is accepted.
        // SetImageViewNo still runs when false is returned.
        int ViewClearNo = sno;
        SetImageViewNo(sno);

        //反映されたクリア数より右にいるのならtrue
        if (ViewClearNo >= PlayerDataManagerScript.Instance.GameData.StoryClearNo || PlayerDataManagerScript.Instance.GameData.TutorialSt == 0)
        {
            OyaManagerObj = oya_obj;
            this.ViewClearNo = ViewClearNo;
            EndClearNo = eno;
            SkipObj.SetActive(true);

            GameManagerScript.Instance.BackButtonAction = SkipButtonOn;
            StartStoryBGM();

            
            // The level-start number sent is 0 before the tutorial. When the end number is 2, it
            // is 1 on the result screen and 2 elsewhere. In every other case it is the end number.
            if (PlayerDataManagerScript.Instance.GameData.TutorialSt == 0)
            {
                AnalyticsEvent.LevelStart(0);
            }
            else if (EndClearNo == 2)
            {
                if (GameManagerScript.Instance.GamenStatus == EN_GAMEN_ST.RESULT)
                {
                    AnalyticsEvent.LevelStart(1);
                }
                else
                {
                    AnalyticsEvent.LevelStart(2);
                }
            }
            else
            { 
                AnalyticsEvent.LevelStart(EndClearNo); 
            }
            
            return true;
        }
        return false;
    }

    private void StartStoryBGM()
    {
        if (!BattleSceneFlg)
        {
            SoundManager.Instance.PlayBGM(EN_BGM_KIND.BGM_MAIN);
        }
    }

    /// <summary>
    /// 次ページ準備
    /// </summary> 
    private void SetTutorialData()
    {

        TextMesh.text = string.Empty;

        TouchLabelObj.SetActive(false);
        TypeEffectFlg = true;
        TypeMojiCt = 0;
        TypeMojiTimeCt = 0.05f;

        // FinishMojiNum bounds the tag-skipping loop in Update to this page's length.
        FinishMojiNum = GTextDataSc.GetStory_Text(ViewClearNo, SetumeiNo).Length;

        // Only clear number 1 has per-page handling. The tutorial-start page darkens the
        // background to 86% black and hides skip. Each button page shows a pointer and points the
        // back button at the same action as the indicated button.
        if (ViewClearNo == 1)
        {
            if (TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_TUTO_START)
            {
                BackImage.color = new Color(0, 0, 0, 0.86f);
                SkipObj.SetActive(false);

                GameManagerScript.Instance.BackButtonAction = OnTap;
            }
            else if (TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_KYOUKABUTTON)
            {
                TutoKyoukaObj.SetActive(true);

                GameManagerScript.Instance.BackButtonAction = TutoKyoukaButton;
                TextMesh.gameObject.transform.localPosition = new Vector3(0, -100, 0);
            }
            else if (TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_ATKUP)
            {
                TutoPowerUpObj.SetActive(true);
                GameManagerScript.Instance.BackButtonAction = TutoPowerUpButton;
            }
            else if (TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_CLOSE)
            {
                TutoCloseObj.SetActive(true);
                GameManagerScript.Instance.BackButtonAction = TutoModoruButtonOn;
            }
            else if (SetumeiNo > 11)
            {
                GameManagerScript.Instance.BackButtonAction = OnTap;
            }
        }

    }

    public void TutoKyoukaButton()
    {
        // TouchOnFlg guards the press, so it acts only after the page has finished typing. It
        // forwards to the parent result manager's power-up UI, then TachFunc advances the page.
        if (TouchOnFlg)
        {
            OyaManagerObj.GetComponent<ResultManagerScript>().PowerUpButtonOn();
            TachFunc();
            TutoKyoukaObj.SetActive(false);
        }
    }

    public void TutoPowerUpButton()
    {
        if (TouchOnFlg)
        {
            OyaManagerObj.GetComponent<ResultManagerScript>().PowerUpSc.AtkPowerUpButton();

            TachFunc();
            TutoPowerUpObj.SetActive(false);

        }
    }

    public void TutoModoruButtonOn()
    {
        if (TouchOnFlg)
        {
            OyaManagerObj.GetComponent<ResultManagerScript>().PowerUpSc.BackButton();
            TachFunc();
            TutoCloseObj.SetActive(false);
        }
    }

    private bool CheckTutorialTokushu()
    {
        // True only for clear number 1 pages that wait for a button. Those pages never show the
        // continue label.
        if (ViewClearNo == 1)
        {
            //指示が画面タッチ以外だったら
            if (TouchKind[SetumeiNo] != EN_RESULT_TUTORIAL_KIND.TAP_NEXT
            && TouchKind[SetumeiNo] != EN_RESULT_TUTORIAL_KIND.TAP_TUTO_START)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// タップで次のページへ
    /// </summary>
    public void OnTap()
    {
        if (EndFlg)
        {
            return;
        }


        if (ViewClearNo == 1)
        {
            // On button pages a tap only finishes the typing and cannot turn the page, so the
            // player has to press the indicated button.
            if (TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_NEXT || TouchKind[SetumeiNo] == EN_RESULT_TUTORIAL_KIND.TAP_TUTO_START)
            {
                TachFunc();
            }
            else
            {
                if (TypeEffectFlg)
                {
                    TouchOnFlg = true;
                    TextMesh.text = GTextDataSc.GetStory_Text(ViewClearNo, SetumeiNo);
                    TypeEffectFlg = false;

                    //続行ボタンを表示させる
                    if (!CheckTutorialTokushu())
                    {
                        TouchLabelObj.SetActive(true);
                    }
                }
            }
        }
        else
        {
            TachFunc();
        }
    }

    private void TachFunc()
    {
        // TouchOnFlg true means the current page is fully shown, so the tap advances. Otherwise a
        // tap during typing just completes the text.
        if (TouchOnFlg)
        {
            SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
            bool LastPageFlg = false;
            // Empty or missing text on the next page marks the last page. A page number of 99 or
            // more, which SkipButtonOn sets, counts as last directly.
            if (SetumeiNo < 99)
            {
                if (string.IsNullOrEmpty(GTextDataSc.GetStory_Text(ViewClearNo, SetumeiNo + 1)))
                {
                    LastPageFlg = true;
                }
            }
            else
            {
                LastPageFlg = true;
            }

            if (LastPageFlg)
            {
                TouchOnFlg = false;

                TextMesh.enabled = false;


                bool IvrFlg = false;

                SkipObj.SetActive(false);
                GameManagerScript.Instance.BackButtonAction = OnTap;

                // Images for the clear number come one per tap from TutoStoryNo until an entry is
                // -1. TouchOnFlg stays true and SetumeiNo is unchanged, so the next tap comes back
                // here and shows the next image.
                if (ImageViewNo >= 0)
                {

                    if (GTextDataSc.TutoStoryNo[ImageViewNo, ImageNo] != -1)
                    {


                        if (ViewTutoImageObj != null)
                        {
                            Destroy(ViewTutoImageObj);
                        }
                        //プレハブ作動
                        ViewTutoImageObj = Instantiate(PreStoryImageObj, OyaObj.transform);

                       

                        //内容を入れる
                        ViewTutoImageObj.GetComponent<StoryTutoImageScript>().SetTutoImage(GTextDataSc.TutoStoryNo[ImageViewNo, ImageNo]);

                        TouchOnFlg = true;
                        TouchLabelObj.SetActive(true);
                        ImageNo++;
                        IvrFlg = true;
                    }
                }

                if (!IvrFlg)
                {
                    // For example, start 3 and end 5 plays numbers 3 and 4, and ends when
                    // ViewClearNo becomes 5.
                    ViewClearNo++;

                    //チュートリアルが終了したらフラグを立てて抜ける
                    if (ViewClearNo >= EndClearNo)
                    {
                        EndFlg = true;

                        //バトルシーン終了時
                        if (BattleSceneFlg)
                        {
                            OyaManagerObj.GetComponent<RunGameManagerScript>().StoryEnd();
                        }
                        else
                        {
                            if (OyaManagerObj == null)
                            {
                                Debug.LogError("Oyamanager が null ");
                            }

                            ResultManagerScript RMSc = OyaManagerObj.GetComponent<ResultManagerScript>();
                            if (RMSc == null)
                            {
                                Debug.LogError("rmscが null");
                            }

                            OyaManagerObj.GetComponent<ResultManagerScript>().StoryEnd();
                        }

                        // EndFlg is already set, so taps during the 0.05 s delay before
                        // destruction are ignored.
                        Destroy(gameObject , 0.05f);
                    }
                    else
                    {
                        //背景を消す
                        if (ViewTutoImageObj != null)
                        {
                            Destroy(ViewTutoImageObj);
                        }

                        //スキップボタン出現
                        SkipObj.SetActive(true);

                        //テキスト出現
                        TextMesh.enabled = true;
                        GameManagerScript.Instance.BackButtonAction = SkipButtonOn;
                        // Page and image counters restart for the new clear number, and its image
                        // row is looked up again.
                        ImageNo = 0;

                        TouchOnFlg = false;
                        Debug.Log("次のステージで続く");
                        SetumeiNo = 0;

                        SetImageViewNo(ViewClearNo);

                        SetTutorialData();
                    }
                }

            }
            else
            {
                TouchOnFlg = false;

                // For a middle page, TouchOnFlg is reset so the next page must finish typing
                // before it can advance.
                SetumeiNo++;

                SetTutorialData();
            }
        }
        else if (TypeEffectFlg)
        {
            //文字送り中なら全文を表示する
            SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);
            TouchOnFlg = true;
            TextMesh.text = GTextDataSc.GetStory_Text(ViewClearNo, SetumeiNo);
            TypeEffectFlg = false;

            //続行ボタンを表示させる
            if (!CheckTutorialTokushu())
            {
                TouchLabelObj.SetActive(true);
            }
        }
    }

    public void TypeEffectEnd()
    {
        // Update calls this when typing finishes. After the story has ended it does nothing.
        if (EndFlg)
        {
            return;
        }
        TouchOnFlg = true;
        if (!CheckTutorialTokushu())
        {
            TouchLabelObj.SetActive(true);
        }
        TypeEffectFlg = false;
    }

    /// <summary>
    /// スキップボタンを押したときの動作。
    /// </summary>
    public void SkipButtonOn()
    {
        if (TypeEffectFlg)
        {
            TouchOnFlg = true;
            TextMesh.text = GTextDataSc.GetStory_Text(ViewClearNo, SetumeiNo);
            TypeEffectFlg = false;

            //続行ボタンを表示させる
            if (!CheckTutorialTokushu())
            {
                TouchLabelObj.SetActive(true);
            }
        }
        // Skipping finishes the typing, which sets TouchOnFlg, then jumps. On clear number 1 the
        // jump is to page 10, so TachFunc lands on page 11, the tutorial-start page, and the
        // hands-on part is not skipped. Any other number jumps to 99, which counts as the last
        // page.
        if (ViewClearNo == 1)
        {
            SetumeiNo = 10;
        }
        else
        {
            SetumeiNo = 99;
        }
        GameManagerScript.Instance.BackButtonAction = OnTap;
        SkipObj.SetActive(false);
        TachFunc();
    }

}
