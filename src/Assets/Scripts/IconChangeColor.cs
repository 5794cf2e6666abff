/*
 * On start, swaps this object's SpriteRenderer to the redClock sprite, then runs a coroutine that
 * waits for half of time seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class IconChangeColor : MonoBehaviour
{
    public Sprite redClock;
    public float time;

    void Start()
    {
        // start as red
        gameObject.GetComponent<SpriteRenderer>().sprite = redClock;
        StartCoroutine(JustWait());
    }

    IEnumerator JustWait()
    {
        yield return new WaitForSeconds(time/2);
    }
    
}
