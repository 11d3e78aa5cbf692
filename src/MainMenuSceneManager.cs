/*
 * Drives the main menu. On start it loads saved settings and localizes both the menu buttons and
 * the settings panel. It shows or hides that panel by switching its CanvasGroup. It also opens the
 * purchase popup, and when ShowPurchaseResultAlert receives the outcome, it replaces that popup
 * with a success or failure alert.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class MainMenuSceneManager : MonoBehaviour
{
	public CanvasGroup settingsAlert;
	/// <summary>
	/// Tracks whether the settings panel is showing, so the back key closes the panel instead of
	/// quitting the app.
	/// </summary>
	private bool settingsShown;

	public Text playButtonText;
	public Text tutorialButtonText;
	public Text talentsButtonText;
	public Text settingsButtonText;
	public Text removeAdsButtonText;
	private GameObject inAppAlert;

	public void Start()
	{
		GlobalState.sharedInstance.LoadSettings();
		Localize();
	}

	private void Update()
	{
		// Only Android and Windows Phone 8 builds react to the Escape (hardware back) key.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (settingsShown)
				{
					HideSettings();
				}
				else
				{
					Application.Quit();
				}
			}
		} 
	}

	public void ShowSettings()
	{
		// Alpha, interactable and blocksRaycasts change together so the hidden panel is neither
		// visible nor able to take taps.
		settingsAlert.alpha = 1;
		settingsAlert.interactable = true;
		settingsAlert.blocksRaycasts = true;
		settingsShown = true;
		settingsAlert.GetComponent<SettingsController>().animator.Play("SettingsPanelPopIn");
	}

	public void HideSettings()
	{
		settingsAlert.alpha = 0;
		settingsAlert.interactable = false;
		settingsAlert.blocksRaycasts = false;
		settingsShown = false;
		// A zero-length crossfade snaps the animator back to its Default state, so the next
		// ShowSettings replays the pop-in from the start.
		settingsAlert.GetComponent<SettingsController>().animator.CrossFade("Default", 0);
	}

	public void Localize()
	{
		LanguageManager languageManager = LanguageManager.Instance;
		Font font = ResourceProvider.sharedInstance.LocalizedFont();
		playButtonText.font = font;
		tutorialButtonText.font = font;
		talentsButtonText.font = font;
		settingsButtonText.font = font;
		removeAdsButtonText.font = font;

		playButtonText.text = languageManager.GetTextValue("MainMenu.Play");
		tutorialButtonText.text = languageManager.GetTextValue("MainMenu.Tutorial");
		talentsButtonText.text = languageManager.GetTextValue("MainMenu.Talents");
		settingsButtonText.text = languageManager.GetTextValue("MainMenu.Settings");
		removeAdsButtonText.text = languageManager.GetTextValue("Purchase.RemoveAds");

		// The settings panel's labels are localized from here too, so a SettingsController must
		// exist in the scene.
		FindObjectOfType<SettingsController>().Localize();
	}

	public void InAppButtonPressed()
	{
		inAppAlert = Instantiate<GameObject>(ResourceProvider.sharedInstance.purchaseAlertPrefab);
		inAppAlert.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
	}

	public void ShowPurchaseResultAlert(bool succeeded, string reason)
	{
		if (inAppAlert != null)
		{
			Destroy(inAppAlert);
		}
		if (succeeded)
		{
			ShowInAppSuccess();
		}
		else
		{
			ShowInAppFail(reason);
		}
	}

	private void ShowInAppSuccess()
	{
		GameObject go = Instantiate<GameObject>(ResourceProvider.sharedInstance.alertPrefab);
		go.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
		AlertPanel alertPanel = go.GetComponent<AlertPanel>();
		alertPanel.alertTitleText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Purchase.RemoveAds");
		alertPanel.alertText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Purchase.ThankYou");
	}

	private void ShowInAppFail(string reason)
	{
		GameObject go = Instantiate<GameObject>(ResourceProvider.sharedInstance.alertPrefab);
		go.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
		AlertPanel alertPanel = go.GetComponent<AlertPanel>();
		alertPanel.alertTitleText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Purchase.RemoveAds");
		// The failure text is the localized Spellbook.Error string, then a space, then the reason
		// passed in.
		alertPanel.alertText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Spellbook.Error") + " " + reason;
	}
}
