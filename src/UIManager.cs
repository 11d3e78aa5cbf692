/*
 * Runs the gameplay screen's UI as a singleton. It builds the spell slots from the selected spells
 * and keeps a per-slot cooldown countdown that drives each button's fill. It also shows the cast
 * bar, pause, win/lose, tutorial, debuff and spell-gained panels, and times the fight for the kill
 * timer. Player asks CanCastSpellAtIndex before casting and calls StartCooldownForSpellAtIndex and
 * then AddGlobalCooldown when a cast starts, while FixedUpdate counts the cooldowns down. In
 * tutorial mode, each hidden tutorial panel advances tutorialProgress and pauses the game for the
 * next step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
  public static UIManager sharedInstance;

  /// <summary>
  /// Only one character frame shows the red frame at a time, and this field remembers which one to
  /// clear.
  /// </summary>
  public CharacterFrame lastRedFrame;

  // UI Elements
  public CanvasGroup playerCastBar;

  public CanvasGroup pauseOverlayGroup;

  public CanvasGroup tutorialOverlayGroup;
  public Text tutorialAlertText;
  public CanvasGroup tutorialGroup0;
  public CanvasGroup tutorialGroup1;
  public CanvasGroup tutorialGroup2;
  public CanvasGroup tutorialGroup3;
  public int tutorialProgress;

  public GameObject infoButton;

  public CanvasGroup spellGainedAlertGroup;
  public Image spellGainedImage;
  public GameObject characterFramesHolder;
  public Image[] spellButtonsImages;
  public Image[] darkSpellButtonsImages;

  public Text statusText;

  public CanvasGroup loseGroup;
  public Text loseAmountHealedText;
  public Text loseManaSpentText;
  public Button retryButton;
  public Button quitButton;

  public CanvasGroup winGroup;
  public Text winAmountHealedText;
  public Text winOverhealAmountText;
  public Text winManaSpentText;

  public GameObject debuffAlert;

  public Chat winChat;
  public Chat loseChat;

  public Text winKillTimer;
  public Text loseKillTimer;
  public float elapsedTime;

  public GameObject talentView;

  /// <summary>
  /// Holds parallel per-slot data: the spell, the seconds of cooldown left, and whether that
  /// countdown came from the global cooldown.
  /// </summary>
  List<Spell> selectedSpells;
  float?[] cooldowns;
  bool?[] cooldownsAreGlobal;

  Player player;

  /// <summary>
  /// Both branches end with four zeroed cooldown slots, which CalculateCooldowns and
  /// CanCastSpellAtIndex index directly.
  /// </summary>
  void FillSpells() {
    selectedSpells = new List<Spell>();

    if (GlobalState.sharedInstance.tutorialMode) {
      Spell slowHeal = Spell.SpellOfType(SpellType.SlowHeal);

      selectedSpells.Add(slowHeal);

      // Tutorial mode exposes only SlowHeal in slot 0; slots 1 to 3 hold None spells and their
      // images are destroyed.
      selectedSpells.Add(Spell.SpellOfType(SpellType.None));
      selectedSpells.Add(Spell.SpellOfType(SpellType.None));
      selectedSpells.Add(Spell.SpellOfType(SpellType.None));

      Destroy(darkSpellButtonsImages[1]);
      Destroy(darkSpellButtonsImages[2]);
      Destroy(darkSpellButtonsImages[3]);

      spellButtonsImages[0].sprite = slowHeal.SpellSprite();
      darkSpellButtonsImages[0].sprite = slowHeal.SpellSprite();
      Destroy(spellButtonsImages[1]);
      Destroy(spellButtonsImages[2]);
      Destroy(spellButtonsImages[3]);

      cooldowns = new float?[4] { 0f, 0f, 0f, 0f };
      cooldownsAreGlobal = new bool?[4] { false, false, false, false };

      return;
    }

    // Each selected type gets a spell and its sprite on both button layers. None slots lose their
    // images, and once destroyed those compare equal to null, which the null check in
    // CalculateCooldowns relies on.
    for (int i=0; i<GlobalState.sharedInstance.currentlySelectedSpells.Length; i++) {
      SpellType currentSpellType = GlobalState.sharedInstance.currentlySelectedSpells[i];
      Spell spell = Spell.SpellOfType(currentSpellType);

      selectedSpells.Add(spell);

      spellButtonsImages[i].sprite = spell.SpellSprite();
      darkSpellButtonsImages[i].sprite = spell.SpellSprite();

      if (spell.type == SpellType.None) {
        Destroy(spellButtonsImages[i]);
        Destroy(darkSpellButtonsImages[i]);
      }
    }

    cooldowns = new float?[4] { 0f, 0f, 0f, 0f };
    cooldownsAreGlobal = new bool?[4] { false, false, false, false };
  }

  // Use this for initialization
  public void Start () {
    // The alert is cached and hidden at start; ShowDebuffAlert activates it again.
    debuffAlert = FindObjectOfType<DebuffAlert> ().gameObject;
    debuffAlert.SetActive (false);

    player = FindObjectOfType<Player> ();

    FillSpells ();

		DisableWinLosePanels ();
    HidePauseOverlay ();

    if (GlobalState.sharedInstance.tutorialMode) {
      // The tutorial starts at step 0, which pauses the game and shows the first panel.
      tutorialProgress = 0;
      ProgressTutorial ();
    }

    elapsedTime = 0f;

    loseKillTimer.gameObject.SetActive (false);
    winKillTimer.gameObject.SetActive (false);

    talentView.gameObject.SetActive(false);
  }

  public void ShowPlayerCastBar() {
    playerCastBar.alpha = 1f;
  }

  public void HidePlayerCastBar() {
    playerCastBar.alpha = 0f;
  }

  void Awake() {
    // The first instance becomes sharedInstance; a later one removes only this component, not its
    // GameObject.
    if (sharedInstance == null) {
      sharedInstance = this;
    } else {
      Destroy (this);
    }
  }

  public void TogglePause() {
    GameState.sharedInstance.TogglePause ();

    // The pause state is read after toggling, so the overlay matches the new state.
    if (GameState.sharedInstance.paused) {
      ShowPauseOverlay ();
    } else {
      HidePauseOverlay ();
    }
  }

  public void ShowPauseOverlay() {
    pauseOverlayGroup.gameObject.SetActive (true);
    pauseOverlayGroup.alpha = 1f;
    pauseOverlayGroup.interactable = true;
    pauseOverlayGroup.blocksRaycasts = true;
  }

  public void HidePauseOverlay() {
    pauseOverlayGroup.gameObject.SetActive (false);
    pauseOverlayGroup.alpha = .0f;
    pauseOverlayGroup.interactable = false;
    pauseOverlayGroup.blocksRaycasts = false;
  }

  public void SetStatusText(string text) {
    statusText.text = text;
  }

  /// <summary>
  /// Hidden panels get zero alpha, stop blocking raycasts and are deactivated, so they neither show
  /// nor catch taps.
  /// </summary>
  public void DisableWinLosePanels() {
    winGroup.alpha = 0f;
    loseGroup.alpha = 0f;
    tutorialOverlayGroup.alpha = 0f;

    winGroup.blocksRaycasts = false;
    loseGroup.blocksRaycasts = false;
    tutorialOverlayGroup.blocksRaycasts = false;

    tutorialOverlayGroup.gameObject.SetActive (false);
    loseGroup.gameObject.SetActive (false);
    winGroup.gameObject.SetActive (false);
  }

  public void ShowLosePanel() {
    loseGroup.gameObject.SetActive (true);
    loseGroup.alpha = 1f;
    loseGroup.blocksRaycasts = true;

    loseChat.ExecuteLoss ();
    ShowKillTimer (false);
	}

  public void ShowWinPanel() {
    winGroup.gameObject.SetActive (true);
    winGroup.alpha = 1f;
    winGroup.blocksRaycasts = true;

    winChat.ExecuteWin ();
    ShowKillTimer (true);

    talentView.SetActive (true);
  }

  void ShowKillTimer(bool won) {
    Text timer = won ? winKillTimer : loseKillTimer;

    timer.gameObject.SetActive (true);

    // Minutes and seconds get a leading zero, so 125.7 s shows as "02:05"; minutes with three
    // digits are left as they are.
    string first = ((int)(elapsedTime/60f)).ToString();
    if (first.Length == 1) {
      first = "0" + first;
    }

    string second = ((int)(elapsedTime % 60f)).ToString();
    if (second.Length == 1) {
      second = "0" + second;
    }

    timer.text = first + ":" + second;
  }

  /// <summary>
  /// Both panels get the same figures, so whichever one is shown is already filled; overhealPercent
  /// gets a " %" suffix.
  /// </summary>
  public void UpdateHealAmountTexts(int healAmount, int overhealPercent, int manaSpentAmount) {
    winAmountHealedText.text = healAmount.ToString ();
    loseAmountHealedText.text = healAmount.ToString ();
    winOverhealAmountText.text = overhealPercent.ToString () + " %";
    winManaSpentText.text = manaSpentAmount.ToString();
    loseManaSpentText.text = manaSpentAmount.ToString();
  }

  public void UpdateButtonsFill() {
    CalculateCooldowns ();
  }

  public void FixedUpdate() {
    CalculateCooldowns ();
  }

  public void Update() {
    if (!GameState.sharedInstance.paused) {
      // Fight time for the kill timer counts only unpaused frames.
      elapsedTime += Time.deltaTime;
    }
  }

  public void CalculateCooldowns() {
    // Pausing freezes every cooldown.
    if (GameState.sharedInstance.paused) {
      return;
    }

    for (int i=0; i<cooldowns.Length; i++) {
      float cd = cooldowns[i].Value;
      Image spellImage = spellButtonsImages[i];

      if (cd > 0f) {
        cd -= Time.fixedDeltaTime;
        cooldowns[i] = cd;

        Spell sp = selectedSpells[i];

        if (cd > 0f && spellImage != null) {
          // The fill rises from 0 to 1 as the countdown falls: a global countdown at 0.5 s gives
          // (1.5 - 0.5) / 1.5 = 0.67, and a 10 s spell cooldown at 4 s gives 0.6.
          if (cooldownsAreGlobal[i] == true) {
            spellImage.fillAmount = ((Player.globalDuration - cd) % Player.globalDuration) / Player.globalDuration;
          } else {
            // This branch is reached only after StartCooldownForSpellAtIndex, which requires a
            // cooldown above zero, so sp.cooldown is never 0 here.
            spellImage.fillAmount = ((sp.cooldown - cd) % sp.cooldown) / sp.cooldown;
          }
        } else {
          // When the countdown ends, the slot drops its global flag and shows full again.
          cooldownsAreGlobal[i] = false;
          if (spellImage != null) {
            spellImage.fillAmount = 1f;
          }
        }
      }
    }
  }

  public bool CanCastSpellAtIndex(int index) {
    // A slot can be cast once its countdown has reached zero and some target is selected.
    return cooldowns [index].Value <= 0f && player.selectedCharacter != null;
  }

  public void StartCooldownForSpellAtIndex(int index) {
    Spell sp = selectedSpells [index];
    // Spells without a cooldown leave the slot alone, so only the global cooldown blocks them.
    if (sp.cooldown > 0f) {
      cooldownsAreGlobal [index] = false;
      cooldowns [index] = sp.cooldown;
    }
  }

  public void AddGlobalCooldown() {
    for (int i=0; i<cooldowns.Length; i++) {
      float cd = cooldowns[i].Value;

      // This runs after the cast spell's own cooldown is set. Every slot below globalDuration is
      // raised to it and marked global, while a longer countdown such as 10 s keeps its own fill.
      if (cd < Player.globalDuration) {
        cooldowns[i] = Player.globalDuration;
        cooldownsAreGlobal[i] = true;
      }
    }
  }

  /// <summary>
  /// Shows the overlay with custom text, but unlike the overload below it does not pause the game.
  /// </summary>
  public void ShowTutorialPanel(string text) {
    tutorialAlertText.text = text;
    tutorialOverlayGroup.gameObject.SetActive (true);
    tutorialOverlayGroup.alpha = 1f;
    tutorialOverlayGroup.blocksRaycasts = true;
  }

  public void ShowTutorialPanel() {
    GameState.sharedInstance.SetPause (true);
    tutorialOverlayGroup.gameObject.SetActive (true);
    tutorialOverlayGroup.alpha = 1f;
    tutorialOverlayGroup.blocksRaycasts = true;
  }

  /// <summary>
  /// Closing a panel unpauses the game, and in tutorial mode it advances tutorialProgress and shows
  /// the next step. After step 4 the progress matches no step, so no further tutorial panel
  /// appears.
  /// </summary>
  public void HideTutorialPanel() {
    tutorialOverlayGroup.alpha = 0f;
    tutorialOverlayGroup.blocksRaycasts = false;

    tutorialGroup0.alpha = 0f;
    tutorialGroup1.alpha = 0f;
    tutorialGroup2.alpha = 0f;
    tutorialGroup3.alpha = 0f;

    tutorialOverlayGroup.gameObject.SetActive (false);
    GameState.sharedInstance.SetPause (false);

    if (!GlobalState.sharedInstance.tutorialMode) {
      return;
    }

    tutorialProgress++;
    ProgressTutorial ();
  }

  public void TutorialShowStep0() {
    ShowTutorialPanel ();
    tutorialAlertText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Tutorial.Step0");
  }

  public void TutorialShowStep1() {
    ShowTutorialPanel ();
    tutorialAlertText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Tutorial.Step1");
    tutorialGroup0.alpha = 1f;
  }

  public void TutorialShowStep2() {
    ShowTutorialPanel ();
    tutorialAlertText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Tutorial.Step2");
    tutorialGroup1.alpha = 1f;
  }

  public void TutorialShowStep3() {
    ShowTutorialPanel ();
    tutorialAlertText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Tutorial.Step3");
    tutorialGroup2.alpha = 1f;
  }

  public void TutorialShowStep4() {
    ShowTutorialPanel ();
    tutorialAlertText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Tutorial.Step4");
    tutorialGroup3.alpha = 1f;
  }

  public void ProgressTutorial() {
    // Each step pauses the game before its panel appears, and values above 4 show nothing.
    if (tutorialProgress == 0) {
      GameState.sharedInstance.SetPause (true);
      TutorialShowStep0 ();
    } else if (tutorialProgress == 1) {
      GameState.sharedInstance.SetPause (true);
      TutorialShowStep1 ();
    } else if (tutorialProgress == 2) {
      GameState.sharedInstance.SetPause (true);
      TutorialShowStep2 ();
    } else if (tutorialProgress == 3) {
      GameState.sharedInstance.SetPause (true);
      TutorialShowStep3 ();
    } else if (tutorialProgress == 4) {
      GameState.sharedInstance.SetPause (true);
      TutorialShowStep4 ();
    }
  }

  public void ShowSpellGainedAlert(Spell sp) {
    GameObject alertObject = Instantiate (ResourceProvider.sharedInstance.spellGainedAlertPrefab, Vector3.zero, Quaternion.identity) as GameObject;
    SpellGainedPanel panel = alertObject.GetComponent<SpellGainedPanel>();
    // The panel is parented under the parent of the character frames holder without keeping its
    // world position; the zero offsets then stretch the rect to its anchors.
    alertObject.transform.SetParent (characterFramesHolder.transform.parent, false);
    RectTransform rTransform = panel.GetComponent<RectTransform> ();
    panel.transform.localScale = Vector3.one;
    rTransform.localPosition = Vector3.zero;
    rTransform.offsetMax = Vector2.zero;
    rTransform.offsetMin = Vector2.zero;
    panel.spellImage.sprite = sp.SpellSprite ();
  }

  public void ClearRedFrames() {
    if (lastRedFrame != null) {
      lastRedFrame.HideRedFrame ();
    }
  }

  public void SetRedFrame(Character ch) {
    // The previous red frame is cleared first, so only one character is marked red.
    ClearRedFrames ();
    ch.frame.ShowRedFrame ();
    lastRedFrame = ch.frame;
  }

  public void ShowDebuffAlert() {
    InnerBoss bs = GameState.sharedInstance.boss.innerBoss;

    // With no debuffs the alert stays hidden; counts 1 to 3 pick the layout with that many sprites
    // and texts.
    if (bs.numberOfDebuffs == 0) {
      return ;
    }

    debuffAlert.gameObject.SetActive (true);

    if (bs.numberOfDebuffs == 1) {
      var alert = debuffAlert.GetComponent<DebuffAlert>();
      alert.ShowSingleDebuffAlert (bs.debuffSprite, bs.debuffString);
    } else if (bs.numberOfDebuffs == 2) {
      var alert = debuffAlert.GetComponent<DebuffAlert>();
      alert.ShowTwoDebuffAlert (bs.debuffSprite, bs.debuffSprite1, bs.debuffString, bs.debuffString1);
    } else if (bs.numberOfDebuffs == 3) {
      var alert = debuffAlert.GetComponent<DebuffAlert>();
      alert.ShowThreeDebuffAlert (bs.debuffSprite, bs.debuffSprite1, bs.debuffSprite2, bs.debuffString, bs.debuffString1, bs.debuffString2);
    }
  }

  public void CheckInfoButton() {
    // The info button is visible only while the boss has debuffs.
    if (GameState.sharedInstance.boss.innerBoss.numberOfDebuffs == 0) {
      infoButton.SetActive (false);
    } else {
      infoButton.SetActive (true);
    }
  }

  public void ShowGameOverAlert() {
    // Reuses the tutorial overlay, which pauses the game, to show the game-over text.
    ShowTutorialPanel ();
    tutorialAlertText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Gameplay.Gameover");
  }
}
