/*
 * Alert offering ad removal. On Start it applies the localized font and texts to its labels. Its
 * buttons forward purchase and restore requests to InAppManager or destroy the alert.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppAlert : MonoBehaviour {

	public Text purchaseButtonText;
	public Text restoreButtonText;
	public Text closeButtonText;
	public Text alertTitleText;
	public Text alertText;

	// Use this for initialization
	public void Start () {
		Localize();
	}

	void Localize() {
		var font = ResourceProvider.sharedInstance.LocalizedFont();
		
		purchaseButtonText.font = font;
		restoreButtonText.font = font;
		closeButtonText.font = font;
		alertTitleText.font = font;
		alertText.font = font;

		// Keys are looked up at Start, so the labels keep whatever language was active when the
		// alert was created.
		purchaseButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Purchase.Purchase");
		restoreButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Purchase.RestorePurchases");
		closeButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Settings.Close");
		alertTitleText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Purchase.RemoveAds");
		alertText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Purchase.DisableText");
	}

	public void CloseButtonPressed() {
		// Destroys the whole alert object, so it must be created again to reappear.
		Destroy(gameObject);
	}

	public void PurchaseButtonPressed() {
		InAppManager.sharedInstance.PurchaseAdsDisable();
	}

	public void RestoreButtonPressed() {
		InAppManager.sharedInstance.RestorePurchases();
	}
}
