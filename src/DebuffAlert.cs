/*
 * Shows a modal debuff notice with either one icon and text or a three-slot group, reusing the
 * slots for two. Every show call sets the shared paused flag, which stops frame effects from
 * ticking, and HideDebuffAlert clears it. HideDebuffAlertWithoutUnpausing closes the panel but
 * leaves the game paused for the caller to resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebuffAlert : MonoBehaviour {

	public CanvasGroup debuffPanel;
	public CanvasGroup debuffGroup1;
	public CanvasGroup debuffGroup3;

	public Image debuffImage;
	public Text debuffText;

	public Image debuffImage0;
	public Image debuffImage1;
	public Image debuffImage2;
	public Text debuffText0;
	public Text debuffText1;
	public Text debuffText2;

	// Use this for initialization
	public void Start () {
		Localize();
	}
	
	public void ShowSingleDebuffAlert(Sprite image, string text) {
		GameState.sharedInstance.paused = true;

		// Only one of the two groups is active, so text left in the other does not show.
		debuffPanel.gameObject.SetActive(true);
		debuffGroup1.gameObject.SetActive(true);
		debuffGroup3.gameObject.SetActive(false);

		debuffImage.sprite = image;
		debuffText.text = text;
	}

	public void ShowThreeDebuffAlert(Sprite image0, Sprite image1, Sprite image2, string text0, string text1, string text2) {
		GameState.sharedInstance.paused = true;

		debuffPanel.gameObject.SetActive(true);
		debuffGroup1.gameObject.SetActive(false);
		debuffGroup3.gameObject.SetActive(true);

		debuffImage0.sprite = image0;
		debuffImage1.sprite = image1;
		debuffImage2.sprite = image2;
		debuffImage2.enabled = true;
		debuffText0.text = text0;
		debuffText1.text = text1;
		debuffText2.text = text2;
	}

	/// <summary>
	/// Reuses the three-slot group with the third image hidden; ShowThreeDebuffAlert shows it again.
	/// </summary>
	public void ShowTwoDebuffAlert(Sprite image0, Sprite image1, string text0, string text1) {
		GameState.sharedInstance.paused = true;
		
		debuffPanel.gameObject.SetActive(true);
		debuffGroup1.gameObject.SetActive(false);
		debuffGroup3.gameObject.SetActive(true);
		
		debuffImage0.sprite = image0;
		debuffImage1.sprite = image1;
		debuffImage2.enabled = false;
		debuffText0.text = text0;
		debuffText1.text = text1;
		debuffText2.text = null;
	}
	
	public void HideDebuffAlert() {
		GameState.sharedInstance.paused = false;
		
		debuffPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Use this when a following step must run while the game is still paused; the flag stays true
	/// until HideDebuffAlert or other code clears it.
	/// </summary>
	public void HideDebuffAlertWithoutUnpausing() {
		debuffPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sets fonts only; the show methods fill in the texts.
	/// </summary>
	void Localize() {
		var font = ResourceProvider.sharedInstance.LocalizedFont();

		debuffText.font = font;
		
		debuffText0.font = font;
		debuffText1.font = font;
		debuffText2.font = font;
	}
}
