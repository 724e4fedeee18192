// Stand-in for the CnControls store asset: a touchpad that tells when the player drags on it. Not
// the asset's code.
using UnityEngine;

namespace CnControls
{
    public class Touchpad : MonoBehaviour
    {
        public bool isDrag;
    }
}
