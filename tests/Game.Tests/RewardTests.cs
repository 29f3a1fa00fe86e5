/*
 * Drives the Main scene's reward buttons and the custom mission notification through the reward
 * SDK singleton. Clicks go in as Session commands. Each test then reads toasts and scene lines
 * from Session.Lines, whether the notification canvas is enabled, and the SDK's point and
 * unclaimed counts.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RewardTests
    {
        /// <summary>
        /// Looked up again on every read, so it always points at the notification in the current
        /// scene.
        /// </summary>
        static Canvas Notification => Object.FindObjectOfType<CustomNotification>().customNotificationCanvas;
        static RakutenReward Sdk => RakutenReward.GetInstance();

        [Fact]
        public void MainButtonsToastTheSdkStateTheyChanged()
        {
            var s = new Session("Main");
            // The clicks run in this order, but the checks below only look for each line anywhere
            // in Lines. The exception is the last line, which must be the return to Main.
            s.Do("click OnClickSignin", "click OnClickSigninStatus", "click OnClickNotificationSwitch", "click OnClickRewardUI",
                 "click OnClickSessionStatus", "click OnClickCurrentPoint", "click OnClickSDKVersion", "click OnClickPortal",
                 "click OnClickMissionList", "click OnClickBackButton");
            foreach (var line in new[] { "reward: sign-in opened", "toast: Signin Status: True", "toast: Disabled Notification UI.",
                                         "toast: Reward UI: Disabled", "toast: Status: Online", "toast: Current Point: 0",
                                         "scene: Missions" })
                Assert.Contains(line, s.Lines);
            Assert.Equal("scene: Main", s.Lines[^1]);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void ACustomMissionIsShownAndClaimedForItsPoints()
        {
            var s = new Session("Main");
            s.Do("click OnClickMissionList", "click OnClickCustom");
            Assert.True(Notification.enabled);
            Assert.Equal("YOUR_CUSTOM_ACTION_CODE: 10 point", Object.FindObjectOfType<CustomNotification>().customMissionText.text);
            // Cancel closes the first notification, and a second custom click reopens it so Claim
            // can take the 10 points. show prints the hierarchy, which is where the unclaimed
            // count text is found.
            s.Do("click OnClickCancel", "click OnClickCustom", "click OnClickClaim", "click OnClickBackButton", "show");
            Assert.False(Notification.enabled);
            Assert.Equal(10, Sdk.GetPoint());
            Assert.Contains("  UnclaimedCountText: Unclaimed Count: 1", s.Lines);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void WithTheUiDisabledACustomMissionIsKeptButNotShown()
        {
            var s = new Session("Main");
            // Switching notifications off first means the custom mission is stored on MissionList
            // and counted as unclaimed, while the canvas stays disabled.
            s.Do("click OnClickNotificationSwitch", "click OnClickMissionList", "click OnClickCustom");
            Assert.False(Notification.enabled);
            Assert.Equal("YOUR_CUSTOM_ACTION_CODE", Object.FindObjectOfType<MissionList>().customAchievementData.GetName());
            Assert.Equal(1, Sdk.GetUnclaimedCount());
        }

        [Fact]
        public void AnOtherMissionToastsAndKeepsNothing()
        {
            var s = new Session("Main");
            s.Do("click OnClickMissionList", "click OnClickModal");
            Assert.Contains("toast: Mission achieved.", s.Lines);
            Assert.False(Notification.enabled);
            // A mission that is not custom leaves customAchievementData null but still counts one
            // unclaimed.
            Assert.Null(Object.FindObjectOfType<MissionList>().customAchievementData);
            Assert.Equal(1, Sdk.GetUnclaimedCount());
        }
    }
}
