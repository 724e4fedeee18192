/*
 * Tracks an enemy car's health as the player's car rams it. At zero health it shows the explosion,
 * brakes this car and the ramming police car, and completes the level three seconds after the car
 * stops. OnTriggerEnter lowers health and calls SetHealth, which calls CheckHealth to set
 * applybreaks for FixedUpdate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCarsNoFPS : MonoBehaviour
{
    public GameObject HealthBar;
    public int Reduction;
    public float CurrHealth = 100.0f;
    public GameObject GamePlayScript;
    public GameObject Explosive;
    public RCC_CarControllerV3 rccCaontroller;
    public RCC_CarControllerV3 policeCar;
    public GameObject OutBtn;

    public bool applybreaks;
    bool completeStarted;
    /// <summary>
    /// The bar's z scale at full health, read in Start; health 50 gives half of it.
    /// </summary>
    float fullHealthBarScale;

    void Start()
    {
        OutBtn.SetActive(false);
        fullHealthBarScale = HealthBar.transform.localScale.z;

        // Replaces any inspector value with this object's own controller, so braking acts on this
        // car.
        rccCaontroller = gameObject.GetComponent<RCC_CarControllerV3>();
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Collider Name : " + other.gameObject.name + " : " + other.gameObject.tag);

        if (other.gameObject.tag == "Player")
        {
            GameObject.Find("Collision").GetComponent<AudioSource>().Play();

            // A hit at speed 40 or more costs Reduction twice: Reduction 25 at speed 45 takes 100
            // to 50.
            if (other.transform.parent.transform.parent.GetComponent<Rigidbody>().velocity.magnitude < 40)
            {
                CurrHealth = CurrHealth - Reduction;
            }
            else
            {
                CurrHealth = CurrHealth - Reduction;
                CurrHealth = CurrHealth - Reduction;
            }
            SetHealth();
            // Filled from the first ramming car when the inspector leaves it empty; FixedUpdate
            // steers it once applybreaks is set.
            if(policeCar == null)
            {
                policeCar = other.transform.parent.transform.parent.gameObject.GetComponent<RCC_CarControllerV3>();
            }
        }
    }

    public void CheckHealth()
    {
        if (CurrHealth <= 0.0f)
        {
            Explosive.SetActive(true);
            GameObject.Find("Blast").GetComponent<AudioSource>().Play();
            applybreaks = true;

        }
    }

    public void SetHealth()
    {
        // Rescaling stops once health is not positive, so the bar keeps its last size.
        if (CurrHealth > 0.0f)
        {
            Debug.Log("Health Decrease");
            HealthBar.transform.localScale = new Vector3(HealthBar.transform.localScale.x, HealthBar.transform.localScale.y, fullHealthBarScale * CurrHealth / 100.0f);
        }
        CheckHealth();
    }

    IEnumerator Delay_Complete()
    {
        yield return new WaitForSeconds(3f);
        GamePlayScript.GetComponent<Gameplay_Script_Handler>().level_complete_dailoug();
    }


    void FixedUpdate()
    {
        if (applybreaks)
        {
            rccCaontroller.steerInput = -1f;
            rccCaontroller.brakeInput = 1f;
            rccCaontroller.ApplySteering(rccCaontroller.FrontRightWheelCollider);
            Explosive.SetActive(true);

            policeCar.steerInput = -1f;
            policeCar.brakeInput = 1f;
            policeCar.ApplySteering(policeCar.FrontRightWheelCollider);

        }

        if (applybreaks)
        {
            // Under 0.1 the car counts as stopped, and the level completes 3 seconds later, once.
            if (GetComponent<Rigidbody>().velocity.magnitude < 0.1 && !completeStarted)
            {
                completeStarted = true;
                StartCoroutine(Delay_Complete());
            }
        }
    }
}
