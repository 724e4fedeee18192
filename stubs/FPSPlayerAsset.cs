// Stand-in for the FPS player store asset: the player, input and camera-kick members that the
// gameplay scripts set. Not the asset's code.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public bool godMode, crosshairEnabled;
}

public class InputControl : MonoBehaviour
{
    public bool selectWeap2Press, selectWeap7Press;
}

public class CameraKick : MonoBehaviour
{
}
