/*
 * Sets up the gameplay screen when it starts. It picks one of three background sprites based on
 * the boss chosen earlier, then restyles and fills the screen's fixed labels in the current
 * language. The boss index comes from GlobalState.selectedBossIndex, which the map screen's
 * Continue button writes. Every sprite, font and string comes from
 * ResourceProvider.sharedInstance.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayController : MonoBehaviour
{
	public Image background;

	public Text bossNameText;
	public Text statusText;

	public Text loseAlertTitle;
	public Text loseAmountHealedTitle;
	public Text loseManaSpentTitle;
	public Text loseRetryButtonText;
	public Text loseQuitButtonText;
	public Text winAlertTitle;
	public Text winAmountHealedTitle;
	public Text winOverhealingTitle;
	public Text winManaSpentTitle;
	public Text winContinueButtonText;
	public Text tutorialContinueButtonText;
	public Text debuff1ContinueButtonText;
	public Text debuff3ContinueButtonText;
	public Text pausedTitle;
	public Text pauseResumeButtonText;
	public Text pauseQuitButtonText;
	public Text tutorialAlertText;

	// Use this for initialization
	public void Start ()
	{
		SetupBackground ();
		Localize ();
	}

	private void SetupBackground ()
	{
		// Bosses come in groups of five, as on the map screen. Index 0–4 gets the first
		// background, 5–9 the second, and 10 or above the third. For example, index 7 fails 7 < 5
		// and passes 7 < 10, so it gets gameplayBackground1. A negative index also lands on the
		// first background.
		int bossIndex = GlobalState.sharedInstance.selectedBossIndex;
		Sprite selectedSprite = null;
		if (bossIndex < 5) {
			selectedSprite = ResourceProvider.sharedInstance.gameplayBackground0;
		} else if (bossIndex < 10) {
			selectedSprite = ResourceProvider.sharedInstance.gameplayBackground1;
		} else {
			selectedSprite = ResourceProvider.sharedInstance.gameplayBackground2;
		}
		background.sprite = selectedSprite;
	}

	/// <summary>
	/// Gives the labels the font for the current language, lets the alert and button labels shrink
	/// to fit, and fills the fixed captions from localization keys. Labels with the same wording
	/// share a key: Gameplay.Continue serves all four continue buttons and Gameplay.Quit serves
	/// both quit buttons.
	/// </summary>
	private void Localize () {
		Font font = ResourceProvider.sharedInstance.LocalizedFont ();
		bossNameText.font = font;
		statusText.font = font;
		loseAlertTitle.font = font;
		loseAmountHealedTitle.font = font;
		loseManaSpentTitle.font = font;
		loseQuitButtonText.font = font;
		loseRetryButtonText.font = font;
		winAlertTitle.font = font;
		winAmountHealedTitle.font = font;
		winOverhealingTitle.font = font;
		winManaSpentTitle.font = font;
		winContinueButtonText.font = font;
		tutorialContinueButtonText.font = font;
		debuff1ContinueButtonText.font = font;
		debuff3ContinueButtonText.font = font;
		pausedTitle.font = font;
		pauseQuitButtonText.font = font;
		pauseResumeButtonText.font = font;
		tutorialAlertText.font = font;
        
		// Best fit lets longer translations shrink instead of overflowing. bossNameText,
		// statusText and pausedTitle keep their scene sizing.
		loseAlertTitle.resizeTextForBestFit = true;
		loseAmountHealedTitle.resizeTextForBestFit = true;
		loseManaSpentTitle.resizeTextForBestFit = true;
		loseQuitButtonText.resizeTextForBestFit = true;
		loseRetryButtonText.resizeTextForBestFit = true;
		winAlertTitle.resizeTextForBestFit = true;
		winAmountHealedTitle.resizeTextForBestFit = true;
		winOverhealingTitle.resizeTextForBestFit = true;
		winManaSpentTitle.resizeTextForBestFit = true;
		winContinueButtonText.resizeTextForBestFit = true;
		tutorialContinueButtonText.resizeTextForBestFit = true;
		debuff1ContinueButtonText.resizeTextForBestFit = true;
		debuff3ContinueButtonText.resizeTextForBestFit = true;
		pauseQuitButtonText.resizeTextForBestFit = true;
		pauseResumeButtonText.resizeTextForBestFit = true;
		tutorialAlertText.resizeTextForBestFit = true;

		// A cap of 22 stops the button captions and the two alert texts from growing past that
		// size when best fit has room to enlarge them. The other best-fit labels keep the maximum
		// set in the scene.
		loseQuitButtonText.resizeTextMaxSize = 22;
		loseRetryButtonText.resizeTextMaxSize = 22;
		winContinueButtonText.resizeTextMaxSize = 22; 
		tutorialContinueButtonText.resizeTextMaxSize = 22; 
		debuff1ContinueButtonText.resizeTextMaxSize = 22; 
		debuff3ContinueButtonText.resizeTextMaxSize = 22; 
		winAlertTitle.resizeTextMaxSize = 22; 
		tutorialAlertText.resizeTextMaxSize = 22;

		// bossNameText, statusText and tutorialAlertText get only the font above; no caption is
		// assigned to them here.
		loseAlertTitle.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.YouLose");
		loseAmountHealedTitle.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.AmountHealed");
		loseManaSpentTitle.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.ManaSpent");
		loseQuitButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.Quit");
		loseRetryButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.Retry");
		winAlertTitle.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.YouWin");
		winAmountHealedTitle.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.AmountHealed");
		winOverhealingTitle.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.Overhealing");
		winManaSpentTitle.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.ManaSpent");
		winContinueButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.Continue");
		tutorialContinueButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.Continue");
		debuff1ContinueButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.Continue");
		debuff3ContinueButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.Continue");
		pausedTitle.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.Paused");
		pauseQuitButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.Quit");
		pauseResumeButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.Resume");
	}
}
