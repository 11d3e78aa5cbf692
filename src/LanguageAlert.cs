/*
 * Runs a language picker popup. Each language button stores a language code and moves a selector
 * image onto itself. Confirm passes the stored code to ResourceProvider.ChangeLanguageTo, then the
 * popup destroys itself. On start, the selector is placed on the button of the language already
 * loaded, and Close destroys the popup without changing anything.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

public class LanguageAlert : MonoBehaviour
{
    public Button englishButton;
    public Button frenchButton;
    public Button germanButton;
    public Button russianButton;
    public Button spanishButton;
    public Button japaneseButton;
    public Image selectorImage;
    /// <summary>
    /// Stays null until a language button is pressed, which is how Confirm tells "no choice made"
    /// apart from a real choice.
    /// </summary>
    private string selectedLanguage;
    public Text changeLanguageText;
    public Text confirmButtonText;
    public Text closeButtonText;
    // Use this for initialization
    public void Start()
    {
        // English is the fallback position. RepositionSelector leaves the selector here when no
        // language is loaded or the loaded code matches none of its cases.
        selectorImage.transform.position = englishButton.transform.position;

        Localize();
        RepositionSelector();
    }

    public void ConfirmButtonPressed()
    {
        // Without a pick, the language stays as it is, but the popup still closes.
        if (selectedLanguage != null)
        {
            ResourceProvider.sharedInstance.ChangeLanguageTo(selectedLanguage);
        }
        Destroy(gameObject);
    }

    public void CloseButtonPressed()
    {
        Destroy(gameObject);
    }

    public void EnglishButtonPressed()
    {
        selectedLanguage = "en";
        selectorImage.transform.position = englishButton.transform.position;
    }
    public void FrenchButtonPressed()
    {
        // The codes stored by these handlers match the cases RepositionSelector recognizes. For
        // example, fr-FR is stored here and matched back to the French button when the popup
        // reopens. A code it doesn't match would leave the selector on English.
        selectedLanguage = "fr-FR";
        selectorImage.transform.position = frenchButton.transform.position;
    }
    public void GermanButtonPressed()
    {
        selectedLanguage = "de";
        selectorImage.transform.position = germanButton.transform.position;
    }
    public void JapaneseButtonPressed()
    {
        selectedLanguage = "ja";
        selectorImage.transform.position = japaneseButton.transform.position;
    }
    public void RussianButtonPressed()
    {
        selectedLanguage = "ru-RU";
        selectorImage.transform.position = russianButton.transform.position;
    }
    public void SpanishButtonPressed()
    {
        selectedLanguage = "es";
        selectorImage.transform.position = spanishButton.transform.position;
    }

    private void Localize()
    {
        Font font = ResourceProvider.sharedInstance.LocalizedFont();
        changeLanguageText.font = font;
        closeButtonText.font = font;
        confirmButtonText.font = font;
        changeLanguageText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Language.ChangeLanguage");
        closeButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Settings.Close");
        confirmButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Language.Confirm");
    }

    private void RepositionSelector()
    {
        string language = ResourceProvider.sharedInstance.languageManager.LoadedLanguage;
        if (language == null)
        {
            return;
        }
        // Regional variants share one button for English (en, en-US, en-GB) and Japanese (ja,
        // ja-JP). French and Russian match only their regional codes.
        if (language == "en" || language == "en-US" || language == "en-GB")
        {
            selectorImage.transform.position = englishButton.transform.position;
        }
        else if (language == "de")
        {
            selectorImage.transform.position = germanButton.transform.position;
        }
        else if (language == "es")
        {
            selectorImage.transform.position = spanishButton.transform.position;
        }
        else if (language == "ja" || language == "ja-JP")
        {
            selectorImage.transform.position = japaneseButton.transform.position;
        }
        else if (language == "fr-FR")
        {
            selectorImage.transform.position = frenchButton.transform.position;
        }
        else if (language == "ru-RU")
        {
            selectorImage.transform.position = russianButton.transform.position;
        }
    }
}
