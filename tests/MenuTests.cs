/*
 * Drives the main menu scene and checks the fresh-save defaults, the weapon and level shops, perk
 * charging, saved settings, Play Games reports, the rate dialog and the ads object. Reload loads
 * the same scene again from the same save file, which stands in for a new launch, so values that
 * survive it were written to PlayerPrefs. Results are read from PlayerPrefs, UI texts and toggles,
 * and the captured console output.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuOpensWithTheSaveAndSwitchesPanels()
    {
        // A fresh save starts with 10000 money and weapons 0 and 5 already owned.
        Assert.Equal(10000, Menu.myMoney);
        Assert.Equal(1, PlayerPrefs.GetInt("BoughtWeapon0"));
        Assert.Equal(1, PlayerPrefs.GetInt("BoughtWeapon5"));
        Assert.Equal("Wave: 0", Text("BestWave"));
        Assert.Equal("Kills: 0", Text("AllKills"));
        Assert.True(Obj("Start").activeSelf);
        Menu.CurrentPanel(3);
        Frames(1);
        Assert.True(Obj("Perks").activeSelf);
        Assert.False(Obj("Start").activeSelf);
        Assert.Equal("Total: 10000", Text("Money"));
    }

    [Fact]
    public void WeaponShopBrowsesAndBuys()
    {
        Menu.CurrentPanel(1);
        // The shop index wraps: from the start Next gives 0 and Back from 0 gives 5, so it runs 0
        // to 5.
        Menu.NextWeapon();
        Assert.Equal(0, Menu.DefWeaponNumber);
        Menu.BackWeapon();
        Assert.Equal(5, Menu.DefWeaponNumber);
        Assert.Equal("Infinity Ammo", Text("Capacity"));
        // 5 → 0 → 1 reaches the shotgun; buying it takes 10000 - 3000 = 7000 and makes it the
        // current weapon.
        Menu.NextWeapon();
        Menu.NextWeapon();
        Frames(1);
        Assert.Equal("Shotgun", Text("WeaponName"));
        Assert.Equal("Cost: 3000", Text("WeaponPrice"));
        Assert.Equal("Damage: 25", Text("Damage"));
        Assert.Equal("Capacity: 8", Text("Capacity"));
        Assert.True(Obj("Buy").activeSelf);
        Assert.True(Obj("Shotgun").activeSelf);
        Assert.False(Obj("Chainsaw").activeSelf);

        Menu.BuyWeapon();
        Frames(1);
        Assert.Equal(7000, PlayerPrefs.GetInt("MyMoney"));
        Assert.Equal(1, PlayerPrefs.GetInt("BoughtWeapon1"));
        Assert.Equal("Unlocked", Text("WeaponPrice"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentWeapon"));
        Assert.False(Obj("Buy").activeSelf);
        Assert.False(Obj("NotEnoughMoney").activeSelf);

        // 1 → 2 → 3 → 4; that purchase fails, leaving money and the current weapon unchanged.
        Menu.NextWeapon();
        Menu.NextWeapon();
        Menu.NextWeapon();
        Menu.BuyWeapon();
        Frames(1);
        Assert.True(Obj("NotEnoughMoney").activeSelf);
        Assert.Equal(7000, Menu.myMoney);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentWeapon"));

        //all money spent stays spent
        PlayerPrefs.SetInt("MyMoney", 5000);
        Reload();
        Menu.NextWeapon();
        Menu.BuyWeapon();
        // The second reload shows the deduction was saved rather than held only in the menu.
        Reload();
        Assert.Equal(0, Menu.myMoney);
    }

    [Fact]
    public void LevelsAreBoughtAndChosen()
    {
        Assert.Equal("Price: 25000", Text("BestTime2"));
        Assert.True(Obj("Lock3").activeSelf);
        // Buying level 3 with 30000 leaves 5000, so it costs 25000; the bought level becomes the
        // chosen one and its toggle turns on.
        PlayerPrefs.SetInt("MyMoney", 30000);
        Reload();
        Menu.SelectLevel(3);
        Menu.BuyLevel();
        Assert.Equal(5000, PlayerPrefs.GetInt("MyMoney"));
        Assert.Equal("Best Time: 0.00 s", Text("BestTime3"));
        Assert.False(Obj("Lock3").activeSelf);
        Assert.True(Obj("Lock4").activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("ChoosedLevel"));
        Assert.True(On("Level3"));
        Assert.False(On("Level1"));

        Menu.SelectLevel(4);
        // 5000 is not enough for level 4, so it stays locked and unbought.
        Menu.BuyLevel();
        Assert.True(Obj("NotEnoughMoney").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Level4Bought"));
    }

    [Fact]
    public void PerksAreChargedWhenTheGameStarts()
    {
        Get<Toggle>("Vest").isOn = true;
        Get<Toggle>("AmmoBoost").isOn = true;
        Frames(1);
        // Vest and ammo boost together cost 1000, and nothing is charged until the game starts.
        Assert.Equal("1000", Text("PerksCost"));
        Assert.Equal("ACTIVE", Text("VestEquip"));
        Assert.Equal("EQUIP", Text("SlowZombieEquip"));
        Assert.True(MainMenuUI.vestActive && MainMenuUI.ammoBoostActive && !MainMenuUI.slowZombieActive);
        Menu.StartGame();
        // Starting takes 10000 - 1000 = 9000, loads the gameplay scene and shows an interstitial.
        Assert.Equal(9000, PlayerPrefs.GetInt("MyMoney"));
        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains("Ads: interstitial shown", output.ToString());

        // 600 is below the 1000 needed with the vest still on, so the start is refused, the menu
        // stays and the money is kept.
        PlayerPrefs.SetInt("MyMoney", 600);
        Application.LoadLevel(0);
        Frames(1);
        Assert.True(On("Vest"));
        Menu.StartGame();
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(Obj("NotEnoughMoney").activeSelf);
        Assert.Equal(600, PlayerPrefs.GetInt("MyMoney"));
    }

    [Fact]
    public void SettingsAreKeptAndErased()
    {
        Get<Toggle>("GameSound").isOn = false;
        Get<Toggle>("MusicSound").isOn = false;
        Menu.RefrashSound();
        Get<Slider>("Volume").value = 0.5f;
        Menu.GameVolumeRefrash();
        Get<Toggle>("Vibration").isOn = false;
        Menu.VibrationActive();
        // Control mode 0 is shown as Tilt and quality 1 as VeryLow after the reload.
        Menu.ControlMode(0);
        Menu.SetQuality(1);
        Assert.True(AudioListener.pause);
        Assert.True(Menu.music.mute);

        Reload();
        Assert.False(On("GameSound"));
        Assert.False(On("MusicSound"));
        Assert.Equal(0.5f, Get<Slider>("Volume").value);
        Assert.False(On("Vibration"));
        Assert.True(On("Tilt"));
        Assert.False(On("Buttons"));
        Assert.True(On("VeryLow"));
        Assert.False(On("Medium"));

        // Erasing returns sound on, button controls, medium quality and full volume.
        Menu.EraseSave();
        Frames(1);
        Assert.True(On("GameSound"));
        Assert.True(On("Buttons"));
        Assert.True(On("Medium"));
        Assert.False(On("VeryLow"));
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void PlayGamesReportsByThresholds()
    {
        // 30 kills and wave 10 reach the lower achievements only; the level 2 time of 12.5 s is
        // reported as 12500, i.e. multiplied by 1000.
        PlayerPrefs.SetInt("AllEnemyKills", 30);
        PlayerPrefs.SetInt("BestWave", 10);
        PlayerPrefs.SetFloat("BestTime2", 12.5f);
        Reload();
        var said = output.ToString();
        Assert.Contains("achievement ACHIEVEMENT_ID_KILLS_30 100%", said);
        Assert.DoesNotContain("ACHIEVEMENT_ID_KILLS_50", said);
        Assert.Contains("achievement ACHIEVEMENT_ID_WAVE_10 100%", said);
        Assert.DoesNotContain("ACHIEVEMENT_ID_WAVE_20", said);
        Assert.Contains("score 12500 on LEADERBOARD_ID_LEVEL_2", said);
        Assert.Contains("score 30 on LEADERBOARD_ID_KILLS", said);
        // Level 1 has no saved time, so no score is sent for it.
        Assert.DoesNotContain("LEADERBOARD_ID_LEVEL_1", said);
        Menu.ClickAchievementButton();
        Assert.Contains("Play Games achievements: ", output.ToString());
    }

    [Fact]
    public void RateDialogAsksAgainAfterNoAndLater()
    {
        // Hidden on the first launch, shown on the second.
        Assert.False(Obj("RatePanel").activeSelf);
        Reload();
        Assert.True(Obj("RatePanel").activeSelf);
        Get<RateDialog>("RateDialog").ClickNo();
        Assert.False(Obj("RatePanel").activeSelf);
        // After No, the next seven launches stay quiet and the one after shows the panel again.
        for (int play = 3; play < 10; play++)
        {
            Reload();
            Assert.False(Obj("RatePanel").activeSelf);
        }
        Reload();
        Assert.True(Obj("RatePanel").activeSelf);

        // Remind me later skips two launches and asks on the third.
        Get<RateDialog>("RateDialog").ClickRemindMeLater();
        Reload();
        Reload();
        Assert.False(Obj("RatePanel").activeSelf);
        Reload();
        Assert.True(Obj("RatePanel").activeSelf);

        var rate = Get<RateDialog>("RateDialog");
        rate.ClickYes();
        rate.Share();
        rate.MoreGames();
        // After Yes the panel stays hidden for at least ten launches.
        for (int play = 0; play < 10; play++)
        {
            Reload();
            Assert.False(Obj("RatePanel").activeSelf);
        }
        var said = output.ToString();
        Assert.Contains("Application: open market://details?id=com.zombierunner.game", said);
        Assert.Contains("Share: Download this FREE game: \nhttps://play.google.com/store/apps/details?id=com.zombierunner.game", said);
        Assert.Contains("Application: open market://search?q=pub:ZombieRunnerStudio", said);
    }

    [Fact]
    public void AdsStayOneAcrossScenes()
    {
        var ads = Ads.GetInstance();
        Assert.Contains("Ads: banner shown at Top", output.ToString());
        // Moving the banner destroys it at Top and shows it again at Bottom.
        ads.ChangeBannerPosition(0);
        Assert.EndsWith("Ads: banner at Top destroyed\nAds: banner shown at Bottom\n", output.ToString());
        ads.ShowVideoFirst();
        Assert.EndsWith("Ads: video video shown\n", output.ToString());
        ads.ShowInterstitialFirst();
        ads.ShowInterstitialFirst();
        Assert.EndsWith("Ads: interstitial shown\nAds: interstitial shown\n", output.ToString());

        // After a trip to the game and back, the same single Ads object remains and rebuilds its
        // banner at the saved Bottom position.
        Menu.StartGame();
        UI.GoToMainMenu();
        Frames(1);
        Assert.Same(ads, Ads.GetInstance());
        Assert.Single(Engine.objects.Where(o => o.name == "Ads"));
        Assert.EndsWith("Ads: banner at Bottom destroyed\nAds: banner shown at Bottom\n", output.ToString());
    }
}
