using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeScript : MonoBehaviour
{
    [SerializeField] private List<CanvasGroup> myUIGroups;
    [SerializeField] private CanvasGroup button;
    [SerializeField] private bool fadeIn;
    [SerializeField] private bool fadeInButton;
    [SerializeField] private bool fadeOut;

    private int index = 0;
    private int slideCounter = 0;

    private static bool submittedAnalytics = false;

    // Start is called before the first frame update
    public void Start()
    {
        fadeIn = true;
        fadeInButton = true;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    public void NextSlide()
    {
        fadeOut = true;
        button.interactable = false;

        // Track the "Next Button Pressed" action
        Actions.Instance?.OnActionTrigger("Next Button Pressed");

        slideCounter++;
    }
    // Update is called once per frame
    void Update()
    {
        if(fadeIn && myUIGroups[index].alpha < 1.0f)
        {
            myUIGroups[index].alpha += Time.deltaTime;
            if(myUIGroups[index].alpha >= 1.0f)
            {
                fadeIn = false;
                button.interactable = true;
            }
        }

        if(fadeOut)
        {
            if(myUIGroups[index].alpha > 0.0f)
            {
                myUIGroups[index].alpha -= Time.deltaTime;
            }
            else
            {                
                fadeOut = false;
                index++;
                if(index >= myUIGroups.Count)
                {
                    // If analytics haven't been submitted yet, submit them
                    if (!submittedAnalytics)
                    {
                        TrueSubmit.Instance.sendResponses();
                        submittedAnalytics = true; // Set the flag to true after submitting analytics
                    }

                    SceneManager.LoadScene("PostTestScene");    
                }
                else
                {
                    fadeIn = true;
                }
            }
            
        }

        if(fadeInButton && button.alpha < 1.0f)
        {
            button.alpha += Time.deltaTime;
            if(button.alpha >= 1.0f)
            {
                fadeInButton = false;
            }
        }
    }

    // You can call this method to reset the flag in case the quiz scene is revisited
    public static void ResetAnalyticsFlag()
    {
        submittedAnalytics = false;
    }
}
