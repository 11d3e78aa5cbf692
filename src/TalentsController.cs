/*
 * Drives the talent screen: tapping one of eight buttons selects a TalentType, and every change
 * funnels through UpdateInterface to refresh labels, show or hide the learn and reset controls,
 * and swap button sprites. Learning spends a point through GlobalState and saves, while resetting
 * goes through a confirmation alert whose reset button clears talents and removes the alert.
 * GlobalState holds the talent data and ResourceProvider supplies font, strings, sprites and the
 * alert prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class TalentsController : MonoBehaviour
{
    public Text talentTitle;
    public Text talentText;
    public Text availableTalentPointsText;

    /// <summary>
    /// The talent whose title, description and learn button are shown; DidPressLearn acts on it.
    /// </summary>
    public TalentType selectedTalent;

	public void Start()
	{
        // Preselects talent1, which maps to RapidMind, so the labels and buttons are filled before
        // anything is tapped.
        DidTapTalent(talent1);
        Localize();
	}

    public Button previousPageButton;
    public Button nextPageButton;

    public Button talent0;
    public Button talent1;
    public Button talent2;
    public Button talent3;
    public Button talent4;
    public Button talent5;
    public Button talent6;
    public Button talent7;

    public Button backButton;

    public CanvasGroup learnButtonGroup;
    public CanvasGroup resetButtonGroup;

    public Text backButtonText;
    public Text learnButtonText;
    public Text resetButtonText;

    /// <summary>
    /// A button that matches none of the eight leaves the previous selection in place, but the
    /// interface is still refreshed.
    /// </summary>
    public void DidTapTalent(Button b)
    {
        if (b == talent0) { selectedTalent = TalentType.LuckyHeals; }
        else if (b == talent1) { selectedTalent = TalentType.RapidMind; }
        else if (b == talent2) { selectedTalent = TalentType.FocusedHealing; }
        else if (b == talent3) { selectedTalent = TalentType.Invigoration; }
        else if (b == talent4) { selectedTalent = TalentType.ExpansiveCircle; }
        else if (b == talent5) { selectedTalent = TalentType.TripleHeal; }
        else if (b == talent6) { selectedTalent = TalentType.SecondBreath; }
        else if (b == talent7) { selectedTalent = TalentType.CombatWounds; }

        UpdateInterface();
    }

    /// <summary>
    /// Runs after any selection or talent change; each step reads GlobalState afresh, so the three
    /// steps do not depend on one another's results.
    /// </summary>
    void UpdateInterface()
    {
        UpdateLabels();
        UpdateButtonLogic();
        SetupButtons();
    }

    void UpdateLabels()
    {
        talentTitle.text = GlobalState.sharedInstance.TitleForTalent(selectedTalent);
        talentText.text = GlobalState.sharedInstance.LongDescriptionForTalent(selectedTalent);
        // The looked-up text is followed by a colon and the point count, so with two points left
        // it ends in ": 2".
        availableTalentPointsText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talents.Talents") + ": " + GlobalState.sharedInstance.talentPointsAvailable;
    }

    void UpdateButtonLogic()
    {
        // This first learn-group setting is always overwritten by the check below, which repeats
        // the points test.
        if (GlobalState.sharedInstance.talentPointsAvailable > 0)
        {
            learnButtonGroup.alpha = 1;
            learnButtonGroup.interactable = true;
        }
        else
        {
            learnButtonGroup.alpha = 0;
            learnButtonGroup.interactable = false;
        }

        if (GlobalState.sharedInstance.HasLearnedTalents())
        {
            resetButtonGroup.alpha = 1;
            resetButtonGroup.interactable = true;
        }
        else
        {
            resetButtonGroup.alpha = 0;
            resetButtonGroup.interactable = false;
        }

        // Learn is shown only with points left, the talent not yet learned and its prerequisites
        // met; with 1 point and an already learned selection, for example, it hides.
        if (GlobalState.sharedInstance.talentPointsAvailable <= 0 || GlobalState.sharedInstance.TalentOfTypeLearned(selectedTalent) || !GlobalState.sharedInstance.PrerequisitesFilledForTalent(selectedTalent))
        {
            learnButtonGroup.alpha = 0;
            learnButtonGroup.interactable = false;
        }
        else
        {
            learnButtonGroup.alpha = 1;
            learnButtonGroup.interactable = true;
        }
    }

    void SetupButtons()
    {
        Button[] buttons = { talent0, talent1, talent2, talent3, talent4, talent5, talent6, talent7 };
        for (int i = 0; i < 8; i++)
        {
            Button b = buttons[i];
            // Button i is paired with TalentType i by cast, and unlearned talents get the
            // highlighted sprite variant.
            bool highlighted = !GlobalState.sharedInstance.TalentOfTypeLearned((TalentType)i);
            b.image.sprite = ResourceProvider.sharedInstance.SpriteForTalentType((TalentType)i, highlighted);
        }
    }

    public void DidPressLearn()
    {
        // Only points and learned state are checked here; the prerequisite test lives in
        // UpdateButtonLogic, which hides the button.
        if (GlobalState.sharedInstance.talentPointsAvailable > 0 && !GlobalState.sharedInstance.TalentOfTypeLearned(selectedTalent))
        {
            GlobalState.sharedInstance.LearnTalentOfType(selectedTalent);
            UpdateInterface();

            GlobalState.sharedInstance.SaveState();
        }
    }

    public void DidPressReset()
    {
        ShowResetAlert();
    }

    /// <summary>
    /// Called from the alert's reset listener; it clears talents through GlobalState and redraws.
    /// </summary>
    public void Reset()
    {
        GlobalState.sharedInstance.ResetTalents();
        UpdateInterface();
    }

    public void ShowResetAlert()
    {
        GameObject alert = Instantiate(ResourceProvider.sharedInstance.talentsAlertPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        AlertPanel panel = alert.GetComponent<AlertPanel>();

        // Parents the alert to the first Canvas found, then sets scale to one and zeroes position
        // and offsets so it stretches over its parent.
        alert.transform.parent = FindObjectOfType<Canvas>().transform;

        RectTransform rect = panel.GetComponent<RectTransform>();
        panel.transform.localScale = Vector3.one;
        rect.localPosition = Vector3.zero;
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;

        LocalizeResetAlert(panel);

        // Listeners run in the order added, so talents are reset before the alert is destroyed;
        // the close button gets no listener here.
        panel.resetButton.onClick.AddListener(() => { Reset(); });
        panel.resetButton.onClick.AddListener(() => { GameObject.Destroy(alert); });
    }

    void LocalizeResetAlert(AlertPanel alert)
    {
        alert.alertText.font = ResourceProvider.sharedInstance.LocalizedFont();
        alert.alertTitleText.font = ResourceProvider.sharedInstance.LocalizedFont();
        alert.closeButtonText.font = ResourceProvider.sharedInstance.LocalizedFont();
        alert.resetButtonText.font = ResourceProvider.sharedInstance.LocalizedFont();

        alert.alertText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talents.ConfirmResetText");
        alert.alertTitleText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talents.ConfirmResetTitle");
        alert.closeButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talents.Close");
        alert.resetButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talents.Reset");
    }

    void Update()
    {
        // Escape and Menu lead to the same main-menu load on these two platforms; elsewhere Update
        // does nothing.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                LevelManager.sharedInstance.LoadMainMenuScene();
            }
            else if (Input.GetKeyDown(KeyCode.Menu))
            {
                LevelManager.sharedInstance.LoadMainMenuScene();
            }
        }
    }

    private void Localize()
    {
        LanguageManager l = ResourceProvider.sharedInstance.languageManager;     
        Font f = ResourceProvider.sharedInstance.LocalizedFont();

        // Only fonts are set for the title and description here; their text comes from
        // UpdateLabels.
        talentTitle.font = f;
        talentText.font = f;

        backButtonText.font = f;
        learnButtonText.font = f;
        resetButtonText.font = f;
        availableTalentPointsText.font = f;

        backButtonText.text = l.GetTextValue("Talents.Back");
        learnButtonText.text = l.GetTextValue("Talents.Learn");
        resetButtonText.text = l.GetTextValue("Talents.Reset");
    }
}
