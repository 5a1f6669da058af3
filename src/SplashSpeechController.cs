/*
 * Idle chatter: every 8 to 12 seconds it shows a random entry of phrases through the SHOW trigger,
 * and each showing schedules the next.
 */
using System;
using UnityEngine;
using UnityEngine.UI;




public class SplashSpeechController : MonoBehaviour 
{
    public Text speechText;
    public Animator speechAnimator;


    private string[] phrases = 
    {
        "@#$%!",
        "%&#@@!",
        "$#%!",
        "##@$!",
        "&#@#$"
    };




    private void Start()
    {
        Invoke("ShowNewSpeech", UnityEngine.Random.Range(8.0f, 12.0f));
    }




    private void ShowNewSpeech()
    {
        // Integer Random.Range excludes the upper bound, so indices run 0 to 4.
        speechText.text = phrases[UnityEngine.Random.Range(0,phrases.Length)];
        speechAnimator.SetTrigger("SHOW");
        Invoke("ShowNewSpeech", UnityEngine.Random.Range(8.0f, 12.0f));
    }
}
