/*
 * Builds the gameplay scene hierarchy in code and wires each script's fields to the objects it
 * needs, then keeps references that the command loop reads and drives. Build fills a root that is
 * still inactive and only then activates it, so every script is woken once, with its fields
 * already set. Fill makes the shared parts first: sounds, cameras, car and on-foot UI, the hidden
 * on-foot player, the police car, the dialogs and the handler. It then makes 18 empty level
 * objects and puts content only under the selected level, choosing a chased racer car, a criminal
 * car with enemies (plus the tutorial on level 2), a group of gunmen, or a sniper with an escapee.
 */
using System.Linq;
using CnControls;
using SWS;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code what the gameplay scene file holds, with the scripts of src/
/// wired as the inspector would. Only the selected level's object gets content.
/// </summary>
public class GameplayScene
{
    public Gameplay_Script_Handler handler;
    public Text objectiveText;
    public GameObject okButton, policeCar, fpsPlayer, fpsUI, carUI, rccCamera, mapCamera, door, enterCarButton, chasedCar;
    public Collider policeBumper, playerCollider, escapeeCollider;
    public FPSEnemies enemies;
    public TutorialScript tutorial;
    public RanAway ranAway;

    public static GameplayScene Build()
    {
        GameplayScene scene = new GameplayScene();
        ConsoliAds.Instance.rateUsURL = "https://play.google.com/store/apps/details?id=com.example.policechase";
        GameObject root = new GameObject("Gameplay");
        // Keeps scripts asleep while Fill adds them: waking checks activeInHierarchy, so
        // AddComponent under an inactive root wakes nothing, and the SetActive(true) below wakes
        // the whole tree with its fields set. Without this, Awake and OnEnable would run while
        // fields are still null.
        root.SetActive(false);
        // A missing preference gives level 1.
        scene.Fill(root.transform, PlayerPrefs.GetInt("Selected_level", 1));
        root.SetActive(true);
        return scene;
    }

    /// <summary>
    /// The parent is set before the active flag, and SetActive wakes scripts only when the flag
    /// changes, so an inactive object's scripts are never woken here.
    /// </summary>
    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.transform.parent = parent;
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// The Animator's enabled flag records whether the animation plays; the screen printout reads
    /// it to report a hint.
    /// </summary>
    static GameObject Animated(string name, Transform parent, bool active, bool playing)
    {
        GameObject made = Make(name, parent, active);
        made.AddComponent<Animator>().enabled = playing;
        return made;
    }

    /// <summary>A car that drives at 30 until it is braked.</summary>
    static GameObject Car(string name, Transform parent)
    {
        GameObject car = Make(name, parent);
        car.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 30);
        car.AddComponent<Collider>();
        // The wheel is a child object with its own collider, kept on the car controller's
        // front-right wheel field.
        car.AddComponent<RCC_CarControllerV3>().FrontRightWheelCollider = Make("Front Right Wheel", car.transform).AddComponent<Collider>();
        return car;
    }

    /// <summary>
    /// Also stores the group in the enemies field, so of several calls only the last one is kept.
    /// Each walker name gives a child with a splineMove; with no names, SplineMove is empty.
    /// </summary>
    FPSEnemies Enemies(Transform parent, bool active, int criminals, params string[] walkers)
    {
        GameObject group = Make("Enemies", parent, active);
        enemies = group.AddComponent<FPSEnemies>();
        enemies.Criminals = criminals;
        // Needs handler to be set already, which is why Fill assigns handler before it builds any
        // level content.
        enemies.GamePlayScript = handler.gameObject;
        enemies.SplineMove = walkers.Select(walker => Make(walker, group.transform).AddComponent<splineMove>()).ToArray();
        return enemies;
    }

    void Fill(Transform root, int level)
    {
        // The order matters: sounds[2] is the button sound that the objective text uses below.
        GameObject[] sounds = new[] { "Collision", "Blast", "Button Sound", "Level Fail Sound", "Level Complete Sound" }.Select(name => Make(name, root)).ToArray();
        foreach (GameObject sound in sounds)
        {
            sound.AddComponent<AudioSource>();
        }
        rccCamera = Make("RCC Camera", root);
        mapCamera = Make("Map Camera", root);
        carUI = Make("Car UI", root);
        GameObject outButton = Make("Out Button", carUI.transform);
        // The on-foot UI and its enter-car button start hidden, and the car UI shows, to match the
        // player starting in the car.
        fpsUI = Make("FPS UI", root, false);
        GameObject movement = Make("Movement Buttons", fpsUI.transform);
        enterCarButton = Make("Get Inside Car Button", fpsUI.transform, false);

        // The on-foot player starts hidden: the player starts in the police car.
        fpsPlayer = Make("FPS Player", root, false);
        fpsPlayer.tag = "Player";
        FPSPlayer player = fpsPlayer.AddComponent<FPSPlayer>();
        fpsPlayer.AddComponent<InputControl>();
        playerCollider = fpsPlayer.AddComponent<Collider>();
        GameObject mainCamera = Make("Main Camera", Make("Camera Holder", fpsPlayer.transform).transform);
        mainCamera.AddComponent<CameraKick>().enabled = false;

        // The player's collider on the police car is a grandchild of the body with the Rigidbody.
        policeCar = Car("Police Car", root);
        policeBumper = Make("Bumper", Make("Body", policeCar.transform).transform).AddComponent<Collider>();
        policeBumper.tag = "Player";
        GameObject spawnArea = Make("OutSide_SpawnArea", policeCar.transform);
        // The player is placed at exactly this point when he gets out, because the spawn script
        // copies its position; here that is (3, 0, 0).
        spawnArea.transform.position = new Vector3(3, 0, 0);
        door = Make("Door", policeCar.transform);
        door.AddComponent<Get_Inside_The_Car>().getInsideCar_button = enterCarButton;
        Spawn_FPS_Player_Object spawn = policeCar.AddComponent<Spawn_FPS_Player_Object>();
        spawn.fps_player = fpsPlayer;
        spawn.outSide_SpawnArea = spawnArea;
        spawn.fps_UI_Container = fpsUI;
        spawn.car_UI_Container = carUI;
        spawn.rcc_Camera = rccCamera;

        GameObject objective = Make("Objective Dialog", root, false);
        Make("Background", objective.transform);
        okButton = Make("OK Button", objective.transform, false);
        GameObject text = Make("Objective Text", Make("Panel", objective.transform).transform);
        objectiveText = text.AddComponent<Text>();
        LetterTyping typing = text.AddComponent<LetterTyping>();
        typing.MyText = objectiveText;
        typing.OkBtn = okButton;
        typing.ButtonSound = sounds[2].GetComponent<AudioSource>();

        GameObject loading = Make("Loading Screen", root, false);
        Make("Background", loading.transform);
        Make("Loading Bar", loading.transform, false);
        GameObject fail = Make("Level Fail Dialog", root, false);
        // These three buttons take child indices 0 to 2, so Fail Reason below is child 3, which
        // the screen printout looks up by index.
        for (int i = 0; i < 3; i++)
        {
            Make("Button " + i, fail.transform);
        }
        Make("Fail Reason", fail.transform, false).AddComponent<Text>();

        GameObject script = Make("Gameplay_Script", root);
        handler = script.AddComponent<Gameplay_Script_Handler>();
        script.AddComponent<EventManager>();
        handler.inCampaign = true;
        handler.objective_dailoug = objective;
        handler.loadingScreenObject = loading;
        handler.level_fail = fail;
        handler.pause_dailoug = Make("Pause Dialog", root, false);
        handler.level_complete = Make("Level Complete Dialog", root, false);
        handler.rate_us_dialoug = Make("Rate Us Dialog", root, false);
        handler.gp_1 = Make("Gameplay Button 1", root, false);
        handler.gp_2 = Make("Gameplay Button 2", root, false);
        handler.gp_3 = Make("Gameplay Button 3", root, false);
        handler.ZoomBtn = Animated("Zoom Button", root, true, false);
        handler.changeWeapons = Animated("Change Weapons", root, false, false);
        handler.GP_sound = Make("Gameplay Music", root);
        handler.rcc_Controller = policeCar.GetComponent<RCC_CarControllerV3>();
        handler.mainFps_Camera = mainCamera.AddComponent<Camera>();
        GameObject levels = Make("Levels", root);
        // Makes levels 0 to 17, all inactive; the selected level picks one of them.
        handler.totalLevels = Enumerable.Range(0, 18).Select(i => Make("Level " + i, levels.transform, false)).ToArray();
        // A level outside 1 to 17 keeps every level empty and leaves chasedCar, enemies, tutorial
        // and ranAway null; the command loop treats those as not on screen.
        if (level < 1 || level >= handler.totalLevels.Length)
        {
            return;
        }
        Transform content = handler.totalLevels[level].transform;

        // Levels 1, 9, 13 and 15 get a racer car; 2, 4, 10, 14 and 17 a criminal car; 3, 8 and 16
        // gunmen; the rest (5, 6, 7, 11 and 12) the sniper setup.
        if (level == 1 || level == 9 || level == 13 || level == 15)
        {
            chasedCar = Car("Racer Car", content);
            EnemyCarsNoFPS racer = chasedCar.AddComponent<EnemyCarsNoFPS>();
            racer.HealthBar = Make("Health Bar", chasedCar.transform);
            racer.Reduction = 20;
            racer.GamePlayScript = script;
            racer.Explosive = Make("Explosion", chasedCar.transform, false);
            racer.OutBtn = outButton;
        }
        else if (level == 2 || level == 4 || level == 10 || level == 14 || level == 17)
        {
            chasedCar = Car("Criminal Car", content);
            chasedCar.AddComponent<RCC_AICarController>();
            EnemyCarsFPS criminals = chasedCar.AddComponent<EnemyCarsFPS>();
            criminals.HealthBar = Make("Health Bar", chasedCar.transform);
            // The enemies group starts hidden, has no walkers and counts three criminals. It
            // becomes scene.enemies, which the kill and civilian commands use.
            criminals.Enemies = Enemies(content, false, 3).gameObject;
            criminals.Reduction = 20;
            // Car added the controller, so this finds the chased car's own controller, not the
            // police car's.
            criminals.rcc_Controller = chasedCar.GetComponent<RCC_CarControllerV3>();
            criminals.Explosive = Make("Explosion", chasedCar.transform, false);
            criminals.OutBtn = outButton;
            criminals.GamePlayScript = script;
            criminals.PoliceCar = policeCar;
            if (level == 2)
            {
                // The tutorial script sits on the level object itself, and its buttons are made
                // inside that level.
                tutorial = content.gameObject.AddComponent<TutorialScript>();
                tutorial.GamePlayTutorialButtons = Make("Tutorial Buttons", content, false);
                Transform buttons = tutorial.GamePlayTutorialButtons.transform;
                // Each button is hidden but has its animation playing, so it animates once
                // something shows it.
                tutorial.forward = Animated("Forward Button", buttons, false, true);
                tutorial.back = Animated("Back Button", buttons, false, true);
                tutorial.touchPAD = Make("Touchpad", buttons, false);
                tutorial.touchPAD.AddComponent<Touchpad>();
                tutorial.Shoot = Animated("Shoot Button", buttons, false, true);
                tutorial.text = Make("Tutorial Text", buttons);
                tutorial.text.AddComponent<Text>();
                tutorial.image = Make("Swipe Image", buttons, false);
                tutorial.GamePlayScript = script;
                tutorial.FPSplayer = fpsPlayer;
                tutorial.FPSButtons = movement;
                tutorial.PoliceCar = policeCar;
                tutorial.MapCamera = mapCamera;
            }
        }
        else if (level == 3 || level == 8 || level == 16)
        {
            // An active group of three gunmen with one walker each; it becomes scene.enemies.
            Enemies(content, true, 3, "Gunman 1", "Gunman 2", "Gunman 3");
        }
        else
        {
            Sniper sniper = content.gameObject.AddComponent<Sniper>();
            sniper.fps_player = fpsPlayer;
            sniper.outSide_SpawnArea = Make("Sniper Point", content);
            // The sniper point is 30 units up and turned 90 degrees about the vertical axis.
            sniper.outSide_SpawnArea.transform.position = new Vector3(0, 30, 0);
            sniper.outSide_SpawnArea.transform.eulerAngles = new Vector3(0, 90, 0);
            sniper.fps_UI_Container = fpsUI;
            sniper.car_UI_Container = carUI;
            sniper.rcc_Camera = rccCamera;
            sniper.fps_Movement_container = movement;
            sniper.ChangeWeapeon = handler.changeWeapons;
            sniper.fps_player_object = player;
            // A group of one walker named Escapee with one criminal; that walker's collider,
            // tagged "Flesh", is the one the escape command sends to the ran-away point.
            escapeeCollider = Enemies(content, true, 1, "Escapee").SplineMove[0].gameObject.AddComponent<Collider>();
            escapeeCollider.tag = "Flesh";
            ranAway = Make("Ran Away Point", content).AddComponent<RanAway>();
            ranAway.GamePlayScript = script;
        }
    }
}
