/*
 * Runs a one-time, step-by-step controls tutorial in the gameplay scene. Start subscribes
 * StartTutorial to EventManager.Onclicked only while the "Train" preference is 0, and
 * StartTutorial launches the Tutorial coroutine. The coroutine shows one control at a time, waits
 * on flags that the public button handlers set or on the touchpad's drag state, and pauses between
 * steps. It then saves "Train" as 1 and reloads the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using CnControls;
using UnityEngine.Advertisements;

public class TutorialScript : MonoBehaviour
{
    public GameObject GamePlayTutorialButtons, forward, back, touchPAD, Shoot,text, image, GamePlayScript,FPSplayer,FPSButtons,PoliceCar,MapCamera;
    /// <summary>
    /// These start false and are set only by forwardBtn, backBtn and ShootBtn, and each one
    /// releases one WaitUntil in Tutorial.
    /// </summary>
    public bool isForward, isBack, hasShoot;
    void Start()
    {
        // The tutorial starts on the objective's OK only until "Train" is set.
        if (PlayerPrefs.GetInt("Train", 0) == 0)
        {
            EventManager.Onclicked += StartTutorial;
        }
    }
    public void StartTutorial()
    {
        GamePlayTutorialButtons.SetActive(true);
        // God mode stays on and the map camera stays hidden until the coroutine restores both
        // after the final confirmation.
        FPSplayer.GetComponent<FPSPlayer>().godMode = true;
        MapCamera.SetActive(false);
        StartCoroutine(Tutorial());
    }
    IEnumerator Tutorial()
    {
        yield return new WaitForSeconds(4f);
        text.GetComponent<Text>().text = "Press this to move forward";
        forward.SetActive(true); 
        yield return new WaitUntil(() => isForward);
        yield return new WaitForSeconds(2f);
        forward.GetComponent<Animator>().enabled = false;
        text.GetComponent<Text>().text = "Press this to move Backwards";
        back.SetActive(true);
         yield return new WaitUntil(() => isBack);
        yield return new WaitForSeconds(2f);
        back.GetComponent<Animator>().enabled = false;
        text.GetComponent<Text>().text = "Swipe here to AIM the target";
        image.SetActive(true);
        touchPAD.SetActive(true);
        // The aim step has no flag in this class and waits on the Touchpad component's own isDrag
        // instead.
        yield return new WaitUntil(() => touchPAD.GetComponent<Touchpad>().isDrag);
        yield return new WaitForSeconds(3f);
        image.SetActive(false);
        text.GetComponent<Text>().text = "Press this to shoot the target";
        Shoot.SetActive(true);
        yield return new WaitUntil(() => hasShoot);
        yield return new WaitForSeconds(2f);
        Shoot.GetComponent<Animator>().enabled = false;
        GamePlayScript.GetComponent<Gameplay_Script_Handler>().objective_dailoug.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = "You have Completed this tutorial Successfully, Enjoy the game";
        GamePlayScript.GetComponent<Gameplay_Script_Handler>().objective_dailoug.SetActive(true);
        // Clearing Check first means the next wait needs a fresh true from
        // Gameplay_Script_Handler, so an earlier true cannot let it pass at once.
        GamePlayScript.GetComponent<Gameplay_Script_Handler>().Check = false;
        yield return new WaitUntil(()=> GamePlayScript.GetComponent<Gameplay_Script_Handler>().Check);
        FPSplayer.GetComponent<FPSPlayer>().godMode = false;
        GamePlayTutorialButtons.SetActive(false);
        FPSButtons.SetActive(true);
        PlayerPrefs.SetInt("Train", 1);
        MapCamera.SetActive(true);
        // Reloading reruns Start, which now reads "Train" as 1 and so skips subscribing.
        Application.LoadLevel(Application.loadedLevel);
    }
    /// <summary>
    /// Stopping and disabling the Animator ends this button's animation, and clearing the prompt
    /// leaves the text empty during the pause before the next step.
    /// </summary>
    public void forwardBtn()
    {
        isForward = true;
        forward.GetComponent<Animator>().Stop();
        forward.GetComponent<Animator>().enabled = false;
        text.GetComponent<Text>().text = string.Empty;
        
    }
    public void backBtn()
    {
        isBack = true;
        back.GetComponent<Animator>().Stop();
        back.GetComponent<Animator>().enabled = false;
        text.GetComponent<Text>().text = string.Empty;
    }
    public void ShootBtn()
    {
        hasShoot = true;
        Shoot.GetComponent<Animator>().Stop();
        Shoot.GetComponent<Animator>().enabled = false;
        text.GetComponent<Text>().text = string.Empty;
    }
}
