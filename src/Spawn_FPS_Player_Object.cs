using UnityEngine;

/// <summary>
/// Sits on the police car and lets the player out on foot: puts him at the outside spawn point,
/// switches the UI from car to on-foot and turns off the car camera.
/// </summary>
public class Spawn_FPS_Player_Object : MonoBehaviour
{
    public GameObject fps_player, outSide_SpawnArea, fps_UI_Container, car_UI_Container, rcc_Camera;

    public void spawn_FPS_Player_OutSide_Car()
    {
        fps_player.transform.position = outSide_SpawnArea.transform.position;
        fps_player.SetActive(true);
        fps_UI_Container.SetActive(true);
        car_UI_Container.SetActive(false);
        rcc_Camera.SetActive(false);
    }
}
