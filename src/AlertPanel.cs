/*
 * Shows an alert panel whose texts switch to the localized font when the component starts; only
 * the close button's label is also filled from the language manager, and pressing that button
 * destroys the whole panel object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertPanel : MonoBehaviour {
	public Text alertTitleText;
	public Text alertText;
	public Text closeButtonText;
	public Text resetButtonText;
	public Button closeButton;
	public Button resetButton;

	public AlertPanel() {
		
	}

	public void CloseButtonPressed() {
		Destroy(this.gameObject);
	}

	public void Start() {
		Localize();
	}

	public void Localize() {
		Font locFont = ResourceProvider.sharedInstance.LocalizedFont();
		// Each text reference is optional, and any left unset is skipped.
		if (alertTitleText != null) {
			alertTitleText.font = locFont;
		}
		if (alertText != null) {
			alertText.font = locFont;
		}
		if (closeButtonText != null) {
			closeButtonText.font = locFont;
			closeButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Settings.Close");
		}
		if (resetButtonText != null) {
			resetButtonText.font = locFont;
		}
	}
}
