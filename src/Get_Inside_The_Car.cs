/*
 * Shows the get-inside-car button while a collider tagged Player is inside this trigger and hides
 * it on exit. OnTriggerStay reasserts the button every physics step, so it comes back if hidden
 * elsewhere.
 */
using UnityEngine;

public class Get_Inside_The_Car : MonoBehaviour {

    public GameObject getInsideCar_button;
    void OnTriggerEnter(Collider col)
    {
        if (col.transform.tag.Equals("Player"))
        {
            getInsideCar_button.SetActive(true);
        }
    }
    void OnTriggerStay(Collider col)
    {
        if(col.transform.tag.Equals("Player"))
        {
            getInsideCar_button.SetActive(true);
        }
    }
    void OnTriggerExit(Collider col)
    {
        if(col.transform.tag.Equals("Player"))
        {
            getInsideCar_button.SetActive(false);
        }
    }
}
