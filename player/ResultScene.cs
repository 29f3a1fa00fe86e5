// The result screen (ResultScene) and its prefabs: the dialogs, the how-to pages, the story viewer,
// the power-up panel, the shop and the point-up effect.
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        static void Result()
        {
            var fade = Fade();
            var dialogs = Canvas("DialogCanvas", "DialogCanvasTag");
            var ui = Canvas("Canvas", "MainCanvasTag").transform;
            var result = Add<ResultManagerScript>("ResultManager");
            result.FadeSc = fade;
            result.HiScoreText = Tmp(ui, "HiScoreText");
            result.NowScoreText = Tmp(ui, "NowScoreText");
            result.PointText = Tmp(ui, "PointText");
            result.PrezentObj = Button(ui, result.PrezentButtonOn).gameObject;
            result.PointUpTransform = Obj("PointUpPosition", ui).transform;
            result.KanjyouAnimator = Add<Animator>("KanjyouIcon", ui);
            result.StartAnimeObj = Obj("StartAnime", ui);
            result.ReStartAnimeObj = Obj("ReStartAnime", ui);
            Button(ui, result.TitleButtonOn);
            Button(ui, result.StartButtonOn);
            result.UpImageObj = Obj("UpImage", Button(ui, result.PowerUpButtonOn).transform);
            Button(ui, result.ShopButtonOn);
            Button(ui, result.LineButtonOn);
            Button(ui, result.AsobikataButtonOn);
            Button(ui, result.SpecialButtonOn);
            result.PowerUpSc = PowerUpPanel(ui);
            result.ShopSc = ShopPanel(ui, result);
            result.PreLineDialogObj = Prefab(LineDialog);
            result.Set("DialogCanvasObj", dialogs)
                .Set("PreMini1ButtonDialog", Popup("Mini1ButtonDialog", "", "", "OK"))
                .Set("PreReviewDialogObj", Popup("ReviewDialog", "レビューのお願い",
                    "いつも遊んで頂きありがとうございます。\nよろしければレビューをお願いします。", "レビューを書く", "あとで", "今はしない"))
                .Set("PreDougaDialogObj", Popup("DougaDialog", "プレゼント", "", "いらない", "見る"))
                .Set("PreHowToDialog", Prefab(HowTo))
                .Set("PreStoryObj", Prefab(Story))
                .Set("PrePointUpParticle", Prefab(() =>
                {
                    var p = Add<ParticleSystem>("PointUpParticle");
                    Comp<destroyThisTimed>(p.gameObject).destroyTime = 1.5f;
                    return p.gameObject;
                }));
        }

        static readonly string[] TutoSprites = Enumerable.Range(0, 5).Select(i => "tuto_" + i).ToArray();

        /// <summary>A PopupScript dialog with one button per label: Button0, Button1, ...</summary>
        static GameObject Popup(string name, string title, string body, params string[] buttons) => Prefab(() =>
        {
            var popup = Add<PopupScript>(name);
            popup.TitleLabel = Tmp(popup.transform, "Title", title);
            popup.SetumeiLabel = Tmp(popup.transform, "Setumei", body);
            System.Action[] handlers = { popup.Button0, popup.Button1, popup.Button2 };
            var labels = buttons.Select((b, i) => Tmp(Button(popup.transform, handlers[i]).transform, "Label", b)).ToArray();
            popup.Button1Label = labels.ElementAtOrDefault(0);
            popup.Button2Label = labels.ElementAtOrDefault(1);
            popup.Button3Label = labels.ElementAtOrDefault(2);
            return popup.gameObject;
        });

        static GameObject HowTo()
        {
            var how = Add<AsobikataScript>("HowToDialog");
            how.TitleLabel = Tmp(how.transform, "Title");
            how.SetumeiLabel = Tmp(how.transform, "Setumei");
            how.ImageView = Add<Image>("Image", how.transform);
            how.TutoSpAtlas = new SpriteAtlas(TutoSprites);
            how.BackButtonObj = Button(how.transform, how.ModoruButtonOn).gameObject;
            how.NextButtonObj = Button(how.transform, how.NextButtonOn).gameObject;
            Button(how.transform, how.CloseButtonOn);
            return how.gameObject;
        }

        static GameObject Story()
        {
            var story = Add<StageStartStoryScript>("StoryDialog");
            var t = story.transform;
            var back = Add<Image>("BackImage", t);
            story.Set("BackImage", back).BackImageObj = back.gameObject;
            Button(t, story.OnTap);
            story.TextMesh = Tmp(t, "StoryText");
            story.TouchLabelObj = Tmp(t, "TouchLabel", "タップして次へ").gameObject;
            story.SkipObj = Button(t, story.SkipButtonOn).gameObject;
            foreach (var (field, handler) in new (string, System.Action)[] {
                ("TutoKyoukaObj", story.TutoKyoukaButton), ("TutoPowerUpObj", story.TutoPowerUpButton), ("TutoCloseObj", story.TutoModoruButtonOn) })
            {
                var go = Button(t, handler).gameObject;
                go.SetActive(false);
                story.Set(field, go);
            }
            story.Set("OyaObj", Obj("TutoImageRoot", t)).Set("RightUpObj", Obj("RightUp", t));
            story.Set("PreStoryImageObj", Prefab(() =>
            {
                var img = Add<StoryTutoImageScript>("StoryTutoImage");
                img.Set("TitleLabel", Tmp(img.transform, "Title")).Set("SetumeiLabel", Tmp(img.transform, "Setumei"))
                    .Set("ImageView", Add<Image>("Image", img.transform)).Set("TutoSpAtlas", new SpriteAtlas(TutoSprites));
                return img.gameObject;
            }));
            return story.gameObject;
        }

        static PowerUpScript PowerUpPanel(Transform ui)
        {
            var power = Add<PowerUpScript>("PowerUp", ui);
            var p = power.transform;
            power.PointNumText = Tmp(p, "PointNumText");
            System.Action[] buttons = { power.AtkPowerUpButton, power.FirstAtkPowerUpButton, power.RenzokuAtkPowerUpButton,
                power.HpPowerUpButton, power.JumpPowerUpButton, power.LuckPowerUpButton };
            power.PowerViewSc = buttons.Select(handler =>
            {
                var row = Add<PowerUpViewScript>(handler.Method.Name.Replace("PowerUpButton", "Row"), p);
                var r = row.transform;
                row.LvText = Tmp(r, "LvText", "Lv");
                row.LvNumText = Tmp(r, "LvNumText");
                row.PointImage = Add<Image>("PointImage", r);
                row.PointNumText = Tmp(r, "PointNumText");
                row.UpImage = Add<Image>("UpImage", r);
                row.KindImage = Add<Image>("KindImage", r);
                row.SetumeiText = Tmp(r, "SetumeiText", handler.Method.Name.Replace("PowerUpButton", ""));
                row.OsusumeObj = Obj("Osusume", r);
                row.LevelupAnimator = Add<Animator>("LevelUp", r);
                row.LevelupAnimator.gameObject.SetActive(false);
                Button(r, handler);
                return row;
            }).ToArray();
            Button(p, power.BackButton);
            power.gameObject.SetActive(false);
            return power;
        }

        static ShopManagerScript ShopPanel(Transform ui, ResultManagerScript result)
        {
            var shop = Add<ShopManagerScript>("Shop", ui);
            var s = shop.transform;
            var buys = new BuyScript[(int)EN_BUY_KIND.MAX_COUNT];
            for (int i = 0; i < buys.Length; i++)
            {
                var kind = (EN_BUY_KIND)i;
                buys[i] = Add<BuyScript>(kind.ToString(), s);
                buys[i].Set("KakinKind", kind).Set("KakakuText", Tmp(buys[i].transform, "KakakuText", "---")).Set("ShopMSc", shop);
                Button(buys[i].transform, buys[i].BuyButtonOn, "BuyButtonOn_" + kind);
            }
            shop.Set("ResultManagerSc", result).Set("BuySc", buys).Set("PointText", Tmp(s, "PointText"))
                .Set("FukuGenObj", Button(s, shop.FukuGenButtonOn).gameObject)
                .Set("DelAdsCanvas", Comp<CanvasGroup>(buys[(int)EN_BUY_KIND.DEL_ADS].gameObject));
            Button(s, shop.BackButtonOn);
            shop.gameObject.SetActive(false);
            return shop;
        }
    }
}
