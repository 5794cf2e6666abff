/*
 * Clears the round-completion flags on start and quits on Escape. On a new game, resets the record
 * ID and analytics state before loading the start scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MainMenu : MonoBehaviour
{
    public string NewGameScene;
    public bool surveyMode;
    private void Start()
    {
        PlayerPrefs.SetInt("Round1Completed", 0);
        PlayerPrefs.SetInt("Round2Completed", 0);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    public void NewGame()
    {
        if(surveyMode)
        {
            // In survey mode the inspector-set scene is overwritten, so a new game always opens
            // the pre-test.
            NewGameScene = "PreTestScene";
        }
        RecordID.ResetGlobalRecordID();

        if (TrueSubmit.Instance != null)
        {
            TrueSubmit.Instance.ResetAnalytics();
        }

        FadeScript.ResetAnalyticsFlag();
        ReturnToMenu.ResetAnalyticsFlag();

        SceneManager.LoadScene(NewGameScene);
    }
    
    public void QuitGame()
    {
        Application.Quit();
    }
}
