/*
 * Plays the gameplay scene from the console: Main checks that the first argument is a level
 * number, Start stores it and the other preferences and loads build index 1, which builds the
 * scene. Each input line then becomes a command. Command finds the object on screen that must take
 * it, delivers it, steps the host one or more 0.02 s frames, and prints the screen. Play stops at
 * end of input, or when build index 0 (the main menu) gets loaded.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: stores the level and the PlayerPrefs that the main menu would have stored, builds the
/// gameplay scene and plays it from commands, one a line, each delivered as a touch, a key or the
/// physics would deliver it.
/// </summary>
public static class Game
{
    /// <summary>
    /// Matches the host's fixed step, so at time scale 1 each frame runs FixedUpdate exactly once;
    /// at time scale 0 it runs none.
    /// </summary>
    const double Frame = 0.02;
    public static GameplayScene scene;

    /// <summary>
    /// True once something has loaded build index 0; this ends both the input loop and a running
    /// wait.
    /// </summary>
    public static bool InMenu { get { return Application.loadedLevel == 0; } }

    public static void Main(string[] args)
    {
        if (args.Length == 0 || !int.TryParse(args[0], out _))
        {
            Console.WriteLine("usage: dotnet run --project example -- LEVEL [Key=value ...]");
            return;
        }
        Start(args);
        PrintScreen();
        string line;
        while (!InMenu && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Start(params string[] args)
    {
        PlayerPrefs.SetInt("Selected_level", int.Parse(args[0]));
        // Each further argument must be Key=integer. Splitting into at most two parts keeps the
        // rest of a value whole, and no '=' or a non-integer value throws.
        foreach (string pref in args[1..])
        {
            string[] pair = pref.Split('=', 2);
            PlayerPrefs.SetInt(pair[0], int.Parse(pair[1]));
        }
        // Any later load of index 1 rebuilds and replaces scene; a load of any other index sets it
        // to null. The host clears the old objects before this runs.
        Host.BuildScene = index => scene = index == 1 ? GameplayScene.Build() : null;
        Host.Load(1);
    }

    /// <summary>
    /// Gives the first object that is active in the hierarchy, skipping nulls, or null when none
    /// is. It both decides whether a command applies and whether a dialog prints.
    /// </summary>
    static GameObject Showing(params GameObject[] dialogs)
    {
        return Array.Find(dialogs, dialog => dialog != null && dialog.activeInHierarchy);
    }

    /// <summary>Delivers one command, then runs one frame (or the frames of a wait) and prints the screen.</summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // The handler's own object is the target of wait and esc, so these are taken whatever is
        // on screen.
        Gameplay_Script_Handler handler = scene.handler;
        GameObject always = handler.gameObject, target;
        Action deliver = () => { };
        int frames = 1;
        float number = 0;
        // Only a second word is read, as an invariant-culture number such as "1.5"; further words
        // are ignored and a command without one gets 0.
        if (words.Length > 1 && !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        {
            Console.WriteLine("Unknown command: " + line);
            return;
        }
        switch (words[0])
        {
            // Whole frames of 0.02 s, at least one: "wait 1" runs 50 frames and "wait 0" runs 1.
            case "wait": target = always; frames = Math.Max(1, (int)Math.Round(number / Frame)); break;
            case "ok": target = Showing(scene.okButton); deliver = handler.Ok_dailoug_pressed; break;
            // The host clears pressed keys at the end of each step, so the key counts as down for
            // a single frame.
            case "esc": target = always; deliver = () => Input.Press(KeyCode.Escape); break;
            case "resume": target = Showing(handler.pause_dailoug); deliver = handler.resume_game_play; break;
            case "restart": target = Showing(handler.pause_dailoug, handler.level_fail, handler.level_complete); deliver = handler.restart_game_play; break;
            case "home": target = Showing(handler.pause_dailoug, handler.level_fail, handler.level_complete); deliver = handler.home; break;
            case "next": target = Showing(handler.level_complete); deliver = handler.next_button_pressed; break;
            case "rate": target = Showing(handler.rate_us_dialoug); deliver = handler.rateUSButton; break;
            case "notnow": target = Showing(handler.rate_us_dialoug); deliver = handler.not_now_rate; break;
            case "ram":
                target = Showing(scene.chasedCar);
                // "ram 40" sets the police car moving at 40 along z, then hands the police bumper
                // to the chased car's trigger handlers as if the two touched.
                deliver = () =>
                {
                    scene.policeCar.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, number);
                    scene.chasedCar.SendMessage("OnTriggerEnter", scene.policeBumper);
                };
                break;
            // With no enemies in this level, the null-conditional gives a null target and the
            // command is refused.
            case "kill": target = Showing(scene.enemies?.gameObject); deliver = () => scene.enemies.EnemyDied(); break;
            case "civilian": target = Showing(scene.enemies?.gameObject); deliver = () => scene.enemies.CivilliansDied(); break;
            case "near": target = Showing(scene.fpsPlayer); deliver = () => scene.door.SendMessage("OnTriggerEnter", scene.playerCollider); break;
            case "away": target = Showing(scene.fpsPlayer); deliver = () => scene.door.SendMessage("OnTriggerExit", scene.playerCollider); break;
            case "escape": target = Showing(scene.ranAway?.gameObject); deliver = () => scene.ranAway.gameObject.SendMessage("OnTriggerEnter", scene.escapeeCollider); break;
            case "forward": target = Showing(scene.tutorial?.forward); deliver = () => scene.tutorial.forwardBtn(); break;
            case "back": target = Showing(scene.tutorial?.back); deliver = () => scene.tutorial.backBtn(); break;
            case "shoot": target = Showing(scene.tutorial?.Shoot); deliver = () => scene.tutorial.ShootBtn(); break;
            // Sets the drag flag and leaves it set; nothing here clears it.
            case "swipe": target = Showing(scene.tutorial?.touchPAD); deliver = () => scene.tutorial.touchPAD.GetComponent<CnControls.Touchpad>().isDrag = true; break;
            default: Console.WriteLine("Unknown command: " + line); return;
        }
        // A refused command delivers nothing, runs no frame and prints no screen.
        if (target == null)
        {
            Console.WriteLine("Nothing on the screen takes \"" + line + "\" now.");
            return;
        }
        deliver();
        // Stops early if a frame loads the main menu, since the scene is gone.
        for (int i = 0; i < frames && !InMenu; i++)
        {
            Host.Step(Frame);
        }
        PrintScreen();
    }

    /// <summary>Each dialog that shows with its text, then whether the gameplay buttons show and the time scale.</summary>
    public static void PrintScreen()
    {
        if (InMenu)
        {
            Console.WriteLine("Main_Menu is loaded: the main menu is not part of this project.");
            return;
        }
        Gameplay_Script_Handler handler = scene.handler;
        Print("loading screen", handler.loadingScreenObject, "");
        Print("objective", handler.objective_dailoug, scene.objectiveText.text + (scene.okButton.activeSelf ? " [OK]" : ""));
        Print("pause", handler.pause_dailoug, "");
        // Child 3 is the Fail Reason text, by the order in which GameplayScene makes the fail
        // dialog's children.
        Transform failReason = handler.level_fail.transform.GetChild(3);
        Print("level fail", handler.level_fail, failReason.gameObject.activeSelf ? failReason.GetComponent<UnityEngine.UI.Text>().text : "");
        Print("level complete", handler.level_complete, "");
        Print("rate us", handler.rate_us_dialoug, "");
        // Without a tutorial both arguments are null, so nothing prints.
        Print("tutorial", scene.tutorial?.GamePlayTutorialButtons, scene.tutorial?.text.GetComponent<UnityEngine.UI.Text>().text);
        Print("enter car button", scene.enterCarButton, "");
        Camera camera = handler.mainFps_Camera;
        // The first gameplay button's flag stands for all the gameplay buttons.
        string status = (handler.gp_1.activeSelf ? "buttons shown" : "buttons hidden") + (scene.fpsUI.activeSelf ? ", on-foot UI" : ", car UI");
        if (scene.fpsPlayer.activeSelf)
        {
            Vector3 at = scene.fpsPlayer.transform.position;
            status += ", player on foot at (" + at.x + ", " + at.y + ", " + at.z + ")" + (scene.fpsPlayer.GetComponent<FPSPlayer>().godMode ? " in god mode" : "");
        }
        if (Showing(scene.chasedCar) != null)
        {
            EnemyCarsNoFPS racer = scene.chasedCar.GetComponent<EnemyCarsNoFPS>();
            // A racer car carries EnemyCarsNoFPS and a criminal car EnemyCarsFPS, so health is
            // read from whichever one is present.
            status += ", chased car health " + (racer != null ? racer.CurrHealth : scene.chasedCar.GetComponent<EnemyCarsFPS>().CurrHealth) + " at speed " + scene.chasedCar.GetComponent<Rigidbody>().velocity.magnitude;
        }
        if (handler.changeWeapons.activeSelf)
        {
            // An enabled Animator means the button's hint animation plays.
            status += handler.changeWeapons.GetComponent<Animator>().enabled ? ", weapon button with hint" : ", weapon button";
        }
        if (handler.ZoomBtn.GetComponent<Animator>().enabled)
        {
            status += ", zoom hint";
        }
        if (scene.fpsPlayer.GetComponent<InputControl>().selectWeap7Press)
        {
            status += ", sniper rifle" + (scene.fpsPlayer.GetComponent<FPSPlayer>().crosshairEnabled ? " with crosshair" : "");
        }
        Console.WriteLine("  " + status + ", camera clip " + camera.nearClipPlane + " to " + camera.farClipPlane + ", time scale " + Time.timeScale);
    }

    static void Print(string name, GameObject dialog, string text)
    {
        if (Showing(dialog) != null)
        {
            // TrimEnd drops the trailing space left when the text is empty, such as "  [pause]".
            Console.WriteLine(("  [" + name + "] " + text).TrimEnd());
        }
    }
}
