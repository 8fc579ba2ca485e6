using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    [Fact]
    public void EachLevelIsSetUpWithItsFirstWave()
    {
        string[] skies = { "canalSky", "yaklassicSky", "laboratorySky", "dockSky" };
        for (int level = 1; level <= 4; level++)
        {
            Application.LoadLevel(0);
            Menu.CurrentLevel(level);
            Play();
            Assert.Equal(skies[level - 1], RenderSettings.skybox.name);
            Assert.Equal(new[] { level == 1, level == 2, level == 3, level == 4 }, new[] { "canal", "yaklassic", "laboratory", "dock" }.Select(n => Obj(n).activeSelf));
            Assert.Equal(level == 2 || level == 3, Obj("RainDrops").activeSelf);
            Assert.Equal(3, Zombies.Length);
            Assert.Equal("Wave 1", Text("Wave"));
        }
        Assert.True(Get<AudioSource>("Dock_water").isPlaying);

        MainMenuUI.startWaveActive = true;
        Application.LoadLevel(1);
        Frames(1);
        Assert.Equal("Wave 5", Text("Wave"));
        Assert.Equal(15, Zombies.Length);
    }

    [Fact]
    public void ClearedWaveBringsTheNextWithAmmo()
    {
        Play();
        Zombies[0].SendMessage("Damage", 100f);
        Frames(1);
        Assert.Equal("Wave 1", Text("Wave"));
        WeaponsControl.CurrentBullets = 0;
        Frames(1);
        Zombies[0].SendMessage("Damage", 100f);
        Frames(1);
        Assert.Equal("Wave 2", Text("Wave"));
        Assert.Equal("startwave", Get<Animator>("Wave").trigger);
        Assert.Equal(2, PlayerPrefs.GetInt("BestWave"));
        Assert.Equal(7, Zombies.Length);
        Assert.Equal(6, WeaponsControl.CurrentBullets);
        Assert.Equal(2, GamePlayUI.EnemysKill);
    }

    [Fact]
    public void PlayerRunsSteersAndJumps()
    {
        Play();
        Park();
        Frames(30);
        Assert.Equal(6f, Player.position.z, 1);
        Assert.Equal(0f, Player.position.x, 1);
        Input.acceleration = new Vector3(0.5f, 0, 0);
        UI.PlayerHorizontalControl(1);
        Frames(15);
        Assert.Equal(1.2f, Player.position.x, 1);
        UI.ClickControl(0);
        Frames(15);
        Assert.Equal(3.6f, Player.position.x, 1);
        Input.held.Add("Jump");
        Frames(2);
        Assert.True(Player.position.y > 1.3f);
    }

    [Fact]
    public void ZombiesHitVestThenHealthAndTheContinueIsOfferedOnce()
    {
        Get<UnityEngine.UI.Toggle>("Vest").isOn = true;
        Play();
        Ahead(0);
        Frames(1);
        Assert.True(PlayerControl.Vest < 100);
        Assert.Equal(100f, PlayerControl.Health);
        Assert.Contains("Handheld: vibrate", output.ToString());
        PlayerControl.Vest = 0;
        Frames(5);
        Assert.Equal(GameStatus.WVideo, GamePlayUI.gameStatus);
        Assert.True(Obj("Wvideo").activeSelf);
        Assert.False(PlayerControl.GameOver);

        UI.ContinueGame(true);
        Frames(1);
        Assert.Equal(100f, PlayerControl.Health);
        Assert.True(Obj("TapToStart").activeSelf);
        Assert.DoesNotContain(Zombies, z => (z.transform.position - Player.position).magnitude < 10);
        UI.TapToStartgame();
        Ahead(0);
        Frames(5);
        Assert.True(PlayerControl.GameOver);
        Assert.Equal(GameStatus.Finished, GamePlayUI.gameStatus);
        Assert.True(Obj("Finish").activeSelf);

        UI.RestartGame();
        Frames(1);
        Assert.False(PlayerControl.GameOver);
        Assert.Equal(100f, PlayerControl.Health);
        Assert.Equal(100f, PlayerControl.Vest);
    }

    [Fact]
    public void ContactRulesFollowPauseVibrationAndSlowZombies()
    {
        Get<UnityEngine.UI.Toggle>("Vibration").isOn = false;
        Menu.VibrationActive();
        Get<UnityEngine.UI.Toggle>("SlowZombie").isOn = true;
        Play();
        var z = Ahead(0);
        UI.PausedGame();
        Frames(3);
        Assert.Equal(100f, PlayerControl.Health);
        UI.ResumeGame();
        Frames(1);
        Assert.True(PlayerControl.Health < 100);
        Assert.DoesNotContain("vibrate", output.ToString());

        z.transform.position = Player.position + new Vector3(10, 0, 10);
        var start = z.transform.position;
        Frames(30);
        Assert.Equal(1f, (z.transform.position - start).magnitude, 1);
    }
}
