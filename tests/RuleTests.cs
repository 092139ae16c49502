/*
 * Pins down the rules the job tests rest on: difficulty thresholds, the speed cap, the point
 * interval, spawn timing and the last-enemy marker, how an enemy's moving mode is handed out, hits
 * and shields, steering limits and calibration, shot blocking, healing and the tutorial's step
 * gates. Each test forces its case by writing fields, public ones directly and private ones
 * through SetField, rather than playing up to it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void DifficultyOnlyRisesHardIsCheckedFirstAndAStoredStartBeginsThere()
    {
        Play("Level 1");
        // Speed 21 jumps straight to difficulty 3 with growth of 0.3 per second, and lowering
        // speed to 10 keeps difficulty 3.
        Game.worldSpeed = 21f;
        Engine.Step();
        Assert.Equal(3, Game.GetDifficulty());
        Assert.Equal(0.3f, Game.speedIncreasePerSecond);
        Game.worldSpeed = 10f;
        Engine.Step();
        Assert.Equal(3, Game.GetDifficulty());

        foreach (int start in new[] { 2, 3 })
        {
            // A stored start of 2 or 3 begins at speed 15 or 20, with a point every 1.5 or 1 s.
            Load("Level 1", start);
            Assert.Equal(start, Game.GetDifficulty());
            Assert.Equal(start == 2 ? 15f : 20f, Game.worldSpeed, 1);
            Assert.Equal(start == 2 ? 1.5f : 1f, Game.onePointEveryXSeconds);
        }
        Assert.Contains("Analytics: Level Start {Level=Level 1, Difficulty=3}", Printed);
    }

    [Fact]
    public void WorldSpeedStopsAtItsMaximumAndAfterGameOver()
    {
        Play("Level 1");
        // 24.99 plus a second of growth stops at exactly 25; after game over the speed stays put
        // even with a higher maximum.
        Game.worldSpeed = 24.99f;
        Run(1f);
        Assert.Equal(25f, Game.worldSpeed);
        Game.maxWorldSpeed = 100f;
        Ship.RemoveHealth(5);
        Assert.True(Game.isGameOver);
        Run(1f);
        Assert.Equal(25f, Game.worldSpeed);
    }

    [Fact]
    public void AnIntervalOfZeroAddsNoTimedPoints()
    {
        Load("Level 1");
        // With an interval of 0 no timed point is added, so the score label is still empty after
        // 15 s.
        Game.onePointEveryXSeconds = 0f;
        Run(15f);
        Assert.Equal("", Label("Score"));
    }

    [Fact]
    public void ALevelWhoseShipIsLostDoesNotComplete()
    {
        Play("Level 1");
        RunUntil(() => Field(Game, "lastObjectRunning") != null, 30f);
        // Losing the ship before the last enemy is gone ends in the game-over camera turn and no
        // completion sound.
        Ship.RemoveHealth(5);
        Object.Destroy((GameObject)Field(Game, "lastObjectRunning"));
        Run(10f);
        Assert.Equal("GameOverCameraTurn", Find<Animator>("CameraFocus").state);
        Assert.Null(Game.GetComponent<AudioSource>().lastPlayed);
    }

    [Fact]
    public void WavesWaitTheirDelaysAndOnlyTheLastEnemyMarksTheLevel()
    {
        Play("Level 1");
        var master = Object.FindObjectOfType<SpawningMasterLevel>();
        // Level 1's waves add up to 8 s.
        Assert.Equal(8f, master.GetLevelDuration());
        Transform spawning = GameObject.Find("Spawning").transform;
        var times = new List<float>();
        var marked = new List<object>();
        RunUntil(() =>
        {
            // Spawning already holds one child before any enemy, so the n-th enemy is child n.
            if (spawning.childCount - 1 > times.Count)
            {
                // Times count from 6.72 s, inside the 6.6 to 6.8 s window in which play begins.
                times.Add(Time.time - 6.72f);
                marked.Add(Field(Game, "lastObjectRunning"));
            }
            return times.Count == 6;
        }, 20f);
        // Wave 1 after 1 s, its enemies 0 and 1 s apart; wave 2 after its 2 s plus wave 1's delays; wave 3 likewise.
        float[] expected = { 1f, 2f, 4f, 5f, 6f, 8f };
        // Each spawn lands within 0.03 s of its expected time.
        for (int i = 0; i < 6; i++) Assert.InRange(times[i], expected[i] - 0.03f, expected[i] + 0.03f);
        // lastObjectRunning stays null through the first five enemies and is set only to the
        // sixth.
        Assert.All(marked.GetRange(0, 5), Assert.Null);
        Assert.Same(spawning.GetChild(6).gameObject, marked[5]);
    }

    [Fact]
    public void EnemyObjectHandsTheMovingModeToTheFirstScriptItFinds()
    {
        Play("Level 1");
        GameObject mixed = GameObject.Prefab("Mixed");
        var score = mixed.AddComponent<ScorePoints>();
        mixed.AddComponent<HealthPoints>();
        GameObject parent = GameObject.Find("Spawning");
        // The ScorePoints component is the prefab; the clone gets Stay on its ScorePoints only,
        // not on HealthPoints.
        new EnemyObject { enemyPrefab = score, zPosition = 50f, movingBehaviour = EnemyObject.enumMovingBehaviour.Stay }.EnemyCreate(parent, false);
        GameObject spawned = GameObject.Find("Mixed(Clone)");
        Assert.Equal("Stay", Field(spawned.GetComponent<ScorePoints>(), "moving"));
        Assert.Null(Field(spawned.GetComponent<HealthPoints>(), "moving"));

        var turned = new EnemyObject { enemyPrefab = score, xPosition = 3f, zPosition = 50f, spawnRotation = new Vector3(0f, 180f, 0f), movingBehaviour = EnemyObject.enumMovingBehaviour.StraightForward };
        // Created with true, this enemy becomes lastObjectRunning.
        turned.EnemyCreate(parent, true);
        GameObject forward = parent.transform.GetChild(parent.transform.childCount - 1).gameObject;
        Assert.Same(forward, Field(Game, "lastObjectRunning"));
        float speed = Game.worldSpeed;
        Run(1f);
        // Stay keeps the first at (0, 0, 50); the second, turned 180 degrees, still closes by the
        // world speed per second in z and keeps x at 3.
        Assert.Equal(new Vector3(0f, 0f, 50f), spawned.transform.position);
        Assert.Equal(50f - speed, forward.transform.position.z, 1);
        Assert.Equal(3f, forward.transform.position.x, 3);
    }

    [Fact]
    public void HitsLeaveAShieldFlashAboveOneAndANotDestroyableEnemyIgnoresThem()
    {
        Play("Level 1");
        var prefab = (Enemy)Object.FindObjectOfType<SpawningMasterLevel>().waves[1].enemies[0].enemyPrefab;
        var big = Object.Instantiate(prefab, new Vector3(2f, 0f, 20f), Quaternion.identity);
        big.EnemySetup("Stay", false);
        Fire(0.02f);
        Run(0.5f);
        // One hit leaves this enemy at 2 health with a shield flash and no explosion.
        Assert.Equal(2f, big.health);
        Assert.True(big.GetComponent<Renderer>().materials[0].GetFloat("_ShieldPower") > 0f);
        Assert.Equal(0, Count("Explosion(Clone)"));

        big.notDestroyable = true;
        Fire(0.3f);
        Run(0.5f);
        // notDestroyable leaves health at 2 under fire.
        Assert.Equal(2f, big.health);
        big.notDestroyable = false;
        int score = Score;
        Fire(0.3f);
        Run(0.5f);
        Assert.Equal(1, Count("Explosion(Clone)"));
        // Destroyable again, it explodes once and pays 30; the range allows one timed point in the
        // same span.
        Assert.InRange(Score - score, 30, 31);
    }

    [Fact]
    public void SteeringKeepsItsDeadZoneBoundsAndAxes()
    {
        Load("Level 1");
        Ship.setInvertY(false);
        Run(6.8f);
        Transform ship = Ship.transform;
        Input.acceleration = new Vector3(0.04f, 0f, -0.04f);
        Run(1f);
        // 0.04 on each axis is inside the dead zone, so the ship stays put.
        Assert.Equal(Vector3.zero, ship.position);

        Input.acceleration = new Vector3(0f, 0f, 0.3f);
        Run(0.3f);
        // With invertY off, tilting forward (z +0.3) steers down.
        Assert.True(ship.position.y < -1f);
        Input.acceleration = new Vector3(0.3f, 0f, 0f);
        Run(3f);
        // Three seconds of tilt stop x at its bound of 6 while y stays at -3.5.
        Assert.Equal(6f, ship.position.x);
        Assert.Equal(-3.5f, ship.position.y);

        // Held on its side at calibration, the device's y tilts up and down and x turns around.
        ship.position = Vector3.zero;
        Input.acceleration = new Vector3(0f, 0f, 0.8f);
        // Calibrated at z 0.8, an extra 0.2 on x and y moves the ship left and down; calibrated at
        // z -0.8 the same offset moves it right and up.
        Ship.CalibrateAccelerator();
        Input.acceleration = new Vector3(0.2f, 0.2f, 0.8f);
        Run(0.3f);
        Assert.True(ship.position.x < -0.5f && ship.position.y < -0.5f);
        ship.position = Vector3.zero;
        Input.acceleration = new Vector3(0f, 0f, -0.8f);
        Ship.CalibrateAccelerator();
        Input.acceleration = new Vector3(0.2f, 0.2f, -0.8f);
        Run(0.3f);
        Assert.True(ship.position.x > 0.5f && ship.position.y > 0.5f);
    }

    [Fact]
    public void ShotsAreBlockedInTheCornerAndDuringTheCooldown()
    {
        Play("Level 1");
        // A 2.1 s hold at the corner point (100, 100) charges nothing, and a tenth of a second
        // later no shot exists.
        Fire(2.1f, 100f, 100f);
        Assert.Equal(0, Count("LaserCharged(Clone)"));
        Run(0.1f);
        Assert.Empty(Object.FindObjectsOfType<LaserMovement>());

        Fire(0.02f);
        // The second touch comes within the cooldown, so only two shots exist; 0.3 s later a touch
        // fires two more.
        Fire(0.02f);
        Assert.Equal(2, Object.FindObjectsOfType<LaserMovement>().Length);
        Run(0.3f);
        Fire(0.02f);
        Assert.Equal(4, Object.FindObjectsOfType<LaserMovement>().Length);
    }

    [Fact]
    public void HealthOrbsHealOnlyBelowTheStartingHealth()
    {
        Play("Level 1");
        // At full health AddHealth does nothing; after losing 2 it restores 1, and the bar settles
        // at 4 / 5 = 0.8.
        Ship.AddHealth(1);
        Assert.Equal(5f, Ship.health);
        Ship.RemoveHealth(2);
        Ship.AddHealth(1);
        Assert.Equal(4f, Ship.health);
        Run(1f);
        Assert.Equal(0.8f, Find<UISprite>("BarFill").fillAmount, 3);
    }

    [Fact]
    public void TutorialStepsAdvanceOnlyAsTheirRulesAllow()
    {
        Play("Tutorial");
        var tutorial = Object.FindObjectOfType<TutorialScript>();
        // At the first step a pause leaves time running.
        Engine.Broadcast("OnApplicationPause", true);
        Assert.Equal(1f, Time.timeScale);
        Tap("Accept Button");
        Tap("Accept Button");
        Run(1f);
        Assert.Equal("Tilt your device to the left and to the right to steer the ship sideways.", Label("PopUpText"));

        // When health falls to 1.5 the tutorial adds 3 on the next step.
        Ship.health = 1.5f;
        Engine.Step();
        Assert.Equal(4.5f, Ship.health);

        // The reset step needs three presses: two, plus 2 s of waiting, leave resetPressTime set,
        // and the third clears it.
        SetField(tutorial, "tutorialStep", 6);
        tutorial.nextStep();
        Run(1f);
        Assert.True(tutorial.resetPressTime);
        Tap("Control - Simple Button");
        Tap("Control - Simple Button");
        Run(2f);
        Assert.True(tutorial.resetPressTime);
        Tap("Control - Simple Button");
        Assert.False(tutorial.resetPressTime);
        Run(1.1f);
        Assert.Equal("Well done! Hold the button down to bring the ship back to the centre.", Label("PopUpText"));

        // From step 14 on a pause stops time.
        SetField(tutorial, "tutorialStep", 14);
        tutorial.nextStep();
        Run(1f);
        Engine.Broadcast("OnApplicationPause", true);
        Assert.Equal(0f, Time.timeScale);
    }
}
