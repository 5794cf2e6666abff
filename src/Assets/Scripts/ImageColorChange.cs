/*
 * Flickers an Image between two colours in two bursts spread over time seconds, all from one
 * coroutine started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageColorChange : MonoBehaviour
{
    [SerializeField] private Image myImage;
    [SerializeField] private Color myColor;
    [SerializeField] private Color originalColor;

    public float time;

    private float waitTime = 0.5f;

    void Start()
    {
        // Alpha is forced to 1 so both inspector colours display fully opaque whatever alpha was
        // set.
        myColor.a = 1.0f;
        originalColor.a = 1.0f;
        StartCoroutine(JustWait());
    }

    IEnumerator JustWait()
    {
        //flickering appearance on the screen to indicate water level
        yield return new WaitForSeconds(time/3);
        myImage.color = myColor;

        yield return new WaitForSeconds(waitTime);
        myImage.color = originalColor;

        yield return new WaitForSeconds(waitTime);
        myImage.color = myColor;

        yield return new WaitForSeconds(waitTime);
        myImage.color = originalColor;

        yield return new WaitForSeconds(waitTime);
        myImage.color = myColor;

        yield return new WaitForSeconds(waitTime);
        myImage.color = originalColor;

        yield return new WaitForSeconds(waitTime);
        myImage.color = myColor;

        yield return new WaitForSeconds(waitTime);
        myImage.color = originalColor;

        // The gap is time/3 minus the 3.5 seconds the first burst took (seven half-second waits),
        // so the second burst starts at two thirds of time; e.g. time = 30 gives a burst at 10 s
        // and another at 20 s, ending on myColor at 22.5 s.
        yield return new WaitForSeconds(time/3 - 3.5f);
        myImage.color = myColor;

        yield return new WaitForSeconds(waitTime);
        myImage.color = originalColor;

        yield return new WaitForSeconds(waitTime);
        myImage.color = myColor;

        yield return new WaitForSeconds(waitTime);
        myImage.color = originalColor;

        yield return new WaitForSeconds(waitTime);
        myImage.color = myColor;

        yield return new WaitForSeconds(waitTime);
        myImage.color = originalColor; 

        yield return new WaitForSeconds(waitTime);
        // The sequence ends holding myColor; nothing switches it back afterwards.
        myImage.color = myColor;       
    }
    
}
