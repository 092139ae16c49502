// Does the host's part that Unity's scene files do: builds in code the objects a scene of the game
// holds, under the names the scripts look up. Shapes and art are blank.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneBuilder
{
    /// <summary>
    /// localPosition is set after parenting, so x, y and z are offsets from the parent: a child at
    /// z 8 of a group at z 2000 sits at world z 2008.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// These objects are templates; Laser.Shoot and the spawn masters copy them through
    /// Instantiate.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject go = GameObject.Prefab(name);
        go.tag = tag;
        return go;
    }

    /// <summary>
    /// The tween starts disabled with value already at from, so it holds still until PlayForward or
    /// PlayReverse enables it. Fade(BlackScreen, 1, 0, 2) holds 1, then falls to 0 over 2 real
    /// seconds once played.
    /// </summary>
    static TweenAlpha Fade(GameObject go, float from, float to, float duration = 1f)
    {
        var tween = go.AddComponent<TweenAlpha>();
        tween.from = tween.value = from;
        tween.to = to;
        tween.duration = duration;
        tween.enabled = false;
        return tween;
    }

    /// <summary>
    /// answering sets whether the collider starts enabled. Touch refuses an object with a disabled
    /// collider, so buttons made with false ignore touches until a script enables their collider.
    /// </summary>
    static UIButton Button(string name, GameObject parent, bool answering, Action onClick = null)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<BoxCollider>().enabled = answering;
        var button = go.AddComponent<UIButton>();
        if (onClick != null) button.onClick.Add(onClick);
        return button;
    }

    static UILabel Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<UILabel>();
    }

    /// <summary>
    /// Loads a scene as the level map would: the chosen difficulty is stored first, and the scene
    /// starts with its first frame.
    /// </summary>
    public static void Load(string scene, int difficulty)
    {
        Engine.Reset();
        // Stored before any object exists, so each script that reads the "difficulty" pref when it
        // starts sees the chosen value.
        PlayerPrefs.SetInt("difficulty", difficulty);
        SceneManager.SetActiveScene(scene);
        Build(scene);
        // The first frame runs only after every object is built. That lets scripts find all the
        // named objects when they start, and it lets OptionControl take its TweenAlpha in Start
        // before a close or open click can reach it.
        Engine.Step();
    }

    static void Build(string scene)
    {
        // Any other scene, "Level 1" and "Level 2" alike, is built as a level.
        bool tutorial = scene == "Tutorial", endless = scene == "Endless";

        // Prefabs: effects, shots, meteoroids and orbs.
        GameObject explosion = Effect("Explosion");
        GameObject absorb = Effect("Absorb");
        // Small meteoroids have 1 health, 10 points and radius 1; big ones have 3, 30 and 1.5. The
        // tutorial copies made in TutorialGroups use the same values.
        GameObject small = Meteoroid("Small_Meteoroid", 1f, 10, 1f, explosion);
        GameObject big = Meteoroid("Meteoroid", 3f, 30, 1.5f, explosion);
        GameObject scoreOrb = Orb<ScorePoints>(Prefab("ScoreOrb"), absorb);
        GameObject powerOrb = Orb<HealthPoints>(Prefab("PowerOrb"), absorb);

        GameObject laser = Prefab("BlueLaser");
        var laserType = laser.AddComponent<Laser>();
        laserType.laserChargingEffect = Prefab("LaserCharging");
        laserType.laserChargedEffect = Prefab("LaserCharged");
        // A small shot deals 1 damage with radius 0.3, a charged shot 3 with radius 0.8;
        // Laser.Shoot sets their speed when they are fired.
        laserType.smallLaser = Shot("SmallBlueLaser", 1, 0.3f);
        laserType.chargedLaser = Shot("BigBlueLaser", 3, 0.8f);

        GameObject hudPoints = Prefab("HUDPoints");
        GameObject pointsLabel = Make("PointsLabel", hudPoints);
        pointsLabel.AddComponent<UILabel>();
        // Unlike Fade, this tween stays enabled, so each copy of the prefab fades from 1 to 0 by
        // itself, starting half a second after it starts.
        var pointsFade = pointsLabel.AddComponent<TweenAlpha>();
        pointsFade.from = 1f; pointsFade.to = 0f; pointsFade.delay = 0.5f;
        pointsLabel.AddComponent<HUDText>();

        // The game world.
        GameObject controller = Make("GameController");
        controller.AddComponent<AudioSource>();
        var game = controller.AddComponent<GameController>();
        game.uiPointsObject = hudPoints;
        game.levelCompletedSound = new AudioClip { name = "LevelCompleted" };
        game.levelType = tutorial ? GameController.enumLevelType.Tutorial : endless ? GameController.enumLevelType.Endless : GameController.enumLevelType.Level;
        // The tutorial runs at a fixed 20 and gains no speed or time points. Its medium and hard
        // borders are 1000, against 15 and 20 elsewhere. Other scenes start at 10 and rise 0.1 a
        // second up to 25.
        game.startWorldSpeed = tutorial ? 20f : 10f;
        game.maxWorldSpeed = tutorial ? 20f : 25f;
        game.speedIncreasePerSecond = tutorial ? 0f : 0.1f;
        game.onePointEveryXSeconds = tutorial ? 0f : 2f;
        game.mediumBorder = tutorial ? 1000f : 15f;
        game.mediumSpeedIncreasePerSecond = 0.2f;
        game.mediumOnePointEveryXSeconds = 1.5f;
        game.hardBorder = tutorial ? 1000f : 20f;
        game.hardSpeedIncreasePerSecond = 0.3f;
        game.hardOnePointEveryXSeconds = 1f;
        Make("PlayerPrefController").AddComponent<PlayerPrefController>();
        Make("GameOver").AddComponent<GameOver>();

        GameObject playerObject = Make("Player");
        playerObject.AddComponent<Rigidbody>();
        playerObject.AddComponent<AudioSource>();
        var shootType = playerObject.AddComponent<PlayerShootType>();
        shootType.laser = laserType;
        shootType.laserSpeed = 60f;
        shootType.shootFrequence = 0.3f;
        // The ship child alone carries the Player tag and the mesh collider; the root holds the
        // body, the sound, the shoot type and Player.
        GameObject ship = Make("SpaceShip", playerObject, tag: "Player");
        ship.AddComponent<Renderer>().materials[0].SetFloat("_RimPower", 2.85f);
        ship.AddComponent<MeshCollider>();
        // Both cannons share one tag, at 0.6 either side and 1 ahead of the player.
        Make("LaserCannonLeft", playerObject, -0.6f, 0f, 1f, "PlayerLaserCannon");
        Make("LaserCannonRight", playerObject, 0.6f, 0f, 1f, "PlayerLaserCannon");
        var player = playerObject.AddComponent<Player>();
        player.spaceShip = ship;
        player.health = 5f;
        player.playerShootType = shootType;
        player.destroyExplosion = Effect("PlayerExplosion");

        GameObject focus = Make("CameraFocus");
        focus.AddComponent<Animator>();
        // Sits 10 back from the focus, so its rest position for the shaker is (0, 0, -10) in the
        // focus's space.
        GameObject mainCamera = Make("Main Camera", focus, 0f, 0f, -10f, "MainCamera");
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<EZCameraShake.CameraShaker>();
        mainCamera.AddComponent<EnableCameraDepthInForward>();
        Make("Level Music").AddComponent<Animator>();
        Make("Stone Particle System").AddComponent<ParticleSystem>();
        Make("Cloud Particle System").AddComponent<ParticleSystem>();

        // The UI, away from the play area.
        GameObject ui = Make("UI Root", null, 0f, 1000f, 0f);
        Make("Camera", ui).AddComponent<Camera>();
        Fade(Make("BlackScreen", ui), 1f, 0f, 2f);
        GameObject shieldBar = Make("ShieldBarContainer", ui);
        Fade(shieldBar, 0f, 1f);
        GameObject barFill = Make("BarFill", shieldBar);
        barFill.AddComponent<UISprite>();
        // The fill tween starts disabled, like the Fade tweens.
        barFill.AddComponent<TweenFill>().enabled = false;
        GameObject reposition = Make("RepositionContainer", ui);
        Fade(reposition, 0f, 1f);
        // The calibration button starts not answering; the tutorial gets its own script for it.
        GameObject calibrate = Button("Control - Simple Button", reposition, false).gameObject;
        if (tutorial) calibrate.AddComponent<AccButtonTutorial>(); else calibrate.AddComponent<AccButton>();
        GameObject optionsContainer = Make("OptionsContainer", ui);
        var options = optionsContainer.AddComponent<OptionControl>();
        Fade(optionsContainer, 0f, 1f, 0.5f);
        // Close answers at once. The Options button below starts not answering, but its click
        // handler is already set.
        Button("Close Button", optionsContainer, true, options.CloseOptions);
        GameObject optionsButton = Make("OptionsButton", ui);
        Fade(optionsButton, 0f, 1f);
        Button("Options", optionsButton, false, options.OpenOptions);
        Fade(Make("HighScoreContainer", ui), 0f, 1f);
        GameObject levelName = Make("HSLevelNameSprite", ui);
        Fade(levelName, 0f, 1f);
        Label("HSLevelNameLabel", levelName);
        // The labels carry the names the scripts look up; Look reads "Score".
        Label("Score", ui);
        Label("StatusLabel", ui);
        Label("ScoreValue", ui);
        Label("HighscoreValue", ui);
        Make("HUDTexts", ui);

        if (tutorial)
        {
            var script = Make("Tutorial").AddComponent<TutorialScript>();
            GameObject ads = Make("AdController");
            ads.AddComponent<AdController>();
            ads.AddComponent<AdBehaviour>();
            ads.AddComponent<UnityAdsButton>();
            GameObject popUp = Make("PopUpContainer", ui);
            Fade(popUp, 0f, 1f, 0.5f);
            Label("PopUpText", popUp);
            // Accept advances the tutorial by one step, and Skip sits inside the options panel.
            Label("Accept Text", Button("Accept Button", popUp, true, script.nextStep).gameObject);
            Button("Skip Button", optionsContainer, true, script.SkipTutorial);
            TutorialGroups(small, big, scoreOrb, powerOrb);
        }
        else if (endless)
        {
            var master = Make("SpawningMasterEndless").AddComponent<SpawningMasterEndless>();
            // Each difficulty gets its own pool of waves, each wave a template object of its own.
            master.wavesEasy = new[] { Wave("EasyWave1", E(small, 0f, 0f, 1f), E(small, 1.5f, 0.5f, 1f)), Wave("EasyWave2", E(small, -1.5f, 0f, 1f), E(small, 0f, 0f, 1f)) };
            master.wavesMedium = new[] { Wave("MediumWave", E(big, 0f, 0f, 1f), E(small, 2f, 1f, 0.5f), E(scoreOrb, -1f, 0f, 0.5f)) };
            master.wavesHard = new[] { Wave("HardWave", E(small, 0f, 0f, 0.5f), E(big, -2f, 0f, 0.5f), E(small, 2f, -1f, 0.5f), E(powerOrb, 0f, 1f, 0.5f)) };
        }
        else
        {
            GameObject spawning = Make("Spawning");
            var master = Make("SpawningMasterLevel", spawning).AddComponent<SpawningMasterLevel>();
            master.mono = master;
            // Each wave has a start delay, and each entry has its own delay and position.
            master.waves = new[]
            {
                new WaveObject { name = "Wave 1", startDelay = 1f, enemies = new[] { E(small, 0f, 0f, 0f), E(small, 2f, 1f, 1f) } },
                new WaveObject { name = "Wave 2", startDelay = 2f, enemies = new[] { E(big, -2f, 0f, 0f), E(scoreOrb, 0f, 0f, 1f), E(powerOrb, 1f, -1f, 1f) } },
                new WaveObject { name = "Wave 3", startDelay = 1f, enemies = new[] { E(small, 0f, 0f, 1f) } },
            };
            // Level 2 replaces the third wave's single small meteoroid with a big one at (1, 1)
            // and a small one at the centre.
            if (scene == "Level 2") master.waves[2].enemies = new[] { E(big, 1f, 1f, 0f), E(small, 0f, 0f, 1f) };
        }
    }

    static GameObject Effect(string name)
    {
        GameObject effect = Prefab(name);
        effect.AddComponent<ParticleAutoDestroy>();
        effect.AddComponent<AudioSource>();
        return effect;
    }

    static GameObject Meteoroid(string name, float health, int points, float radius, GameObject explosion, GameObject parent = null)
    {
        // With no parent this makes a template. With a parent it makes a live enemy placed in a
        // tutorial group.
        GameObject go = parent == null ? Prefab(name, "Enemy") : Make(name, parent, tag: "Enemy");
        go.AddComponent<Renderer>();
        var collider = go.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = true;
        var enemy = go.AddComponent<Enemy>();
        enemy.health = health;
        enemy.points = points;
        enemy.shakeCameraOnDestroy = true;
        enemy.destroyExplosion = explosion;
        return go;
    }

    /// <summary>
    /// The type checks fill in the values: ScorePoints get 5 points and HealthPoints 1 health, both
    /// sharing the absorb effect. Any other T gets only the trigger collider.
    /// </summary>
    static GameObject Orb<T>(GameObject go, GameObject absorb) where T : SpawningObject, new()
    {
        var collider = go.AddComponent<SphereCollider>();
        collider.radius = 0.8f;
        collider.isTrigger = true;
        T orb = go.AddComponent<T>();
        if (orb is ScorePoints score) { score.points = 5; score.absorbAnimation = absorb; }
        if (orb is HealthPoints health) { health.health = 1; health.absorbAnimation = absorb; }
        return go;
    }

    static GameObject Shot(string name, int damage, float radius)
    {
        GameObject shot = Prefab(name, "PlayerLaser");
        // Tagged PlayerLaser with a trigger collider; Laser.Shoot sets the speed when the shot is
        // fired.
        shot.AddComponent<LaserMovement>().thisDamage = damage;
        var collider = shot.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = true;
        return shot;
    }

    static EnemyObject E(GameObject prefab, float x, float y, float delay)
    {
        // The prefab must carry a SpawningObject component, or enemyPrefab is null. Every entry
        // moves toward the camera.
        return new EnemyObject { enemyPrefab = prefab.GetComponent<SpawningObject>(), xPosition = x, yPosition = y, startDelay = delay, movingBehaviour = EnemyObject.enumMovingBehaviour.MoveToCamera };
    }

    static WaveObjectEndless Wave(string name, params EnemyObject[] enemies)
    {
        var wave = Prefab(name).AddComponent<WaveObjectEndless>();
        wave.enemies = enemies;
        return wave;
    }

    // The objects the tutorial's steps move into play, waiting far ahead until then.
    static void TutorialGroups(GameObject small, GameObject big, GameObject scoreOrb, GameObject powerOrb)
    {
        // The tutorial copies reuse the template effects, so they explode and absorb like the
        // spawned ones.
        GameObject explosion = small.GetComponent<Enemy>().destroyExplosion, absorb = scoreOrb.GetComponent<ScorePoints>().absorbAnimation;
        // Offsets shared by index across the groups. Meteoroid i = 3 sits at x 0.5 and local z 120
        // in a group at 4000, so at world z 4120.
        float[] xs = { 0f, 1f, -1f, 0.5f, -0.5f, 1.5f, -1.5f, 0f, 2f, -2f };
        GameObject orbs = Make("ScoreOrbs", null, 0f, 0f, 2000f);
        // Five orbs at (xs[i], xs[i]/2, 8i); the orb with i = 2 is at (-1, -0.5, 16) in the group
        // at 2000.
        for (int i = 0; i < 5; i++) Orb<ScorePoints>(Make("ScoreOrb" + (i + 1), orbs, xs[i], xs[i] / 2f, i * 8f), absorb);
        Orb<HealthPoints>(Make("PowerOrb1", Make("PowerOrb", null, 0f, 0f, 3000f)), absorb);
        GameObject meteoroids = Make("Meteoroids", null, 0f, 0f, 4000f);
        // Names follow the pattern Name, Name (1), Name (2) and so on.
        for (int i = 0; i < 10; i++) Meteoroid(i == 0 ? "Small_Meteoroid1" : "Small_Meteoroid1 (" + i + ")", 1f, 10, 1f, explosion, meteoroids).transform.localPosition = new Vector3(xs[i], 0f, i * 40f);
        GameObject bigOnes = Make("Big Meteoroids", null, 0f, 0f, 5000f);
        for (int i = 0; i < 3; i++) Meteoroid(i == 0 ? "Meteoroid1" : "Meteoroid1 (" + i + ")", 3f, 30, 1.5f, explosion, bigOnes).transform.localPosition = new Vector3(xs[i] * 2f, 0f, i * 15f);
        GameObject all = Make("All", null, 0f, 0f, 6000f);
        for (int i = 0; i < 3; i++) Meteoroid(i == 0 ? "A-Meteoroid1" : "A-Meteoroid1 (" + i + ")", 3f, 30, 1.5f, explosion, all).transform.localPosition = new Vector3(xs[i] * 2f, 0f, i * 40f);
        // xs[i + 2] with i up to 7 reaches index 9, the last of the ten offsets.
        for (int i = 0; i < 8; i++) Meteoroid(i == 0 ? "A-Small_Meteoroid1" : "A-Small_Meteoroid1 (" + i + ")", 1f, 10, 1f, explosion, all).transform.localPosition = new Vector3(xs[i + 2], 1f, 20f + i * 20f);
        for (int i = 0; i < 3; i++) Orb<ScorePoints>(Make(i == 0 ? "A-ScoreOrb" : "A-ScoreOrb (" + i + ")", all, xs[i], -1f, 30f + i * 40f), absorb);
        Orb<HealthPoints>(Make("A-PowerOrb", all, 0f, 0f, 100f), absorb);
    }

    /// <summary>
    /// A touch on the NGUI object of that name, as NGUI sends it: it reaches the object only while
    /// the object is active and has an enabled collider. Returns whether it reached it.
    /// </summary>
    public static bool Touch(string name, bool press, bool release, bool click)
    {
        // A missing object, one without a collider, or one whose collider is disabled fails the
        // check below. The three messages then go out in the order a real tap sends them.
        GameObject target = GameObject.Find(name);
        Collider collider = target == null ? null : target.GetComponent<Collider>();
        if (collider == null || !collider.enabled) return false;
        if (press) target.SendMessage("OnPress", true);
        if (release) target.SendMessage("OnPress", false);
        if (click) target.SendMessage("OnClick");
        return true;
    }
}
