/*
 * Holds inspector-assigned prefabs, sprites and fonts shared across scenes, and offers three
 * services on top of them. These are talent icon lookup, pools of green and red popping-text
 * objects, and a language choice saved in PlayerPrefs. The first instance is kept across scene
 * loads as sharedInstance, and later ones remove their component. Language changes go through
 * ChangeLanguageTo, which relocalizes the main menu and saves the choice. As a result,
 * LoadLanguage only detects the device language when nothing was saved.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

public class ResourceProvider : MonoBehaviour
{

    public static ResourceProvider sharedInstance;

    public GameObject alertPrefab;

    public GameObject frameEffectPrefab;
    public Sprite redFrame;

    public GameObject rolePrefab;

    public GameObject spellGainedAlertPrefab;
    public GameObject talentsAlertPrefab;
    public GameObject settingsResetAlert;
    public GameObject poppingTextGreen;

    public GameObject poppingTextRed;

    public GameObject languageAlertPrefab;

    public Sprite greenBossBarImage;

    public Sprite blueBossBarImage;

    public GameObject characterFrameCanvasPrefab;

    public GameObject characterLineFramePrefab;

    public GameObject purchaseAlertPrefab;

    public List<GameObject> pTextsGreen;

    public List<GameObject> pTextsRed;

    public GameObject mapSkull;

    public GameObject mapSkullLocked;

    public GameObject mapSkullDefeated;

    public Sprite characterFrame;

    public Sprite characterFrameSelected;

    public Sprite characterFrameDead;

    public Sprite SmallIconRenew;

    public Sprite smallIconAngel;

    public Sprite smallIconPlague;

    public Sprite smallIconHolyShield;

    public Sprite smallIconInfusionCurse;

    public Sprite smallIconHolySeal;

    public Sprite smallIconNecroticAura;

    public Sprite smallIconChromagonRed;

    public Sprite smallIconChromagonBlue;

    public Sprite smallIconChromagonGreen;

    public Sprite smallIconDeathWeb;

    public Sprite smallIconGenericCurse;

    public Sprite smallIconJumpred;

    public Sprite smallIconJumpgreen;

    public Sprite smallIconDeathCurse;

    public Sprite smallIconBlastwave;

    public Sprite smallIconUberCurse;

    public Sprite smallIconImpale;

    public Sprite emptySpellSprite;

    public Sprite emptyUltimateSpellSprite;

    public Sprite fastHealSprite;

    public Sprite slowHealSprite;

    public Sprite renewSprite;

    public Sprite healingCircleSprite;

    public Sprite angelSprite;

    public Sprite dispelSprite;

    public Sprite doubleHealSprite;

    public Sprite healingSongSprite;

    public Sprite holyShieldSprite;

    public Sprite holySealSprite;

    public Sprite soulwellSprite;

    public Sprite roleTank;
    public Sprite roleHealer;
    public Sprite roleRanged;
    public Sprite roleMelee;

    public Sprite map0;
    public Sprite map1;
    public Sprite map2;

    public Sprite luckyHeals;
    public Sprite rapidMind;
    public Sprite focusedHealing;
    public Sprite invigoration;
    public Sprite expansiveCircle;
    public Sprite tripleHeal;
    public Sprite secondBreath;
    public Sprite combatWounds;


    public Sprite luckyHealsG;
    public Sprite rapidMindG;
    public Sprite focusedHealingG;
    public Sprite invigorationG;
    public Sprite expansiveCircleG;
    public Sprite tripleHealG;
    public Sprite secondBreathG;
    public Sprite combatWoundsG;

    public Font latinFont;
    public Font russianFont;
    public Font japaneseFont;

    public Sprite gameplayBackground0;
    public Sprite gameplayBackground1;
    public Sprite gameplayBackground2;

    public LanguageManager languageManager;

    void Awake()
    {
        if (sharedInstance == null)
        {
            sharedInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Indexes by the TalentType's integer value, so both arrays must list sprites in the enum's
    /// declaration order. A value of 2 yields focusedHealing, or focusedHealingG when grayscale is
    /// true. A value of 8 or more throws IndexOutOfRangeException.
    /// </summary>
    public Sprite SpriteForTalentType(TalentType type, bool grayscale)
    {
        Sprite[] colorSprites = { luckyHeals, rapidMind, focusedHealing, invigoration, expansiveCircle, tripleHeal, secondBreath, combatWounds };
        Sprite[] grayscaleSprites = { luckyHealsG, rapidMindG, focusedHealingG, invigorationG, expansiveCircleG, tripleHealG, secondBreathG, combatWoundsG };

        Sprite[] array = grayscale ? grayscaleSprites : colorSprites;

        return array[(int)type];
    }

    /// <summary>
    /// Replaces both pools with 50 fresh inactive copies each. Objects in the previous lists are
    /// dropped from the pools, not destroyed.
    /// </summary>
    public void SetupPoppingTexts()
    {
        pTextsGreen = new List<GameObject>();
        pTextsRed = new List<GameObject>();
        for (int i = 0; i < 50; i++)
        {
            var newText = Instantiate(poppingTextGreen);
            pTextsGreen.Add(newText);
            newText.SetActive(false);
            var newTextR = Instantiate(poppingTextRed);
            pTextsRed.Add(newTextR);
            newTextR.SetActive(false);
        }
    }

    public GameObject NextPoppingTextGreen()
    {
        // Takes the first pooled object, or makes a new one when the pool is empty. In that case
        // Remove finds nothing and changes nothing.
        var text = pTextsGreen.Count > 0 ? pTextsGreen[0] : Instantiate(poppingTextGreen);
        pTextsGreen.Remove(text);
        text.SetActive(true);
        return text;
    }
    public GameObject NextPoppingTextRed()
    {
        var text = pTextsRed.Count > 0 ? pTextsRed[0] : Instantiate(poppingTextRed);
        pTextsRed.Remove(text);
        text.SetActive(true);
        return text;
    }

    /// <summary>
    /// Deactivates the object and puts it back for reuse, including objects created while the pool
    /// was empty. List.Add does not check for duplicates, so an object returned twice would be
    /// handed out twice.
    /// </summary>
    public void ReturnPoppingTextGreen(GameObject text)
    {
        text.SetActive(false);
        pTextsGreen.Add(text);
    }

    public void ReturnPoppingTextRed(GameObject text)
    {
        text.SetActive(false);
        pTextsRed.Add(text);
    }

    public Font LocalizedFont()
    {
        Font result = latinFont;

        // Only Russian and Japanese have their own fonts; every other language code uses
        // latinFont.
        if (languageManager.LoadedLanguage == "ru-RU")
            result = russianFont;
        else if (languageManager.LoadedLanguage == "ja")
            result = japaneseFont;

        return result;
    }

    public void ChangeLanguageTo(string language)
    {
        //Change the actual language
        languageManager.ChangeLanguage(language);
        // Needs a MainMenuSceneManager in the current scene; otherwise FindObjectOfType returns
        // null and this throws before the language is saved.
        FindObjectOfType<MainMenuSceneManager>().Localize();

        // Runs after the change because SaveLanguage reads LoadedLanguage back from the manager.
        SaveLanguage();
    }

    public void LoadLanguage()
    {
        // GetString returns an empty string for a missing key, which the length check below treats
        // as nothing saved.
        string language = PlayerPrefs.GetString("lang");

        if (language != null && language.Length > 0)
        {
            Debug.Log("WE FOUND SAVED PREF STRING AS " + language);
            ChangeLanguageTo(language);
        }
        else
        {
            Debug.Log("DETECTING LANGUAGE " + language);
            DetectLanguage();
        }
    }

    public void SaveLanguage()
    {
        string lang = languageManager.LoadedLanguage;
        // Skips saving when the manager reports no loaded language.
        if (lang != null)
        {
            PlayerPrefs.SetString("lang", lang);
            PlayerPrefs.Save();
        }
    }

    public void DetectLanguage()
    {
        // Maps the device language to a language code, with English for anything unlisted.
        // ChangeLanguageTo saves the result, so later launches find it in LoadLanguage instead of
        // detecting again.
        SystemLanguage deviceLanguage = Application.systemLanguage;
        if (deviceLanguage == SystemLanguage.Russian)
            ChangeLanguageTo("ru-RU");
        else if (deviceLanguage == SystemLanguage.French)
            ChangeLanguageTo("fr-FR");
        else if (deviceLanguage == SystemLanguage.German)
            ChangeLanguageTo("de");
        else if (deviceLanguage == SystemLanguage.Spanish)
            ChangeLanguageTo("es");
        else if (deviceLanguage == SystemLanguage.Japanese)
            ChangeLanguageTo("ja");
        else
            ChangeLanguageTo("en");
        Debug.Log("Detected language is : " + deviceLanguage);

    }

}
