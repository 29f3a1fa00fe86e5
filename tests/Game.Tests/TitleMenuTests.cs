/*
 * Tests the title screen: the settings dialog on Android and on iPhone, the story list and its
 * re-reader, the typewriter text, and the line dialog. Title starts a session on TitleScene and
 * waits two seconds. Each test clicks buttons by name, then checks which dialogs exist, the
 * manager's ButtonLock, the printed url and quit lines, and settings reloaded through the same
 * save directory.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TitleMenuTests
    {
        /// <summary>
        /// Defaults to Android. Passing dir reuses an earlier session's save.
        /// </summary>
        static Session Title(RuntimePlatform platform = RuntimePlatform.Android, string dir = null) =>
            new Session("TitleScene", platform, dir).Do("wait 2");

        static TitleManagerScript Manager => Object.FindObjectOfType<TitleManagerScript>();

        /// <summary>
        /// Throws if the named object or its text component is missing.
        /// </summary>
        static string Label(string name) => GameObject.Find(name).GetComponent<TMPro.TextMeshProUGUI>().text;

        [Fact]
        public void SettingsMuteIsSavedLinksOpenAndBackClosesThenQuits()
        {
            // Muting from the settings dialog changes both the sound label and the mute flag.
            var s = Title().Do("click MenuButtonOn", "click SoundButtonOn");
            Assert.Equal("音を出す", Label("SoundLabel"));
            Assert.True(SoundManager.Instance.volume.Mute);
            // The link buttons print the address they open and set WebWaitFlg.
            s.Do("click TwitterButtonOn", "click HttpJumpButtonOn");
            Assert.True(s.Printed("url: https://twitter.com/"));
            Assert.True(s.Printed("url: http://studio.example/privacy_policy.html"));
            Assert.True(PlayerDataManagerScript.Instance.WebWaitFlg);
            // The first back closes the settings and unlocks the title without quitting. The
            // second back quits.
            s.Do("back");
            Assert.Null(Object.FindObjectOfType<SettingDialogScript2>());
            Assert.False(Manager.ButtonLock);
            Assert.False(s.Printed("quit:"));
            s.Do("back");
            Assert.True(s.Printed("quit: Application.Quit"));
            Assert.Null(Engine.LastError);

            // A new session on the same dir shows that the mute and its label were kept in the
            // save.
            Title(dir: s.Dir).Do("click MenuButtonOn");
            Assert.True(SoundManager.Instance.volume.Mute);
            Assert.Equal("音を出す", Label("SoundLabel"));
        }

        [Fact]
        public void TheIPhoneSettingsDialogClosesAndUnlocksTheTitle()
        {
            // On iPhone the menu opens the other settings dialog class, which CloseButton closes.
            var s = Title(RuntimePlatform.IPhonePlayer).Do("click MenuButtonOn", "click RakutenButtonOn");
            Assert.NotNull(Object.FindObjectOfType<SettingDialogScript>());
            Assert.Null(Object.FindObjectOfType<SettingDialogScript2>());
            s.Do("click CloseButton");
            Assert.Null(Object.FindObjectOfType<SettingDialogScript>());
            Assert.False(Manager.ButtonLock);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void WithNoStoryClearedTheListSaysSoAndItsCloseReopensTheSettings()
        {
            // In a new save with no story cleared, no bars are built and NonStoryText is shown.
            // Back from the list reopens the settings dialog.
            var s = Title().Do("click MenuButtonOn", "click KaisouButtonOn", "wait 0.1");
            Assert.Null(Object.FindObjectOfType<SettingDialogScript2>());
            Assert.NotNull(GameObject.Find("NonStoryText"));
            Assert.Empty(Object.FindObjectsOfType<StorySelectBarScript>());
            s.Do("back");
            Assert.Null(Object.FindObjectOfType<StorySelectScript>());
            Assert.NotNull(Object.FindObjectOfType<SettingDialogScript2>());
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void AClearedStoryIsReReadPageByPageThenNextAndClose()
        {
            var s = Title();
            // Saved before the list opens, so the list is built with five stories cleared.
            PlayerDataManagerScript.Instance.GameData.StoryClearNo = 5;
            PlayerDataManagerScript.Instance.SaveData();
            // Button0 3 opens story 3, as the text below shows, and removes the list.
            s.Do("click MenuButtonOn", "click KaisouButtonOn", "click Button0 3", "wait 0.2");
            var story = Object.FindObjectOfType<YomikaesiStoryScript>();
            Assert.Null(Object.FindObjectOfType<StorySelectScript>());
            // While typing, the shown part is at full alpha and the rest is hidden behind a
            // zero-alpha tag. One tap completes the page.
            Assert.StartsWith("<alpha=#FF>ストーリ<alpha=#00>ー3、1", story.TextMesh.text);
            s.Do("click OnTap");
            Assert.Equal("ストーリー3、1ページ目。", story.TextMesh.text);
            // A tap moves to page 2, and skip jumps to page 3.
            s.Do("click OnTap", "click SkipButtonOn");
            Assert.Equal("ストーリー3、3ページ目。", story.TextMesh.text);
            // Next opens story 4. After skipping to its end the next button is hidden, and closing
            // returns to a list of four bars.
            s.Do("click NextButtonOn", "wait 1");
            Assert.Contains("ストーリー4、1ページ目。", story.TextMesh.text);
            s.Do("click SkipButtonOn");
            Assert.False(story.NextButtonObj.activeSelf);
            s.Do("click CloseButtonOn");
            Assert.Equal(4, Object.FindObjectsOfType<StorySelectBarScript>().Length);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void TheStoryListSkipsNumberTwoAndStopsAt35()
        {
            var s = Title();
            // With 40 cleared, the list has 34 bars. Among them is number 34, and there is none
            // titled number 2 or number 35.
            PlayerDataManagerScript.Instance.GameData.StoryClearNo = 40;
            s.Do("click MenuButtonOn", "click KaisouButtonOn");
            var titles = Object.FindObjectsOfType<StorySelectBarScript>().Select(b => b.StoryText.text).ToList();
            Assert.Equal(34, titles.Count);
            Assert.DoesNotContain("第2話", titles);
            Assert.Contains("第34話", titles);
            Assert.DoesNotContain("第35話", titles);
            Assert.Null(GameObject.Find("NonStoryText"));
        }

        [Fact]
        public void TheTypewriterNeverShowsHalfATag()
        {
            var s = Title();
            // Reaches the non-public StoryText table on the text singleton and replaces entry
            // [3][0], the page that Button0 3 opens below, with text holding colour and bold tags.
            var text = (string[][])typeof(GTextDataScript).GetField("StoryText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GTextDataScript.Instance);
            text[3][0] = "<color=red>赤</color>い<b>字</b>";
            PlayerDataManagerScript.Instance.GameData.StoryClearNo = 4;
            s.Do("click MenuButtonOn", "click KaisouButtonOn", "click Button0 3");
            var story = Object.FindObjectOfType<YomikaesiStoryScript>();
            // For 120 frames, the visible part before the zero-alpha tag must hold as many '<' as
            // '>', so a tag is never shown cut in half. After that the whole page is at full alpha
            // and the touch label is active.
            for (int i = 0; i < 120; i++)
            {
                var shown = story.TextMesh.text.Split("<alpha=#00>")[0];
                Assert.Equal(shown.Count(c => c == '<'), shown.Count(c => c == '>'));
                s.Host.Frames(1);
            }
            Assert.Equal("<alpha=#FF>" + text[3][0], story.TextMesh.text);
            Assert.True(story.TouchLabelObj.activeSelf);
        }

        [Fact]
        public void TheLineDialogLocksTheTitleAndBackClosesIt()
        {
            // The line dialog sets ButtonLock, so the direct menu and special calls below open
            // nothing and print no url.
            var s = Title().Do("click LineButtonOn");
            Manager.MenuButtonOn();         // under the dialog's backdrop: only ButtonLock stands in the way
            Manager.SpecialButtonOn();
            Assert.NotNull(Object.FindObjectOfType<LineDialogScript>());
            Assert.Null(Object.FindObjectOfType<SettingDialogScript2>());
            Assert.False(s.Printed("url:"));
            s.Do("back");
            Assert.Null(Object.FindObjectOfType<LineDialogScript>());
            Assert.False(Manager.ButtonLock);
            Assert.False(s.Printed("quit:"));
            // Once back has closed the dialog, the special button works and prints the store
            // address, and the next back quits.
            s.Do("click SpecialButtonOn", "back");
            Assert.True(s.Printed("url: https://play.google.com/store/apps/developer?id="));
            Assert.True(s.Printed("quit: Application.Quit"));
            Assert.Null(Engine.LastError);
        }
    }
}
