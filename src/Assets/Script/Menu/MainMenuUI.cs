/*
 * Runs the main menu: it restores saved settings, progress and money from PlayerPrefs in Awake,
 * and button handlers write changes straight back to PlayerPrefs. Update runs every frame and
 * redraws from shared state: the static menuStatus picks the visible panel, the perk toggles set
 * the perk cost and the static perk flags, and DefWeaponNumber picks the weapon shown. Weapon and
 * level purchases, and StartGame, take money from myMoney and save it under "MyMoney". On start
 * and in Awake, achievements and leaderboard scores are reported from saved stats through Unity's
 * Social API, backed by Google Play Games.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUI : MonoBehaviour
{
    public Panels menuPanels;
    public WeaponsSetting[] weaponsSetting;
    public Sounds sounds;
    public GameControl gameControl;
    public QualityButtons qualityButtons;
    public Perks playerPerks;
    public Levels levelChooser;
    public Image weaponLocked;
    public Button buyButton;
    public Text myMoneyText, myMoneyText2, weaponNameText, weaponPriceText, SumPerkText, AllDistanceText, AllKillsText, DamageText, CapacityText;
    public AudioSource music;
    [HideInInspector]
    public int DefWeaponNumber;
    /// <summary>
    /// Inspector value only seeds the balance on the first run, when no "MyMoney" key exists; after
    /// that Awake loads the saved balance.
    /// </summary>
    public int myMoney = 10000;
    /// <summary>
    /// Level chosen for BuyLevel; only 2, 3 and 4 do anything there.
    /// </summary>
    private int selectedLevel = 1;
    /// <summary>
    /// Static, so it outlives a scene reload; Awake resets it to Start through CurrentPanel(0), and
    /// Update shows the panel that matches it.
    /// </summary>
    public static MenuStatus menuStatus = MenuStatus.Start;
    /// <summary>
    /// The perk flags are static and are not saved to PlayerPrefs, so they last only while the app
    /// runs; Update sets them from the toggles, and Awake copies them back onto the toggles after a
    /// scene load.
    /// </summary>
    public static bool vestActive;
    public static bool startWaveActive;
    public static bool slowZombieActive;
    public static bool ammoBoostActive;
    /// <summary>
    /// Sum of the active perk prices, recomputed each frame in Update and charged by StartGame.
    /// </summary>
    private int PerksCost;
    private Rect ResolutionRect;
    private WeaponsSetting DefWeapon;
    /// <summary>
    /// Price of each perk: 500 when its toggle is on, otherwise 0.
    /// </summary>
    private int cost1, cost2, cost3, cost4;

    /// <summary>
    /// Toggles for the four perks, each with a label that Update sets to "ACTIVE" or "EQUIP".
    /// </summary>
    [System.Serializable]
    public class Perks
    {
        public Toggle vest;
        public Text vestEquip;
        public Toggle startWave;
        public Text startWaveEquip;
        public Toggle slowZombie;
        public Text slowZombieEquip;
        public Toggle ammoBoost;
        public Text ammoBoostEquip;
    }

    /// <summary>
    /// Level toggles, labels and lock images; level 1 has no lock and is always playable.
    /// </summary>
    [System.Serializable]
    public class Levels
    {
        public Toggle level1;
        public Toggle level2;
        public Toggle level3;
        public Toggle level4;
        public Text bestTime1;
        public Text bestTime2;
        public Text bestTime3;
        public Text bestTime4;
        public GameObject lockImage2;
        public GameObject lockImage3;
        public GameObject lockImage4;
        /// <summary>
        /// Set by CheckLevelLocked from the "LevelNBought" keys; they drive the lock images.
        /// </summary>
        [HideInInspector]
        public bool isLockedLevel2 = true;
        [HideInInspector]
        public bool isLockedLevel3 = true;
        [HideInInspector]
        public bool isLockedLevel4 = true;
    }

    /// <summary>
    /// One entry per selectable weapon; its array index is also the number in its "BoughtWeapon"
    /// key.
    /// </summary>
    [System.Serializable]
    public class WeaponsSetting
    {
        public Transform weapon;
        public string Name = "Weapon";
        public int price = 1000;
        /// <summary>
        /// Restored in Awake from "BoughtWeapon" plus the index, and set by BuyWeapon.
        /// </summary>
        [HideInInspector]
        public bool Bought;
        public int DamageNumber = 50;
        /// <summary>
        /// A capacity of 0 is shown as "Infinity Ammo" instead of a number.
        /// </summary>
        public int CapacityNumber = 50;
    }

    /// <summary>
    /// Panels that Update switches between; exactly one is active for each menuStatus value.
    /// </summary>
    [System.Serializable]
    public class Panels
    {
        public GameObject Start;
        public GameObject Level;
        public GameObject Weapons;
        public GameObject Perks;
        public GameObject NotEnoughMoney;
        public GameObject Loading;
    }

    /// <summary>
    /// Toggles for quality settings 1 to 4, in the same order as the saved "QualitySettings" value.
    /// </summary>
    [System.Serializable]
    public class QualityButtons
    {
        public ToggleGroup toggleGroup;
        public Toggle veryLow;
        public Toggle low;
        public Toggle medium;
        public Toggle high;
    }

    [System.Serializable]
    public class GameControl
    {
        public Toggle VibrationToggle;
        public Toggle buttonsToggle;
        public Toggle tiltToggle;
    }

    [System.Serializable]
    public class Sounds
    {
        public Toggle game;
        public Toggle music;
        public Slider volume;
    }

    public void ClickAchievementButton()
    {
        Social.ShowAchievementsUI();
    }

    public void ClickLeaderBoardButton()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Reports each achievement whose threshold the saved totals reach, always at 100% progress and
    /// with results ignored, so it runs again on every Awake; nothing is sent when the user is
    /// signed out.
    /// </summary>
    public void CheckAchievement()
    {
        if (Social.localUser.authenticated == true)
        {
            int best = PlayerPrefs.GetInt("BestWave", 0);
            int kills = PlayerPrefs.GetInt("AllEnemyKills", 0);

            // Thresholds are checked on their own, so 60 kills reports the 15, 30 and 50 kill
            // achievements.
            if (kills >= 15)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_KILLS_15", 100.0, (bool success) => { });
            }
            if (kills >= 30)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_KILLS_30", 100.0, (bool success) => { });
            }
            if (kills >= 50)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_KILLS_50", 100.0, (bool success) => { });
            }
            if (kills >= 100)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_KILLS_100", 100.0, (bool success) => { });
            }
            if (kills >= 1000)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_KILLS_1000", 100.0, (bool success) => { });
            }

            if (best >= 5)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_WAVE_5", 100.0, (bool success) => { });
            }
            if (best >= 10)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_WAVE_10", 100.0, (bool success) => { });
            }
            if (best >= 20)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_WAVE_20", 100.0, (bool success) => { });
            }
            if (best >= 50)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_WAVE_50", 100.0, (bool success) => { });
            }
            if (best >= 100)
            {
                Social.ReportProgress("ACHIEVEMENT_ID_WAVE_100", 100.0, (bool success) => { });
            }

        }
    }

    /// <summary>
    /// Posts saved best times and total kills to the leaderboards when the user is signed in; the
    /// callbacks ignore the result.
    /// </summary>
    public void CheckLeaderBoard()
    {
        if (Social.localUser.authenticated == true)
        {
            int best = PlayerPrefs.GetInt("AllEnemyKills", 0);
            // Times are saved as float seconds and sent as whole milliseconds, so 12.3456 s
            // becomes 12345.
            long time1 = (long)(PlayerPrefs.GetFloat("BestTime1", 0f) * 1000);
            long time2 = (long)(PlayerPrefs.GetFloat("BestTime2", 0f) * 1000);
            long time3 = (long)(PlayerPrefs.GetFloat("BestTime3", 0f) * 1000);
            long time4 = (long)(PlayerPrefs.GetFloat("BestTime4", 0f) * 1000);

            // A time of 0, the default for a level never finished, is not posted.
            if (time1 > 0)
            {
                Social.ReportScore(time1, "LEADERBOARD_ID_LEVEL_1", (bool success) => { });
            }
            if (time2 > 0)
            {
                Social.ReportScore(time2, "LEADERBOARD_ID_LEVEL_2", (bool success) => { });
            }

            if (time3 > 0)
            {
                Social.ReportScore(time3, "LEADERBOARD_ID_LEVEL_3", (bool success) => { });
            }

            if (time4 > 0)
            {
                Social.ReportScore(time4, "LEADERBOARD_ID_LEVEL_4", (bool success) => { });
            }

            if (best > 0)
            {
                Social.ReportScore(best, "LEADERBOARD_ID_KILLS", (bool success) => { });
            }
        }
    }

    /// <summary>
    /// Turns on only the toggle for the given level and saves it as "ChoosedLevel"; a value outside
    /// 1 to 4 changes no toggle but is still saved.
    /// </summary>
    public void CurrentLevel(int current)
    {
        switch (current)
        {
            case 1:
                levelChooser.level1.isOn = true;
                levelChooser.level2.isOn = false;
                levelChooser.level3.isOn = false;
                levelChooser.level4.isOn = false;
                break;
            case 2:
                levelChooser.level1.isOn = false;
                levelChooser.level2.isOn = true;
                levelChooser.level3.isOn = false;
                levelChooser.level4.isOn = false;
                break;
            case 3:
                levelChooser.level1.isOn = false;
                levelChooser.level2.isOn = false;
                levelChooser.level3.isOn = true;
                levelChooser.level4.isOn = false;
                break;
            case 4:
                levelChooser.level1.isOn = false;
                levelChooser.level2.isOn = false;
                levelChooser.level3.isOn = false;
                levelChooser.level4.isOn = true;
                break;
            default:
                break;
        }
        PlayerPrefs.SetInt("ChoosedLevel", current);
    }

    /// <summary>
    /// Reloads the saved weapon if it differs from the one on show, then sets menuStatus; the panel
    /// itself switches in the next Update.
    /// </summary>
    public void CurrentPanel(int current)
    {

        // The default of 5 means weaponsSetting needs at least six entries while no weapon has
        // been saved.
        if (DefWeaponNumber != PlayerPrefs.GetInt("CurrentWeapon", 5))
        {
            DefWeaponNumber = PlayerPrefs.GetInt("CurrentWeapon", 5);
            foreach (WeaponsSetting wp in weaponsSetting)
            {
                // Entries are compared by reference, so only the chosen entry's model stays
                // active.
                if (wp == weaponsSetting[DefWeaponNumber])
                {
                    wp.weapon.gameObject.SetActive(true);
                    DefWeapon = wp;
                }
                else
                {
                    wp.weapon.gameObject.SetActive(false);
                }
            }
        }
        // Numbers map to panels as 0 Start, 1 Weapons, 2 Level, 3 Perks, 4 Loading; any other
        // number leaves the status unchanged.
        switch (current)
        {
            case 0:
                menuStatus = MenuStatus.Start;
                break;
            case 1:
                menuStatus = MenuStatus.Weapons;
                break;
            case 2:
                menuStatus = MenuStatus.Level;
                break;
            case 3:
                menuStatus = MenuStatus.Perks;
                break;
            case 4:
                menuStatus = MenuStatus.Loading;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Buys the weapon on show if it is not yet owned and the balance covers its price; otherwise,
    /// for either reason, it opens the NotEnoughMoney panel.
    /// </summary>
    public void BuyWeapon()
    {
        if (myMoney >= weaponsSetting[DefWeaponNumber].price && weaponsSetting[DefWeaponNumber].Bought == false)
        {
            // The purchase is saved under the weapon's index, which Awake reads back into Bought.
            PlayerPrefs.SetInt("BoughtWeapon" + DefWeaponNumber, 1);
            myMoney = myMoney - weaponsSetting[DefWeaponNumber].price;
            if (myMoney <= 0)
            {
                myMoney = 0;
            }
            PlayerPrefs.SetInt("MyMoney", myMoney);
            weaponsSetting[DefWeaponNumber].Bought = true;
        }
        else
        {
            menuPanels.NotEnoughMoney.SetActive(true);
        }
    }

    /// <summary>
    /// Refreshes level labels and locks from PlayerPrefs: a bought level shows its best time, a
    /// locked one shows the price.
    /// </summary>
    public void CheckLevelLocked()
    {
        // Best times are shown in seconds with two decimals, e.g. "Best Time: 42.50 s".
        levelChooser.bestTime1.text = "Best Time: " + PlayerPrefs.GetFloat("BestTime1", 0f).ToString("F2") + " s";
        if (PlayerPrefs.GetInt("Level2Bought", 0) == 1)
        {
            levelChooser.isLockedLevel2 = false;
            levelChooser.bestTime2.text = "Best Time: " + PlayerPrefs.GetFloat("BestTime2", 0f).ToString("F2") + " s";
        }
        else
        {
            levelChooser.isLockedLevel2 = true;
            levelChooser.bestTime2.text = "Price: 25000";
        }
        if (PlayerPrefs.GetInt("Level3Bought", 0) == 1)
        {
            levelChooser.isLockedLevel3 = false;
            levelChooser.bestTime3.text = "Best Time: " + PlayerPrefs.GetFloat("BestTime3", 0f).ToString("F2") + " s";
        }
        else
        {
            levelChooser.isLockedLevel3 = true;
            levelChooser.bestTime3.text = "Price: 25000";
        }
        if (PlayerPrefs.GetInt("Level4Bought", 0) == 1)
        {
            levelChooser.isLockedLevel4 = false;
            levelChooser.bestTime4.text = "Best Time: " + PlayerPrefs.GetFloat("BestTime4", 0f).ToString("F2") + " s";
        }
        else
        {
            levelChooser.isLockedLevel4 = true;
            levelChooser.bestTime4.text = "Price: 25000";
        }

        // Each lock image is visible exactly when its level is still locked.
        levelChooser.lockImage2.SetActive(levelChooser.isLockedLevel2);
        levelChooser.lockImage3.SetActive(levelChooser.isLockedLevel3);
        levelChooser.lockImage4.SetActive(levelChooser.isLockedLevel4);
    }

    /// <summary>
    /// Records which level the buy button acts on.
    /// </summary>
    public void SelectLevel(int level)
    {
        selectedLevel = level;
    }

    /// <summary>
    /// Every level costs 25000; the balance check comes first, so a short balance shows
    /// NotEnoughMoney whatever level is selected.
    /// </summary>
    public void BuyLevel()
    {
        if (myMoney >= 25000)
        {
            // For levels 2 to 4, each case saves the purchase and the new balance, refreshes the
            // lock display and selects the new level; any other selectedLevel falls to default and
            // nothing is charged.
            switch (selectedLevel)
            {
                case 2:
                    PlayerPrefs.SetInt("Level2Bought", 1);
                    myMoney = myMoney - 25000;
                    if (myMoney <= 0)
                    {
                        myMoney = 0;
                    }
                    PlayerPrefs.SetInt("MyMoney", myMoney);
                    CheckLevelLocked();
                    CurrentLevel(2);
                    break;
                case 3:
                    PlayerPrefs.SetInt("Level3Bought", 1);
                    myMoney = myMoney - 25000;
                    if (myMoney <= 0)
                    {
                        myMoney = 0;
                    }
                    PlayerPrefs.SetInt("MyMoney", myMoney);
                    CheckLevelLocked();
                    CurrentLevel(3);
                    break;
                case 4:
                    PlayerPrefs.SetInt("Level4Bought", 1);
                    myMoney = myMoney - 25000;
                    if (myMoney <= 0)
                    {
                        myMoney = 0;
                    }
                    PlayerPrefs.SetInt("MyMoney", myMoney);
                    CheckLevelLocked();
                    CurrentLevel(4);
                    break;
                default:
                    break;
            }
        }
        else
        {
            menuPanels.NotEnoughMoney.SetActive(true);
        }
    }

    /// <summary>
    /// Steps to the next weapon, wrapping at the end, updates the stat texts and shows only that
    /// weapon's model.
    /// </summary>
    public void NextWeapon()
    {
        DefWeaponNumber++;

        // Mathf.Repeat wraps the index, e.g. with 8 weapons, 7 + 1 = 8 becomes 0.
        DefWeaponNumber = (int)Mathf.Repeat(DefWeaponNumber, weaponsSetting.Length);

        DamageText.text = "Damage: " + weaponsSetting[DefWeaponNumber].DamageNumber;

        if (weaponsSetting[DefWeaponNumber].CapacityNumber == 0)
        {
            CapacityText.text = "Infinity Ammo";
        }
        else
        {
            CapacityText.text = "Capacity: " + weaponsSetting[DefWeaponNumber].CapacityNumber;
        }
        foreach (WeaponsSetting wp in weaponsSetting)
        {
            if (wp == weaponsSetting[DefWeaponNumber])
            {
                wp.weapon.gameObject.SetActive(true);
                DefWeapon = wp;
            }
            else
            {
                wp.weapon.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Steps to the previous weapon, the mirror of NextWeapon.
    /// </summary>
    public void BackWeapon()
    {
        DefWeaponNumber--;

        // A negative index wraps to the end, e.g. 0 - 1 = -1 becomes 7 with 8 weapons.
        DefWeaponNumber = (int)Mathf.Repeat(DefWeaponNumber, weaponsSetting.Length);

        DamageText.text = "Damage: " + weaponsSetting[DefWeaponNumber].DamageNumber;

        if (weaponsSetting[DefWeaponNumber].CapacityNumber == 0)
        {
            CapacityText.text = "Infinity Ammo";
        }
        else
        {
            CapacityText.text = "Capacity: " + weaponsSetting[DefWeaponNumber].CapacityNumber;
        }

        foreach (WeaponsSetting wp in weaponsSetting)
        {
            if (wp == weaponsSetting[DefWeaponNumber])
            {
                wp.weapon.gameObject.SetActive(true);
                DefWeapon = wp;
            }
            else
            {
                wp.weapon.gameObject.SetActive(false);
            }
        }
    }

    public void ClickExitButton()
    {
        Application.Quit();
    }

    /// <summary>
    /// Saves the control mode: 0 is tilt, and any other value is saved as 1, buttons.
    /// </summary>
    public void ControlMode(int mode)
    {
        if (mode == 0)
        {
            PlayerPrefs.SetInt("ControlMode", 0);
        }
        else
        {
            PlayerPrefs.SetInt("ControlMode", 1);
        }
    }

    /// <summary>
    /// Reloads the current scene, so Awake runs again and rebuilds the menu from PlayerPrefs.
    /// </summary>
    public void RestartGame()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// After every key is deleted, the reload seeds the defaults again: money from the inspector,
    /// weapons 0 and 5 owned, quality 3 and volume 1.
    /// </summary>
    public void EraseSave()
    {
        PlayerPrefs.DeleteAll();
        RestartGame();
    }

    /// <summary>
    /// The flag is inverted: 0 means vibration is on.
    /// </summary>
    public void VibrationActive()
    {
        if (gameControl.VibrationToggle.isOn)
        {
            PlayerPrefs.SetInt("VibrationActive", 0);
        }
        else
        {
            PlayerPrefs.SetInt("VibrationActive", 1);
        }
    }

    /// <summary>
    /// Applies the slider volume at once and saves it.
    /// </summary>
    public void GameVolumeRefrash()
    {
        AudioListener.volume = sounds.volume.value;
        PlayerPrefs.SetFloat("GameVolume", AudioListener.volume);
    }

    /// <summary>
    /// Saves both sound toggles, with 0 meaning on, then applies them through GetSoundSetting.
    /// </summary>
    public void RefrashSound()
    {
        if (sounds.game.isOn)
        {
            PlayerPrefs.SetInt("GameSound", 0);
        }
        else
        {
            PlayerPrefs.SetInt("GameSound", 1);
        }


        if (sounds.music.isOn)
        {
            PlayerPrefs.SetInt("MusicSound", 0);
        }
        else
        {
            PlayerPrefs.SetInt("MusicSound", 1);
        }
        GetSoundSetting();
    }

    /// <summary>
    /// Applies the saved sound flags and volume and syncs the toggles and slider to them; GetInt
    /// returns 0 for a missing key, so sound and music default to on.
    /// </summary>
    void GetSoundSetting()
    {
        // Game sound off pauses the AudioListener, which stops all audio except sources set to
        // ignore the listener pause.
        if (PlayerPrefs.GetInt("GameSound") == 0)
        {
            AudioListener.pause = false;
            sounds.game.isOn = true;
        }
        else
        {
            AudioListener.pause = true;
            sounds.game.isOn = false;
        }

        if (PlayerPrefs.GetInt("MusicSound") == 0)
        {
            music.mute = false;
            sounds.music.isOn = true;
        }
        else
        {
            music.mute = true;
            sounds.music.isOn = false;
        }
        // Relies on Awake having replaced a missing or zero "GameVolume" with 1; otherwise the
        // volume would load as 0.
        AudioListener.volume = PlayerPrefs.GetFloat("GameVolume");
        sounds.volume.value = AudioListener.volume;
    }

    /// <summary>
    /// Shows the toggle for quality 1 to 4 and applies quality level quality - 1, e.g. 3 gives
    /// quality index 2.
    /// </summary>
    void GetQualitySetting(int quality)
    {
        // Clears the group first, so the toggle for the new quality ends up as the only one on.
        qualityButtons.toggleGroup.SetAllTogglesOff();
        switch (quality)
        {
            case 1:
                qualityButtons.veryLow.isOn = true;
                break;
            case 2:
                qualityButtons.low.isOn = true;
                break;
            case 3:
                qualityButtons.medium.isOn = true;
                break;
            case 4:
                qualityButtons.high.isOn = true;
                break;
            default:
                break;
        }
        // The true argument also applies expensive changes such as anti-aliasing.
        QualitySettings.SetQualityLevel((quality - 1), true);
    }

    /// <summary>
    /// Saves the chosen quality, 1 to 4, and applies it.
    /// </summary>
    public void SetQuality(int quality)
    {
        PlayerPrefs.SetInt("QualitySettings", quality);
        GetQualitySetting(quality);
    }

    /// <summary>
    /// Sets up the menu on every scene load: time, panel, level locks, perks, sign-in, stats,
    /// controls, sound, quality, then weapons and money.
    /// </summary>
    void Awake()
    {
        // Sets time scale back to 1 in case a scene left it changed.
        Time.timeScale = 1;
        // DefWeaponNumber is still 0 here, so unless the saved weapon is 0 this call also
        // activates the saved weapon.
        CurrentPanel(0);
        CurrentLevel(1);
        CheckLevelLocked();

        // Restores perk choices from the static flags, which last across scene loads.
        playerPerks.vest.isOn = vestActive;
        playerPerks.startWave.isOn = startWaveActive;
        playerPerks.slowZombie.isOn = slowZombieActive;
        playerPerks.ammoBoost.isOn = ammoBoostActive;

        // Makes Google Play Games the Social platform, so the Social calls in this class go to it.
        GooglePlayGames.PlayGamesPlatform.Activate();
        if (Social.localUser.authenticated == false)
        {
            // The sign-in result is not awaited, so the checks below report only if the user is
            // already signed in at this point.
            Social.localUser.Authenticate((bool success) => { });
        }

        CheckAchievement();
        CheckLeaderBoard();

        int best = PlayerPrefs.GetInt("BestWave", 0);
        int kills = PlayerPrefs.GetInt("AllEnemyKills", 0);
        AllDistanceText.text = "Wave: " + best.ToString();
        AllKillsText.text = "Kills: " + kills.ToString();

        if (PlayerPrefs.GetInt("VibrationActive") == 0)
        {
            gameControl.VibrationToggle.isOn = true;
        }
        else
        {
            gameControl.VibrationToggle.isOn = false;
        }

        // A missing key defaults to 1, buttons; 0 selects tilt.
        if (PlayerPrefs.GetInt("ControlMode", 1) == 0)
        {
            gameControl.tiltToggle.isOn = true;
            gameControl.buttonsToggle.isOn = false;
        }
        else
        {
            gameControl.tiltToggle.isOn = false;
            gameControl.buttonsToggle.isOn = true;
        }
        // Saves the mode read above, which writes the default to PlayerPrefs on a first run.
        ControlMode(PlayerPrefs.GetInt("ControlMode", 1));

        // Zero, which is also the default when the key is missing, is treated as unset and
        // replaced by full volume 1.
        if (PlayerPrefs.GetFloat("GameVolume") == 0)
        {
            PlayerPrefs.SetFloat("GameVolume", 1f);
            AudioListener.volume = PlayerPrefs.GetFloat("GameVolume");
        }

        GetSoundSetting();

        // A quality of 0 means none is saved, so medium (3) is saved and applied.
        if (PlayerPrefs.GetInt("QualitySettings") == 0)
        {
            PlayerPrefs.SetInt("QualitySettings", 3);
            GetQualitySetting(3);
        }
        else
        {
            GetQualitySetting(PlayerPrefs.GetInt("QualitySettings"));
        }

        // Weapons 0 and 5 are always marked owned, so the default weapon, 5, can be used without
        // buying it.
        PlayerPrefs.SetInt("BoughtWeapon0", 1);
        PlayerPrefs.SetInt("BoughtWeapon5", 1);

        // DefWeapon is set from the saved index, then set again by the loop below.
        DefWeaponNumber = PlayerPrefs.GetInt("CurrentWeapon", 5);
        DefWeapon = weaponsSetting[DefWeaponNumber];
        int num = 0;
        foreach (WeaponsSetting wp in weaponsSetting)
        {
            // num follows the foreach position, so it matches each entry's array index.
            if (PlayerPrefs.GetInt("BoughtWeapon" + num) == 1)
            {
                wp.Bought = true;
                // The balance is loaded or seeded only inside the owned branch; weapon 0 is always
                // owned, so this runs whenever the array has entries.
                if (!PlayerPrefs.HasKey("MyMoney"))
                {
                    PlayerPrefs.SetInt("MyMoney", myMoney);
                }
                else
                {
                    myMoney = PlayerPrefs.GetInt("MyMoney");
                }
            }

            // Only the saved weapon's model stays active.
            if (wp == weaponsSetting[DefWeaponNumber])
            {
                wp.weapon.gameObject.SetActive(true);
                DefWeapon = wp;
            }
            else
            {
                wp.weapon.gameObject.SetActive(false);
            }
            num++;
        }
    }

    /// <summary>
    /// Charges the cost of the active perks, saves the balance and loads the "Game" scene; if the
    /// balance is too small it shows NotEnoughMoney instead.
    /// </summary>
    public void StartGame()
    {
        if (myMoney >= PerksCost)
        {
            // Volume is set to 0 before the interstitial call, and the next menu Awake restores it
            // from PlayerPrefs.
            AudioListener.volume = 0f;
            Ads.GetInstance().ShowInterstitialFirst();
            myMoney = myMoney - PerksCost;
            if (myMoney <= 0)
            {
                myMoney = 0;
            }
            PlayerPrefs.SetInt("MyMoney", myMoney);
            // Sets the Loading status before the scene load.
            CurrentPanel(4);
            Application.LoadLevel("Game");
        }
        else
        {
            menuPanels.NotEnoughMoney.SetActive(true);
        }
    }

    /// <summary>
    /// Runs every frame: handles Escape, recomputes perk costs and flags, refreshes money and
    /// weapon labels, and shows the panel that matches menuStatus.
    /// </summary>
    void Update()
    {
        if (menuStatus == MenuStatus.Start)
        {
            // Escape quits the app only on the Start panel.
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
            }
        }

        // Each active perk adds 500, so two perks set PerksCost to 1000.
        if (playerPerks.vest.isOn)
        {
            playerPerks.vestEquip.text = "ACTIVE";
            cost1 = 500;
            vestActive = true;
        }
        else
        {
            playerPerks.vestEquip.text = "EQUIP";
            cost1 = 0;
            vestActive = false;
        }

        if (playerPerks.startWave.isOn)
        {
            playerPerks.startWaveEquip.text = "ACTIVE";
            cost2 = 500;
            startWaveActive = true;
        }
        else
        {
            playerPerks.startWaveEquip.text = "EQUIP";
            cost2 = 0;
            startWaveActive = false;
        }

        if (playerPerks.slowZombie.isOn)
        {
            playerPerks.slowZombieEquip.text = "ACTIVE";
            cost3 = 500;
            slowZombieActive = true;
        }
        else
        {
            playerPerks.slowZombieEquip.text = "EQUIP";
            cost3 = 0;
            slowZombieActive = false;
        }

        if (playerPerks.ammoBoost.isOn)
        {
            playerPerks.ammoBoostEquip.text = "ACTIVE";
            cost4 = 500;
            ammoBoostActive = true;
        }
        else
        {
            playerPerks.ammoBoostEquip.text = "EQUIP";
            cost4 = 0;
            ammoBoostActive = false;
        }
        PerksCost = cost1 + cost2 + cost3 + cost4;
        SumPerkText.text = PerksCost.ToString();

        myMoneyText.text = "Total: " + myMoney.ToString();
        myMoneyText2.text = "Total: " + myMoney.ToString();

        // An owned weapon is saved as "CurrentWeapon" each frame it is on show, so browsing to it
        // selects it; browsing to a locked weapon keeps the last owned choice.
        if (weaponsSetting[DefWeaponNumber].Bought)
        {
            weaponNameText.text = weaponsSetting[DefWeaponNumber].Name;
            weaponPriceText.text = "Unlocked";
            weaponLocked.gameObject.SetActive(false);
            PlayerPrefs.SetInt("CurrentWeapon", DefWeaponNumber);
            weaponPriceText.color = Color.green;
            weaponNameText.enabled = true;
            weaponPriceText.enabled = true;
            buyButton.gameObject.SetActive(false);
        }
        else
        {
            weaponLocked.gameObject.SetActive(true);
            weaponNameText.text = weaponsSetting[DefWeaponNumber].Name;
            weaponPriceText.text = "Cost: " + weaponsSetting[DefWeaponNumber].price.ToString();
            weaponPriceText.color = Color.red;
            buyButton.gameObject.SetActive(true);
        }

        // Activates exactly one panel for the current status; on the Weapons panel it also
        // refreshes the damage and capacity texts.
        switch (menuStatus)
        {
            case MenuStatus.Start:
                menuPanels.Start.SetActive(true);
                menuPanels.Level.SetActive(false);
                menuPanels.Weapons.SetActive(false);
                menuPanels.Perks.SetActive(false);
                menuPanels.Loading.SetActive(false);
                break;

            case MenuStatus.Weapons:
                menuPanels.Start.SetActive(false);
                menuPanels.Level.SetActive(false);
                menuPanels.Weapons.SetActive(true);
                menuPanels.Perks.SetActive(false);
                menuPanels.Loading.SetActive(false);
                DamageText.text = "Damage: " + weaponsSetting[DefWeaponNumber].DamageNumber;
                if (weaponsSetting[DefWeaponNumber].CapacityNumber == 0)
                {
                    CapacityText.text = "Infinity Ammo";
                }
                else
                {
                    CapacityText.text = "Capacity: " + weaponsSetting[DefWeaponNumber].CapacityNumber;
                }
                break;

            case MenuStatus.Level:
                menuPanels.Start.SetActive(false);
                menuPanels.Level.SetActive(true);
                menuPanels.Weapons.SetActive(false);
                menuPanels.Perks.SetActive(false);
                menuPanels.Loading.SetActive(false);
                break;

            case MenuStatus.Perks:
                menuPanels.Start.SetActive(false);
                menuPanels.Level.SetActive(false);
                menuPanels.Weapons.SetActive(false);
                menuPanels.Perks.SetActive(true);
                menuPanels.Loading.SetActive(false);
                break;

            case MenuStatus.Loading:
                menuPanels.Start.SetActive(false);
                menuPanels.Level.SetActive(false);
                menuPanels.Weapons.SetActive(false);
                menuPanels.Perks.SetActive(false);
                menuPanels.Loading.SetActive(true);
                break;
            default:
                break;
        }
    }
}
