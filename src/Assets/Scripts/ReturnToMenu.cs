/*
 * Loads the named scene, or PostTestScene when PostTestMode is set. The static flag sends
 * responses only on the first MenuScene request, even when PostTestMode redirects it, until
 * ResetAnalyticsFlag clears the flag.
 */
using UnityEngine;

public class ReturnToMenu : MonoBehaviour
{
    public bool PostTestMode = false;
    private static bool submittedAnalytics;

    public void LoadScene(string sceneName)
    {
        if (sceneName == "MenuScene" && !submittedAnalytics)
        {
            TrueSubmit.Instance.sendResponses();
            submittedAnalytics = true;
        }

        if (PostTestMode)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("PostTestScene");
            return;
        }

        Debug.Log("Attempting to load MenuScene...");
        Debug.Log("What is this " + sceneName);
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
    }

    public static void ResetAnalyticsFlag()
    {
        submittedAnalytics = false;
    }
    
}
