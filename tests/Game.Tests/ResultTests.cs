/*
 * Drives the result screen through Session. Result boots the title scene, lets a test set the
 * run's figures and save, saves, clears the output lines and loads ResultScene. Tests then click
 * named buttons and wait. They read labels, the icon animator's Status, the private ButtonLock
 * field and the save as DataLoad reads it back. Printed lines starting "url:", "ad:" or "store:"
 * show what the game asked of the platform, and Engine.LastError must stay null where checked.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ResultTests
    {
        static PlayerDataManagerScript Data => PlayerDataManagerScript.Instance;
        static GameDataClass Save => Data.GameData;

        /// <summary>Leaves what a run leaves (figures and save), then loads the result screen.</summary>
        static Session Result(Action<PlayerDataManagerScript> run)
        {
            // The session starts on the title scene, so the player data exists before run changes
            // it.
            var s = new Session("TitleScene");
            run(Data);
            // Saved before the scene change, so the file holds the run's figures. Reloaded later
            // reads that file back.
            Data.SaveData();
            // Clearing here makes Lines and Printed cover only what happens from the result screen
            // on.
            s.Lines.Clear();
            SceneManager.LoadScene("ResultScene");
            s.Do("wait 1");
            return s;
        }

        static ResultManagerScript Manager => GameObject.Find("ResultManager").GetComponent<ResultManagerScript>();
        /// <summary>
        /// ButtonLock is a private instance field, so it is read through reflection on the
        /// ResultManager object.
        /// </summary>
        static bool Locked => (bool)typeof(ResultManagerScript).GetField("ButtonLock", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Manager);
        /// <summary>
        /// Several objects can share a name, so the last one found is taken; gives null when none
        /// exists.
        /// </summary>
        static string Label(string name) => UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().LastOrDefault(t => t.gameObject.name == name)?.text;
        static int Icon => Manager.KanjyouAnimator.GetInteger("Status");

        static GameDataClass Reloaded()
        {
            // DataLoad re-reads the save, so later checks see what reached the file, not only what
            // is in memory.
            Data.DataLoad();
            return Save;
        }

        [Fact]
        public void ResultShowsTheRunThenItsStoryAndSavesProgress()
        {
            // The scores must appear with thousands separators (1234 as "1,234", 5000 as "5,000"),
            // and these figures are expected to give the GOOD icon.
            var s = Result(d => { d.KonkaiPoint = 1234; d.KonkaiClearStageNo = 3; d.AreaClearFlg = true; Save.MaxPoint = 5000; Save.Point = 300; Save.ChPoint = 400; Save.TutorialSt = 2; });
            Assert.Equal(("1,234", "5,000", "300"), (Label("NowScoreText"), Label("HiScoreText"), Label("PointText")));
            Assert.Equal((int)EN_KANJYOU_ICON.GOOD, Icon);
            Assert.True(Manager.StartAnimeObj.activeSelf && !Manager.ReStartAnimeObj.activeSelf);
            Assert.Contains("ストーリー3、1ページ目。", Label("StoryText"));
            // Skipping the story unlocks the buttons. The saved file then holds StageClearNo 3 and
            // StoryClearNo 4.
            s.Do("click SkipButtonOn", "wait 0.2");
            Assert.False(Locked);
            Assert.Equal((3, 4), (Reloaded().StageClearNo, Save.StoryClearNo));
            s.Do("click StartButtonOn", "wait 1");
            Assert.Contains("scene: ChangeMainScene", s.Lines);
            Assert.Null(Engine.LastError);
        }

        [Theory]
        [InlineData(0, 1, 2, -1)]   // same story number: no story
        [InlineData(93, 96, 2, 34)] // the last: story 34, then the all-clear dialog
        public void TheStoryShownFollowsClearNoToStoryNo(int cleared, int now, int tutorialSt, int story)
        {
            // StoryClearNo is reset to 0, so only the step from cleared to now decides which story
            // shows.
            var s = Result(d => { d.KonkaiClearStageNo = now; Save.StageClearNo = cleared; Save.StoryClearNo = 0; Save.TutorialSt = tutorialSt; });
            var viewer = UnityEngine.Object.FindObjectOfType<StageStartStoryScript>();
            Assert.Equal(story >= 0, viewer != null);
            if (viewer == null) return;
            Assert.Contains($"ストーリー{story}、1ページ目。", Label("StoryText"));
            Assert.Equal(2, Save.TutorialSt);
            // At most nine steps, so a story that never closes fails the asserts below instead of
            // looping forever. Each step presses Skip when it exists, else taps.
            for (int i = 0; i < 9 && UnityEngine.Object.FindObjectOfType<StageStartStoryScript>() != null; i++)
                s.Do(GameObject.Find("SkipButtonOn") != null ? "click SkipButtonOn" : "click OnTap", "wait 0.2");
            // Only the final stage, 96, ends on the all-clear dialog, and the buttons stay locked
            // under it.
            Assert.Equal(now == 96, Label("Title") == "全ステージクリア");
            Assert.Equal(now == 96, Locked);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void AfterTheFirstGameOverTheTutorialStoryGuidesAPowerUp()
        {
            var s = Result(d => { d.KonkaiClearStageNo = 3; Save.StoryClearNo = 0; Save.TutorialSt = 1; Save.Point = 1000; Save.ChPoint = 1100; });
            // Taps through story pages, at most nine times, until the named button appears.
            void TapUntil(string button) { for (int i = 0; i < 9 && GameObject.Find(button) == null; i++) s.Do("click OnTap", "wait 1"); }
            Assert.Contains("ストーリー1、1ページ目。", Label("StoryText"));
            // Showing the story has already moved TutorialSt from 1 to 2.
            Assert.Equal(2, Save.TutorialSt);
            s.Do("click SkipButtonOn", "wait 1");
            TapUntil("TutoKyoukaButton");
            Assert.Contains("ストーリー1、14ページ目。", Label("StoryText"));
            s.Do("click TutoKyoukaButton", "wait 1");
            Assert.True(Manager.PowerUpSc.gameObject.activeSelf);
            s.Do("click TutoPowerUpButton", "wait 1");
            // The tutorial power-up spent 100 of the 1000 points and raised LvData[0] to 1.
            Assert.Equal((900m, 1), (Reloaded().Point, Save.LvData[0]));
            TapUntil("TutoModoruButtonOn");
            s.Do("click TutoModoruButtonOn", "wait 1");
            Assert.False(Manager.PowerUpSc.gameObject.activeSelf);
            s.Do("click OnTap", "wait 1");
            Assert.Equal("あそびかた4", Label("Title"));
            s.Do("click OnTap", "wait 1");
            Assert.Null(UnityEngine.Object.FindObjectOfType<StageStartStoryScript>());
            Assert.False(Locked);
            Assert.Null(Engine.LastError);
        }

        [Theory]
        [InlineData(0, -1)]     // write a review: never asked again
        [InlineData(1, -1)]     // later: never again
        [InlineData(2, 10)]     // not now: asked again after 10 plays
        public void TheReviewRequestRecordsItsAnswer(int button, int reviewCt)
        {
            // A ReviewCt of 0 makes the review request appear on this result.
            var s = Result(d => Save.ReviewCt = 0);
            Assert.Equal("レビューのお願い", Label("Title"));
            s.Do("click Button" + button);
            // Only button 0 opens the store page, seen as a printed "url:" line.
            Assert.Equal(button == 0, s.Printed("url: market://details?id="));
            Assert.False(Locked);
            Assert.Equal(reviewCt, Reloaded().ReviewCt);
        }

        [Fact]
        public void ThePresentPaysOneAndAHalfTimesTheHighScoreAfterAVideo()
        {
            // MaxPoint 1001 × 1.5 = 1501.5, shown and paid as 1501, so the fraction is dropped.
            var s = Result(d => { Save.PlayCt = 3; Save.MaxPoint = 1001; });
            Assert.Equal((int)EN_KANJYOU_ICON.GIFT, Icon);
            Assert.Contains("1,501", Label("Setumei"));
            s.Do("click Button0");      // declined: the present button stays
            Assert.True(Manager.PrezentObj.activeSelf);
            // Accepting the video while offline brings up the 通信異常 dialog instead of an ad.
            s.Do("offline", "click PrezentButtonOn", "click Button1");
            Assert.Equal("通信異常", Label("Title"));
            // Button0 closes that dialog. Back online, the same steps play the rewarded video.
            s.Do("click Button0", "online", "click PrezentButtonOn", "click Button1", "wait 0.1");
            Assert.True(s.Printed("ad: unity rewardedVideo shown"));
            Assert.Equal(1501m, Reloaded().Point);
            Assert.Equal("1,501", Label("PointText"));
            Assert.NotNull(GameObject.Find("PointUpParticle(Clone)"));
            Assert.False(Locked);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void PowerUpSpendsPointsAndRaisesTheLevel()
        {
            // Point and LvData[4] are set together with their Ch counterparts. Level 4 then reads
            // MAX in row 4.
            var s = Result(d => { d.KonkaiPoint = 10; Save.MaxPoint = 1000; Save.Point = 1000; Save.ChPoint = 1100; Save.LvData[4] = 4; Save.ChLvData[4] = 103; });
            Assert.Equal((int)EN_KANJYOU_ICON.BAD, Icon);
            Assert.True(Manager.UpImageObj.activeSelf);
            // Attack costs 100 here: Point goes 1000 → 900 and LvData[0] goes 0 → 1. Row 0 then
            // shows level 2 and a next cost of 150.
            s.Do("click PowerUpButtonOn", "click AtkPowerUpButton");
            var rows = Manager.PowerUpSc.PowerViewSc;
            Assert.Equal((900m, 1), (Reloaded().Point, Save.LvData[0]));
            Assert.True(rows[0].LevelupAnimator.gameObject.activeSelf);
            Assert.Equal(("2", "150", true), (rows[0].LvNumText.text, rows[0].PointNumText.text, rows[0].OsusumeObj.activeSelf));
            Assert.Equal((0.3f, false), (rows[3].LvNumText.color.a, rows[3].OsusumeObj.activeSelf));   // HP 1,000 > 900: greyed
            Assert.Equal(("MAX", false), (rows[4].LvNumText.text, rows[4].PointNumText.gameObject.activeSelf));
            // HP costs 1,000 against 900 points and row 4 is at MAX, so both clicks change
            // nothing.
            s.Do("click HpPowerUpButton", "click JumpPowerUpButton");
            Assert.Equal((900m, 0, 4), (Save.Point, Save.LvData[3], Save.LvData[4]));
            s.Do("click BackButton");
            // After a power-up, the icon switches from BAD to UPGRADE.
            Assert.Equal((int)EN_KANJYOU_ICON.UPGRADE, Icon);
            Assert.Equal("900", Label("PointText"));
            Assert.False(Locked);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void TheShopShowsPricesAndTheUnpaidStoreGrantsNothing()
        {
            // HP level 4 removes the HP_UP item, and DelAdsFlg dims DEL_ADS.
            var s = Result(d => { Save.Point = 5; Save.ChPoint = 105; Save.LvData[3] = 4; Save.ChLvData[3] = 103; Save.DelAdsFlg = true; });
            s.Do("click ShopButtonOn", "wait 0.1");
            Assert.Null(GameObject.Find("HP_UP"));
            Assert.NotNull(GameObject.Find("JUMP_UP"));
            Assert.Equal(0.5f, GameObject.Find("DEL_ADS").GetComponent<CanvasGroup>().alpha);
            // The dimmed DEL_ADS button starts no purchase. Without TestPaid the store fails
            // POINT_S, so Point stays 5.
            s.Do("click BuyButtonOn_DEL_ADS", "wait 0.2", "click BuyButtonOn_POINT_S");
            Assert.False(s.Printed("store: purchase del_ads"));
            Assert.True(s.Printed("store: purchase point_s failed"));
            s.Do("back");
            Assert.Equal(5m, Reloaded().Point);
            Assert.False(Locked);
            Assert.False(Manager.ShopSc.gameObject.activeSelf);
        }

        [Fact]
        public void APaidPurchaseGrantsItsKindAndSaves()
        {
            var s = Result(d => { Save.Point = 10000; Save.ChPoint = 10100; });
            // 10000 points buy three HP and two jump levels and leave 0.
            s.Do("click PowerUpButtonOn", "click HpPowerUpButton", "click HpPowerUpButton", "click HpPowerUpButton",
                "click JumpPowerUpButton", "click JumpPowerUpButton", "click BackButton");
            Assert.Equal((0m, 3, 2), (Reloaded().Point, Save.LvData[3], Save.LvData[4]));
            // From here purchases complete. Each kind adds one step: 1000 points, HP 3 → 4, jump 2
            // → 3 and DelAdsFlg set.
            StandardPurchasingModule.TestPaid = true;
            foreach (var kind in new[] { "POINT_S", "HP_UP", "JUMP_UP", "DEL_ADS" }) s.Do("click ShopButtonOn", "wait 0.2", "click BuyButtonOn_" + kind, "wait 0.2", "back");
            var save = Reloaded();
            Assert.Equal((1000m, 4, 3, true), (save.Point, save.LvData[3], save.LvData[4], save.DelAdsFlg));
            PlayerDataManagerScript.Instance.ChangeLvData(EN_LV_KIND.HP, 0);    // the paid level holds its shadow's check
            Assert.Equal(4, Save.LvData[3]);
            // Buying DEL_ADS hid the banner.
            Assert.True(s.Printed("ad: banner hidden"));
            s.Do("click ShopButtonOn");
            // With HP now at 4, the HP_UP item no longer appears.
            Assert.Null(GameObject.Find("HP_UP"));
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void HowToPlayTurnsFivePagesAndCloses()
        {
            // Starts straight on ResultScene without Result, so no figures are set first.
            var s = new Session("ResultScene").Do("wait 1", "click AsobikataButtonOn");
            var how = UnityEngine.Object.FindObjectOfType<AsobikataScript>();
            s.Do("wait 0.1");
            Assert.Equal(("あそびかた1", false, true), (how.TitleLabel.text, how.BackButtonObj.activeSelf, how.NextButtonObj.activeSelf));
            // Four Next clicks turn page 1 to page 5, where Back shows and Next hides.
            s.Do("click NextButtonOn", "click NextButtonOn", "click NextButtonOn", "click NextButtonOn");
            Assert.Equal(("あそびかた5", true, false), (how.TitleLabel.text, how.BackButtonObj.activeSelf, how.NextButtonObj.activeSelf));
            s.Do("click ModoruButtonOn", "back");
            Assert.Null(UnityEngine.Object.FindObjectOfType<AsobikataScript>());
            Assert.False(Locked);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void TheBannerShowsAndEveryFifthPlayTheInterstitial()
        {
            // The banner is hidden first, so the result screen has to show it again and print that
            // line. PlayCt 5 brings the interstitial.
            var s = Result(d => { Save.PlayCt = 5; AdManager.Instance.HideBanner(); });
            Assert.True(s.Printed("ad: banner shown") && s.Printed("ad: interstitial shown"));
            s.Do("click TitleButtonOn", "wait 2");
            Assert.Contains("scene: TitleScene", s.Lines);
            // Lines were cleared before ResultScene loaded, so the two interstitials are one on
            // the result and one on the way to the title.
            Assert.Equal(2, s.Lines.Count(l => l == "ad: interstitial shown"));
        }
    }
}
