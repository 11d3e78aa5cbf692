/*
 * Backs the settings panel. The sliders set the music and sound-effect volumes on SoundManager as
 * they move, and the two toggles act as a pair. SaveSettings writes the current values to
 * PlayerPrefs and has GlobalState reload them. On start the controls are filled from PlayerPrefs,
 * or from defaults before the first save. The panel also opens the progress-reset confirmation and
 * the language picker.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class SettingsController : MonoBehaviour
{
	public Toggle batteryToggle;
	public Toggle qualityToggle;
	public Slider musicSlider;
	public Slider soundSlider;

	public Animator animator;

	public Text musicVolumeText;
	public Text sfxVolumeText;
	public Text optimizeForText;
	public Text batteryText;
	public Text qualityText;
	public Text resetSaves;
	public Text resetButtonText;
	public Text closeButtonText;
	public Text languageButtonText;

	public void Start()
	{
		UpdateUI();
	}

	public void ResetButtonPressed()
	{
		string alertTitle = ResourceProvider.sharedInstance.languageManager.GetTextValue("Settings.Warning");
		string alertText = ResourceProvider.sharedInstance.languageManager.GetTextValue("Settings.ProgressReset");

		ShowResetAlert(alertTitle, alertText);
	}

	public void BatteryTogglePressed(bool value)
	{
		// Whatever value arrives, after this call one toggle is on and the other is off.
		// QualityTogglePressed mirrors this.
		if (value)
		{
			batteryToggle.isOn = true;
			qualityToggle.isOn = false;
		}
		else {
			batteryToggle.isOn = false;
			qualityToggle.isOn = true;
		}
	}

	public void QualityTogglePressed(bool value)
	{
		if (value)
		{
			batteryToggle.isOn = false;
			qualityToggle.isOn = true;
		}
		else {
			batteryToggle.isOn = true;
			qualityToggle.isOn = false;
		}
	}

	public void MusicSliderValueChanged(float value)
	{
		// The volume applies immediately but is stored only when SaveSettings runs.
		SoundManager.sharedInstance.source.volume = value;
	}

	public void SoundSliderValueChanged(float value)
	{
		// Both effect sources get the same value, so all sound effects follow the one slider.
		SoundManager.sharedInstance.soundEffectsSource.volume = value;
		SoundManager.sharedInstance.soundEffectsSourceSecondary.volume = value;
	}

	void Update()
	{
	}

	public void ShowResetAlert(string title, string text)
	{
		GameObject alert = Instantiate(ResourceProvider.sharedInstance.settingsResetAlert, Vector3.zero, Quaternion.identity) as GameObject;
		AlertPanel alertPanel = alert.GetComponent<AlertPanel>();
		alert.transform.SetParent (FindObjectOfType<Canvas>().transform, false);
		RectTransform rt = alertPanel.GetComponent<RectTransform>();
		alertPanel.transform.localScale = Vector3.one;
		rt.localPosition = Vector3.zero;
		// Zero offsets make the alert's edges coincide with its anchors, so it covers exactly the
		// area those anchors define within the canvas.
		rt.offsetMax = Vector2.zero;
		rt.offsetMin = Vector2.zero;
		Font font = ResourceProvider.sharedInstance.LocalizedFont();
		alertPanel.resetButtonText.font = font;
		alertPanel.closeButtonText.font = font;
		alertPanel.alertText.font = font;
		alertPanel.alertTitleText.font = font;

		alertPanel.resetButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Settings.Reset");
		alertPanel.closeButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Settings.Close");
		alertPanel.alertText.text = text;
		alertPanel.alertTitleText.text = title;
		// Listeners run in the order they were added: progress is reset first, then the alert is
		// destroyed.
		alertPanel.resetButton.onClick.AddListener(() => { GlobalState.sharedInstance.ResetGlobalState(); });
		alertPanel.resetButton.onClick.AddListener(() => { Destroy(alert);});
	}

	public void SaveSettings()
	{
		float musicVolume = musicSlider.value;
		float soundVolume = soundSlider.value;
		int qualityFocused = qualityToggle.isOn ? 1 : 0;

		// The Settings key marks that values were saved. UpdateUI checks it to choose between
		// stored values and defaults.
		PlayerPrefs.SetInt("Settings", 1);
		PlayerPrefs.SetFloat("MusicVolume", musicVolume);
		PlayerPrefs.SetFloat("SoundVolume", soundVolume);
		PlayerPrefs.SetInt("QualityFocused", qualityFocused);
		PlayerPrefs.Save();

		// Runs after Save, so GlobalState reads the values just written.
		GlobalState.sharedInstance.LoadSettings();
	}

	private void UpdateUI()
	{
		float musicVolume = 0;
		float soundVolume = 0;
		int qualityFocused = 0;
		if (PlayerPrefs.HasKey("Settings"))
		{
			musicVolume = PlayerPrefs.GetFloat("MusicVolume");
			soundVolume = PlayerPrefs.GetFloat("SoundVolume");
			qualityFocused = PlayerPrefs.GetInt("QualityFocused");
		}
		else {
			// Defaults before the first save: both volumes at half and the quality option on.
			musicVolume = 0.5f;
			soundVolume = 0.5f;
			qualityFocused = 1;
		}
		musicSlider.value = musicVolume;
		soundSlider.value = soundVolume;
		// Only the quality toggle is set from the stored value.
		qualityToggle.isOn = qualityFocused > 0;
	}

	public void Localize()
	{
		// Called by MainMenuSceneManager.Localize rather than from Start, so these labels update
		// whenever the main menu localizes.
		LanguageManager languageManager = LanguageManager.Instance;
		Font font = ResourceProvider.sharedInstance.LocalizedFont();
		musicVolumeText.font = font;
		sfxVolumeText.font = font;
		optimizeForText.font = font;
		batteryText.font = font;
		qualityText.font = font;
		resetSaves.font = font;
		resetButtonText.font = font;
		closeButtonText.font = font;
		languageButtonText.font = font;

		musicVolumeText.text = languageManager.GetTextValue("Settings.MusicVolume");
		sfxVolumeText.text = languageManager.GetTextValue("Settings.SFXVolume");
		optimizeForText.text = languageManager.GetTextValue("Settings.OptimizeFor");
		batteryText.text = languageManager.GetTextValue("Settings.Battery");
		qualityText.text = languageManager.GetTextValue("Settings.Quality");
		resetSaves.text = languageManager.GetTextValue("Settings.ResetSaves");
		resetButtonText.text = languageManager.GetTextValue("Settings.Reset");
		closeButtonText.text = languageManager.GetTextValue("Settings.Close");
		languageButtonText.text = languageManager.GetTextValue("Settings.Language");
	}

	public void ShowLanguageAlert()
	{
		GameObject alert = Instantiate<GameObject>(ResourceProvider.sharedInstance.languageAlertPrefab);
		alert.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
		// The settings panel is hidden as the language popup opens. This requires a
		// MainMenuSceneManager in the scene.
		FindObjectOfType<MainMenuSceneManager>().HideSettings();
	}
}
