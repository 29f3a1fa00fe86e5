// The title screen's dialog prefabs as the TitleScene holds them: the settings dialog (iPhone and
// Android), the story select ("start floor") dialog with its bars and the story re-read page, and
// the LINE dialog. Buttons are named after the handler their onClick calls.
using UnityEngine;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the title screen's dialog prefabs and links them. Both settings dialogs are built
        /// first, because the story-select prefab takes them as arguments. Each settings dialog
        /// then gets the same story-select prefab back, which closes the loop between them. Each
        /// builder creates a root script object, hangs labels and buttons under it, assigns the
        /// children the script refers to, and returns the root.
        /// </summary>
        static void TitleMenus(TitleManagerScript title)
        {
            var setting = Prefab(SettingDialog);
            var setting2 = Prefab(SettingDialog2);
            var kaisou = Prefab(() => StorySelectDialog(setting, setting2));
            setting.GetComponent<SettingDialogScript>().PreKaisouDialogObj = kaisou;
            setting2.GetComponent<SettingDialogScript2>().PreKaisouDialogObj = kaisou;
            title.Set("PreSettingDialog", setting).Set("PreSettingDialog2Obj", setting2).Set("PreLineDialog", Prefab(LineDialog));
        }

        /// <summary>The iPhone settings dialog (SettingDialogScript).</summary>
        static GameObject SettingDialog()
        {
            var sc = Add<SettingDialogScript>("SettingDialog");
            var t = sc.transform;
            // SoundLabel is created under the sound button's transform, so the label is the
            // button's child.
            sc.SoundLabel = Tmp(Button(t, sc.SoundButtonOn).transform, "SoundLabel");
            Button(t, sc.KaisouButtonOn);
            Button(t, sc.TwitterButtonOn);
            Button(t, sc.HttpJumpButtonOn);
            // Badge is a child of the button created here, and BadgeLabel is a child of Badge.
            // Both are referenced through BadeObj and BadgeLabel.
            sc.BadeObj = Obj("Badge", Button(t, sc.RakutenButtonOn).transform);
            sc.BadgeLabel = Tmp(sc.BadeObj.transform, "BadgeLabel");
            Button(t, sc.CloseButton);
            return sc.gameObject;
        }

        /// <summary>The Android settings dialog (SettingDialogScript2).</summary>
        static GameObject SettingDialog2()
        {
            var sc = Add<SettingDialogScript2>("SettingDialog2");
            var t = sc.transform;
            sc.SoundLabel = Tmp(Button(t, sc.SoundButtonOn).transform, "SoundLabel");
            Button(t, sc.KaisouButtonOn);
            Button(t, sc.TwitterButtonOn);
            Button(t, sc.HttpJumpButtonOn);
            // This dialog closes through CloseDialog and has no badge, unlike the other settings
            // dialog.
            Button(t, sc.CloseDialog);
            return sc.gameObject;
        }

        /// <summary>The story select dialog (PreKaisouDialogObj): a scroll view of cleared stories.</summary>
        static GameObject StorySelectDialog(GameObject setting, GameObject setting2)
        {
            var sc = Add<StorySelectScript>("KaisouDialog");
            var t = sc.transform;
            sc.PreSettingDialog = setting;
            sc.PreSettingDialog2Obj = setting2;
            // SViewObj refers to Content, the child of ScrollView, not to ScrollView itself.
            sc.SViewObj = Obj("Content", Obj("ScrollView", t).transform);
            sc.NonStoryTextObj = Tmp(t, "NonStoryText", "まだ読めるストーリーがありません").gameObject;
            Button(t, sc.CloseButton);

            // The story bar is its own object, stored as the PreStoryBar prefab. Its text label is
            // a child of its button, which calls Button0.
            var bar = Add<StorySelectBarScript>("StoryBar");
            bar.StoryText = Tmp(Button(bar.transform, bar.Button0).transform, "StoryText");
            sc.PreStoryBar = bar.gameObject;
            // The re-read page is built here and held by the dialog as PreStoryObj.
            sc.PreStoryObj = StoryPage();
            return sc.gameObject;
        }

        /// <summary>The story re-read page (YomikaesiStoryScript).</summary>
        static GameObject StoryPage()
        {
            var sc = Add<YomikaesiStoryScript>("YomikaesiStory");
            var t = sc.transform;
            // The first button calls OnTap and is not stored.
            Button(t, sc.OnTap);
            sc.TextMesh = Tmp(t, "TextMesh");
            sc.TouchLabelObj = Tmp(t, "TouchLabel", "画面をタッチ").gameObject;
            sc.SkipObj = Button(t, sc.SkipButtonOn).gameObject;
            sc.NextButtonObj = Button(t, sc.NextButtonOn).gameObject;
            sc.CloseButtonObj = Button(t, sc.CloseButtonOn).gameObject;
            // Next and Close start hidden, while Skip and TouchLabel start visible.
            sc.NextButtonObj.SetActive(false);
            sc.CloseButtonObj.SetActive(false);
            return sc.gameObject;
        }

        /// <summary>The LINE dialog (LineDialogScript).</summary>
        static GameObject LineDialog()
        {
            var sc = Add<LineDialogScript>("LineDialog");
            // The text label is not assigned to any field, and the only handler is CloseButtonOn.
            Tmp(sc.transform, "LineText", "LINEで友だち追加");
            Button(sc.transform, sc.CloseButtonOn);
            return sc.gameObject;
        }
    }
}
