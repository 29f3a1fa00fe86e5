/*
 * Holds the game's text tables: the story pages (stories 0 to 35; story 1, the tutorial, runs to
 * page 18), the story titles, the clear-number to story-number table, and the how-to pages that
 * also serve as the tutorial images shown after a story's last page. The text is placeholder text.
 * The story viewers type a page out character by character and skip a '<...>' tag as one step.
 */
using UnityEngine;

public class GTextDataScript : SingletonMonoBehaviour<GTextDataScript>
{
    const int StoryNum = 36;                // ストーリー数 (0～35)
    const int TutorialStoryNo = 1;          // チュートリアルのストーリー
    const int TutorialLastPage = 18;        // チュートリアルの最終ページ
    const int StoryPageNum = 3;             // 通常ストーリーのページ数
    const int TutoPageNum = 5;              // あそびかたのページ数

    // ストーリー本文 [ストーリー][ページ]
    private string[][] StoryText = MakeStoryText();

    // クリア数 (0～96) からストーリー番号へ。3ステージ (1エリア) ごとに1話進む
    // 0～2話はチュートリアル中に見るので3話から
    [HideInInspector] public int[] ClearNoToStoryNo = MakeClearNoToStoryNo();

    // ストーリー選択のタイトル
    [HideInInspector] public string[] StoryTitle = MakeStoryTitle();

    // あそびかた / チュートリアル画像 (0～4)
    [HideInInspector] public string[] TutoTitleString = MakeTutoTitle();
    [HideInInspector] public string[] TutoSpriteName = MakeTutoSpriteName();
    [HideInInspector] public string[] TutoSetumeiString = MakeTutoSetumei();

    // 最終ページの後にチュートリアル画像を出すストーリー番号と、その画像番号 (-1で終わり)
    [HideInInspector] public int[] TutoStoryStageNo = { 0, 1, 2 };
    [HideInInspector] public int[,] TutoStoryNo = {
        { 0, 1, 2, -1 },        // 0話: 走る・ジャンプ・攻撃
        { 3, -1, -1, -1 },      // 1話: 強化
        { 4, -1, -1, -1 },      // 2話: アイテム
    };

    void Awake()
    {
        // 削除対象オブジェクトを保持
        if (this != Instance)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Returns the page's text, or null past the story's last page or outside stories 0 to 35.
    /// </summary>
    public string GetStory_Text(int story, int page)
    {
        if (story < 0 || story >= StoryText.Length)
        {
            return null;
        }
        if (page < 0 || page >= StoryText[story].Length)
        {
            return null;
        }
        return StoryText[story][page];
    }

    static string[][] MakeStoryText()
    {
        string[][] text = new string[StoryNum][];
        for (int s = 0; s < StoryNum; s++)
        {
            int pnum = (s == TutorialStoryNo) ? TutorialLastPage + 1 : StoryPageNum;
            text[s] = new string[pnum];
            for (int p = 0; p < pnum; p++)
            {
                text[s][p] = string.Format("ストーリー{0}、{1}ページ目。", s, p + 1);
            }
        }
        return text;
    }

    static int[] MakeClearNoToStoryNo()
    {
        int[] tbl = new int[97];
        for (int c = 0; c < tbl.Length; c++)
        {
            tbl[c] = 3 + c / 3;         // 96 → 35 (最終話)
        }
        return tbl;
    }

    static string[] MakeStoryTitle()
    {
        string[] tbl = new string[StoryNum];
        for (int s = 0; s < StoryNum; s++)
        {
            tbl[s] = string.Format("第{0}話", s);
        }
        return tbl;
    }

    static string[] MakeTutoTitle()
    {
        string[] tbl = new string[TutoPageNum];
        for (int i = 0; i < TutoPageNum; i++)
        {
            tbl[i] = string.Format("あそびかた{0}", i + 1);
        }
        return tbl;
    }

    static string[] MakeTutoSpriteName()
    {
        string[] tbl = new string[TutoPageNum];
        for (int i = 0; i < TutoPageNum; i++)
        {
            tbl[i] = string.Format("tuto_{0}", i);
        }
        return tbl;
    }

    static string[] MakeTutoSetumei()
    {
        string[] tbl = new string[TutoPageNum];
        for (int i = 0; i < TutoPageNum; i++)
        {
            tbl[i] = string.Format("あそびかたの説明{0}。", i + 1);
        }
        return tbl;
    }
}
