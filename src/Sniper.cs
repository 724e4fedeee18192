/*
 * Sets up a sniper level at start. It switches the FPS input flags from slot 2 to slot 7 and
 * places the player at the outside spawn with the camera rig turned to match. It swaps the car UI
 * and camera for the FPS UI with crosshair and camera kick, and disables movement controls and
 * weapon switching.
 */
using UnityEngine;

public class Sniper : MonoBehaviour
{
    public GameObject fps_player, outSide_SpawnArea, fps_UI_Container, car_UI_Container, rcc_Camera,fps_Movement_container,ChangeWeapeon;
    public FPSPlayer fps_player_object;
    public Gameplay_Script_Handler gsh;
    // Use this for initialization
    void Start()
    {
        // gsh must be assigned before SpawnSniper, which reads the main FPS camera through it.
        gsh = GameObject.Find("Gameplay_Script").GetComponent<Gameplay_Script_Handler>();
        fps_player_object.gameObject.GetComponent<InputControl>().selectWeap2Press = false;
        fps_player_object.gameObject.GetComponent<InputControl>().selectWeap7Press = true;
        SpawnSniper();       
        fps_Movement_container.SetActive(false);
        ChangeWeapeon.SetActive(false);
    }

    public void SpawnSniper()
    {
        fps_player.transform.position = outSide_SpawnArea.transform.position;
        gsh.mainFps_Camera.transform.parent.eulerAngles = outSide_SpawnArea.transform.eulerAngles;
        fps_UI_Container.SetActive(true);
        car_UI_Container.SetActive(false);
        rcc_Camera.SetActive(false);
        fps_player_object.crosshairEnabled = true;
        gsh.mainFps_Camera.gameObject.GetComponent<CameraKick>().enabled = true;
    }
}
