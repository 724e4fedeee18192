// Stand-in for the Simple Waypoint System store asset (SWS): a walker that is set moving along its
// path. Not the asset's code.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public bool moving;

        public void StartMove()
        {
            moving = true;
            Debug.Log(gameObject.name + " starts moving along its path");
        }
    }
}
