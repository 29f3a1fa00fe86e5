// The scenes, built as their scene files would hold them. Each scene's builder is registered with
// the engine stand-in, which runs it when the scene activates.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Register maps each scene name to the method that builds it. Persistent creates the
        /// objects that last for the whole game and is called only from Kidou, the boot scene's
        /// builder. The other builders make a fade, one or more canvases and a manager, then wire
        /// them together.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("KidouScene", Kidou);
            Engine.RegisterScene("TitleScene", Title);
            Engine.RegisterScene("Main", RewardMain);
            Engine.RegisterScene("Missions", Missions);
            Engine.RegisterScene("ChangeMainScene", ChangeMain);
            Engine.RegisterScene("MainScene", MainScene);
            Engine.RegisterScene("ResultScene", Result);
        }

        /// <summary>
        /// Makes one mono clip per enum name at 44100 samples a second, sized length × 44100
        /// samples: 60 s gives 2,646,000 samples and 0.5 s gives 22,050. Enum.GetNames returns the
        /// names sorted by value, so clip index matches the enum value.
        /// </summary>
        static AudioClip[] Clips<TEnum>(float length) where TEnum : Enum =>
            Enum.GetNames(typeof(TEnum)).Select(n => AudioClip.Create(n, (int)(length * 44100), 1, 44100, false)).ToArray();

        /// <summary>The objects the boot scene leaves for the whole game (DontDestroyOnLoad).</summary>
        public static void Persistent()
        {
            // The game manager is passed on so that WebViews can hang its dialog prefabs on it.
            WebViews(Add<GameManagerScript>("GameManager"));
            Add<PlayerDataManagerScript>("PlayerDataManager");
            var sound = Add<SoundManager>("SoundManager");
            sound.BGM = Clips<EN_BGM_KIND>(60f);
            sound.SE_System = Clips<EN_SE_SYSTEM>(0.5f);
            Add<AdManager>("AdManager");
            Add<GTextDataScript>("GTextData");
            Add<Purchaser>("Purchaser");
        }

        static void Kidou()
        {
            Persistent();
            var canvas = Canvas("Canvas", "MainCanvasTag");
            var kidou = Add<KidouManagerScript>("KidouManager");
            kidou.LoadingText = Tmp(canvas.transform, "LoadingText", "Loading...");
            kidou.Set("FadeSc", Fade());
        }

        static void Title()
        {
            var fade = Fade();
            var dialogs = Canvas("DialogCanvas", "DialogCanvasTag");
            var canvas = Canvas("Canvas", "MainCanvasTag");
            var title = Add<TitleManagerScript>("TitleManager");
            // The fade and dialog canvas are made before the manager so they can be set on it
            // here.
            title.Set("FadeSc", fade).Set("DialogCanvasObj", dialogs);
            Button(canvas.transform, title.StartButtonOn);
            Button(canvas.transform, title.MenuButtonOn);
            Button(canvas.transform, title.LineButtonOn);
            Button(canvas.transform, title.SpecialButtonOn);
            // Builds the title's dialog prefabs and sets them on the same manager.
            TitleMenus(title);
        }
    }
}
