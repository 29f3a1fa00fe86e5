/*
 * Starts the game through Session, steps it with commands such as "wait 5" and checks the title
 * scene, the PDATA.bin save in the session's directory and the figures built from saved levels. A
 * later Session handed an earlier one's directory boots from that save.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BootTests
    {
        [Fact]
        public void BootReachesTheTitleWithItsButtonsUnlocked()
        {
            var s = new Session();
            s.Do("wait 5");
            Assert.Contains("scene: TitleScene", s.Lines);
            var title = GameObject.Find("TitleManager").GetComponent<TitleManagerScript>();
            Assert.False(title.ButtonLock);
            Assert.Null(Engine.LastError);
        }

        [Fact]
        public void ASecondBootReadsTheSaveOfTheFirst()
        {
            var first = new Session();
            first.Do("wait 5");
            var data = PlayerDataManagerScript.Instance;
            Assert.True(File.Exists(Path.Combine(first.Dir, "PDATA.bin")));
            data.GameData.Point = 1234.5m;
            data.GameData.LvData[1] = 3;
            data.SaveData();

            // Passing the first session's directory makes the second boot start from the file that
            // SaveData wrote above.
            var second = new Session(dir: first.Dir);
            second.Do("wait 5");
            Assert.Equal(1234.5m, PlayerDataManagerScript.Instance.GameData.Point);
            Assert.Equal(3, PlayerDataManagerScript.Instance.GameData.LvData[1]);
        }

        [Fact]
        public void AnUnreadableSaveResetsProgress()
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-tests-bad-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Five bytes that can't be read as a save. Progress is expected to restart at zero,
            // and the file is expected to be rewritten with another length.
            File.WriteAllBytes(Path.Combine(dir, "PDATA.bin"), new byte[] { 1, 2, 3, 4, 5 });
            var s = new Session(dir: dir);
            Assert.Equal(0m, PlayerDataManagerScript.Instance.GameData.Point);
            Assert.NotEqual(5, new FileInfo(Path.Combine(dir, "PDATA.bin")).Length);
        }

        [Fact]
        public void AddPointClampsAtZeroAndRepairsFromItsShadow()
        {
            new Session();
            var data = PlayerDataManagerScript.Instance;
            data.GameData.Point = 5000;              // tampered: the shadow still says 50
            data.GameData.ChPoint = 150;
            // The shadow ChPoint of 150 stands for 50 points, so 25 is added to 50, not to the
            // tampered 5000: Point 75, ChPoint 175. Then 75 − 80 would be −5, which clamps to 0
            // and leaves the shadow at 100.
            data.AddPoint(25);
            Assert.Equal((75m, 175m), (data.GameData.Point, data.GameData.ChPoint));
            data.AddPoint(-80);
            Assert.Equal((0m, 100m), (data.GameData.Point, data.GameData.ChPoint));
        }

        [Fact]
        public void SetPlayerDataTurnsLevelsIntoFigures()
        {
            new Session();
            var data = PlayerDataManagerScript.Instance;
            // Indexes 0 to 2 pick the table rows for Atk (row 10), FirstAtk (row 2) and RenzokuAtk
            // (row 3). The later levels are expected to give HpNum 2, JumpCt 4 and LuckLv 5.
            int[] lv = { 10, 2, 3, 1, 2, 4, 0 };
            lv.CopyTo(data.GameData.LvData, 0);
            var pd = new ST_PlayerData();
            data.SetPlayerData(ref pd);
            var row = data.ExPlayerData.param;
            Assert.Equal((2, 4, 5), (pd.HpNum, pd.JumpCt, pd.LuckLv));
            Assert.Equal((row[10].AtkNum, row[10].AtkKeisuu, row[2].FirstAtkNum, row[3].RenzokuAtkNum), (pd.Atk, pd.AtkKeisuu, pd.FirstAtk, pd.RenzokuAtk));
            // Checks the table itself: AtkNum grows from row 10 to row 11, HpNumPoint is -1 at row
            // 4, and it rises from row 2 to row 3.
            Assert.True(row[11].AtkNum > row[10].AtkNum && row[4].HpNumPoint == -1 && row[3].HpNumPoint > row[2].HpNumPoint);
        }
    }
}
