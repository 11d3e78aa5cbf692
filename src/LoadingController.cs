/*
 * Sets the loading label to the localized font and to the Loading.Loading text followed by three
 * dots.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
	public Text loadingText;

	private void Start() {
		Localize();
	}

	public void Localize () {
		loadingText.font = ResourceProvider.sharedInstance.LocalizedFont();
		loadingText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Loading.Loading") + "...";
	}
}
