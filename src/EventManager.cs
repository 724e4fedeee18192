/*
 * Holds a static click event; Invoked raises it, and each OnEnable drops every subscriber.
 */
using UnityEngine;

public class EventManager : MonoBehaviour
{
    public delegate void MethodType();

    public static event MethodType Onclicked;

    void OnEnable()
    {
        Onclicked = null; 
    }

    public void Invoked()
    {
        if(Onclicked != null)
        {
            Onclicked(); 
        }
    }
}
