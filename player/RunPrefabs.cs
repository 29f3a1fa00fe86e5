// The battle's prefabs, built as the prefab files would hold them: the playable character, the
// effect and item pools (EN_POOL_OBJ order), the story and pause dialogs, and the area prefabs
// (Resources AreaData/Area1Obj..Area32Obj, one design: three stages of two waves with one enemy
// each, one ground piece with coins and power-ups, one kind of stage enemy).
using System.Linq;
using MoreMountains.InfiniteRunnerEngine;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class RunPrefabs
    {
        public const float GroundY = -4f;          // ground pieces' centre (2 high: the top is at -3)
        const int EnemyLayer = 15, BulletLayer = 17, GroundLayer = 8;

        internal static GameObject Inactive(string name, Transform parent)
        {
            var go = Obj(name, parent);
            go.SetActive(false);
            return go;
        }

        internal static Jumper CharacterPrefab() => Engine.Prefab(() =>
        {
            var go = Obj("PlayerCharacter");
            Comp<Rigidbody2D>(go);
            Comp<RigidbodyInterface>(go);
            var box = Comp<BoxCollider2D>(go);
            box.size = new Vector2(1f, 1.4f);
            box.offset = new Vector2(0f, 0.4f);
            var jumper = Comp<Jumper>(go);
            jumper.GroundMask = 1 << EnemyLayer;

            var anime = Obj("Anime", go.transform);
            var animator = Comp<Animator>(anime);
            animator.AddState("Run", 0.6f, true);
            foreach (var (state, n) in new[] { ("Atk", "1"), ("Atk2", "2"), ("Atk3", "3") })
                animator.AddState(state, 0.25f, false, (0.6f, "Atk" + n + "NextCheck"), (1f, "Atk" + n + "AnimeEnd")).SpeedParameter = "Speed";
            animator.AddState("Counter", 0.3f, false, (1f, "Atk1AnimeEnd"));
            animator.AddState("Damage", 0.5f, false, (1f, "DamageAnimeEnd"));
            animator.AddState("Die", 1f, true);
            AddStatusTransition(animator, "Run", EN_PLAYER_ANIME.RUN);
            AddStatusTransition(animator, "Atk2", EN_PLAYER_ANIME.ATK2);
            AddStatusTransition(animator, "Atk3", EN_PLAYER_ANIME.ATK3);
            AddStatusTransition(animator, "Damage", EN_PLAYER_ANIME.DAMAGE);
            AddStatusTransition(animator, "Die", EN_PLAYER_ANIME.DIE);
            animator.SetFloat("Speed", 1f);
            var anim = Comp<PlayerAnimeController>(anime);
            anim.PlayerSc = jumper;
            anim.AnimeMeshObj = Obj("Mesh", anime.transform);
            anim.AnimeBoneObj = Obj("Bone", anime.transform);
            jumper.PAniCtl = anim;

            jumper.AtkPointObj = Obj("AtkPoint", go.transform);
            jumper.AtkPointObj.transform.localPosition = new Vector3(0.5f, 0.4f, 0f);
            jumper.AtariObj = Obj("AtariObj", go.transform, "Player");
            var atari = Comp<BoxCollider2D>(jumper.AtariObj);
            atari.isTrigger = true;
            atari.size = new Vector2(0.8f, 1.2f);
            atari.offset = new Vector2(0f, 0.4f);
            var hani = Obj("AtkHani", go.transform);
            var haniBox = Comp<BoxCollider2D>(hani);
            haniBox.isTrigger = true;
            haniBox.offset = new Vector2(8f, 0.4f);
            jumper.AtkHaniSc = Comp<AtkHaniScript>(hani);
            jumper.BlueOuraObj = Inactive("BlueOura", go.transform);
            jumper.YellowOuraObj = Inactive("YellowOura", go.transform);
            jumper.RedOuraObj = Inactive("RedOura", go.transform);
            jumper.SpRen = Comp<SpriteRenderer>(Obj("Zangeki", go.transform));
            jumper.SpRen2 = Comp<SpriteRenderer>(Obj("Zangeki2", go.transform));
            jumper.SpRen.enabled = jumper.SpRen2.enabled = false;
            return jumper;
        });

        static void AddStatusTransition(Animator animator, string state, EN_PLAYER_ANIME status) =>
            animator.AddTransition(state, a => a.GetInteger("Status") == (int)status);

        /// <summary>The 14 pooled effects and item looks, in EN_POOL_OBJ order.</summary>
        internal static GameObject[] PoolPrefabs() => System.Enum.GetNames(typeof(EN_POOL_OBJ)).Select(name => Prefab(() =>
        {
            var go = Obj(name);
            if (name.StartsWith("COIN_") && name != "COIN_GET_PA" || name.EndsWith("_ITEM"))
            {
                // the look of a coin or power-up, shown on the item while it is out
                Comp<SpriteRenderer>(go).sprite = new Sprite { name = name.ToLower() };
                Comp<LeftMoveNonActiveScript>(go);
            }
            else
            {
                var particles = Comp<ParticleSystem>(go);
                particles.duration = 0.5f;
                Comp<NonActiveTimeScript>(go).ParticleSys = new[] { particles };
            }
            go.SetActive(false);    // saved inactive: a copy wakes when the pool first hands it out
            return go;
        })).ToArray();

        internal static GameObject PausePrefab() => Prefab(() =>
        {
            var go = Obj("PauseDialog");
            var pause = Comp<PauseDialogScript>(go);
            Comp<Image>(go).color = new Color(0f, 0f, 0f, 0.6f);
            Tmp(go.transform, "PauseLabel", "ポーズ中 (タップで再開)");
            Button(go.transform, pause.TapEvent);
            return go;
        });

        /// <summary>A ground piece: Width long, then a Gap before the next one.</summary>
        internal static GameObject GroundPiece(string name, float width, float gap)
        {
            var go = Obj(name, null, "GroundSpriteTag");
            go.layer = GroundLayer;
            var sprite = Comp<SpriteRenderer>(go);
            sprite.sprite = new Sprite { name = "ground" };
            sprite.size = new Vector2(width, 2f);
            Comp<GroundObjScript>(go).GroundKind = EN_GROUND_KIND.CENTER;
            Comp<BoxCollider2D>(go).size = new Vector2(width, 2f);
            Comp<MovingObject>(go).Speed = 10f;
            Comp<PoolableObject>(go);
            Comp<OutOfBoundsRecycle>(go);
            var link = Comp<LinkedSpawnedObject>(go);
            link.In = new Vector3(-width / 2f, 0f, 0f);
            link.Out = new Vector3(width / 2f + gap, 0f, 0f);
            return go;
        }

        static GameObject Item(Transform parent, EN_DROP_ITEM_KIND kind, float x, float y)
        {
            var go = Obj(kind.ToString(), parent, "ItemTag");
            go.transform.localPosition = new Vector3(x, y, 0f);
            var box = Comp<BoxCollider2D>(go);
            box.isTrigger = true;
            box.size = new Vector2(0.6f, 0.6f);
            Comp<SetItemObjScript>(go).ItemKind = kind;
            return go;
        }

        static GameObject GroundPrefab() => Prefab(() =>
        {
            var go = GroundPiece("Ground1", 60f, 3f);
            go.transform.position = new Vector3(30f, GroundY, 0f);
            var pattern = Comp<GroundPatternScript>(go);
            pattern.ItemObj = new[] {
                Item(go.transform, EN_DROP_ITEM_KIND.COIN_BRONZE, -20f, 1.7f),
                Item(go.transform, EN_DROP_ITEM_KIND.COIN_BRONZE, -10f, 1.7f),
                Item(go.transform, EN_DROP_ITEM_KIND.COIN_SILVER, 5f, 1.7f),
                Item(go.transform, EN_DROP_ITEM_KIND.COIN_GOLD, 20f, 1.7f) };
            pattern.Item2Obj = new[] {
                Item(go.transform, EN_DROP_ITEM_KIND.HANI_UP, -5f, 4.5f),
                Item(go.transform, EN_DROP_ITEM_KIND.RENSHA_UP, 12f, 4.5f) };
            return go;
        });

        static GameObject BulletPrefab() => Prefab(() =>
        {
            var go = Obj("TekiTama");
            go.layer = BulletLayer;
            Comp<SpriteRenderer>(go).sprite = new Sprite { name = "tama" };
            var box = Comp<BoxCollider2D>(go);
            box.isTrigger = true;
            box.size = new Vector2(0.5f, 0.5f);
            Comp<TekiTamaScript>(go);
            return go;
        });

        /// <summary>An enemy's animator: idle, the attack whose clip sends AtkEvent, and dying.</summary>
        static Animator EnemyAnimator(GameObject go)
        {
            var animator = Comp<Animator>(go);
            animator.AddState("Idle", 1f, true);
            animator.AddState("Atk", 0.5f, false, (0.6f, "AtkEvent")).Next = "Idle";
            animator.AddState("Die", 1f, true);
            animator.AddTransition("Atk", "AtkTrig");
            animator.AddTransition("Die", a => a.GetBool("DieFlg"));
            animator.AddTransition("Idle", a => !a.GetBool("DieFlg"), "Die");
            return animator;
        }

        /// <summary>TekiBaseObj: the body a wave's TekiScript puts on, with its hit box and its shot.</summary>
        static GameObject TekiBasePrefab(GameObject bullet) => Prefab(() =>
        {
            var go = Obj("TekiBase0");
            Comp<SpriteRenderer>(go).sprite = new Sprite { name = "teki" };
            var body = Comp<BaseTekiScript>(go);
            body.Set("MyAnimator", EnemyAnimator(go));
            Comp<TekiAniEvent>(go).BaseTekiSc = body;
            body.AtkPointTransform = Obj("AtkPoint", go.transform).transform;
            body.AtkPointTransform.localPosition = new Vector3(-1f, -1.3f, 0f);
            body.AtkData = new[] { new ST_ATK_DATA { AtkKind = EN_TEKI_ATK_PATARN.ATK_LINE, AtkObj = bullet, PoolNum = 5, Speed = 6f, RenshaCt = 1 } };
            var hit = Obj("HitBox", go.transform, "TekiTag");
            hit.layer = EnemyLayer;
            var box = Comp<BoxCollider2D>(hit);
            box.isTrigger = true;
            box.size = new Vector2(2f, 4f);
            Comp<TekiHitBaiScript>(hit).MyBaseTekiScript = body;
            return go;
        });

        /// <summary>The stage enemy that flies in from the right between the waves' enemies.</summary>
        static GameObject StageTekiPrefab() => Prefab(() =>
        {
            var go = Obj("StageTeki0", null, "StageTekiTag");
            go.layer = EnemyLayer;
            var teki = Comp<StageTekiScript>(go);
            var box = Comp<BoxCollider2D>(go);
            box.isTrigger = true;
            box.size = new Vector2(1f, 1f);
            Comp<TekiHitBaiScript>(go).MyStageTekiScript = teki;
            Comp<SpriteRenderer>(go).sprite = new Sprite { name = "steki" };
            teki.Set("MyAnimator", EnemyAnimator(go));
            Comp<TekiAniEvent>(go).StageTekiSc = teki;
            teki.AtkPos = Obj("AtkPos", go.transform).transform;
            teki.AtkPos.localPosition = new Vector3(-0.6f, 0f, 0f);
            Comp<MovingObject>(go).Speed = 4f;
            return go;
        });

        /// <summary>Registers Resources AreaData/Area1Obj..Area32Obj, one design for every area.</summary>
        internal static void RegisterAreas()
        {
            var bullet = BulletPrefab();
            var ground = GroundPrefab();
            var tekiBase = TekiBasePrefab(bullet);
            var stageTeki = StageTekiPrefab();
            var hpBar = Prefab(() =>
            {
                var go = Obj("TekiHpBar");
                Comp<TekiHpSliderScript>(go).HpSlider = Add<Slider>("HpSlider", go.transform);
                go.GetComponent<TekiHpSliderScript>().HpSlider.value = 1f;
                return go;
            });
            for (int n = 1; n <= 32; n++)
                Engine.RegisterResource("AreaData/Area" + n + "Obj", AreaPrefab(n, ground, tekiBase, stageTeki, bullet, hpBar));
        }

        static GameObject AreaPrefab(int areaNo, GameObject ground, GameObject tekiBase, GameObject stageTeki, GameObject bullet, GameObject hpBar) => Prefab(() =>
        {
            var go = Obj("Area" + areaNo + "Obj");
            var stage = Comp<StageControllerScript>(go);
            stage.TekiBaseObj = new[] { tekiBase };
            stage.StageTekiData = new[] { new StageTekiDataSt {
                No = 0, STekiKind = EN_STAGETEKI_KIND.SS, TekiObj = stageTeki, PoolNum = 6,
                STekiAtkPatarn = EN_STEKI_ATK_PATARN.ATK_LINE, fnum1 = 5f, AtkObj = bullet, AtkPoolNum = 5,
                ShutuKind = new[] { EN_STEKI_SHUTU_KIND.SHUTU0 }, MoveKind = EN_STAGE_TEKI_MOVE.NON,
                NextTekiWaitBai = 1f, AtkNum = 1, AtkRange = EN_STAGETEKI_ATK_RANGE.NOARMAL, SizeBai = 1f } };
            stage.StageShutuDatas = new[] { new STekiShutuSt {
                StageTekiShutugenP = EN_STEKI_SHUTU_PATARN.RANDOM_POS, RenzokuCt = 1, RenzokuTime = 0.5f, STekiNum = 1 } };
            stage.StageDatas = new StageDataClass[3];
            for (int s = 0; s < stage.StageDatas.Length; s++)
            {
                var image = Comp<StageImageDataScript>(Obj("StageImage" + (s + 1), go.transform));
                image.BackMaterial = new Material { name = "back" + areaNo + "_" + s };
                image.DecoMaterial = new Material { name = "deco" + areaNo + "_" + s };
                image.Ground_Sprite = System.Enum.GetNames(typeof(EN_GROUND_KIND)).Select(k => new Sprite { name = "ground_" + k.ToLower() }).ToArray();
                var waves = new GameObject[2];
                for (int w = 0; w < waves.Length; w++)
                {
                    waves[w] = Obj("Wave" + (s + 1) + "_" + (w + 1), go.transform);
                    var wave = Comp<WaveObjScript>(waves[w]);
                    wave.StageNo = (areaNo - 1) * 3 + s;
                    wave.LocalStageCt = s;
                    wave.LocalWaveCt = w;
                    wave.TekiObj.Add(Teki(waves[w].transform, w == waves.Length - 1, hpBar));
                }
                stage.StageDatas[s] = new StageDataClass {
                    StageImageSc = image, WaveObj = waves, GroundBase = new[] { ground },
                    STekiCtMin = 3f, STekiCtMax = 6f, StageTekiKind = new[] { EN_STAGE_TEKI_KIND.STEKI0 } };
            }
            return go;
        });

        /// <summary>A wave's enemy, with its HP bar: comes in from the right, settles at the screen's right and shoots.</summary>
        static GameObject Teki(Transform wave, bool boss, GameObject hpBar)
        {
            var go = Obj(boss ? "Boss" : "Teki", wave);
            go.transform.localPosition = new Vector3(20f, -1f, 2f);     // off screen at its Init_Pos
            go.SetActive(false);                                        // InitTeki shows it when its wave starts
            var teki = Comp<TekiScript>(go);
            teki.AreaTekiKind = EN_BASETEKI_KIND.BASE0;
            teki.TekiType = boss ? EN_TEKI_TYPE.BOSS : EN_TEKI_TYPE.ZAKO;
            teki.WaveHpWariai = boss ? 0.08f : 0.04f;
            teki.WaveExpWariai = boss ? 0.2f : 0.1f;
            teki.AtkKankaku = 2.5f;
            teki.AtkPatarn = new[] { EN_ATKPATARN.P_ATK0 };
            teki.MoveSpeed = 1f;
            teki.MoveWait = 0.5f;
            teki.TekiMovePatarn = EN_TEKI_MOVE.MOVE_Y1;
            teki.MoveKyori = EN_TEKI_MOVE_KYORI.S;
            teki.Init_PosX = EN_TEKI_POS_X.POS_HR_R;
            teki.Start_PosX = EN_TEKI_POS_X.POS_RR;
            teki.Base_PosX = EN_TEKI_POS_X.POS_C;
            teki.Init_PosY = teki.Start_PosY = teki.Base_PosY = EN_TEKI_POS_Y.POS_BB;
            teki.Set("HpBarFlg", true).Set("PreHpBar", hpBar);
            var move = Comp<MovingObject>(go);     // carries the body away once it is beaten
            move.Speed = 10f;
            move.enabled = false;
            return go;
        }
    }
}
