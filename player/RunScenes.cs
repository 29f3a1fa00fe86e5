// The run's scenes, built as their scene files would hold them: the stage intro (ChangeMainScene)
// and the battle (MainScene). The prefabs they use are in RunPrefabs.cs.
using MoreMountains.InfiniteRunnerEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;
using static Player.RunPrefabs;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the objects of the stage intro scene and the battle scene and wires them into
        /// their manager scripts. Public fields are assigned directly, and other fields are filled
        /// through Set, which takes the field name as a string. In MainScene the pooler,
        /// background, ground, HUD and dialogs are created first, and RunGameManagerScript is wired
        /// last because it takes references to all of them. BaseGround supplies the starting ground
        /// piece, and MainScene later finds its child named Heart.
        /// </summary>
        static void ChangeMain()
        {
            var fade = Fade();
            var canvas = Canvas("Canvas", "MainCanvasTag");
            var manager = Add<ChangeMainSceneManagerScript>("ChangeMainSceneManager");
            manager.StageText = Tmp(canvas.transform, "StageText");
            manager.StartText = Tmp(canvas.transform, "StartText", "スタート");
            manager.LoadingText = Tmp(canvas.transform, "LoadingText", "Loading...");
            manager.Set("FadeSc", fade);
        }

        static void MainScene()
        {
            RegisterAreas();

            Add<LevelManager>("LevelManager");
            // The camera is handed to the game manager at the end, through Set as MainCamera.
            var camera = Add<Camera>("Main Camera", null, "MainCamera");
            Comp<BattleCameraScript>(camera.gameObject);
            var pooler = Add<MultipleObjectPooler>("MultiPooler");

            var secondJump = Obj("SecondJump");
            Comp<SpriteRenderer>(secondJump);
            var jumpAnimator = Comp<Animator>(secondJump);
            jumpAnimator.AddState("Idle", 1f, true);
            // Idle loops, while Init plays once with the AnimationEndFunc event attached at 1f.
            jumpAnimator.AddState("Init", 0.4f, false, (1f, "AnimationEndFunc"));
            Comp<SecondJumpScript>(secondJump);

            var bg = Add<BGImageManagerScript>("BGImageManager");
            // Backgrounds, BGMeshRenderer and ParallaxSpeed are index-aligned by layer: index 0 is
            // BackLayer at speed 0.1 and index 1 is DecoLayer at 0.3. A layer added here without a
            // matching speed makes the speed lookup in the loop throw.
            string[] layers = { "BackLayer", "DecoLayer" };
            bg.Backgrounds = new Background[layers.Length];
            bg.BGMeshRenderer = new MeshRenderer[layers.Length];
            bg.ParallaxSpeed = new[] { 0.1f, 0.3f };
            for (int i = 0; i < layers.Length; i++)
            {
                var layer = Obj(layers[i], bg.transform);
                bg.BGMeshRenderer[i] = Comp<MeshRenderer>(layer);
                // Each layer gets its own material named after the layer, rather than sharing one.
                bg.BGMeshRenderer[i].sharedMaterial = new Material { name = layers[i] };
                bg.Backgrounds[i] = Comp<Background>(layer);
                bg.Backgrounds[i].ParallaxSpeed = bg.ParallaxSpeed[i];
            }

            var start = Obj("StartingPosition");
            // This point is handed to the game manager as StartingPosition.
            start.transform.position = new Vector3(-7f, -1f, 0f);
            var baseGround = BaseGround();

            var fade = Fade();
            var dialogs = Canvas("DialogCanvas", "DialogCanvasTag");
            var canvas = Canvas("Canvas", "MainCanvasTag");
            var score = Tmp(canvas.transform, "ScoreLabel", "0");
            // There are five HP slots, each an HpView image with an HpOn image child. The game
            // manager receives both arrays, paired by index.
            var hpViews = new GameObject[5];
            var hpOns = new GameObject[5];
            for (int i = 0; i < hpViews.Length; i++)
            {
                hpViews[i] = Obj("HpView" + (i + 1), canvas.transform);
                Comp<Image>(hpViews[i]);
                hpOns[i] = Obj("HpOn", hpViews[i].transform);
                Comp<Image>(hpOns[i]);
            }
            var gauge = Obj("AreaGage", canvas.transform);
            var marker = Obj("AreaGagePlayer", gauge.transform);
            Comp<Image>(marker);
            var damage = Obj("Damage", canvas.transform);
            // A half-transparent red overlay that starts inactive and is handed over as DamageObj.
            Comp<Image>(damage).color = new Color(1f, 0f, 0f, 0.5f);
            damage.SetActive(false);
            var warning = Obj("Warrning", canvas.transform);
            var warningAnimator = Comp<Animator>(warning);
            warningAnimator.AddState("Init", 2f, false);
            // The same animator is placed on the object and also assigned to MyAnimator, with one
            // non-looping 2f Init state.
            var warrning = Comp<WarrningScript>(warning);
            warrning.MyAnimator = warningAnimator;

            var rgm = Add<RunGameManagerScript>("RunGameManager", null, "RunGameManagerTag");
            rgm.StartingPosition = start;
            rgm.PlayableCharacters = CharacterPrefab();
            rgm.MultiPooler = pooler;
            rgm.BGImageMSc = bg;
            rgm.BaseGroundObj = baseGround;
            rgm.HpViewObjs = hpViews;
            rgm.HpOnObjs = hpOns;
            rgm.AreaGagePlayerObj = marker;
            rgm.PrePoolObj = PoolPrefabs();
            // HeartObj is found by the child name "Heart" that BaseGround gives it. Renaming that
            // child makes Find return null, and the .gameObject access then throws.
            rgm.Set("ScoreLabel", score).Set("DamageObj", damage).Set("FadeSc", fade)
               .Set("PreStoryObj", Prefab(Story)).Set("PrePauseObj", PausePrefab())
               .Set("DialogCanvasObj", dialogs).Set("MainCamera", camera)
               .Set("HeartObj", baseGround.transform.Find("Heart").gameObject).Set("WarrningSc", warrning);
            // The pause button's onClick calls the game manager's PauseButtonOn.
            Button(canvas.transform, rgm.PauseButtonOn);
        }

        /// <summary>The ground the run starts on (and each stage restarts on), with the heart item on it.</summary>
        static GameObject BaseGround()
        {
            var go = GroundPiece("BaseGround", 60f, 3f);
            // The piece sits at x -7.9 on GroundY.
            go.transform.position = new Vector3(-7.9f, GroundY, 0f);
            var heart = Obj("Heart", go.transform, "HeartTag");
            // The heart sits 10 units along and 1.7 units above the ground's origin. Its trigger
            // collider reports contact without blocking movement.
            heart.transform.localPosition = new Vector3(10f, 1.7f, 0f);
            Comp<SpriteRenderer>(heart).sprite = new Sprite { name = "heart" };
            Comp<BoxCollider2D>(heart).isTrigger = true;
            return go;
        }
    }
}
