/*
 * Types a Text's editor-set content one character every 0.02 s after a one-second delay, with a
 * sound per character. It then shows the OK button and drops the time scale near zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LetterTyping : MonoBehaviour
{
    public Text MyText;
    public GameObject OkBtn;
    public AudioSource ButtonSound;
    void Start()
    {
        // The string is captured before the clear, and the coroutine's first yield comes first, so
        // the full text is typed. A 50-character text takes about 1 + 50 × 0.02 = 2 seconds.
        startPrinting(MyText.text);
        MyText.text = string.Empty;
    }
    public void startPrinting(string str)
    {
        StartCoroutine(StartTextAnimation(str));
    }
    IEnumerator StartTextAnimation(string str)
    {
        yield return new WaitForSeconds(1);

        for (int i = 0; i < str.Length; i++)
        {
            MyText.text += str[i];
            ButtonSound.Play();
           
            yield return new WaitForSeconds(0.02f);
        }
        OkBtn.SetActive(true);
       Time.timeScale = 0.00001f;
    }
}
