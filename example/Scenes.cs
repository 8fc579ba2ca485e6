//the two scenes, built in code and wired as the inspector would; art and sound are blank placeholders
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Index i of weaponNames keys every parallel array below and the weapon lists built from it;
    /// Game also hard-codes indices, such as 1 for the six-shot weapon and 5 for the two-unit
    /// range, so all must be reordered together.
    /// </summary>
    public static readonly string[] weaponNames = { "Pistol", "Shotgun", "Crossbow", "Minigun", "Flamer", "Chainsaw" };
    static readonly int[] prices = { 0, 3000, 5000, 15000, 20000, 0 };
    static readonly int[] damage = { 50, 25, 100, 35, 20, 40 };
    static readonly int[] capacity = { 12, 8, 5, 100, 50, 0 };
    static readonly float[] fireTimes = { 0.5f, 1f, 1.2f, 0.1f, 0.1f, 0.3f };
    static readonly GunMode[] gunModes = { GunMode.Gun, GunMode.Gun, GunMode.Gun, GunMode.MiniGun, GunMode.Flamer, GunMode.Chainsaw };

    /// <summary>
    /// Clearing first keeps a second call from duplicating entries; the order makes MainMenu index
    /// 0 and Game index 1.
    /// </summary>
    public static void Register()
    {
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(("MainMenu", MainMenu));
        SceneManager.scenes.Add(("Game", Game));
    }

    /// <summary>
    /// A null parent makes a root object; inactive objects are still created and then switched off.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        var o = new GameObject(name, parent?.transform);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// The new() constraint lets the helper add any component with a parameterless constructor to a
    /// fresh object.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static Text Label(string name, GameObject parent) => Add<Text>(name, parent);

    /// <summary>
    /// Without a group the switch stands alone; the quality switches pass the shared group.
    /// </summary>
    static Toggle Switch(string name, GameObject parent, ToggleGroup group = null)
    {
        var t = Add<Toggle>(name, parent);
        t.group = group;
        return t;
    }

    /// <summary>
    /// The clip, named after its object, lasts length seconds, 1 unless given.
    /// </summary>
    static AudioSource Sound(string name, GameObject parent, float length = 1)
    {
        var s = Add<AudioSource>(name, parent);
        s.clip = new AudioClip { name = name, length = length };
        return s;
    }

    static AnimationClip Clip(string name) => new AnimationClip { name = name };

    public static void MainMenu()
    {
        var canvas = Obj("Canvas", null);
        // MainMenuUI sits at the root, not under Canvas, so Show never lists it as a panel.
        var menu = Obj("MainMenuUI", null).AddComponent<MainMenuUI>();
        var start = Obj("Start", canvas);
        var weapons = Obj("Weapons", canvas, false);
        var level = Obj("Level", canvas, false);
        var perks = Obj("Perks", canvas, false);
        // Of the menu panels only Start is left active; the others start switched off.
        menu.menuPanels = new MainMenuUI.Panels { Start = start, Weapons = weapons, Level = level, Perks = perks, NotEnoughMoney = Obj("NotEnoughMoney", canvas, false), Loading = Obj("Loading", canvas, false) };

        menu.AllDistanceText = Label("BestWave", start);
        menu.AllKillsText = Label("AllKills", start);
        var settings = Obj("Settings", start);
        menu.sounds = new MainMenuUI.Sounds { game = Switch("GameSound", settings), music = Switch("MusicSound", settings), volume = Add<Slider>("Volume", settings) };
        menu.gameControl = new MainMenuUI.GameControl { VibrationToggle = Switch("Vibration", settings), buttonsToggle = Switch("Buttons", settings), tiltToggle = Switch("Tilt", settings) };
        // The Quality object holding the ToggleGroup is a sibling of the four quality switches,
        // which join the group by reference, not by parenting.
        var quality = Add<ToggleGroup>("Quality", settings);
        menu.qualityButtons = new MainMenuUI.QualityButtons { toggleGroup = quality, veryLow = Switch("VeryLow", settings, quality), low = Switch("Low", settings, quality), medium = Switch("Medium", settings, quality), high = Switch("High", settings, quality) };
        // Music lives at the root, outside every panel.
        menu.music = Sound("Music", null);

        // One entry per weapon, each with an empty child of the Weapons panel; the index picks the
        // numbers, so Minigun (i = 3) costs 15000 with damage 35 and capacity 100.
        menu.weaponsSetting = weaponNames.Select((n, i) => new MainMenuUI.WeaponsSetting { weapon = Obj(n, weapons).transform, Name = n, price = prices[i], DamageNumber = damage[i], CapacityNumber = capacity[i] }).ToArray();
        menu.weaponNameText = Label("WeaponName", weapons);
        menu.weaponPriceText = Label("WeaponPrice", weapons);
        menu.DamageText = Label("Damage", weapons);
        menu.CapacityText = Label("Capacity", weapons);
        menu.weaponLocked = Add<Image>("Locked", weapons);
        menu.buyButton = Add<Button>("Buy", weapons);
        menu.myMoneyText = Label("Money", weapons);

        // Level 1 gets no lock object; levels 2 to 4 each do.
        menu.levelChooser = new MainMenuUI.Levels
        {
            level1 = Switch("Level1", level), bestTime1 = Label("BestTime1", level),
            level2 = Switch("Level2", level), bestTime2 = Label("BestTime2", level), lockImage2 = Obj("Lock2", level),
            level3 = Switch("Level3", level), bestTime3 = Label("BestTime3", level), lockImage3 = Obj("Lock3", level),
            level4 = Switch("Level4", level), bestTime4 = Label("BestTime4", level), lockImage4 = Obj("Lock4", level)
        };
        menu.myMoneyText2 = Label("Money2", level);

        menu.playerPerks = new MainMenuUI.Perks
        {
            vest = Switch("Vest", perks), vestEquip = Label("VestEquip", perks),
            startWave = Switch("StartWave", perks), startWaveEquip = Label("StartWaveEquip", perks),
            slowZombie = Switch("SlowZombie", perks), slowZombieEquip = Label("SlowZombieEquip", perks),
            ammoBoost = Switch("AmmoBoost", perks), ammoBoostEquip = Label("AmmoBoostEquip", perks)
        };
        menu.SumPerkText = Label("PerksCost", perks);

        Obj("Ads", null).AddComponent<Ads>();
        var rate = Obj("RateDialog", null).AddComponent<RateDialog>();
        rate.RatePanel = Obj("RatePanel", canvas);
        rate.packageName = "com.zombierunner.game";
        rate.developerName = "ZombieRunnerStudio";
    }

    public static void Game()
    {
        var canvas = Obj("Canvas", null);
        var ui = Obj("GamePlayUI", null).AddComponent<GamePlayUI>();
        var game = Obj("Game", canvas);
        var pause = Obj("Pause", canvas);
        var finish = Obj("Finish", canvas);
        // Every gameplay panel starts active except Loading.
        ui.gamePanels = new GamePlayUI.Panels { Game = game, Pause = pause, Wvideo = Obj("Wvideo", canvas), Finish = finish, TapToStart = Obj("TapToStart", canvas), Loading = Obj("Loading", canvas, false), Weapons = Obj("Weapons", canvas) };
        // The two control buttons are plain objects carrying an Outline under Pause; the two
        // control panels sit under Game.
        ui.gameControl = new GamePlayUI.GameControl
        {
            TiltControlButton = Add<Outline>("TiltControl", pause).gameObject, SimpleControlButton = Add<Outline>("SimpleControl", pause).gameObject,
            TiltControlPanel = Obj("TiltPanel", game), SimpleControlPanel = Obj("ButtonsPanel", game)
        };
        ui.enemysKillText = Label("Kills", game);
        ui.currentTime = Label("Time", game);
        ui.bestTime = Label("Best", game);
        ui.finishPanel = new GamePlayUI.FinishPanel { bestTime = Label("FinishBest", finish), enemysKill = Label("FinishKills", finish), mytime = Label("FinishTime", finish), score = Label("Score", finish) };
        ui.Score2X = Add<Button>("Score2X", finish);
        ui.music = Sound("Music", null);
        ui.click = Sound("Click", null);

        var player = Obj("Player", null);
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
        player.AddComponent<AudioSource>();
        var control = player.AddComponent<PlayerControl>();
        var weapons = player.AddComponent<WeaponsControl>();
        // The camera is a child of the player, 0.6 above its origin, so with the player at height
        // 1 it looks from 1.6.
        var camera = Add<Camera>("Main Camera", player);
        camera.gameObject.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 0.6f, 0);
        control.mainCamera = camera;
        control.WControlScript = weapons;
        control.gamePlayUIScript = ui;
        control.myAnimator = player.AddComponent<Animator>();
        control.myAnimator.enabled = false;
        control.hitAudioSource = Sound("Hit", player, 0.5f);
        control.stepsAudioSource = Add<AudioSource>("Steps", player);
        control.stepAudioClips = new[] { new AudioClip { name = "step1" }, new AudioClip { name = "step2" } };
        weapons.bloodParticle = Engine.Prefab("Blood");
        weapons.bloodParticle.AddComponent<ParticleSystem>();
        var shell = Engine.Prefab("Shell");
        shell.AddComponent<Rigidbody>();
        // Each weapon is a child of the camera and starts inactive, so Show reports weapon none
        // until one is switched on.
        weapons.weapons = weaponNames.Select((n, i) =>
        {
            var w = Add<WeaponComponents>(n, camera.gameObject);
            w.gameObject.SetActive(false);
            w.gameObject.AddComponent<Animation>();
            w.gameObject.AddComponent<AudioSource>();
            w.gunMode = gunModes[i];
            w.firePower = damage[i];
            w.fireTime = fireTimes[i];
            // Index 1 fires six shots per trigger and the rest one; index 5 reaches 2 units and
            // the rest 100.
            w.maxBulletsShot = i == 1 ? 6 : 1;
            w.fireDistance = i == 5 ? 2 : 100;
            w.components = new WeaponComponents.WComponents
            {
                animations = new WeaponComponents.Animations { idle = Clip("idle"), fire = Clip("fire"), hide = Clip("hide") },
                sounds = new WeaponComponents.Sounds { ready = new AudioClip { name = "ready" }, fire = new AudioClip { name = "fire" } },
                muzzle = i <= 1 || i == 3 ? Obj("Muzzle", w.gameObject, false).transform : null,
                shellPoint = i <= 1 ? Obj("ShellPoint", w.gameObject).transform : null,
                shellPrefab = i <= 1 ? shell : null,
                arrow = i == 2 ? Obj("Arrow", w.gameObject).transform : null,
                miniGunbarrels = i == 3 ? Add<AudioSource>("Barrels", w.gameObject).transform : null,
                flamerParticle = i == 4 ? Add<ParticleSystem>("Flame", w.gameObject) : null
            };
            return w.gameObject;
        }).ToArray();
        ui.player = player.transform;

        var objects = Obj("LevelObjects", null);
        var creator = objects.AddComponent<LevelCreator>();
        // Four level roots; skyBoxes and fogColors follow the same order, so index 2 is laboratory
        // with its green-tinted fog.
        creator.levels = new[] { "canal", "yaklassic", "laboratory", "dock" }.Select(n => Obj(n, objects).transform).ToArray();
        // Twelve spawn points parented to the player, so they move with it; i % 3 sets both
        // offsets, x = -2, 0 or 2 and z = 30, 45 or 60, so i = 4 gives (0, 0, 45) and each of the
        // three positions is used four times.
        creator.spawnPositions = Enumerable.Range(0, 12).Select(i =>
        {
            var spawn = Add<GizmoObject>("Spawn" + i, player);
            spawn.transform.localPosition = new Vector3((i % 3 - 1) * 2, 0, 30 + i % 3 * 15);
            return spawn.transform;
        }).ToArray();
        var zombie = Engine.Prefab("Zombie");
        // The flesh tag is what Show counts as zombies.
        zombie.tag = "flesh";
        zombie.AddComponent<ZombieControl>();
        zombie.AddComponent<DestroyObject>();
        zombie.AddComponent<Collider>();
        creator.zombies = new[] { zombie };
        // Sky materials take the level's name plus Sky, for example canalSky.
        creator.skyBoxes = creator.levels.Select(l => new Material { name = l.gameObject.name + "Sky" }).ToArray();
        creator.fogColors = new[] { Color.grey, new Color(0.3f, 0.3f, 0.4f), new Color(0.2f, 0.4f, 0.2f), new Color(0.4f, 0.4f, 0.5f) };
        creator.sounds = new LevelCreator.MySoundManager { Rain = Sound("Rain", objects), Dock_horn = Sound("Dock_horn", objects, 3), Dock_water = Sound("Dock_water", objects), Canal_alarm = Sound("Canal_alarm", objects), Wave_dramatic = Sound("Wave_dramatic", objects, 2) };
        creator.player = player.transform;
        creator.rainPrefab = Obj("RainDrops", objects);
        creator.waveText = Label("Wave", game);
        creator.waveText.gameObject.AddComponent<Animator>();

        //along the way ahead
        var track = Obj("Track", null);
        // Three ammo boxes at z = 20, 60 and 100, each a trigger tagged ammo holding one inactive
        // child per weapon name.
        for (int a = 0; a < 3; a++)
        {
            var ammo = Add<RandomAmmo>("AmmoBox" + a, track);
            ammo.gameObject.tag = "ammo";
            ammo.gameObject.AddComponent<Collider>().isTrigger = true;
            ammo.transform.position = new Vector3(0, 1, 20 + a * 40);
            ammo.randomList = new List<int>();
            ammo.weapons = weaponNames.Select(n => Obj(n + "Ammo", ammo.gameObject, false)).ToArray();
        }
        // The wall's collider is centred at z 60 and 30 long, so it spans z 45 to 75 at x = 3; the
        // two fog triggers stand across the track at z 110 and 140.
        Part("Wall", "wall", new Vector3(3, 1, 60), new Vector3(1, 2, 30), false);
        Part("Jumper", "jumper", new Vector3(0, 0.25f, 90), new Vector3(2, 0.5f, 1), false);
        Part("FogStart", "StartFog", new Vector3(0, 1, 110), new Vector3(20, 4, 1), true);
        Part("FogEnd", "FinishFog", new Vector3(0, 1, 140), new Vector3(20, 4, 1), true);
    }

    /// <summary>
    /// Must run after the Track object exists, since the parent is looked up by name.
    /// </summary>
    static void Part(string name, string tag, Vector3 position, Vector3 size, bool trigger)
    {
        var c = Add<Collider>(name, GameObject.Find("Track"));
        c.gameObject.tag = tag;
        c.transform.position = position;
        c.size = size;
        c.isTrigger = trigger;
    }
}
