/*
 * Runs one gameplay scene from start to result. Awake reads the selected and unlocked levels from
 * PlayerPrefs, sets the camera range and car assists, starts one-time hints, activates the level
 * object and starts the engine. A coroutine then shows the objective after a two-second loading
 * screen. Pause, fail and complete all set pauseGame, which Update turns into a near-zero time
 * scale every frame. Fail and complete share a guard, so only the first result runs. Completion
 * can unlock weapons and the next level, and the result panels lead to restart, the menu or the
 * next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Gameplay_Script_Handler : MonoBehaviour
{

    /// <summary>
    /// gp_1, gp_2 and gp_3 are always hidden and shown together by hide_all_game_play_buttons and
    /// show_all_game_play_buttons.
    /// </summary>
    public GameObject objective_dailoug, gp_1, gp_2, gp_3, ZoomBtn, changeWeapons, loadingScreenObject, pause_dailoug, level_fail, level_complete, GP_sound, cityCars;
    public GameObject[] totalLevels;
    /// <summary>
    /// level_complete_or_fail_event lets only the first of fail or complete run until
    /// next_button_pressed clears it. displayAdsOnce limits showAds to one effective call. When
    /// either _test flag is set, Update fires the matching dialog on its next frame.
    /// </summary>
    public bool level_complete_or_fail_event, displayAdsOnce, level_complete_test, level_fail_test, inCampaign;
    public GameObject rate_us_dialoug;
    /// <summary>
    /// Read in Awake from the "Selected_level" and "unlockLevel" keys, both defaulting to 1.
    /// </summary>
    public int selectedLevel_Prefs, unlockedLevel_Prefs;
    public RCC_CarControllerV3 rcc_Controller;
    public bool Check=false;
    public bool isSniperLevel = false;
    /// <summary>
    /// While true, Update forces the time scale near zero every frame; resume, restart and home are
    /// the calls that set it back to false.
    /// </summary>
    bool pauseGame = false;
    public Camera mainFps_Camera;
    /// <summary>
    /// Copied from the "Chapies" key in Awake; once true, the weapon-switch hint animation is not
    /// started again.
    /// </summary>
    bool weaponHintShown;
    void Awake()
    {

        selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);
        unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);

        // These five level numbers are the sniper levels. They get a far plane of 2500 and a near
        // plane of 0.05, and isSniperLevel also blocks the weapon hint below. Every other level
        // uses a far plane of 750 and keeps the near plane already set on the camera.
        if (selectedLevel_Prefs == 5 || selectedLevel_Prefs == 6 || selectedLevel_Prefs == 7 || selectedLevel_Prefs == 11 || selectedLevel_Prefs == 12) 
        { 
            mainFps_Camera.farClipPlane = 2500;  
            mainFps_Camera.nearClipPlane = 0.05f; 
            isSniperLevel = true; 
        }
        else { mainFps_Camera.farClipPlane = 750; }

            pauseGame = false;
        // Time scale is global and survives scene loads, so it is reset here in case the previous
        // scene left it near zero.
        Time.timeScale = 1;
        PlayerPrefs.SetInt("ChartBoastPart", 1);

        // Campaign play turns on the car controller's steering and traction helpers at fixed
        // strengths.
        if(inCampaign)
        {
            rcc_Controller.steeringHelper = true;
            rcc_Controller.steerHelperStrength = 0.5f;
            rcc_Controller.tractionHelper = true;
            rcc_Controller.tractionHelperStrength = 1f;
        }
        
        
        ConsoliGSSUtills.logScreen("User started playing : " + selectedLevel_Prefs);
        // The zoom hint animation plays once, only on level 5, and only while the "Tutorial" key
        // is unset or 0; the key is then set to 1 so it does not play again.
        if (PlayerPrefs.GetInt("Selected_level") == 5 && PlayerPrefs.GetInt("Tutorial", 0) == 0)
        {
            ZoomBtn.GetComponent<Animator>().enabled = true;
            PlayerPrefs.SetInt("Tutorial", 1);
        }
        if (PlayerPrefs.GetInt("Chapies", 0) == 0)
        {
            weaponHintShown = false;
        }
        else
        {
            weaponHintShown = true;
        }
        // The weapon-switch button appears once the "Weapons" value is above 0. Its hint animation
        // plays only on non-sniper levels, only once more than five levels are unlocked, and only
        // the first time, because "Chapies" is then set to 1.
        if (PlayerPrefs.GetInt("Weapons", 0) > 0)
        {
            changeWeapons.SetActive(true);
            if (unlockedLevel_Prefs > 5 && !isSniperLevel &&!weaponHintShown)
            {
                changeWeapons.GetComponent<Animator>().enabled = true;
                PlayerPrefs.SetInt("Chapies", 1);
            }
        }
        // The level number is used directly as the index, so level 3 activates totalLevels[3]. A
        // number at or beyond the array length activates nothing.
        if (selectedLevel_Prefs < totalLevels.Length) {
            loadLevel(selectedLevel_Prefs);
        }
        StartCoroutine(loadScreenDisplay());

        rcc_Controller.StartEngine();

    }
    IEnumerator loadScreenDisplay()
    {
        // This wait runs in scaled time, which Awake has just set to 1, so the loading screen
        // stays up for two seconds before the objective dialog appears.
        loadingScreenObject.transform.GetChild(1).gameObject.SetActive(true);
        loadingScreenObject.SetActive(true);
        yield return new WaitForSeconds(2);
        loadingScreenObject.SetActive(false);
        display_objective_dailoug();

    }
    public void SniperMission()
    {
    }
    void Update()
    {

        // Escape pauses only while not already paused, failed or complete.
        if (Input.GetKeyDown(KeyCode.Escape) && !pauseGame)
        {
            pause_game_play();
        }
        // Each test flag is cleared before its dialog call, so one set fires the dialog once. The
        // dialog's own guard ignores the call if a result was already shown.
        if (level_complete_test)
        {
            level_complete_test = false;
            level_complete_dailoug();
        }
        if (level_fail_test)
        {
            level_fail_test = false;
            level_fail_dailoug();
        }

        // Reapplied every frame so nothing else can restore normal speed while paused or after a
        // result; resume_game_play is the path back to a time scale of 1.
        if(pauseGame)
        {
           
            Time.timeScale = 0.000001f;
        }
    }
    public void rateUSButton()
    {
        ConsoliAds.Instance.LogScreen("User Rated from Gameplay");
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }
    public void hide_all_game_play_buttons() {
        gp_1.SetActive(false);
        gp_2.SetActive(false);
        gp_3.SetActive(false);
    }

    public void show_all_game_play_buttons()
    {
        gp_1.SetActive(true);
        gp_2.SetActive(true);
        gp_3.SetActive(true);
    }

    void display_objective_dailoug()
    {
        objective_dailoug.SetActive(true);
        objective_text();
    }

   
    /// <summary>
    /// Chooses the objective text for levels 1 to 17; any other number leaves the dialog text as it
    /// was. Level 2 shows a training prompt until the "Train" key is nonzero.
    /// </summary>
    void objective_text()
    {
        if (selectedLevel_Prefs == 1)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Get behind the driving seat and Chase down the street racers.";
        }
        
        if (selectedLevel_Prefs == 2)
        {
            if (PlayerPrefs.GetInt("Train", 0) == 0)
            {
                objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "you should be trained for this mission first.";
            }
            else
            {
                objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Chase the Criminals and shoot them dead.";
            }
        }

        if (selectedLevel_Prefs == 3)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "You need to report at Bank, Go and save the day.";
        }
        if (selectedLevel_Prefs == 4)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Chase the Criminals and shoot them dead.";
        }

        if (selectedLevel_Prefs == 5)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Shoot the escaped person from Super Market.";
        }

        if (selectedLevel_Prefs == 6)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Shoot the escaped person from The Bank.";
        }
        if (selectedLevel_Prefs == 7)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Shoot the escaped prisoners running on the road.";
        }
        if (selectedLevel_Prefs == 8)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "You need to report at Gym, Go and save the day.";
        }
        if (selectedLevel_Prefs == 9)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Get behind the driving seat and Chase down the street racers.";
        }
        if (selectedLevel_Prefs == 10)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Chase the Criminals and shoot them dead.";
        }
        if (selectedLevel_Prefs == 11)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Shoot the escaped prisoners running on the road.";
        }
        if (selectedLevel_Prefs == 12)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Shoot the escaped prisoners running on the road.";
        }
        if (selectedLevel_Prefs == 13)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Get behind the driving seat and Chase down the street racers.";
        }
        if (selectedLevel_Prefs == 14)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Chase the Criminals and shoot them dead.";
        }
        if (selectedLevel_Prefs == 15)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Get behind the driving seat and Chase down the street racers.";
        }

        if (selectedLevel_Prefs == 16)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "You need to report at The Airport, Go and save the day.";
        }
        if (selectedLevel_Prefs == 17)
        {
            objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "Chase the Criminals and shoot them dead.";
        }
    }
    /// <summary>
    /// Dismisses the objective, restores normal time and notifies the EventManager on this object,
    /// which must be present. It then sets Check and brings the gameplay buttons back after two
    /// seconds of scaled time.
    /// </summary>
    public void Ok_dailoug_pressed()
    {
        objective_dailoug.SetActive(false);
        Time.timeScale = 1;
        gameObject.GetComponent<EventManager>().Invoked();
        Check = true;
        StartCoroutine(disable_game_play_buttons_on_start(2));
    }
    IEnumerator disable_game_play_buttons_on_start(float disable_time)
    {
        yield return new WaitForSeconds(disable_time);
        show_all_game_play_buttons();
    }
    /// <summary>
    /// Pause and resume each call KillOrStartEngine once, so the two calls must stay paired. The
    /// time scale is not changed here; Update lowers it once pauseGame is set.
    /// </summary>
    public void pause_game_play()
    {
        hide_all_game_play_buttons();
        rcc_Controller.KillOrStartEngine();
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
        pauseGame = true;
        pause_dailoug.SetActive(true);

        ConsoliGSSUtills.logScreen("User Paused LevelNo : " + selectedLevel_Prefs);
        ConsoliGSSUtills.showAd(3);

        Debug.Log("PauseAds");
    }
    public void resume_game_play()
    {
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
        

        show_all_game_play_buttons();
        rcc_Controller.KillOrStartEngine();
        pauseGame = false;
        Time.timeScale = 1;
        pause_dailoug.SetActive(false);
    }
    public void restart_game_play()
    {
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
        pauseGame = false;
        Time.timeScale = 1;
        // Reloads the current scene by name; the time scale is reset first because it survives the
        // load.
        Application.LoadLevel(Application.loadedLevelName);
        
    }
    public void home()
    {
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
        pauseGame = false;
        Time.timeScale = 1;
        Application.LoadLevel("Main_Menu");
        
    }

    /// <summary>
    /// Closes the rate dialog shown on the first completion of level 3 and shows the normal
    /// level-complete panel in its place.
    /// </summary>
    public void not_now_rate()
    {
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
        
        rate_us_dialoug.SetActive(false);

        level_complete.SetActive(true);
    }

    /// <summary>
    /// Runs at most once per result, because the shared guard also blocks it after
    /// level_complete_dailoug. The game freezes through pauseGame and Update, not by setting the
    /// time scale here.
    /// </summary>
    public void level_fail_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            ConsoliGSSUtills.logScreen("User Failed LevelNo : " + selectedLevel_Prefs);
            level_complete_or_fail_event = true;
            GP_sound.SetActive(false);
            GameObject.Find("Level Fail Sound").GetComponent<AudioSource>().Play();
            hide_all_game_play_buttons();
            Handheld.Vibrate();
            rcc_Controller.KillOrStartEngine();
            pauseGame = true;
            level_fail.SetActive(true);
            showAds();
        }
    }

    public void level_complete_dailoug()
    {
        if (!level_complete_or_fail_event)
        {
            level_complete_or_fail_event = true;
            // Finishing level 5 raises "Weapons" to at least 1 without lowering an existing 2, and
            // finishing level 10 sets it to 2. Both cases reuse the objective dialog to announce
            // the new weapon.
            if (PlayerPrefs.GetInt("Selected_level") == 5 || PlayerPrefs.GetInt("Selected_level") == 10)
            {
                objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "You have unlocked a new Weapon, Enjoy it.";
                objective_dailoug.SetActive(true);
                changeWeapons.SetActive(true);
                if (PlayerPrefs.GetInt("Selected_level") == 5)
                {
                    PlayerPrefs.SetInt("Weapons", System.Math.Max(PlayerPrefs.GetInt("Weapons", 0), 1));
                }
                else
                {
                    PlayerPrefs.SetInt("Weapons", 2);
                }
            }

            ConsoliGSSUtills.logScreen("User Completed LevelNo : " + selectedLevel_Prefs);
            // The next level unlocks only when the level just finished is the highest unlocked.
            // With unlockLevel 4, completing level 4 raises it to 5, while replaying level 2
            // changes nothing.
            if (PlayerPrefs.GetInt("Selected_level", 1) == PlayerPrefs.GetInt("unlockLevel", 1))
            {
                PlayerPrefs.SetInt("unlockLevel", PlayerPrefs.GetInt("unlockLevel", 1) + 1);
                unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);
            }
            Handheld.Vibrate();
            GameObject.Find("Level Complete Sound").GetComponent<AudioSource>().Play();
            hide_all_game_play_buttons();
            pauseGame = true;
            Time.timeScale = 0.0000001f;
            // The rate dialog appears only on the first completion of level 3, which
            // "rateDialoug_show" records. Every other completion shows the level-complete panel
            // directly.
            if(PlayerPrefs.GetInt("Selected_level", 1) == 3 && PlayerPrefs.GetInt("rateDialoug_show")!=1)
            {
                PlayerPrefs.SetInt("rateDialoug_show", 1);
                rate_us_dialoug.SetActive(true);

            }
            else
            {
                rate_us_dialoug.SetActive(false);
                level_complete.SetActive(true);
            }
            rcc_Controller.KillOrStartEngine();
            showAds();
        }
    }

    /// <summary>
    /// Waits half a second of scaled time, then logs the pause, calls showAd with 3 and sets
    /// pauseGame.
    /// </summary>
    IEnumerator Delay_Pause()
    {
        yield return new WaitForSeconds(0.5f);
        ConsoliGSSUtills.logScreen("User Paused LevelNo : " + selectedLevel_Prefs);
        ConsoliGSSUtills.showAd(3);
        pauseGame = true;
    }

    IEnumerator Delay_show()
    {
        yield return new WaitForSeconds(0.5f);
        showAds();
    }
    public void next_button_pressed()
    {
        GameObject.Find("Button Sound").GetComponent<AudioSource>().Play();
        // The guard is cleared so the result dialogs can run again.
        level_complete_or_fail_event = false;
        level_complete.SetActive(false);
        // Advances only while the next index still exists. With 18 level objects, level 16 moves
        // on to 17 and reloads scene 1, while level 17 records the return and loads scene 0
        // instead.
        if (selectedLevel_Prefs < totalLevels.Length - 1)
        {
            PlayerPrefs.SetInt("Selected_level", PlayerPrefs.GetInt("Selected_level", 1) + 1);
            selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);
            Application.LoadLevel(1);
            
        }
        else
        {
            PlayerPrefs.SetString("Coming_From_GP", "Yes");
            PlayerPrefs.SetInt("ChartBoastPart", 0);
            Application.LoadLevel(0);
        }
    }
    private void loadLevel(int levelNumber)
    {
        totalLevels[levelNumber].SetActive(true);
    }
    /// <summary>
    /// Only the first call does anything; later calls from fail or complete are ignored while
    /// displayAdsOnce stays true.
    /// </summary>
    void showAds()
    {
        if (!displayAdsOnce)
        {
            displayAdsOnce = true;
            PlayerPrefs.SetInt("ChartBoastPart", 1);
            Debug.Log("***************** Show Interstitial GamePlay********************");
            ConsoliGSSUtills.showAd(2);
        }

    }


}
