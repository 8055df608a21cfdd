/*
 * Loads the saved options into the menu controls, lets the player edit them, and on apply writes
 * them back, saves them and applies resolution, window mode and volumes. Start copies
 * JSONData<OptionsData>.Current into the sliders, toggles, dropdown and resolution index. The
 * change callbacks only update labels, the resolution index, the HUD scale value or the apply
 * button. OnSettingsApply is the one method here that reads every control back and calls Save, so
 * other edits stay on screen only until it runs.
 */
using Taldi;
using Taldi.Backend;
using Taldi.JSON;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OptionsManager : MonoBehaviour
{
    /// <summary>
    /// The choices cycled by OnResolutionChange; currentRes and the saved resolutionIndex are
    /// positions in this array, not pixel sizes.
    /// </summary>
    public Resolution[] resolutions = new Resolution[]
    {
        new Resolution(1920, 1080),
        new Resolution(2560, 1440),
        new Resolution(3840, 2160),
        new Resolution(1280, 720),
        new Resolution(854, 480),
        new Resolution(640, 360),
        new Resolution(426, 240)
    };

    private OptionsData optionsData;

    public TMP_Dropdown hudScaleDropdown;
    public Slider slider;
    public Button applyButton;
    public Image applyButtonImage;
    public TextMeshProUGUI applyButtonText;
    public TMP_Text fovText;
    public Slider fovSlider;
    public Slider musicSlider;
    public Slider soundSlider;
    public AudioMixer musicMixer;
    public AudioMixer soundMixer;
    public Toggle rumble;
    public Toggle analog;
    public Toggle ffToggle;
    public Toggle windowed;
    /// <summary>
    /// Grey tint shared by the apply button's image and text while there is nothing new to apply.
    /// </summary>
    private readonly Color32 buttonDisabledColor = new Color32(150, 150, 150, 255);
    /// <summary>
    /// Index into resolutions that the menu shows; it becomes the saved index only when
    /// OnSettingsApply runs.
    /// </summary>
    public int currentRes;
    public TMP_Text resText;

    private void Start()
    {
        this.optionsData = JSONData<OptionsData>.Current;
        this.soundSlider.value = this.optionsData.soundVolume;
        this.musicSlider.value = this.optionsData.musicVolume;
        this.fovSlider.value = this.optionsData.fov;
        this.slider.value = this.optionsData.sensitivity;
        this.rumble.isOn = this.optionsData.rumble;
        this.analog.isOn = this.optionsData.analogMove;
        this.windowed.isOn = this.optionsData.windowed;
        this.ffToggle.isOn = this.optionsData.familyFriendly;
        this.currentRes = this.optionsData.resolutionIndex;
        this.hudScaleDropdown.value = this.optionsData.hudScaleIndex;
        this.fovText.text = string.Format("FOV ({0})", this.fovSlider.value);
        // Uses the saved index as it is, so at start the label shows the last applied resolution.
        this.resText.text = string.Format("{0} x {1}", this.resolutions[this.currentRes].width, this.resolutions[this.currentRes].height);
    }

    private void SetApplyButtonEnabled(bool enabled)
    {
        this.applyButton.interactable = enabled;
        // The text copies the image colour, so both turn grey or white together.
        this.applyButtonImage.color = (enabled ? Color.white : (Color)this.buttonDisabledColor);
        this.applyButtonText.color = this.applyButtonImage.color;
    }

    public void OnSettingsApply()
    {
        this.optionsData.rumble = this.rumble.isOn;
        this.optionsData.analogMove = this.analog.isOn;
        this.optionsData.windowed = this.windowed.isOn;
        this.optionsData.familyFriendly = this.ffToggle.isOn;
        this.optionsData.fov = this.fovSlider.value;
        this.optionsData.sensitivity = this.slider.value;
        this.optionsData.soundVolume = this.slider.value;
        this.optionsData.soundVolume = this.soundSlider.value;
        this.optionsData.musicVolume = this.musicSlider.value;
        this.optionsData.hudScaleIndex = this.hudScaleDropdown.value;
        this.optionsData.resolutionIndex = this.currentRes;
        this.optionsData.Save();

        var res = this.resolutions[this.currentRes];
        // The windowed toggle chooses between a plain window and a fullscreen window at the chosen
        // size.
        var fullscreenType = this.optionsData.windowed ? FullScreenMode.Windowed : FullScreenMode.FullScreenWindow;
        Screen.SetResolution(res.width, res.height, fullscreenType);

        // The shared VolumeController takes the slider values directly, after the data has been
        // saved.
        PrefabSingleton<VolumeController>.Instance.SetVolumes(this.soundSlider.value, this.musicSlider.value);
        this.fovText.text = string.Format("FOV ({0})", this.fovSlider.value);
        // Stays greyed out until OnSettingsChange enables it again.
        this.SetApplyButtonEnabled(false);
    }

    public void OnResolutionChange(int add)
    {
        // Wraps at both ends: at index 6, adding 1 gives 7, past the last index, so it becomes 0;
        // at index 0, adding -1 gives -1, so it becomes 6.
        this.currentRes += add;
        if (this.currentRes < 0)
        {
            this.currentRes = this.resolutions.Length - 1;
        }

        if (this.currentRes > this.resolutions.Length - 1)
        {
            this.currentRes = 0;
        }

        this.resText.text = string.Format("{0} x {1}", this.resolutions[this.currentRes].width, this.resolutions[this.currentRes].height);
    }

    public void OnSettingsChange()
    {
        this.SetApplyButtonEnabled(true);
    }

    public void OnFOVChange()
    {
        this.fovText.text = string.Format("FOV ({0})", this.fovSlider.value);
    }

    public void OnHUDSizeChange(int index)
    {
        // Writes into the loaded data at once, but it is saved only when OnSettingsApply calls
        // Save, which also reads the dropdown again.
        this.optionsData.hudScaleIndex = index;
    }
}
