/*
 * Counts down the criminals in an on-foot fight. The click event starts every spline mover, and
 * each enemy death lowers the count. The level completes three seconds after the count reaches
 * zero, while a civilian death fails it after two.
 */
using System.Collections;
using System.Collections.Generic;
using SWS;
using UnityEngine;

public class FPSEnemies : MonoBehaviour
{
    public int Criminals;
    public GameObject GamePlayScript;
    public splineMove[] SplineMove;
    
    void Start()
    {
        // This subscription is dropped whenever EventManager's OnEnable clears the event.
        EventManager.Onclicked += GetStarted;
    }

    public void GetStarted()
    {
        for(int i=0; i < SplineMove.Length; i++)
        {
            SplineMove[i].StartMove();
        }
    }

    public void EnemyDied()
    {
        Criminals--;

        if(Criminals <= 0)
        {
            StartCoroutine(Delay_Complete());
        }
    }

    public void CivilliansDied()
    {
        StartCoroutine(Delay_Fail());
    }

    IEnumerator Delay_Complete()
    {
        yield return new WaitForSeconds(3f);
        GamePlayScript.GetComponent<Gameplay_Script_Handler>().level_complete_dailoug();
    }

    IEnumerator Delay_Fail()
    {
        yield return new WaitForSeconds(2f);
        // The failure message goes into child 3 of the fail dialogue, which is shown before the
        // dialogue opens.
        GamePlayScript.GetComponent<Gameplay_Script_Handler>().level_fail.transform.GetChild(3).GetComponent<UnityEngine.UI.Text>().text = "You Killed an innocent";
        GamePlayScript.GetComponent<Gameplay_Script_Handler>().level_fail.transform.GetChild(3).gameObject.SetActive(true);
        GamePlayScript.GetComponent<Gameplay_Script_Handler>().level_fail_dailoug();
    }


    void Update()
    {
        
    }
}
