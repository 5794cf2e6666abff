/*
 * Saves the options menu's two volume sliders, two mute toggles and minimap toggle to PlayerPrefs.
 * Start caches each control's component and writes a default for any key not yet stored. The
 * public methods are meant for UI change events; each copies one control's value to its key, so
 * they need Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsPlayerPrefs : MonoBehaviour
{
    public GameObject weatherVolumeSlider;
    public GameObject tvVolumeSlider;
    public GameObject weatherVolumeMuteObject;
    public GameObject tvVolumeMuteObject;
    public GameObject minimapToggleObject;

    private Slider tvSliderComponent;
    private Slider weatherSliderComponent;
    private Toggle tvMuteComponent;
    private Toggle weatherMuteComponent;
    private Toggle minimapToggleComponent;
    // Start is called before the first frame update
    void Start()
    {
        tvSliderComponent = tvVolumeSlider.GetComponent<Slider>();
        weatherSliderComponent = weatherVolumeSlider.GetComponent<Slider>();
        tvMuteComponent = tvVolumeMuteObject.GetComponent<Toggle>();
        weatherMuteComponent = weatherVolumeMuteObject.GetComponent<Toggle>();
        minimapToggleComponent = minimapToggleObject.GetComponent<Toggle>();

        //have starting preferences, keeping those already saved
        PlayerPrefs.SetFloat("tvVolume", PlayerPrefs.GetFloat("tvVolume", 0.5f));
        // Reading with a default and writing the result back keeps saved values. On a first run
        // weatherVolume is absent and becomes 0.5, while a stored 0.8 is rewritten as 0.8.
        PlayerPrefs.SetFloat("weatherVolume", PlayerPrefs.GetFloat("weatherVolume", 0.5f));
        PlayerPrefs.SetInt("tvMuted", PlayerPrefs.GetInt("tvMuted", 0));
        PlayerPrefs.SetInt("weatherMuted", PlayerPrefs.GetInt("weatherMuted", 0));
        PlayerPrefs.SetInt("minimapEnabled", PlayerPrefs.GetInt("minimapEnabled", 1));
    }

    public void SaveTvNumber()
    {
        PlayerPrefs.SetFloat("tvVolume", tvSliderComponent.value);
    }

    public void SaveWeatherNumber() 
    {
        PlayerPrefs.SetFloat("weatherVolume", weatherSliderComponent.value);
    }

    public void tvMuted()
    {
        // Toggle states are stored as ints, 1 when on and 0 when off.
        PlayerPrefs.SetInt("tvMuted", tvMuteComponent.isOn ? 1 : 0);
    }

    public void weatherMuted()
    {
        PlayerPrefs.SetInt("weatherMuted", weatherMuteComponent.isOn ? 1 : 0);
    }

    public void minimapEnabled()
    {
        PlayerPrefs.SetInt("minimapEnabled", minimapToggleComponent.isOn ? 1 : 0);
    }
}
