/*
 * Links three volume sliders to exposed parameters on the sound manager's main mixer and stores
 * the slider values in PlayerPrefs. The same string constants serve as both the mixer parameter
 * names and the PlayerPrefs keys, so renaming one changes both. Slider changes reach the mixer
 * only through the listeners registered in Awake. LoadSettings only sets slider values and relies
 * on those listeners to push them to the mixer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class OptionsMenu : MonoBehaviour
{
    [SerializeField] private Button closeButton;

    [Header("Sliders")]
    [SerializeField] private Slider masterVolumeSlider;
    [SerializeField] private Slider musicVolumeSlider;
    [SerializeField] private Slider effectVolumeSlider;

    private const string MASTER_MIXER = "masterVolume";
    private const string MUSIC_MIXER = "musicVolume";
    private const string SFX_MIXER = "sfxVolume";

    private AudioMixer audioMixer;

    private void Awake()
    {
        // SoundManager.Instance must already exist when this Awake runs, or no mixer reference can
        // be taken.
        audioMixer = SoundManager.Instance.MainMixer;

        masterVolumeSlider.onValueChanged.AddListener(SetMasterVolume);
        musicVolumeSlider.onValueChanged.AddListener(SetMusicVolume);
        effectVolumeSlider.onValueChanged.AddListener(SetEffectVolume);
    }

    // Set the volume of audio music/sfs through the options menu
    private void SetMasterVolume(float value)
    {
        // The slider value is passed to the mixer unchanged, so the slider's range must match the
        // range the mixer parameter expects.
        audioMixer.SetFloat(MASTER_MIXER, value);
    }
    private void SetMusicVolume(float value)
    {
        audioMixer.SetFloat(MUSIC_MIXER, value);
    }
    private void SetEffectVolume(float value)
    {
        audioMixer.SetFloat(SFX_MIXER, value);
    }

    public void CloseButton()
    {
        SaveSettings();
        gameObject.SetActive(false);
    }

    // Save the settings
    public void SaveSettings()
    {
        PlayerPrefs.SetFloat(MASTER_MIXER, masterVolumeSlider.value);
        PlayerPrefs.SetFloat(MUSIC_MIXER, musicVolumeSlider.value);
        PlayerPrefs.SetFloat(SFX_MIXER, effectVolumeSlider.value);
        PlayerPrefs.Save();
    }

    // Load the settings based on the values of the volume
    public void LoadSettings()
    {
        // If any one of the three keys is missing, nothing is loaded and every slider keeps its
        // current value.
        if (PlayerPrefs.HasKey(MASTER_MIXER) && PlayerPrefs.HasKey(MUSIC_MIXER) && PlayerPrefs.HasKey(SFX_MIXER))
        {
            masterVolumeSlider.value = PlayerPrefs.GetFloat(MASTER_MIXER);
            musicVolumeSlider.value = PlayerPrefs.GetFloat(MUSIC_MIXER);
            effectVolumeSlider.value = PlayerPrefs.GetFloat(SFX_MIXER);
        }
    }
}
