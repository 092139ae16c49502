/*
 * Drives each feature of the game end to end through the SceneTest helpers: a test loads or plays
 * a scene, advances time with Run, RunUntil or Engine.Step, feeds input through Input, Tap and
 * Fire, and then checks labels, object counts, private fields read by reflection and the text
 * gathered in Printed. The seconds passed to Run are chosen to fall just before or just after the
 * game's own delays, so pairs such as 6.6 then 0.2 bracket the moment a change happens. Several
 * tests set statics directly, such as Input.acceleration, Application.internetReachability and
 * Advertisement.adsAvailable, and the high-score test relies on PlayerPrefs keeping values between
 * loads.
 */
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>One test for each job of the game, through the scene as example/ builds it.</summary>
public class JobTests : SceneTest
{
    [Fact]
    public void ALevelPlaysFromItsIntroToTheHighScoreScreen()
    {
        Load("Level 1");
        Assert.Contains("Analytics: Level Start {Level=Level 1, Difficulty=1}", Printed);
        Assert.Contains("Firebase: Level Start {Level=Level 1, Difficulty=1}", Printed);
        Assert.Equal("Meteor Field", Label("HSLevelNameLabel"));
        Assert.Equal("LevelIntroAnimation", Find<Animator>("CameraFocus").state);
        // The intro keeps play stopped at 6.6 s with the shield bar already shown, and the next
        // 0.2 s crosses the start, so play begins between 6.6 and 6.8 s.
        Run(6.6f);
        Assert.False(Game.gameIsRunning);
        Assert.Equal(1f, Find<TweenAlpha>("ShieldBarContainer").value);
        Run(0.2f);
        Assert.True(Game.gameIsRunning);

        // lastObjectRunning is private and stays null until the level's final enemy spawns; the
        // level counts as cleared once that object is destroyed.
        RunUntil(() => Field(Game, "lastObjectRunning") != null, 30f);
        var last = (GameObject)Field(Game, "lastObjectRunning");
        Assert.Equal("Small_Meteoroid(Clone)", last.name);
        RunUntil(() => last == null, 30f);
        // The score screen fills in between 5.9 and 6.1 s after the last enemy is gone: the label
        // is still empty at 5.9 s and set 0.2 s later.
        Run(5.9f);
        Assert.Equal("", Label("ScoreValue"));
        Run(0.2f);
        Assert.NotEqual("", Label("ScoreValue"));
        // On a first run the new score is also the high score, and difficulty 1 is shown as Easy.
        Assert.Equal(Label("ScoreValue"), Label("HighscoreValue"));
        Assert.Equal("Easy", Label("StatusLabel"));
        Assert.False(Game.gameIsRunning);
        Assert.Equal("LevelMusicFadeOut", Find<Animator>("Level Music").state);
        Assert.Equal("LevelCompletedCameraTurn", Find<Animator>("CameraFocus").state);
        Run(3.5f);
        // The completion sound is the last clip on the controller's AudioSource within 3.5 s of
        // the camera turn.
        Assert.Same(Game.levelCompletedSound, Game.GetComponent<AudioSource>().lastPlayed);
    }

    [Fact]
    public void EndlessSpawnsWavesOfItsDifficultyUntilGameOver()
    {
        Play("Endless", 2);
        Transform master = GameObject.Find("SpawningMasterEndless").transform;
        // At starting difficulty 2 the first child of the endless master is a medium wave.
        Assert.Equal("MediumWave(Clone)", master.GetChild(0).name);
        // The second wave is added between 1.8 and 2.0 s after the first.
        Run(1.8f);
        Assert.Equal(1, master.childCount);
        Run(0.2f);
        Assert.Equal(2, master.childCount);

        // Once the game is over no wave is added for 5 more seconds, and every wave spawned up to
        // then was medium or hard, never easy.
        RunUntil(() => Game.isGameOver, 60f);
        int waves = master.childCount;
        Run(5f);
        Assert.Equal(waves, master.childCount);
        Assert.All(Enumerable.Range(0, waves), i => Assert.Contains(master.GetChild(i).name, new[] { "MediumWave(Clone)", "HardWave(Clone)" }));
    }

    [Fact]
    public void TiltSteersTheShipAndTheButtonCalibrates()
    {
        // A first launch: no invertY is stored, and tilting forward still steers up.
        Load("Level 1");
        // This tilt is held through the intro; a second after play starts the ship is still at the
        // origin, so the held tilt serves as its rest position.
        Input.acceleration = new Vector3(0.1f, 0f, -0.3f);
        Run(6.8f);
        Transform ship = Ship.transform;
        Run(1f);
        Assert.Equal(Vector3.zero, ship.position);

        // Moving x from 0.1 to 0.3 past the rest tilt carries the ship right and up within 0.5 s
        // and rolls it to a z angle between 300 and 359 degrees.
        Input.acceleration = new Vector3(0.3f, 0f, 0f);
        Run(0.5f);
        Assert.True(ship.position.x > 1f && ship.position.y > 0.5f);
        Assert.InRange(ship.localRotation.eulerAngles.z, 300f, 359f);

        // Holding the button brings the ship back to the origin even while tilted; after release
        // the same tilt leaves it there, so release has taken that tilt as the new rest.
        Assert.True(SceneBuilder.Touch("Control - Simple Button", true, false, false));
        Run(1f);
        Assert.Equal(Vector3.zero, ship.position);
        SceneBuilder.Touch("Control - Simple Button", false, true, false);
        Run(0.2f);
        // 0.2 s after release the ship's first material has a _RimPower below 2.8.
        Assert.True(Ship.spaceShip.GetComponent<Renderer>().materials[0].GetFloat("_RimPower") < 2.8f);
        Run(1f);
        Assert.Equal(Vector3.zero, ship.position);
    }

    [Fact]
    public void ATouchFiresSmallShotsAndAHeldOneAChargedShot()
    {
        Play("Level 1");
        // One short touch fires two small shots, one per cannon, which are past z 2 a tenth of a
        // second later.
        Fire(0.1f);
        Assert.Equal(2, Count("SmallBlueLaser(Clone)"));
        Run(0.1f);
        Assert.True(GameObject.Find("SmallBlueLaser(Clone)").transform.position.z > 2f);

        Run(0.4f);
        Input.SetButton("Fire1", true);
        // After 0.6 s of holding, each cannon carries a charging effect as its child.
        Run(0.6f);
        Assert.Equal(2, Count("LaserCharging(Clone)"));
        Assert.Same(GameObject.Find("LaserCannonLeft").transform, GameObject.Find("LaserCharging(Clone)").transform.parent);
        // By 2.1 s of holding both charging effects have become charged ones.
        Run(1.5f);
        Assert.Equal(0, Count("LaserCharging(Clone)"));
        Assert.Equal(2, Count("LaserCharged(Clone)"));
        Input.SetButton("Fire1", false);
        // Releasing swaps both charged effects for two big shots within a single step.
        Engine.Step();
        Assert.Equal(0, Count("LaserCharged(Clone)"));
        Assert.Equal(2, Count("BigBlueLaser(Clone)"));
        Run(1f);
        // Small shots are gone within a second of their firing.
        Assert.Equal(0, Count("SmallBlueLaser(Clone)"));

        // With shooting turned off a touch fires nothing.
        Ship.enableShoot(false);
        Fire(0.1f);
        Assert.Equal(0, Count("SmallBlueLaser(Clone)"));
    }

    [Fact]
    public void AShotEnemyExplodesOnceAndPaysItsPoints()
    {
        Load("Level 1");
        // An interval of 0 stops timed points, so Score holds only what the kill pays.
        Game.onePointEveryXSeconds = 0f;
        Run(6.8f);
        RunUntil(() => Count("Small_Meteoroid(Clone)") == 1);
        GameObject meteoroid = GameObject.Find("Small_Meteoroid(Clone)");
        // The shot is fired only once the meteoroid is nearer than z 30.
        RunUntil(() => meteoroid.transform.position.z < 30f);
        Fire(0.02f);
        RunUntil(() => Count("Explosion(Clone)") == 1, 1f);
        GameObject explosion = GameObject.Find("Explosion(Clone)");
        Vector3 blast = explosion.transform.position;
        GameObject hud = GameObject.Find("HUDPoints(Clone)");

        // The kill pays 10 at once and shows one floating +10 label.
        Assert.Equal(10, Score);
        Assert.Equal(1, Count("HUDPoints(Clone)"));
        Assert.Equal("+10", hud.GetComponentInChildren<UILabel>().text);
        Run(0.3f);
        Assert.True(meteoroid == null);
        // 0.3 s later the meteoroid is destroyed and the score is still 10, so it was paid only
        // once.
        Assert.Equal(10, Score);
        // The explosion drifts toward the camera (its z falls), and the main camera has moved off
        // its rest at (0, 0, -10).
        Assert.True(explosion.transform.position.z < blast.z);
        Assert.NotEqual(new Vector3(0f, 0f, -10f), GameObject.Find("Main Camera").transform.localPosition);
        Run(1.3f);
        // The +10 label is gone by 1.6 s after the hit and the explosion by 2.1 s.
        Assert.True(hud == null);
        Run(0.5f);
        Assert.True(explosion == null);
    }

    [Fact]
    public void HitsTakeHealthUntilTheGameIsOver()
    {
        Load("Endless");
        // During the intro play is not running, so a meteoroid that touches the ship takes nothing.
        var meteoroid = (Enemy)Object.FindObjectOfType<SpawningMasterEndless>().wavesEasy[0].enemies[0].enemyPrefab;
        Object.Instantiate(meteoroid, Vector3.zero, Quaternion.identity).EnemySetup("Stay", false);
        Engine.Step();
        // Health stays 5 while the intro runs.
        Assert.Equal(5f, Ship.health);
        Run(6.8f);
        Player player = Ship;
        RunUntil(() => player.health < 5f, 30f);
        // Once play runs the touching meteoroid takes 1 health, and the bar tween's target becomes
        // 4 / 5 = 0.8.
        Assert.Equal(4f, player.health);
        Assert.Equal(0.8f, Find<TweenFill>("BarFill").to);
        Engine.Step();
        // One step after the hit, the ship's first material has a _ShieldPower above 0.
        Assert.True(player.spaceShip.GetComponent<Renderer>().materials[0].GetFloat("_ShieldPower") > 0f);

        RunUntil(() => Game.isGameOver, 60f);
        Assert.Contains("Analytics: GameOver {Level=Endless, Difficulty=1", Printed);
        Assert.Contains("Firebase: GameOver", Printed);
        Assert.Equal("GameOverCameraTurn", Find<Animator>("CameraFocus").state);
        // At game over the options button is refused.
        Assert.False(Tap("Options"));
        Run(2.6f);
        // The ship explodes within 2.6 s of game over; by 3.2 s time runs at half speed and the
        // player object is gone.
        Assert.Equal(1, Count("PlayerExplosion(Clone)"));
        Run(0.6f);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Null(GameObject.Find("Player"));
        Run(1f);
        // The score shows by 4.2 s, and by 8.2 s time is back to normal and the shield bar is
        // hidden and empty.
        Assert.NotEqual("", Label("ScoreValue"));
        Run(4f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, Find<TweenAlpha>("ShieldBarContainer").value);
        Assert.Equal(0f, Find<UISprite>("BarFill").fillAmount);
    }

    [Fact]
    public void TouchedOrbsFlyToTheShipAndPayOut()
    {
        Load("Level 1");
        Game.onePointEveryXSeconds = 0f;
        Run(6.8f);
        // Waits for the power orb; the score orb must already exist at that step, or the lookups
        // after it fail on null.
        RunUntil(() => Count("PowerOrb(Clone)") == 1);
        GameObject scoreOrb = GameObject.Find("ScoreOrb(Clone)"), powerOrb = GameObject.Find("PowerOrb(Clone)");
        float z = powerOrb.transform.position.z;
        Run(1f);
        // Within one second the power orb is more than 10 units nearer in z.
        Assert.True(powerOrb.transform.position.z < z - 10f);

        // An orb's collider is switched off once it heads for the ship; within a second of that
        // the score orb is gone, having paid 5 points and left one absorb effect.
        RunUntil(() => !scoreOrb.GetComponent<SphereCollider>().enabled);
        int score = Score;
        RunUntil(() => scoreOrb == null, 1f);
        Assert.Equal(score + 5, Score);
        Assert.Equal(1, Count("Absorb(Clone)"));

        RunUntil(() => !powerOrb.GetComponent<SphereCollider>().enabled);
        float health = Ship.health;
        // The power orb heals only below the starting 5, so the ship must have been hit by now for
        // its +1 to show.
        Assert.True(health < 5f);
        RunUntil(() => powerOrb == null, 1f);
        Assert.Equal(health + 1f, Ship.health);
    }

    [Fact]
    public void WorldSpeedRaisesTheDifficultyAndTimedPointsFollowIt()
    {
        Play("Level 1");
        GameController game = Game;
        // Level 1 starts at a world speed of about 10.68 and difficulty 1, and 4 s of play earn 2
        // timed points.
        Assert.Equal(10.68f, game.worldSpeed, 2);
        Assert.Equal(1, game.GetDifficulty());
        Run(4f);
        Assert.Equal(2, Score);

        game.worldSpeed = 15f;
        // At speed 15 difficulty 2 takes hold on the next step, with growth of 0.2 per second and
        // a point every 1.5 s; 3.5 s more add 2 points, for 4 in all.
        Engine.Step();
        Assert.Equal(2, game.GetDifficulty());
        Assert.Equal(0.2f, game.speedIncreasePerSecond);
        Assert.Equal(1.5f, game.onePointEveryXSeconds);
        Run(3.5f);
        Assert.Equal(4, Score);

        game.worldSpeed = 19.99f;
        // From 19.99 the speed passes 20 within the second, giving difficulty 3 and a point every
        // second; growth of 0.2 and then 0.3 per second brings it to about 20.3.
        Run(1f);
        Assert.Equal(3, game.GetDifficulty());
        Assert.Equal(1f, game.onePointEveryXSeconds);
        Assert.Equal(20.3f, game.worldSpeed, 1);
    }

    [Fact]
    public void HighScoresAreKeptPerSceneAndDifficultyAcrossRuns()
    {
        // Each tuple is scene, starting difficulty, points set and high score expected: 30 after
        // 50 leaves 50, 70 replaces it, and difficulty 1 or Level 2 keeps its own record.
        foreach (var run in new[] { ("Level 1", 2, 50, "50"), ("Level 1", 2, 30, "50"), ("Level 1", 2, 70, "70"), ("Level 1", 1, 20, "20"), ("Level 2", 2, 10, "10") })
        {
            Load(run.Item1, run.Item2);
            Game.SetPoints(run.Item3);
            Game.GoToHighscoreScreen(false);
            Assert.Equal(run.Item3.ToString(), Label("ScoreValue"));
            Assert.Equal(run.Item4, Label("HighscoreValue"));
        }
        // The last run started at difficulty 2, shown as Medium.
        Assert.Equal("Medium", Label("StatusLabel"));
    }

    [Fact]
    public void TheTutorialRunsFromItsFirstPopupToTheLevelMap()
    {
        Play("Tutorial");
        // Offline, the tutorial's ad step shows its no-connection popup, which the asserts below
        // find at index 26.
        Application.internetReachability = NetworkReachability.NotReachable;
        var tutorial = Object.FindObjectOfType<TutorialScript>();
        UIButton accept = Find<UIButton>("Accept Button");
        TweenAlpha popUp = Find<TweenAlpha>("PopUpContainer");
        var popUps = new List<string>();
        float lowest = 5f;
        // Each step plays like a player: accepts a popup once it is fully shown, taps the button
        // three times when a reset is asked, holds fire 2.1 s (long enough to charge, as in the
        // shooting test) in the big-shot step, and records the lowest health seen.
        RunUntil(() =>
        {
            if (accept.isEnabled && popUp.value == 1f)
            {
                popUps.Add(Label("PopUpText"));
                Tap("Accept Button");
            }
            if (tutorial.resetPressTime)
                for (int i = 0; i < 3; i++) Tap("Control - Simple Button");
            if ((bool)Field(tutorial, "bigShootTime")) Fire(2.1f);
            if (Ship != null) lowest = System.Math.Min(lowest, Ship.health);
            // The loop ends as soon as a scene load is requested.
            return loadedScene != null;
        }, 400f);

        Assert.Equal("LevelMap", loadedScene);
        // There are 29 distinct popups: the first is the welcome, the 27th the no-connection
        // notice and the 29th the last of the finished texts.
        Assert.Equal(29, popUps.Distinct().Count());
        Assert.Equal(ScriptLocalization.Get("Tutorial/Welcome1"), popUps[0]);
        Assert.Equal(ScriptLocalization.Get("Tutorial/No Internet Connection"), popUps[26]);
        Assert.Equal(ScriptLocalization.Get("Tutorial/Finished3"), popUps[28]);
        Assert.True(Score > 0);
        // Health never drops below 1 during the tutorial.
        Assert.True(lowest >= 1f);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial Completed"));
        Assert.Contains("Analytics: Tutorial Complete", Printed);
        Assert.Contains("Firebase: tutorial_complete", Printed);
    }

    [Fact]
    public void TheSkipButtonEndsTheTutorialWithAnAd()
    {
        Play("Tutorial");
        Tap("Accept Button");
        Run(1f);
        string popUp = Label("PopUpText");
        // Options are opened directly to reach the skip button; skipping leaves time at normal
        // speed.
        Find<OptionControl>("OptionsContainer").OpenOptions();
        Assert.True(Tap("Skip Button"));
        Assert.Equal(1f, Time.timeScale);
        Tap("Accept Button");
        // Accepting then ends the tutorial: the level map is requested between 4.4 and 4.6 s
        // later, the popup label ends on the text it had before the skip, the music fades and one
        // ad is shown.
        Run(4.4f);
        Assert.Null(loadedScene);
        Run(0.2f);
        Assert.Equal("LevelMap", loadedScene);
        Assert.Equal(popUp, Label("PopUpText"));
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial Completed"));
        Assert.Equal("LevelMusicFadeOut", Find<Animator>("Level Music").state);
        Assert.Contains("Analytics: Tutorial Skipped", Printed);
        Assert.Contains("Firebase: tutorial_skipped {Time in Level (in Seconds)=", Printed);
        Assert.Contains("Unity Ads: ad shown", Printed);
    }

    [Fact]
    public void AdsShowThroughUnityAdsOrAdMobAndReportTheirStatus()
    {
        Load("Tutorial");
        var ads = Object.FindObjectOfType<AdController>();
        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline, ShowAd returns false and reports no internet for Unity Ads; time scale stays 1
        // in each failing case.
        Assert.False(ads.ShowAd());
        Assert.Contains("Analytics: Ad Display {Network=Unity Ads, Level=Tutorial, Status=no internet}", Printed);
        Assert.Equal(1f, Time.timeScale);

        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        // adsAvailable false gives not ready; true shows a Unity ad and reports finished.
        Advertisement.adsAvailable = false;
        Assert.False(ads.ShowAd());
        Assert.Contains("Status=not ready}", Printed);
        Assert.Equal(1f, Time.timeScale);
        Advertisement.adsAvailable = true;
        Assert.True(ads.ShowAd());
        Assert.Contains("Analytics: Ad Display {Network=Unity Ads, Level=Tutorial, Status=finished}", Printed);
        Assert.Contains("Unity Ads: ad shown", Printed);
        Assert.Equal(1f, Time.timeScale);

        // With the private adMobChance at 100 and an interstitial requested, the ad goes to AdMob
        // and its result also reaches Firebase.
        SetField(ads, "adMobChance", 100f);
        ads.RequestInterstitial();
        Assert.True(ads.ShowAd());
        Assert.Contains("AdMob: interstitial shown", Printed);
        Assert.Contains("Firebase: Ad Display {Network=AdMob, Level=Tutorial, Status=finished}", Printed);
        // Offline, AdMob fails with no internet; back online the next ad is a Unity ad, so the
        // totals are two Unity Ads shows and one AdMob show.
        Application.internetReachability = NetworkReachability.NotReachable;
        ads.RequestInterstitial();
        Assert.False(ads.ShowAd());
        Assert.Contains("{Network=AdMob, Level=Tutorial, Status=no internet}", Printed);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.True(ads.ShowAd());
        Assert.Equal(2, Printed.Split("Unity Ads: ad shown").Length - 1);
        Assert.Equal(1, Printed.Split("AdMob: interstitial shown").Length - 1);
    }

    [Fact]
    public void TheAdBehaviourAndTheDebugButtonShowUnityAds()
    {
        Load("Tutorial");
        var behaviour = Object.FindObjectOfType<AdBehaviour>();
        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline the behaviour is not ready, showAd logs an error, and a step later the last GUI
        // button drawn reads Waiting....
        Assert.False(behaviour.isAdReady());
        behaviour.showAd();
        Assert.Contains("Error: Video failed to show.", Printed);
        Engine.Step();
        Assert.Equal("Waiting...", GUI.buttons.Last());

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.True(behaviour.isAdReady());
        behaviour.showAd();
        Assert.Contains("Video completed.", Printed);
        // Online, showAd completes; a click at (20, 20) presses the GUI button, which now reads
        // Show Ad and has shown a second Unity ad.
        GUI.click = new Vector3(20f, 20f, 0f);
        Engine.Step();
        Assert.Equal("Show Ad", GUI.buttons.Last());
        Assert.Equal(2, Printed.Split("Unity Ads: ad shown").Length - 1);
    }

    [Fact]
    public void PausingOrTheOptionsButtonOpensTheOptionsPanel()
    {
        Load("Level 1");
        // During the intro the options button is refused, but an application pause opens options
        // and stops time.
        Assert.False(Tap("Options"));
        Engine.Broadcast("OnApplicationPause", true);
        Assert.Equal(0f, Time.timeScale);
        Run(0.6f);
        // The panel fades in within 0.6 s; Close restores time and it fades out within 0.6 s.
        Assert.Equal(1f, Find<TweenAlpha>("OptionsContainer").value);
        Assert.True(Tap("Close Button"));
        Assert.Equal(1f, Time.timeScale);
        Run(0.6f);
        Assert.Equal(0f, Find<TweenAlpha>("OptionsContainer").value);

        Run(6.8f);
        // After the intro the options button works and stops time.
        Assert.True(Tap("Options"));
        Assert.Equal(0f, Time.timeScale);
        Tap("Close Button");
        Game.GoToHighscoreScreen(false);
        // On the high-score screen a pause leaves time running.
        Engine.Broadcast("OnApplicationPause", true);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LabelsAndPopupsComeFromTheTermsFile()
    {
        // Level 2 at difficulty 3 shows the name Deep Space and the status Hard.
        Load("Level 2", 3);
        Assert.Equal("Deep Space", Label("HSLevelNameLabel"));
        Game.GoToHighscoreScreen(false);
        Assert.Equal("Hard", Label("StatusLabel"));
        string[] terms = { "Welcome1", "Welcome2", "Welcome3", "Welcome4", "Control Reset1", "Control Reset2", "Control Reset3",
            "Y-Control1", "Y-Control2", "Collect Items1", "Collect Items2", "Collect Life1", "Collect Life2", "Collect Life3",
            "Collect Life4", "Shoot1", "Shoot2", "Shoot3", "Shoot4", "Shoot5", "Shoot6", "Finished1", "Finished2", "Finished3",
            "Ad1", "Ad2", "Ad3", "Ad4", "No Internet Connection", "Continue", "Lets Go", "Thanks", "Show me", "Yeah" };
        // Every tutorial term listed must have text.
        Assert.All(terms, term => Assert.False(string.IsNullOrEmpty(ScriptLocalization.Get("Tutorial/" + term))));

        Play("Tutorial");
        // The first popup and its button text come from the terms.
        Assert.Equal("Welcome, pilot! This short training shows you how to fly your ship.", Label("PopUpText"));
        Assert.Equal("Continue", Label("Accept Text"));
    }

    [Fact]
    public void SceneHelpersDoTheirSmallJobs()
    {
        Load("Level 1");
        Camera uiCamera = Find<Camera>("Camera");
        uiCamera.depthTextureMode = DepthTextureMode.DepthNormals;
        uiCamera.gameObject.AddComponent<EnableCameraDepthInForward>();
        var viewport = uiCamera.gameObject.AddComponent<UIViewport>();
        // The corners span 4 by 2 world units; on the 1920 by 1080 screen that gives a rect with
        // width over height 2 * 9 / 16 = 1.125, centred, with orthographic size fullSize times
        // rect height.
        viewport.topLeft = new GameObject("TopLeft").transform;
        viewport.topLeft.position = new Vector3(-2f, 1f, 0f);
        viewport.bottomRight = new GameObject("BottomRight").transform;
        viewport.bottomRight.position = new Vector3(2f, -1f, 0f);
        viewport.fullSize = 2f;
        // FPSDisplay prints frame time and rate as "x.x ms (n fps)".
        new GameObject("FPS").AddComponent<FPSDisplay>();
        // The shield object removes itself once its 0.5 s despawn time has run.
        new GameObject("Shield").AddComponent<Shield>().shieldDespawnTime = 0.5f;
        var logic = GameObject.Find("GameController").AddComponent<AnimationLogic>();
        logic.blackscreen = GameObject.Find("BlackScreen");
        // After one step the main camera renders depth while the UI camera keeps DepthNormals.
        Engine.Step();

        Assert.Equal(DepthTextureMode.Depth, Find<Camera>("Main Camera").depthTextureMode);
        Assert.Equal(DepthTextureMode.DepthNormals, uiCamera.depthTextureMode);
        Assert.Matches(@"\d+\.\d ms \(\d+ fps\)", Printed);
        Rect rect = uiCamera.rect;
        Assert.Equal(0.5f, rect.x + rect.width / 2f, 3);
        Assert.Equal(0.5f, rect.y + rect.height / 2f, 3);
        Assert.Equal(2f * 9f / 16f, rect.width / rect.height, 3);
        Assert.Equal(2f * rect.height, uiCamera.orthographicSize, 4);
        // With a corner inactive the UI camera turns off.
        viewport.topLeft.gameObject.SetActive(false);
        Engine.Step();
        Assert.False(uiCamera.enabled);
        Run(0.5f);
        Assert.Null(GameObject.Find("Shield"));

        Run(2f);
        TweenAlpha black = Find<TweenAlpha>("BlackScreen");
        Assert.Equal(0f, black.value);
        // startFadeOut(1) leaves the black screen clear at 0.9 s and fully black by 3.1 s;
        // startFadeIn(0) clears it again within 2.1 s.
        logic.startFadeOut(1f);
        Run(0.9f);
        Assert.Equal(0f, black.value);
        Run(2.2f);
        Assert.Equal(1f, black.value);
        logic.startFadeIn(0f);
        Run(2.1f);
        Assert.Equal(0f, black.value);
    }
}
