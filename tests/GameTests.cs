/*
 * Plays the gameplay scene through menu choices and calls to UI handlers, and checks waves,
 * movement, damage, weapons, pickups, panels and scoring. Each test starts from the empty save
 * built by the base class and advances time only through Frames, so every expected distance or
 * time follows from 1/30 s steps. Park clears zombies out of the way and Ahead places a single
 * zombie before the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    [Fact]
    public void EachLevelIsSetUpWithItsFirstWave()
    {
        string[] skies = { "canalSky", "yaklassicSky", "laboratorySky", "dockSky" };
        // The menu is reloaded on each pass so every level starts from a fresh choice; the sky
        // names are indexed by level - 1.
        for (int level = 1; level <= 4; level++)
        {
            Application.LoadLevel(0);
            Menu.CurrentLevel(level);
            Play();
            Assert.Equal(skies[level - 1], RenderSettings.skybox.name);
            // Only the chosen level's environment object is active, and rain is expected on levels
            // 2 and 3 only.
            Assert.Equal(new[] { level == 1, level == 2, level == 3, level == 4 }, new[] { "canal", "yaklassic", "laboratory", "dock" }.Select(n => Obj(n).activeSelf));
            Assert.Equal(level == 2 || level == 3, Obj("RainDrops").activeSelf);
            Assert.Equal(3, Zombies.Length);
            Assert.Equal("Wave 1", Text("Wave"));
        }
        // Level 4 was the last one played in the loop, so its water sound is still playing.
        Assert.True(Get<AudioSource>("Dock_water").isPlaying);

        // The static flag alone causes a wave 5 start with 15 zombies when scene 1 is loaded
        // directly, without the menu.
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
        // One kill out of the first wave is not enough to clear it.
        Assert.Equal("Wave 1", Text("Wave"));
        // Bullets are set to 0 first so the 6 expected afterwards must come from the wave reward.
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
        // 30 frames are one second, so reaching z = 6 means a forward speed of about 6 units per
        // second with no sideways drift.
        Frames(30);
        Assert.Equal(6f, Player.position.z, 1);
        Assert.Equal(0f, Player.position.x, 1);
        Input.acceleration = new Vector3(0.5f, 0, 0);
        UI.PlayerHorizontalControl(1);
        Frames(15);
        // With tilt 0.5 after PlayerHorizontalControl(1), half a second moves x by 1.2; after
        // ClickControl(0) the next half second adds 2.4, giving 3.6.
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
        // A zombie on the player for one frame takes vest points while health stays 100.
        Ahead(0);
        Frames(1);
        Assert.True(PlayerControl.Vest < 100);
        Assert.Equal(100f, PlayerControl.Health);
        Assert.Contains("Handheld: vibrate", output.ToString());
        PlayerControl.Vest = 0;
        // With the vest gone, five frames of contact bring the continue offer instead of game
        // over.
        Frames(5);
        Assert.Equal(GameStatus.WVideo, GamePlayUI.gameStatus);
        Assert.True(Obj("Wvideo").activeSelf);
        Assert.False(PlayerControl.GameOver);

        // Continuing restores health and pushes all zombies at least 10 units away; the second
        // death below goes straight to Finished.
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
        // While paused, three frames of contact cause no damage; one frame after resuming does.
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
        // 30 frames are one second, and a slowed zombie is expected to cover about 1 unit in it.
        Frames(30);
        Assert.Equal(1f, (z.transform.position - start).magnitude, 1);
    }

    [Fact]
    public void EveryGunModeKillsWhatItHitsOnce()
    {
        Play();
        // The player is stopped and each target frozen 1.5 units ahead, so every weapon faces the
        // same still zombie for 90 frames.
        Get<PlayerControl>("Player").speed = 0;
        WeaponsControl.CurrentBullets = 100;
        UI.PlayerShooting(true);
        for (int i = 0; i < 6; i++)
        {
            Weapons.CurrentWeaponActive(i);
            Park();
            Ahead(1.5f).GetComponent<ZombieControl>().speed = 0;
            Frames(90);
            // The kill count must rise by exactly one per weapon, so a mode that killed twice or
            // missed fails here.
            Assert.Equal(i + 1, GamePlayUI.EnemysKill);
            Assert.True(i != 3 || Get<AudioSource>("Barrels").volume == 1);
            Assert.True(i != 4 || Get<ParticleSystem>("Flame").emissionRate > 0);
        }
        Assert.True(WeaponsControl.CurrentBullets < 100);
    }

    [Fact]
    public void ShopWeaponIsInHandAndHidesWhenEmptyUntilTheNextWave()
    {
        // From the default shop index, two steps reach weapon 1, which buying also makes the
        // current weapon.
        Menu.NextWeapon();
        Menu.NextWeapon();
        Menu.BuyWeapon();
        Play();
        Park();
        Assert.True(Weapons.weapons[1].activeSelf);
        WeaponsControl.CurrentBullets = 1;
        UI.PlayerShooting(true);
        // The single bullet is fired, and the empty weapon is hidden.
        Frames(50);
        Assert.Equal(0, WeaponsControl.CurrentBullets);
        Assert.False(Weapons.weapons[1].activeSelf);
        foreach (var z in Zombies)
        {
            // Killing every zombie clears the wave, and the next wave shows the weapon again.
            z.SendMessage("Damage", 100f);
        }
        Frames(2);
        Assert.True(Weapons.weapons[1].activeSelf);
    }

    [Fact]
    public void AmmoBoxGivesABoughtWeaponWithBullets()
    {
        PlayerPrefs.SetInt("BoughtWeapon2", 1);
        Get<UnityEngine.UI.Toggle>("AmmoBoost").isOn = true;
        Play();
        Park();
        var box = Get<RandomAmmo>("AmmoBox0");
        // Weapons 0 and 5 are owned on a fresh save and 2 was added above, so the box may only
        // offer one of these.
        Assert.Contains(box.randomWeapon, new[] { 0, 2, 5 });
        Assert.True(box.weapons[box.randomWeapon].activeSelf);
        box.transform.position = Player.position;
        Frames(1);
        // With the ammo boost the box gives 15 to 30 bullets; the second box, after the flag is
        // cleared, gives 10 to 15.
        Assert.InRange(WeaponsControl.CurrentBullets, 15, 30);
        Assert.True(Weapons.weapons[box.randomWeapon].activeSelf);

        MainMenuUI.ammoBoostActive = false;
        Obj("AmmoBox1").transform.position = Player.position;
        Frames(1);
        Assert.InRange(WeaponsControl.CurrentBullets, 10, 15);
    }

    [Fact]
    public void GamePanelsPauseSwitchAndFinish()
    {
        Play();
        Park();
        Assert.True(Obj("Game").activeSelf);
        UI.PausedGame();
        Assert.True(Obj("Pause").activeSelf);
        Assert.False(Obj("Game").activeSelf);
        Assert.Equal(0, Time.timeScale);
        UI.ResumeGame();
        Assert.Equal(1, Time.timeScale);
        UI.WeaponSwitch();
        Assert.True(Obj("Weapons").activeSelf);
        UI.BuyGrenadeVideo();
        Assert.Equal(5, Weapons.grenade);
        Assert.True(Obj("Game").activeSelf);
        // With switching disabled, WeaponSwitch must not leave the Playing state.
        Weapons.canswitch = false;
        UI.WeaponSwitch();
        Assert.Equal(GameStatus.Playing, GamePlayUI.gameStatus);

        // About 65 frames at 1/30 s give the run time of roughly 2.17 s saved as BestTime1.
        Frames(65);
        Zombies[0].SendMessage("Damage", 100f);
        UI.ContinueGame(false);
        Frames(1);
        Assert.True(Obj("Finish").activeSelf);
        Assert.Equal("27", Text("Score"));
        Assert.Equal("1", Text("FinishKills"));
        // The money starts at 10000, and the score of 27 is added to it; the doubled score adds
        // another 27 for 10054.
        Assert.Equal(10027, PlayerPrefs.GetInt("MyMoney"));
        Assert.Equal(2.17f, PlayerPrefs.GetFloat("BestTime1"), 2);
        UI.WatchVideo2XScore();
        Assert.Equal("54", Text("Score"));
        Assert.Equal(10054, PlayerPrefs.GetInt("MyMoney"));
        Assert.False(Obj("Score2X").activeSelf);

        UI.GoToMainMenu();
        Frames(1);
        Assert.Equal("Kills: 1", Text("AllKills"));
        Play();
        // This second run ends almost at once and must leave the longer best time as it was.
        UI.ContinueGame(false);
        Assert.Equal(2.17f, PlayerPrefs.GetFloat("BestTime1"), 2);
    }

    [Fact]
    public void ZombiesLeftBehindAreDropped()
    {
        Play();
        var behind = Zombies;
        // A zombie 4 units behind the player is removed within a frame, while one 2 units behind
        // is kept.
        behind[0].transform.position = Player.position + new Vector3(5, 0, -4);
        behind[1].transform.position = Player.position + new Vector3(5, 0, -2);
        Frames(1);
        // A destroyed Unity object converts to false, so this checks that it was removed.
        Assert.False(behind[0]);
        Assert.True(behind[1]);
    }

    [Fact]
    public void SpawnPositionsDrawTheirMarkers()
    {
        Application.LoadLevel(1);
        // The marker is expected as a white ray 0.5 units long along z from the spawn point, plus
        // a unit cube at that point.
        Engine.Call(Get<GizmoObject>("Spawn0"), "OnDrawGizmos");
        Assert.Contains("RGBA(1.000, 1.000, 1.000, 1.000) ray from (-2.0, 1.0, 30.0) to (-2.0, 1.0, 30.5)", output.ToString());
        Assert.Contains("RGBA(1.000, 1.000, 1.000, 1.000) cube at (-2.0, 1.0, 30.0) size (1.0, 1.0, 1.0)", output.ToString());
    }
}
