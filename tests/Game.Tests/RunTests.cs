/*
 * Plays the runner's stage intro and battle through Session and checks its rules: the tutorial
 * hold, jumps, defeating the first wave, the area clear, game over and its save, pause, status
 * changes, point repair, number normalising, item and heart chances, coin scores and damage.
 * StartRun writes the save values after the intro scene loads, then waits into the battle. Play
 * steps frames and touches whenever the character is low over a gap or near a shot. Call reaches
 * non-public methods by reflection, so single rules can be checked without playing them out.
 */
using System.Linq;
using System.Reflection;
using MoreMountains.InfiniteRunnerEngine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RunTests
    {
        /// <summary>
        /// These are properties, not fields, so every read goes to the current manager, save data
        /// and character.
        /// </summary>
        static RunGameManagerScript Rgm => RunGameManagerScript.Instance;
        static GameDataClass Data => PlayerDataManagerScript.Instance.GameData;
        static Jumper Player => Rgm.CurrentPlayableCharacters;

        /// <summary>From the stage intro into the battle, with the save set as given before it loads.</summary>
        static Session StartRun(int hpLv = 0, int tutorial = 1)
        {
            var s = new Session("ChangeMainScene");
            Data.TutorialSt = tutorial;
            // The HP level is written into LvData at the enum's index before the four-second wait
            // takes the run into battle.
            Data.LvData[(int)EN_LV_KIND.HP] = hpLv;
            s.Do("wait 4");
            return s;
        }

        /// <summary>Runs on, jumping over the gaps and (unless told not to) the shots at the character's height as a player would.</summary>
        static void Play(Session s, float seconds, bool dodge = true)
        {
            // Steps seconds * 60 frames, so Play(s, 1) runs 60 frames and Play(s, 1 / 60f) runs
            // one.
            for (int f = 0; f < seconds * 60; f++)
            {
                // No character is read once the manager is gone or the run is over.
                var p = Rgm != null && !Rgm.GameStatus_GameOver() ? Player : null;
                // Danger means the character is below y = -2.5 and one of two things holds. Either
                // a ray cast down 10 units from x = -5.8 hits nothing on layer 8, or, when
                // dodging, a shot lies between x = -6.5 and -4.5 and below y = -1.5. On danger a
                // touch is sent instead of one plain frame.
                bool danger = p != null && p.transform.position.y < -2.5f
                    && (!Physics2D.Raycast(new Vector2(-5.8f, 0f), Vector2.down, 10f, 1 << 8)
                        || dodge && Object.FindObjectsOfType<TekiTamaScript>().Any(b => b.transform.position.x > -6.5f && b.transform.position.x < -4.5f && b.transform.position.y < -1.5f));
                if (danger) s.Do("touch"); else s.Host.Frames(1);
            }
        }

        /// <summary>
        /// Finds the method by name among public and non-public instance methods and invokes it.
        /// The result comes back boxed, so callers compare it with boxed values of the same type.
        /// </summary>
        static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);

        [Fact]
        public void TheTitleLeadsThroughTheStageIntroIntoTheBattle()
        {
            var s = new Session("TitleScene");
            // The start button leads to the intro scene within 1.5 seconds. show prints the
            // hierarchy so the stage label can be searched.
            s.Do("wait 2", "click StartButtonOn", "wait 1.5");
            Assert.Equal("ChangeMainScene", Engine.ActiveScene);
            s.Do("show");
            Assert.True(s.Printed("StageText: 1 ステージ"));
            s.Do("wait 3.5");
            Assert.Contains("scene: MainScene", s.Lines);
            Assert.NotNull(Player);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void TheTutorialHoldsTheRunThenTouchesJumpAndTheFirstWaveFalls()
        {
            // With tutorial 0 the run starts paused. Points must stay at the held value through
            // the first taps and the skip, and only the final tap lets the run go on.
            var s = StartRun(hpLv: 4, tutorial: 0);
            Assert.Equal(EN_GAME_STATUS.PAUSE, Rgm.Status);
            ulong held = Rgm.NowPoints;
            s.Do("wait 1", "click OnTap", "click SkipButtonOn", "click OnTap", "click OnTap");
            Assert.Equal(held, Rgm.NowPoints);
            s.Do("click OnTap", "wait 1");
            Assert.Equal(1f, Time.timeScale);
            // One second of running adds at least 9 points.
            Assert.True(Rgm.NowPoints >= held + 9);

            float ground = Player.transform.position.y;
            s.Do("touch", "wait 0.2");
            // A touch lifts the character more than one unit within 0.2 s. A second touch in the
            // air starts the SecondJump animation, which is checked to be near its start.
            Assert.True(Player.transform.position.y > ground + 1f);
            s.Do("touch");
            Assert.True(GameObject.Find("SecondJump").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 0.2f);
            s.Do("release", "wait 1");

            // Plays up to ten seconds in quarter-second steps, recording whether any enemy HP bar
            // ever fell below full.
            bool barDown = false;
            for (int i = 0; i < 40; i++)
            {
                Play(s, 0.25f);
                barDown |= Object.FindObjectsOfType<TekiHpSliderScript>().Any(b => b.HpSlider.value < 1f);
            }
            Assert.True(barDown);
            // By then the wave number is 1, and the first enemy of the first stage's first wave,
            // found among inactive children too, is destroyed.
            Assert.Equal(1, Rgm.StageCtlSc.WaveNo);
            Assert.Equal(EN_TEKI_STATUS.DESTROY, Rgm.StageCtlSc.StageDatas[0].WaveObj[0].transform.GetComponentsInChildren<TekiScript>(true)[0].Teki_Status);
            Assert.True(Rgm.NowPoints > 100);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void ClearingTheAreasLastStageClearsTheArea()
        {
            var s = StartRun(hpLv: 4);
            // Runs at most 100 seconds, granting a heart whenever HP falls below 3, until the
            // status turns to game over after the stages are cleared.
            for (int i = 0; i < 100 && !Rgm.GameStatus_GameOver(); i++)
            {
                Play(s, 1);
                if (Rgm.CurrentHp < 3) Rgm.GetHeartItem();
            }
            s.Do("wait 1");
            Assert.Contains("scene: ResultScene", s.Lines);
            var pdm = PlayerDataManagerScript.Instance;
            Assert.True(pdm.AreaClearFlg && pdm.StageClearFlg);
            Assert.Equal(3, pdm.KonkaiClearStageNo);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void AFallWithTheLastHeartEndsTheRunAndSavesIt()
        {
            var s = StartRun(tutorial: 0);
            // These values let the saved total be checked as 1000 plus the run's points. For
            // example, a run ending at 250 points must save Point 1250 and MaxPoint 250.
            Data.Point = 1000; Data.ChPoint = 1100;
            s.Do("click SkipButtonOn", "click OnTap", "click OnTap", "click OnTap");
            // No touches: up to 600 frames run without any jump until the status is game over.
            for (int f = 0; f < 600 && !Rgm.GameStatus_GameOver(); f++) s.Host.Frames(1);
            Assert.Equal(EN_GAME_STATUS.GAMEOVER, Rgm.Status);
            Assert.False(Rgm.HpOnObjs[0].activeSelf);
            // The result scene comes only after a delay, so it is absent right at game over and
            // present after three more seconds.
            Assert.DoesNotContain("scene: ResultScene", s.Lines);
            ulong points = Rgm.NowPoints;
            s.Do("wait 3");
            Assert.Contains("scene: ResultScene", s.Lines);

            // A new session on the same directory loads the save that the run wrote, into the same
            // singleton that Data reads.
            new Session("TitleScene", dir: s.Dir);
            Assert.Equal((long)points, Data.MaxPoint);
            Assert.Equal(1000m + points, Data.Point);
            Assert.Equal(1UL, Data.PlayCt);
            Assert.Equal(2, Data.TutorialSt);       // 1 from the run, then the result's tutorial stories
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void PauseFreezesTheRunUntilTheDialogIsTapped()
        {
            var s = StartRun();
            var back = GameObject.Find("BackLayer").GetComponent<Renderer>();
            // Keeps the points and background offset taken at the moment of pausing. Two seconds
            // later neither may have moved, and after the dialog is tapped both move on.
            Assert.Equal("back1_0", back.sharedMaterial.name);      // the first stage's own background
            s.Do("wait 0.5", "click PauseButtonOn");
            ulong points = Rgm.NowPoints;
            float x = Player.transform.position.x;
            float offset = back.sharedMaterial.mainTextureOffset.x;
            s.Do("wait 2");
            Assert.Equal(EN_GAME_STATUS.PAUSE, Rgm.Status);
            Assert.Equal(points, Rgm.NowPoints);
            Assert.Equal(offset, back.sharedMaterial.mainTextureOffset.x);
            s.Do("click TapEvent", "wait 0.3");
            Assert.Null(GameObject.Find("PauseDialog(Clone)"));
            Assert.True(Rgm.NowPoints > points);
            Assert.True(back.sharedMaterial.mainTextureOffset.x > offset);     // the background scrolls on

            // Back during the run opens the pause dialog, and a second back closes it. The app
            // pause then sets the time scale to 0, and after resume a tap on the dialog sets the
            // status back to RUN.
            s.Do("back");
            Assert.NotNull(GameObject.Find("PauseDialog(Clone)"));
            s.Do("back", "wait 0.3", "pause");
            Assert.Equal(0f, Time.timeScale);
            s.Do("resume", "click TapEvent", "wait 0.1");
            Assert.Equal(EN_GAME_STATUS.RUN, Rgm.Status);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void TheStatusHoldsAfterGameOverButForTheGameEnd()
        {
            StartRun();
            // Once GAMEOVER is set, RUN is ignored. GAME_END still replaces it, and GAMEOVER then
            // cannot replace GAME_END.
            Rgm.SetStatus(EN_GAME_STATUS.GAMEOVER);
            Rgm.SetStatus(EN_GAME_STATUS.RUN);
            Assert.Equal(EN_GAME_STATUS.GAMEOVER, Rgm.Status);
            Rgm.SetStatus(EN_GAME_STATUS.GAME_END);
            Rgm.SetStatus(EN_GAME_STATUS.GAMEOVER);
            Assert.Equal(EN_GAME_STATUS.GAME_END, Rgm.Status);
        }

        [Fact]
        public void PointsAreRepairedFromTheirShadowAndNumbersNormalised()
        {
            StartRun();
            // NowPoints is overwritten by reflection, so its shadow value is left behind.
            // AddPoints then works from the 500 set through SetPoints and gives 510, not 100009.
            Rgm.SetPoints(500);
            typeof(RunGameManagerScript).GetProperty("NowPoints").SetValue(Rgm, 99999UL);
            Rgm.AddPoints(10);
            Assert.Equal(510UL, Rgm.NowPoints);

            // Seikika moves n and counts the shift in k. 12345 with k 0 becomes 1.2345 with k 4,
            // and 0.5 with k 2 becomes 5 with k 1. 0.5 with k 0 is left as it is, so k does not
            // drop below 0.
            double n = 12345; int k = 0;
            Rgm.Seikika(ref n, ref k);
            Assert.Equal((1.2345, 4), (System.Math.Round(n, 6), k));
            n = 0.5; k = 2;
            Rgm.Seikika(ref n, ref k);
            Assert.Equal((5.0, 1), (n, k));
            n = 0.5; k = 0;
            Rgm.Seikika(ref n, ref k);
            Assert.Equal((0.5, 0), (n, k));
        }

        [Fact]
        public void ItemsAndTheHeartComeMoreOftenWithLuck()
        {
            StartRun(hpLv: 2);
            (int luck, int wave, float kaku)[] cases = { (3, 1, 1.2f), (9, 1, 1.5f), (1, 3, 0.7f), (1, 9, 0f) };
            foreach (var (luck, wave, kaku) in cases)
            {
                Rgm.PlayerData.LuckLv = luck;
                Rgm.WaveLuckLvNo = wave;
                Assert.Equal(kaku, Rgm.GetItemKaku(), 3);
            }
            var heart = Rgm.BaseGroundObj.transform.Find("Heart").gameObject;
            // Calls ViewHeartObj 30 times and reports whether the heart was active after any call,
            // so any chance well above zero is almost certain to show it.
            bool Shown(int luck, int wave, int hp)
            {
                Rgm.PlayerData.LuckLv = luck; Rgm.WaveLuckLvNo = wave; Rgm.PlayerData.HpNum = hp;
                bool any = false;
                for (int i = 0; i < 30; i++) { Call(Rgm, "ViewHeartObj"); any |= heart.activeSelf; }
                return any;
            }
            Assert.True(Shown(16, 1, 3));       // 100%
            Assert.False(Shown(0, 5, 3));       // 20 - 20 = 0%
            Assert.False(Shown(16, 1, 1));      // one heart only: never
        }

        [Fact]
        public void CoinsScoreByTheirMetal()
        {
            StartRun();
            // With CoinScore 10, bronze scores 10, silver 100 and gold 500. With CoinScore 0, gold
            // still scores 1.
            Rgm.CoinScore = 10;
            Assert.Equal(10UL, Call(Player, "GetCoinScore", EN_DROP_ITEM_KIND.COIN_BRONZE));
            Assert.Equal(100UL, Call(Player, "GetCoinScore", EN_DROP_ITEM_KIND.COIN_SILVER));
            Assert.Equal(500UL, Call(Player, "GetCoinScore", EN_DROP_ITEM_KIND.COIN_GOLD));
            Rgm.CoinScore = 0;
            Assert.Equal(1UL, Call(Player, "GetCoinScore", EN_DROP_ITEM_KIND.COIN_GOLD));
            // The three calls above counted one silver coin and two gold ones.
            Assert.Equal((1, 2), (Rgm.GetStageSCoinNum, Rgm.GetStageGCoinNum));
        }

        [Fact]
        public void AHitCostsOneHeartWhereTheCharacterStandsAndTheLastOneItsLife()
        {
            var s = StartRun(hpLv: 2);
            Vector3 before = Player.transform.position;
            // Steps single frames without dodging shots until HP drops from 3, keeping the
            // position from the frame before the hit. The character must then be invincible and
            // have moved less than 0.5 units, so the hit does not send it back.
            for (int f = 0; f < 3600 && Rgm.CurrentHp == 3; f++) { before = Player.transform.position; Play(s, 1 / 60f, dodge: false); }
            Assert.Equal(2, Rgm.CurrentHp);
            Assert.True(Player.Muteki_Flg);
            Assert.True(((Vector2)before - (Vector2)Player.transform.position).magnitude < 0.5f);

            Play(s, 2);
            int hp = Rgm.CurrentHp;
            Rgm.KillCharacter(Player, true);        // a fall: back to the start, invincible
            // After 0.1 s one heart is gone, and the character is invincible and placed above y =
            // 3.
            Play(s, 0.1f);
            Assert.Equal(hp - 1, Rgm.CurrentHp);
            Assert.True(Player.Muteki_Flg && Player.transform.position.y > 3f);

            // Without dodging, runs for up to 60 seconds until the last hearts are lost and
            // Die_Flg is set.
            for (int f = 0; f < 3600 && !Rgm.GameStatus_GameOver(); f++) Play(s, 1 / 60f, dodge: false);
            Assert.Equal(EN_GAME_STATUS.GAMEOVER, Rgm.Status);
            Assert.True(Player.Die_Flg);
            Assert.Null(Engine.LastError);
        }
    }
}
