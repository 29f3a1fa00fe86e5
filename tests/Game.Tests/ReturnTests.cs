/*
 * Checks what happens when the app comes back from the background on the title screen after a
 * play, and what back does on the result screen. Each test sends text commands through a Session,
 * then reads the singletons, the time scale and the printed lines. On the title, the first return
 * opens the web page and sets the time scale to 0, and a later return shows the custom banner.
 * Back closes each of these in turn and then quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ReturnTests
    {
        /// <summary>
        /// Waits five seconds in the default scene, then sets the saved play count to 1 before any
        /// pause or resume command is sent.
        /// </summary>
        static Session TitleAfterAPlay()
        {
            var s = new Session();
            s.Do("wait 5");
            PlayerDataManagerScript.Instance.GameData.PlayCt = 1;
            return s;
        }

        [Fact]
        public void ReturningShowsTheWebPageFirstThenTheCustomBanner()
        {
            var s = TitleAfterAPlay();
            s.Do("pause", "resume");
            Assert.True(s.Printed("web: http"));
            Assert.Equal(0f, Time.timeScale);
            Assert.True(PlayerDataManagerScript.Instance.MyWebDialogFlg);

            // Back on the web page goes to the handler whose method name is checked here. The page
            // object is kept so the test can see it destroyed after back.
            Assert.Equal("CloseButtonOn", GameManagerScript.Instance.BackButtonAction?.Method.Name);
            var web = Object.FindObjectOfType<WebViewScript>();
            s.Do("back", "wait 0.1");
            Assert.True(web == null && GameObject.Find("WebViewObject") == null);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(PlayerDataManagerScript.Instance.MyWebDialogFlg);
            // Passes when no fade canvas is found or when the fade is off.
            Assert.True(GameObject.FindWithTag("FadeCanvasTag") == null || !GameManagerScript.Instance.FadeOnOff);

            s.Do("pause", "resume");
            Assert.True(s.Printed("ad: rectangle banner shown"));
            Assert.True(PlayerDataManagerScript.Instance.CustomBannerDialogFlg);
            Assert.Equal(0f, Time.timeScale);

            s.Do("back");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(PlayerDataManagerScript.Instance.CustomBannerDialogFlg);
            // With no dialog left open, this second back prints the quit line.
            s.Do("back");
            Assert.True(s.Printed("quit: Application.Quit"));
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void NothingIsShownOfflineOrRightAfterAnOutsideLink()
        {
            var s = TitleAfterAPlay();
            s.Do("offline", "pause", "resume");
            Assert.False(s.Printed("web: "));

            s.Do("online");
            // With the flag set, the next return shows no web page, and the return also clears the
            // flag, as the assertion after it checks.
            PlayerDataManagerScript.Instance.WebWaitFlg = true;
            s.Do("pause", "resume");
            Assert.False(s.Printed("web: "));
            Assert.False(PlayerDataManagerScript.Instance.WebWaitFlg);

            // With DelAdsFlg saved, a return shows no web page and the time scale stays at 1.
            PlayerDataManagerScript.Instance.GameData.DelAdsFlg = true;
            s.Do("pause", "resume");
            Assert.False(s.Printed("web: "));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void OnTheResultScreenBackSkipsTheStoryThenGoesToTheTitle()
        {
            // Starts on the title so the singletons exist, and sets the stage number and tutorial
            // state before the result scene loads. Lines is cleared so only the lines printed from
            // here on are checked.
            var s = new Session("TitleScene");
            PlayerDataManagerScript.Instance.KonkaiClearStageNo = 3;
            PlayerDataManagerScript.Instance.GameData.TutorialSt = 2;
            s.Lines.Clear();
            SceneManager.LoadScene("ResultScene");
            s.Do("wait 1");
            Assert.NotNull(Object.FindObjectOfType<StageStartStoryScript>());

            s.Do("back", "wait 0.5");
            Assert.Null(Object.FindObjectOfType<StageStartStoryScript>());
            Assert.DoesNotContain("scene: TitleScene", s.Lines);

            // The first back only removes the story and leaves the scene as it is. The second
            // back, after two seconds, prints the title scene line.
            s.Do("back", "wait 2");
            Assert.Contains("scene: TitleScene", s.Lines);
            Assert.Null(Engine.LastError);
        }
    }
}
