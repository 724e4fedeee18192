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
        fps_player.transform.position = new Vector3(outSide_SpawnArea.transform.position.x, outSide_SpawnArea.transform.position.y, outSide_SpawnArea.transform.position.z);
        fps_player.SetActive(true);
        fps_UI_Container.SetActive(true);
        car_UI_Container.SetActive(false);
        rcc_Camera.SetActive(false);
    }
}
