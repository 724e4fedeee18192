/*
 * Fails the level when a collider tagged Flesh enters this trigger. It writes the reason into
 * child 3 of the level-fail panel, shows that child and calls level_fail_dailoug, whose guard
 * keeps a second entry from failing twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class RanAway : MonoBehaviour
{

    public GameObject GamePlayScript;
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Flesh"))
        {
            GamePlayScript.GetComponent<Gameplay_Script_Handler>().level_fail.transform.GetChild(3).GetComponent<Text>().text = "He Ran Away! You Missed";
            GamePlayScript.GetComponent<Gameplay_Script_Handler>().level_fail.transform.GetChild(3).gameObject.SetActive(true);
            GamePlayScript.GetComponent<Gameplay_Script_Handler>().level_fail_dailoug();
        }

    }
    void Update()
    {

    }
}
