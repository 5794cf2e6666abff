/*
 * Toggles pausing with P or Escape by freezing time, freeing the cursor and zeroing mouse
 * sensitivity, then restores all of them on resume. It pauses at most one of three videos and
 * remembers which, so Resume restarts just that one. Start caches components and loads the options
 * UI from PlayerPrefs. The quit and menu buttons send analytics responses at most once through a
 * static flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts can read the pause state; MainMenu clears it because statics keep
    /// their value across scene loads.
    /// </summary>
    public static bool GameIsPaused = false;
    public GameObject PauseMenuObject;
    public GameObject OptionsMenuObject;
    public GameObject monocasceneObject;
    public GameObject introRound;
    public GameObject playerController;

    public GameObject tvVolumeSliderObject;
    public GameObject weatherVolumeSliderObject;
    public GameObject tvVolumeMuteSwitchObject;
    public GameObject weatherVolumeMuteSwitchObject;
    public GameObject minimapToggleObject;

    private Slider tvVolumeSlider;
    private Slider weatherVolumeSlider;
    private Toggle tvVolumeMuteSwitch;
    private Toggle weatherVolumeMuteSwitch;
    private Toggle minimapToggle;

    private VideoPlayer monocasceneIntro;
    private VideoPlayer introVideo;
    private VideoPlayer kitVideo;
    /// <summary>
    /// Captured in Start, then restored by Resume after Pause has set sensitivity to zero.
    /// </summary>
    private float initialSense;

    // Flags to track video playback status
    private bool monocasceneWasPlaying = false;
    private bool introWasPlaying = false;
    private bool kitWasPlaying = false;

    /// <summary>
    /// Static, so QuitGame and MainMenu share it across every instance, and it keeps its value
    /// across scene loads.
    /// </summary>
    private static bool submittedAnalytics = false;

    void Start()
    {
        initialSense = gameObject.GetComponent<PlayerControl>().mouseSensitivity;
        monocasceneIntro = monocasceneObject.GetComponent<VideoPlayer>();
        introVideo = introRound.GetComponent<VideoPlayer>();
        kitVideo = playerController.GetComponent<FloodKit>().video.GetComponent<VideoPlayer>();

        tvVolumeSlider = tvVolumeSliderObject.GetComponent<Slider>();
        weatherVolumeSlider = weatherVolumeSliderObject.GetComponent<Slider>();
        tvVolumeMuteSwitch = tvVolumeMuteSwitchObject.GetComponent<Toggle>();
        weatherVolumeMuteSwitch = weatherVolumeMuteSwitchObject.GetComponent<Toggle>();
        minimapToggle = minimapToggleObject.GetComponent<Toggle>();

        // Saved settings fall back to these defaults when keys are missing: both volumes 0.5, both
        // mutes off, minimap on.
        tvVolumeSlider.value = PlayerPrefs.GetFloat("tvVolume", 0.5f); 
        weatherVolumeSlider.value = PlayerPrefs.GetFloat("weatherVolume", 0.5f);
        tvVolumeMuteSwitch.isOn = PlayerPrefs.GetInt("tvMuted", 0) == 1;
        weatherVolumeMuteSwitch.isOn = PlayerPrefs.GetInt("weatherMuted", 0) == 1;
        minimapToggle.isOn = PlayerPrefs.GetInt("minimapEnabled", 1) == 1;
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.Escape))
        {
            if(GameIsPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }
    }

    public void Resume()
    {
        // The checks mirror Pause's order, and since Pause sets at most one flag, only that video
        // resumes.
        if (monocasceneWasPlaying)
        {
            // Each resume moves the clip 0.33 s forward before playing.
            monocasceneIntro.time += 0.33;
            monocasceneIntro.Play();
            monocasceneWasPlaying = false; // Reset flag
        }
        else if (introWasPlaying)
        {
            introVideo.time += 0.33;
            introVideo.Play();
            introWasPlaying = false; // Reset flag
        }
        else if (kitWasPlaying)
        {
            kitVideo.time += 0.33;
            kitVideo.Play();
            kitWasPlaying = false; // Reset flag
        }

        PauseMenuObject.SetActive(false);
        OptionsMenuObject.SetActive(false);
        Time.timeScale = 1.0f;
        GameIsPaused = false;

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        gameObject.GetComponent<PlayerControl>().mouseSensitivity = initialSense;
    }

    public void Pause()
    {
        // Only the first playing video, in this order, is paused and flagged; the others are left
        // as they are.
        if (monocasceneIntro.isPlaying)
        {
            monocasceneIntro.Pause();
            monocasceneWasPlaying = true; // Set flag
        }
        else if (introVideo.isPlaying)
        {
            introVideo.Pause();
            introWasPlaying = true; // Set flag
        }
        else if (kitVideo.isPlaying)
        {
            kitVideo.Pause();
            kitWasPlaying = true; // Set flag
        }


        PauseMenuObject.SetActive(true);
        // A timeScale of 0 stops scaled time, so anything driven by Time.deltaTime halts while the
        // menu is open.
        Time.timeScale = 0f;
        GameIsPaused = true;

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        gameObject.GetComponent<PlayerControl>().mouseSensitivity = 0f;
    }

    public void QuitGame()
    {
        if (!submittedAnalytics && TrueSubmit.Instance != null)
        {
            TrueSubmit.Instance.sendResponses();
            submittedAnalytics = true; // Set the flag to true after submitting analytics
        }

        Application.Quit();
        Debug.Log("Quitting game...");
    }
    
    public void MainMenu()
    {
        // timeScale is global and persists across scene loads, so it is reset before leaving or
        // the menu scene would start frozen.
        Time.timeScale = 1.0f;
        GameIsPaused = false;
        if (!submittedAnalytics && TrueSubmit.Instance != null)
        {
            TrueSubmit.Instance.sendResponses();
            submittedAnalytics = true; // Set the flag to true after submitting analytics
        }

        SceneManager.LoadScene("MenuScene");
    }

    public void EnterOptionsMenu()
    {
        PauseMenuObject.SetActive(false);
        OptionsMenuObject.SetActive(true);
    }

    public void ExitOptionsMenu()
    {
        PauseMenuObject.SetActive(true);
        OptionsMenuObject.SetActive(false);
    }
}
