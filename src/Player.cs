/*
 * Drives the player's healing: a tap selects a character or the boss, and StartHeal checks
 * cooldowns, mana and target before starting a cast. Update advances the cast, and
 * ResolveHealingSpell charges mana and hands the spell to the target chosen when the cast began.
 * ResetCasting returns the shared casting fields to idle. Each started cast also begins a
 * 1.5-second global cooldown, and a Soulwell cast runs a coroutine that heals the most damaged
 * character every 1.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player : MonoBehaviour {
  public BossHealthBar castBar;
  public BossHealthBar globalCooldownBar;
  public BossHealthBar manaBar;
  public UnityEngine.UI.Text manaAmountOnBar;

  float mana = 1000f;
  float maxMana = 1000f;

  bool isCasting;
  bool isChanneling;

  float castingTime;
  float castingProgress;

  /// <summary>
  /// This is non-null while a cast or channel is in progress; StartHeal refuses to start another
  /// until ResetCasting clears it.
  /// </summary>
  Spell currentSpell;

  public Character selectedCharacter;
  /// <summary>
  /// Holds the target captured when the cast starts, so changing the selection mid-cast does not
  /// redirect the spell.
  /// </summary>
  Character lastSelectedCharacter;

  CharacterFrame lastSelectedFrame;

  bool isInGlobalCooldown;
  public static float globalDuration = 1.5f;

  float currentGlobalDuration;

  float manaRegeneration;

  public float healingModifier;

  public bool soulwellUp;
  public float soulwellDurationLeft;
  IEnumerator soulwellRoutine;

  void ApplyManaCostForSpell(Spell spell) {
    // The cost is truncated to an int for the mana-spent statistic.
    mana -= spell.cost;
		GameState.sharedInstance.AddManaSpentAmount ((int)spell.cost);
    UpdateManaBar ();
  }

  void UpdateManaBar() {
    manaBar.SetHealth (mana/maxMana);
    manaAmountOnBar.text = mana.ToString () + "/" + maxMana.ToString ();
  }

  public void GainMana(int amount) {
    // The result is clamped to maxMana: 990 mana plus 50 gives 1000.
    mana = Mathf.Min(mana + amount, maxMana);
    UpdateManaBar ();
  }

  public void CastSpellAtIndex(int index) {
      if (UIManager.sharedInstance.CanCastSpellAtIndex (index)) {
        // In tutorial mode SlowHeal is tried first; if it starts, currentSpell is set and the
        // following StartHeal returns at its guard.
        if (GlobalState.sharedInstance.tutorialMode) {
          StartHeal (SpellType.SlowHeal, index);
        }
        StartHeal (GlobalState.sharedInstance.currentlySelectedSpells [index], index);
      }
  }

  public void StartHeal(SpellType spellType, int index) {
    if (isCasting || isInGlobalCooldown || selectedCharacter == null || selectedCharacter.isDead || currentSpell != null) {
      return;
    }

    currentSpell = Spell.SpellOfType (spellType);

    // The spell is built before the mana check, so currentSpell has to be cleared again when the
    // spell is unaffordable.
    if (currentSpell.cost > mana) {
      currentSpell = null;
      return;
    }

    // The spell and global cooldowns start here, at the beginning of the cast, and keep running
    // even if the cast is cancelled later.
    UIManager.sharedInstance.StartCooldownForSpellAtIndex (index);

    StartGlobalCooldown ();

    castingTime = currentSpell.castTime;
    if (castingTime > .1f) {
      SoundManager.sharedInstance.StartCastSound ();
    }

    lastSelectedCharacter = selectedCharacter;

    isCasting = true;

    UIManager.sharedInstance.ShowPlayerCastBar ();

    // Channeled spells resolve at once; Update then only drains the bar until castingTime passes.
    if (currentSpell.isChanneled) {
      isChanneling = true;

      ResolveHealingSpell(currentSpell);
    }
  }

  public void ResolveHealingSpell(Spell spell) {
    // The spell takes the player's healingModifier, and DoubleHeal and FlashHeal multiply
    // healValue by it in their Update.
    spell.healingModifier = healingModifier;

    if (spell.type == SpellType.HealingSong && GlobalState.sharedInstance.TalentOfTypeLearned(TalentType.SecondBreath)) {
      GainMana(GlobalState.secondBreathManaGainedAmount);
    }

    if (spell.type == SpellType.Soulwell) {
      StartSoulwell();
    }

    GameState.sharedInstance.DidCastSpellOfType (spell.type);

    // Mana is charged even when the target died during the cast, because the death check comes
    // afterwards.
    ApplyManaCostForSpell (spell);

    if (lastSelectedCharacter == null && !isChanneling) {
      ResetCasting();
    }

    if (lastSelectedCharacter != null && !lastSelectedCharacter.isDead) {
        lastSelectedCharacter.AddSpell(spell);
    }

    // Channels stay active here; Update calls ResetCasting once the channel time has elapsed.
    if (!isChanneling) {
      ResetCasting ();
    }
  }

  void ResetCasting() {
      castingProgress = 0f;
      isChanneling = false;
      isCasting = false;
      UIManager.sharedInstance.HidePlayerCastBar ();
      ResetCastProgress ();

      currentSpell = null;
      lastSelectedCharacter = null;
  }

  public void CancelCast() {
    if (currentSpell != null) {
      ResetCasting ();
    }

    SoundManager.sharedInstance.EndCastSound ();
  }

		void Start () {
        ResetCastProgress ();
      currentGlobalDuration = globalDuration; // Desabilitar o isInGlobal no start.
			UIManager.sharedInstance.HidePlayerCastBar();

      healingModifier = 1;
		}

  void Update() {
    if (GameState.sharedInstance.paused) {
      return ;
    }

    // Progress counts only while a spell is active. A 2-second cast that has run 0.5 s fills the
    // bar to 0.25, while a channel of the same length shows 0.75.
    if (currentSpell != null) {
      castingProgress += Time.deltaTime;

      if (castingTime > 0f && !isChanneling) {
        SetCastProgress (castingProgress / castingTime);
      } else if (castingTime > 0f && isChanneling) {
        SetCastProgress (1f - castingProgress / castingTime);
      }
    }

    // With a zero cast time, the next unpaused Update pushes castingProgress above 0, so an
    // instant spell resolves one frame after StartHeal.
    if (castingProgress > castingTime && !isChanneling) {
      if (castingTime > .2) {
        SoundManager.sharedInstance.EndCastSound ();
        SoundManager.sharedInstance.PlayEndCastSound ();
      } else {
        SoundManager.sharedInstance.PlayEndCastSound ();
      }

      ResolveHealingSpell (currentSpell);
    } else if (isChanneling && castingProgress > castingTime) {
      SoundManager.sharedInstance.EndCastSound ();
      ResetCasting ();
    }

    UpdateTouch ();
    UpdateGlobalCooldown ();

    if (soulwellUp) {
      UpdateSoulwell();
    }
  }

  void FixedUpdate() {
    if (GameState.sharedInstance.paused) {
      return ;
    }

    UpdateManaRegeneration ();
  }

  void UpdateManaRegeneration() {
    mana += Time.fixedDeltaTime * manaRegeneration;
    UpdateManaBar ();
  }

  void UpdateTouch() {
    if (Input.GetMouseButtonDown (0)) {
      RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);

      if (hit.collider != null) {

        GameObject obj = hit.collider.gameObject;

        if (obj.layer == 13) {
          // Health bars and characters are matched by index: the bar whose parent is the hit
          // object selects characters[i].
          for (int i=0; i<GameState.sharedInstance.healthBars.Count; i++) {
            GameObject go = GameState.sharedInstance.healthBars[i].gameObject.transform.parent.gameObject;

            if (go == obj) {
              Character ch = GameState.sharedInstance.characters[i];

              if (ch.CanBeSelected()) {
                selectedCharacter = ch;
                GameState.sharedInstance.boss.Deselect();
              } else {
                return;
              }

              break;
            }
          }

          UpdateSelection(obj);
        } else if (obj.layer == 5 && GameState.sharedInstance.boss.innerBoss.selectable) {
          selectedCharacter = GameState.sharedInstance.boss.bossCharacter;
          GameState.sharedInstance.boss.Select();

          DeselectCharacters();
        }
      }
    }
  }

  void UpdateSelection(GameObject colliderObject) {
    CharacterFrame frame = colliderObject.GetComponentInParent<CharacterFrame> ();

    if (frame != null) {
      if (lastSelectedFrame != null) {
        lastSelectedFrame.SetSelected (false);
      }

      frame.SetSelected (true);
      lastSelectedFrame = frame;
    }
  }

  void DeselectCharacters() {
    if (lastSelectedFrame != null) {
      lastSelectedFrame.SetSelected (false);
    }
  }

  void SetCastProgress(float progress) {
    castBar.SetHealth (progress);
  }

  void ResetCastProgress()  {
    castBar.SetHealth (0f);
  }

  void StartGlobalCooldown() {
    isInGlobalCooldown = true;
    currentGlobalDuration = 0;

		UIManager.sharedInstance.AddGlobalCooldown ();
  }

  void UpdateGlobalCooldown() {
    currentGlobalDuration += Time.deltaTime;

    if (currentGlobalDuration >= globalDuration) {
      EndGlobalCooldown ();
    }

    UpdateGlobalCastBar ();
  }

  void EndGlobalCooldown() {
    isInGlobalCooldown = false;
  }

  void UpdateGlobalCastBar() {
    // The bar drains from full to empty: 0.75 s into a 1.5 s cooldown gives 0.5.
    float newAmount = 1 - currentGlobalDuration / globalDuration;
    globalCooldownBar.SetHealth (newAmount);
  }

  void UpdateSoulwell() {
    soulwellDurationLeft -= Time.deltaTime;

    // This countdown runs in Update, which returns early while paused, so paused time does not
    // shorten the Soulwell.
    if (soulwellDurationLeft < 0) {
      if (soulwellRoutine != null) {
        StopCoroutine(soulwellRoutine);
      }
      soulwellUp = false;
    }
  }

  void StartSoulwell() {
    soulwellUp = true;
    soulwellDurationLeft = new Soulwell().duration;

    if (soulwellRoutine != null) {
      StopCoroutine(soulwellRoutine);
    }
    soulwellRoutine = ProcessSoulwell();
    StartCoroutine(soulwellRoutine);
  }

  IEnumerator ProcessSoulwell() {
    while (true) {
      // While paused it polls once per fixed step, and after each 1.5 s wait it checks the pause
      // again so that no heal lands during a pause.
      if (GameState.sharedInstance.paused) {
        yield return new WaitForFixedUpdate();
      } else {
        yield return new WaitForSeconds(1.5f);
        if (!GameState.sharedInstance.paused) {
          SoulwellHeal();
        }
      }
    }
  }

  void SoulwellHeal() {
    Soulwell sp = new Soulwell();

    Character c = GameState.sharedInstance.MostDamagedCharacter();
    c.Heal(sp.healValue);
    sp.DidHealForAmount(sp.healValue);
  }
}
