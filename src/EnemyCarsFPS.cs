/*
 * Tracks an enemy car's health as the player's car rams it. At zero health it brakes both cars,
 * shows the explosion, then swaps the car for on-foot enemies and spawns the player outside the
 * police car. OnTriggerEnter lowers health and calls SetHealth, which calls CheckHealth;
 * CheckHealth sets applyBreaks, and FixedUpdate acts on that flag each physics step. PoliceCar
 * comes from the inspector, the gameplay handler, or the first car that rams this one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCarsFPS : MonoBehaviour
{
    public GameObject HealthBar;
    public GameObject Enemies;
    public int Reduction;
    public float CurrHealth = 100.0f;
    public bool inCar;
    public bool applyBreaks;
    public RCC_CarControllerV3 rcc_Controller;
    public GameObject Explosive;
    public GameObject OutBtn;
    public GameObject GamePlayScript;
    public GameObject PoliceCar;
    /// <summary>
    /// The bar's z scale at full health, read once in Start.
    /// </summary>
    float fullHealthBarScale;

    void Start()
    {
        inCar = true;
        OutBtn.SetActive(false);
        fullHealthBarScale = HealthBar.transform.localScale.z;

        // When "Train" is unset or 0, the on-foot player is spawned from the start, out of the
        // gameplay handler's car when the inspector leaves PoliceCar empty.
        if (PlayerPrefs.GetInt("Train",0) == 0)
        {
            if(PoliceCar == null)
            {
                PoliceCar = GamePlayScript.GetComponent<Gameplay_Script_Handler>().rcc_Controller.gameObject;
            }
            PoliceCar.GetComponent<Spawn_FPS_Player_Object>().spawn_FPS_Player_OutSide_Car();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Collider Name : " + other.gameObject.name + " : " + other.gameObject.tag);

        if (other.gameObject.tag == "Player")
        {
            GameObject.Find("Collision").GetComponent<AudioSource>().Play();

            // Ramming at speed 40 or more costs Reduction twice: with Reduction 20, a hit at 50
            // takes 100 to 60, while a hit at 30 takes 100 to 80.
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
            if(PoliceCar == null)
            {
                PoliceCar = other.transform.parent.transform.parent.gameObject;
            }
        }
    }

    public void CheckHealth()
    {
        if (CurrHealth <= 0.0f)
        {
            applyBreaks = true;
            GameObject.Find("Blast").GetComponent<AudioSource>().Play();
            gameObject.GetComponent<RCC_AICarController>().enabled = false;
            inCar = false;
        }
    }

    public void SetHealth()
    {
        // Only positive health rescales the bar, so at zero it keeps its last size; a full scale
        // of 2 and health 60 give z 1.2.
        if(CurrHealth > 0.0f)
        {
            Debug.Log("Health Decrease");
            HealthBar.transform.localScale = new Vector3(HealthBar.transform.localScale.x,HealthBar.transform.localScale.y,fullHealthBarScale * CurrHealth/100.0f);
        }
        CheckHealth();
    }

    void FixedUpdate()
    {

        // Each physics step while braking, both cars get full left steer and full brake.
        if (applyBreaks)
        {
            rcc_Controller.steerInput = -1f;
            rcc_Controller.brakeInput = 1f;
            rcc_Controller.ApplySteering(rcc_Controller.FrontRightWheelCollider);
            Explosive.SetActive(true);

            PoliceCar.GetComponent<RCC_CarControllerV3>().steerInput = -1f;
            PoliceCar.GetComponent<RCC_CarControllerV3>().brakeInput = 1f;
            PoliceCar.GetComponent<RCC_CarControllerV3>().ApplySteering(PoliceCar.GetComponent<RCC_CarControllerV3>().FrontRightWheelCollider);

        }


        if (applyBreaks)
        {
            // Below 0.1 the car counts as stopped, and the Enemies group is moved onto it.
            if (GetComponent<Rigidbody>().velocity.magnitude < 0.1)
            {
                Enemies.transform.localPosition = gameObject.transform.localPosition;
                StartCoroutine(Delay_Time());

            }

        }
    }

    IEnumerator Delay_Time()
    {
        // After two seconds the car is hidden and the enemies are shown in its place; the
        // objective text sits at child 2, then child 0, of the handler's objective dialogue.
        yield return new WaitForSeconds(2f);
        Enemies.transform.localPosition = gameObject.transform.localPosition;
        gameObject.SetActive(false);
        Enemies.SetActive(true);
        GamePlayScript.GetComponent<Gameplay_Script_Handler>().objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "Get Ready to shoot them all.";
        GamePlayScript.SetActive(true);
        PoliceCar.GetComponent<Spawn_FPS_Player_Object>().spawn_FPS_Player_OutSide_Car();
    }
}
