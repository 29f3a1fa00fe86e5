using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ReturnTests
    {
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

            Assert.Equal("CloseButtonOn", GameManagerScript.Instance.BackButtonAction?.Method.Name);
            s.Do("back", "wait 0.1");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(PlayerDataManagerScript.Instance.MyWebDialogFlg);
            Assert.True(GameObject.FindWithTag("FadeCanvasTag") == null || !GameManagerScript.Instance.FadeOnOff);

            s.Do("pause", "resume");
            Assert.True(s.Printed("ad: rectangle banner shown"));
            Assert.True(PlayerDataManagerScript.Instance.CustomBannerDialogFlg);
            Assert.Equal(0f, Time.timeScale);

            s.Do("click CloseButtonOn");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(PlayerDataManagerScript.Instance.CustomBannerDialogFlg);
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
            PlayerDataManagerScript.Instance.WebWaitFlg = true;
            s.Do("pause", "resume");
            Assert.False(s.Printed("web: "));
            Assert.False(PlayerDataManagerScript.Instance.WebWaitFlg);

            PlayerDataManagerScript.Instance.GameData.DelAdsFlg = true;
            s.Do("pause", "resume");
            Assert.False(s.Printed("web: "));
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
