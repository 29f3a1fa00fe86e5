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
            File.WriteAllBytes(Path.Combine(dir, "PDATA.bin"), new byte[] { 1, 2, 3, 4, 5 });
            var s = new Session(dir: dir);
            Assert.Equal(0m, PlayerDataManagerScript.Instance.GameData.Point);
            Assert.NotEqual(5, new FileInfo(Path.Combine(dir, "PDATA.bin")).Length);
        }
    }
}
