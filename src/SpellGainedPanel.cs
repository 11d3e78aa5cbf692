/*
 * Shows a spell-gained notice: Start applies the localized font and translated strings to two
 * labels, and the continue button destroys the panel's own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellGainedPanel : MonoBehaviour
{
    public Text alertTitleText;
    public Image spellImage;
    public Button continueButton;
    public Text spellGainedText;
    public Text continueButtonText;

	public void Start()
	{
        Localize();
	}

    public void ContinueButtonPressed()
    {
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Only the two labels are localized; alertTitleText and spellImage are left as they are set on
    /// the object.
    /// </summary>
    void Localize()
    {
        Font f = ResourceProvider.sharedInstance.LocalizedFont();       
        spellGainedText.font = f;
        continueButtonText.font = f;

        spellGainedText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.SpellGained");
        continueButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.Continue");
    }
}
