/*
 * Drives the gameplay scene through text commands and checks the scene objects, PlayerPrefs, the
 * time scale and the printed log after each stage. Play starts a level from an argument string,
 * runs commands such as "wait 2", "ok", "kill" or "ram 45", and returns everything written to the
 * console, which is also where Debug.Log goes. Passing null instead of arguments keeps the running
 * scene, so one test can assert, advance time, and assert again. The Start, Kills and Wreck
 * sequences are joined with Then to reach a later stage of a level.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps the scene, PlayerPrefs and the time scale in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the gameplay scene through the example's scene builder and commands.</summary>
public class GameplayTests
{
    /// <summary>
    /// Reaches the moment play starts. "wait 5" covers the two-second loading screen and the typed
    /// objective, "ok" closes the objective, and the last two seconds are how long the OK test
    /// shows the gameplay buttons take to appear.
    /// </summary>
    static readonly string[] Start = { "wait 5", "ok", "wait 2" };
    /// <summary>
    /// Three kills, then three seconds. The gunmen test shows that two kills plus five seconds does
    /// not complete the level, but a third kill plus three seconds does.
    /// </summary>
    static readonly string[] Kills = { "kill", "kill", "kill", "wait 3" };
    /// <summary>
    /// Three rams at speed 45 wreck a chased car, which loses 40 health per ram from speed 40. The
    /// 4.2 seconds match the wreck test's 2 + 2.2, after which the gunmen are out and the player is
    /// on foot.
    /// </summary>
    static readonly string[] Wreck = { "ram 45", "ram 45", "ram 45", "wait 4.2" };

    /// <summary>
    /// Read through Game.scene on each access because a restart builds a new scene object, so a
    /// cached handler would point at the old one.
    /// </summary>
    static Gameplay_Script_Handler Handler { get { return Game.scene.handler; } }

    public GameplayTests()
    {
        // xUnit makes a new instance for every test, so this clears keys such as unlockLevel,
        // Train, Weapons and the one-time hint flags before each test. Inside one test they carry
        // over between Play calls, which the hint and rate-prompt tests depend on.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>Starts the example with the given arguments and runs the commands; returns what was printed.</summary>
    static string Play(string args, params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Debug.Log prints to Console, so redirecting Console.Out collects the log lines the tests
        // search, such as "User started playing : 4".
        Console.SetOut(output);
        try
        {
            // With null there is no restart: the commands continue the current scene from the
            // previous Play call.
            if (args != null)
            {
                // As the tests use it, the first word is the level number and any further words
                // are key=value pairs, for example "8 unlockLevel=8" or "17 Train=1".
                Game.Start(args.Split(' '));
            }
            foreach (string command in commands)
            {
                Game.Command(command);
            }
        }
        finally
        {
            // Runs even when a command throws, so later tests still print to the real console.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    static string[] Then(params string[][] parts)
    {
        // Joins the command arrays in order; Then(Start, Kills) gives the seven commands "wait 5",
        // "ok", "wait 2", "kill", "kill", "kill", "wait 3".
        return parts.SelectMany(part => part).ToArray();
    }

    [Fact]
    public void LevelStartShowsTheLevelAndTheLoadingScreenForTwoSeconds()
    {
        // The loading screen lasts two seconds. At 1.9 it is still up, and after the extra 0.2
        // (2.1 in all) it is gone and the objective dialog is open.
        string output = Play("4", "wait 1.9");
        Assert.True(Handler.totalLevels[4].activeSelf);
        Assert.Equal(1, Handler.totalLevels.Count(level => level.activeSelf));
        Assert.True(Handler.loadingScreenObject.activeSelf);
        Assert.False(Handler.objective_dailoug.activeSelf);
        Assert.Contains("User started playing : 4", output);
        Play(null, "wait 0.2");
        Assert.False(Handler.loadingScreenObject.activeSelf);
        Assert.True(Handler.objective_dailoug.activeSelf);
    }

    [Fact]
    public void ObjectiveIsTypedAfterOneSecondThenOkShowsAndTimeSlows()
    {
        // At 2.1 s the text is still empty. At 3.2 s only a prefix of the 40-character objective
        // is typed, and at 5.2 s the full sentence shows with the OK button and the time scale set
        // to 0.00001.
        Play("4", "wait 2.1");
        Assert.Equal("", Game.scene.objectiveText.text);
        Play(null, "wait 1.1");
        string typed = Game.scene.objectiveText.text;
        Assert.True(typed.Length > 0 && "Chase the Criminals and shoot them dead.".StartsWith(typed) && typed.Length < 40);
        Assert.False(Game.scene.okButton.activeSelf);
        Play(null, "wait 2");
        Assert.Equal("Chase the Criminals and shoot them dead.", Game.scene.objectiveText.text);
        Assert.True(Game.scene.okButton.activeSelf);
        Assert.Equal(0.00001f, Time.timeScale);
    }

    [Fact]
    public void OkHidesTheObjectiveRestoresTimeStartsTheGunmenAndShowsButtonsLater()
    {
        // Level 3 after OK: time runs at 1 again and every spline walker is moving. At 1.9 s the
        // gameplay buttons are hidden, and they show once the full two seconds have passed.
        Play("3", "wait 5", "ok", "wait 1.9");
        Assert.False(Handler.objective_dailoug.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.All(Game.scene.enemies.SplineMove, walker => Assert.True(walker.moving));
        Assert.False(Handler.gp_1.activeSelf);
        Play(null, "wait 0.1");
        Assert.True(Handler.gp_1.activeSelf && Handler.gp_2.activeSelf && Handler.gp_3.activeSelf);
    }

    [Fact]
    public void EscapePausesAndResumeGoesOn()
    {
        // The second "esc" one second after the first does not close the pause dialog. Pausing
        // stops the engine, hides the buttons, nearly freezes time and logs an ad request for
        // scene 3.
        string output = Play("3", Then(Start, new[] { "esc", "wait 1", "esc" }));
        Assert.True(Handler.pause_dailoug.activeSelf);
        Assert.False(Handler.gp_1.activeSelf);
        Assert.False(Handler.rcc_Controller.engineRunning);
        Assert.True(Time.timeScale < 0.001f);
        Assert.Contains("ad for scene 3 asked", output);
        Play(null, "resume");
        Assert.False(Handler.pause_dailoug.activeSelf);
        Assert.True(Handler.gp_1.activeSelf);
        Assert.True(Handler.rcc_Controller.engineRunning);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartReloadsTheLevelAndHomeLoadsTheMenu()
    {
        Play("3", "esc", "restart");
        GameplayScene first = Game.scene;
        // The restart in the first Play only gives a reference scene. The second restart must
        // build a different scene object that reloads level 3 at build index 1 with time back at
        // 1.
        Play(null, "esc");
        Play(null, "restart");
        Assert.NotSame(first, Game.scene);
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Handler.totalLevels[3].activeSelf && Handler.loadingScreenObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Play(null, "esc", "home");
        Assert.True(Game.InMenu);
        Assert.Equal("Main_Menu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelCompleteUnlocksTheNextLevelAndShowsOneAd()
    {
        // Completing level 8 while unlockLevel is 8 stores 9. The extra second lets any further ad
        // request appear, and Assert.Single checks there is exactly one line for scene 2.
        string output = Play("8 unlockLevel=8", Then(Start, Kills, new[] { "wait 1" }));
        Assert.True(Handler.level_complete.activeSelf);
        Assert.False(Handler.rate_us_dialoug.activeSelf);
        Assert.False(Handler.gp_1.activeSelf);
        Assert.False(Handler.rcc_Controller.engineRunning);
        Assert.True(Time.timeScale < 0.001f);
        Assert.Equal(9, PlayerPrefs.GetInt("unlockLevel"));
        Assert.Single(output.Split('\n'), line => line.Contains("ad for scene 2"));
        Assert.Contains("Handheld.Vibrate", output);
    }

    [Fact]
    public void KillingACivilianFailsTheLevelTwoSecondsLater()
    {
        // The failure waits two seconds after a civilian dies: absent at 1.9 s, shown at 2.0 s.
        // The dialog's fourth child carries the reason text.
        Play("8", Then(Start, new[] { "civilian", "wait 1.9" }));
        Assert.False(Handler.level_fail.activeSelf);
        string output = Play(null, "wait 0.1");
        Assert.True(Handler.level_fail.activeSelf);
        Assert.Equal("You Killed an innocent", Handler.level_fail.transform.GetChild(3).GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(Handler.GP_sound.activeSelf);
        Assert.False(Handler.rcc_Controller.engineRunning);
        Assert.Contains("User Failed LevelNo : 8", output);
    }

    [Fact]
    public void NextLoadsTheFollowingLevelAndTheLastLevelReturnsToTheMenu()
    {
        // "next" from level 8 stores 9 as Selected_level and activates level 9, whose chased car
        // is a racer (EnemyCarsNoFPS).
        Play("8", Then(Start, Kills, new[] { "next" }));
        Assert.Equal(9, PlayerPrefs.GetInt("Selected_level"));
        Assert.True(Handler.totalLevels[9].activeSelf);
        Assert.NotNull(Game.scene.chasedCar.GetComponent<EnemyCarsNoFPS>());

        // After level 17, "next" goes to the main menu instead of another level. It sets
        // Coming_From_GP to "Yes" and leaves Selected_level at 17.
        Play("17 Train=1", Then(Start, Wreck, Kills, new[] { "next" }));
        Assert.True(Game.InMenu);
        Assert.Equal("Yes", PlayerPrefs.GetString("Coming_From_GP"));
        Assert.Equal(17, PlayerPrefs.GetInt("Selected_level"));
    }

    [Fact]
    public void RatePromptShowsOnceAfterLevelThree()
    {
        // The first completion of level 3 shows the rate prompt in place of the level-complete
        // dialog. "notnow" swaps them, and the replay below skips the prompt.
        Play("3", Then(Start, Kills));
        Assert.True(Handler.rate_us_dialoug.activeSelf);
        Assert.False(Handler.level_complete.activeSelf);
        string output = Play(null, "rate");
        Assert.Contains("Application.OpenURL: " + ConsoliAds.Instance.rateUsURL, output);
        Play(null, "notnow");
        Assert.False(Handler.rate_us_dialoug.activeSelf);
        Assert.True(Handler.level_complete.activeSelf);

        Play("3", Then(Start, Kills));
        Assert.False(Handler.rate_us_dialoug.activeSelf);
        Assert.True(Handler.level_complete.activeSelf);
    }

    [Fact]
    public void RacerLosesHealthPerRamDoubleFromSpeedFortyThenStopsAndTheLevelCompletes()
    {
        // Racer health from 100: a ram at 30 costs 20 (80 left), a ram at 40 costs double (40
        // left, bar scale 0.4), and a ram at 45 costs another 40 (0).
        Play("1", Then(Start, new[] { "ram 30" }));
        EnemyCarsNoFPS racer = Game.scene.chasedCar.GetComponent<EnemyCarsNoFPS>();
        Assert.Equal(80, racer.CurrHealth);
        Play(null, "ram 40");
        Assert.Equal(40, racer.CurrHealth);
        Assert.Equal(0.4f, racer.HealthBar.transform.localScale.z, 4);
        Assert.False(racer.applybreaks);
        // Two seconds after the last hit the racer has exploded and stopped. The level completes
        // only after three more seconds.
        Play(null, "ram 45", "wait 2.1");
        Assert.Equal(0, racer.CurrHealth);
        Assert.True(racer.Explosive.activeSelf);
        Assert.Equal(0, Game.scene.chasedCar.GetComponent<Rigidbody>().velocity.magnitude);
        Assert.Same(Game.scene.policeCar.GetComponent<RCC_CarControllerV3>(), racer.policeCar);
        Assert.False(Handler.level_complete.activeSelf);
        Play(null, "wait 3");
        Assert.True(Handler.level_complete.activeSelf);
    }

    [Fact]
    public void WreckedCriminalCarReleasesTheGunmenAndPutsThePlayerOnFoot()
    {
        // Train=1 skips the tutorial that level 2 otherwise runs, so the rams hit the criminal
        // car.
        Play("2 Train=1", Then(Start, new[] { "ram 45", "ram 45", "ram 45", "wait 2" }));
        Assert.False(Game.scene.tutorial.GamePlayTutorialButtons.activeSelf);
        Assert.False(Game.scene.fpsPlayer.activeSelf);
        Assert.False(Game.scene.chasedCar.GetComponent<RCC_AICarController>().enabled);
        // Two seconds in, the wrecked car's AI is off and its bar reads 0.2, but it is still in
        // the scene; 2.2 s later it is gone and the gunmen are active.
        Assert.Equal(0.2f, Game.scene.chasedCar.GetComponent<EnemyCarsFPS>().HealthBar.transform.localScale.z, 4);
        Play(null, "wait 2.2");
        Assert.False(Game.scene.chasedCar.activeSelf);
        Assert.True(Game.scene.enemies.gameObject.activeSelf);
        Assert.True(Game.scene.fpsPlayer.activeSelf && Game.scene.fpsUI.activeSelf);
        Assert.False(Game.scene.carUI.activeSelf || Game.scene.rccCamera.activeSelf);
        Assert.Equal(3, Game.scene.fpsPlayer.transform.position.x);
        Assert.Equal("Get Ready to shoot them all.", Game.scene.objectiveText.text);
        Play(null, Kills);
        Assert.True(Handler.level_complete.activeSelf);

        // Untrained, the player starts on foot even when the inspector leaves PoliceCar empty.
        Play("4 Train=0");
        // Cleared after Start but before the first "wait", so the scene's first frame runs with
        // PoliceCar null.
        Game.scene.chasedCar.GetComponent<EnemyCarsFPS>().PoliceCar = null;
        Play(null, "wait 0.1");
        Assert.True(Game.scene.fpsPlayer.activeSelf && Game.scene.fpsUI.activeSelf);
    }

    [Fact]
    public void GunmenCompleteTheLevelOnlyWhenAllAreDead()
    {
        // Two dead gunmen out of three never complete the level, even after five seconds.
        Play("16", Then(Start, new[] { "kill", "kill", "wait 5" }));
        Assert.False(Handler.level_complete.activeSelf);
        Play(null, "kill", "wait 3");
        Assert.True(Handler.level_complete.activeSelf);
    }

    [Fact]
    public void EnterCarButtonShowsWhileTheWalkingPlayerIsAtTheDoor()
    {
        // After one second the player is on foot. "near" and "away" show and hide the enter-car
        // button.
        Play("4", "wait 1", "near");
        Assert.True(Game.scene.enterCarButton.activeSelf);
        Play(null, "away");
        Assert.False(Game.scene.enterCarButton.activeSelf);
    }

    [Fact]
    public void EscapeeReachingTheEndFailsTheLevel()
    {
        // An escapee reaching the end fails level 6 at once with the "He Ran Away" reason, and the
        // start of its run is logged.
        string output = Play("6", Then(Start, new[] { "escape" }));
        Assert.True(Handler.level_fail.activeSelf);
        Assert.Equal("He Ran Away! You Missed", Handler.level_fail.transform.GetChild(3).GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains("Escapee starts moving", output);
    }

    [Fact]
    public void SniperLevelSelectsTheRifleAndSpawnsAtTheSniperPoint()
    {
        // Level 12 is a sniper level: weapon 7 instead of weapon 2, spawn at height 30 facing 90
        // degrees, and no car UI or weapon switch. The far clip is 2500 there, while level 13
        // keeps 750.
        Play("12", "wait 0.1");
        InputControl input = Game.scene.fpsPlayer.GetComponent<InputControl>();
        Assert.True(input.selectWeap7Press && !input.selectWeap2Press);
        Assert.True(Game.scene.fpsPlayer.GetComponent<FPSPlayer>().crosshairEnabled);
        Assert.True(Handler.mainFps_Camera.GetComponent<CameraKick>().enabled);
        Assert.Equal(30, Game.scene.fpsPlayer.transform.position.y);
        Assert.Equal(90, Handler.mainFps_Camera.transform.parent.eulerAngles.y);
        Assert.True(Game.scene.fpsUI.activeSelf);
        Assert.False(Game.scene.carUI.activeSelf || Game.scene.rccCamera.activeSelf || Handler.changeWeapons.activeSelf);
        Assert.False(Game.scene.fpsUI.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(2500, Handler.mainFps_Camera.farClipPlane);
        Assert.Equal(0.05f, Handler.mainFps_Camera.nearClipPlane);

        Play("13");
        Assert.Equal(750, Handler.mainFps_Camera.farClipPlane);
        Assert.False(Handler.isSniperLevel);
    }

    [Fact]
    public void TutorialRunsItsStepsInOrderThenStoresTrainAndReloads()
    {
        // Without a stored Train, level 2 opens the tutorial. Each step accepts only its own
        // input; "back" before "forward" only logs "Nothing on the screen".
        Play("2", "wait 5");
        Assert.Equal("you should be trained for this mission first.", Game.scene.objectiveText.text);
        Assert.True(Game.scene.fpsPlayer.activeSelf && Game.scene.fpsUI.activeSelf);
        Play(null, "ok", "wait 4");
        TutorialScript tutorial = Game.scene.tutorial;
        Assert.True(Game.scene.fpsPlayer.GetComponent<FPSPlayer>().godMode);
        Assert.Equal("Press this to move forward", tutorial.text.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains("Nothing on the screen", Play(null, "back"));
        Play(null, "forward", "wait 2");
        Assert.Equal("Press this to move Backwards", tutorial.text.GetComponent<UnityEngine.UI.Text>().text);
        Play(null, "back", "wait 2", "swipe", "wait 3");
        Assert.Equal("Press this to shoot the target", tutorial.text.GetComponent<UnityEngine.UI.Text>().text);
        Play(null, "shoot", "wait 2");
        Assert.Equal("You have Completed this tutorial Successfully, Enjoy the game", Game.scene.objectiveText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("Train"));
        // The closing OK stores Train=1 and reloads, so the next objective is the normal chase
        // with the player in the car.
        Play(null, "ok");
        Assert.Equal(1, PlayerPrefs.GetInt("Train"));
        Assert.NotSame(tutorial, Game.scene.tutorial);
        Play(null, "wait 5");
        Assert.Equal("Chase the Criminals and shoot them dead.", Game.scene.objectiveText.text);
        Assert.False(Game.scene.fpsPlayer.activeSelf);
    }

    [Fact]
    public void ZoomAndWeaponHintsPlayOnce()
    {
        // Each hint animates only the first time: the zoom hint on level 5, and the weapon-switch
        // hint on level 4 once Weapons is set.
        Play("5");
        Assert.True(Handler.ZoomBtn.GetComponent<Animator>().enabled);
        Play("5");
        Assert.False(Handler.ZoomBtn.GetComponent<Animator>().enabled);

        Play("7 Weapons=1 unlockLevel=6");
        Assert.False(Handler.changeWeapons.GetComponent<Animator>().enabled);
        Play("4");
        Assert.True(Handler.changeWeapons.activeSelf && Handler.changeWeapons.GetComponent<Animator>().enabled);
        Play("4");
        Assert.False(Handler.changeWeapons.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void WeaponsAreGrantedAfterLevelsFiveAndTen()
    {
        // Level 5 grants weapon 1 and level 10 grants weapon 2. Level 9 and a replay of level 5
        // leave the stored count unchanged.
        Play("5", Then(Start, Kills));
        Assert.Equal(1, PlayerPrefs.GetInt("Weapons"));
        Assert.Equal("You have unlocked a new Weapon, Enjoy it.", Game.scene.objectiveText.text);
        Assert.True(Handler.objective_dailoug.activeSelf && Handler.changeWeapons.activeSelf);
        // Level 9 has a racer, so it needs the two seconds of the wreck plus the three-second
        // completion delay.
        Play("9", Then(Start, new[] { "ram 45", "ram 45", "ram 45", "wait 5.2" }));
        Assert.True(Handler.level_complete.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Weapons"));
        Play("10 Train=1", Then(Start, Wreck, Kills));
        Assert.Equal(2, PlayerPrefs.GetInt("Weapons"));
        Play("5", Then(Start, Kills));
        Assert.Equal(2, PlayerPrefs.GetInt("Weapons"));
    }

    [Fact]
    public void OnlyTheHighestUnlockedLevelUnlocksAnother()
    {
        // Completing level 8 below the highest unlocked level, 12, leaves unlockLevel unchanged.
        Play("8 unlockLevel=12", Then(Start, Kills));
        Assert.True(Handler.level_complete.activeSelf);
        Assert.Equal(12, PlayerPrefs.GetInt("unlockLevel"));
    }

    [Fact]
    public void OnlyTheFirstOfCompleteOrFailCounts()
    {
        // Whichever of completion or failure comes first is the only dialog shown; the other event
        // is ignored.
        Play("6", Then(Start, Kills, new[] { "escape" }));
        Assert.True(Handler.level_complete.activeSelf);
        Assert.False(Handler.level_fail.activeSelf);

        Play("6", Then(Start, new[] { "escape" }, Kills));
        Assert.True(Handler.level_fail.activeSelf);
        Assert.False(Handler.level_complete.activeSelf);
    }
}
