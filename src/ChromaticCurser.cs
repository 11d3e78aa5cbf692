/*
 * Boss ability that each cycle (5 seconds by default) puts two red and two blue ChromaCurse
 * effects on random characters, avoiding those marked green. Once a second it runs CheckCurses,
 * which turns one colour into green when no character carries the other colour alone. It then runs
 * DamageWithCurses, which charges tickDamage per red or blue curse. The per-second timer runs
 * separately from the proc countdown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChromaticCurser : BossTrait {

  public float tickDamage;
  bool didAnnounceChromaCurse = false;
  /// <summary>
  /// This starts at one second, so the first curse check and damage tick come one second in and
  /// then repeat every second.
  /// </summary>
  float lastCurseCheck = 1f;

  public float cooldown {
    get {
      return timeToProc;
    }
    set {
      timeToProc = value;
      innerTimeToProc = value;
    }
  }

  public override void Configure () {
    timeToProc = 5f;
    innerTimeToProc = timeToProc;

  }

  public override void ManualUpdate () {
    innerTimeToProc -= Time.deltaTime;

    if (innerTimeToProc < 0) {
      Proc ();
      innerTimeToProc = timeToProc;
    }
    if (innerTimeToProc < 2 && !didAnnounceChromaCurse) {
      didAnnounceChromaCurse = true;
      UIManager.sharedInstance.SetStatusText (ResourceProvider.sharedInstance.languageManager.GetTextValue ("Boss.Ability.Yell.Chromatic"));
    }

    lastCurseCheck -= Time.deltaTime;
    if (lastCurseCheck < 0) {
      CheckCurses ();
      DamageWithCurses ();
      lastCurseCheck = 1f;
    }

  }

  void Proc () {
    didAnnounceChromaCurse = false;
    UIManager.sharedInstance.SetStatusText (string.Empty);
    GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacterAvoidingFrameEffect (new ChromaCurse (FrameEffectType.ChromaticRed), FrameEffectType.ChromaticGreen, false);
    GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacterAvoidingFrameEffect (new ChromaCurse (FrameEffectType.ChromaticRed), FrameEffectType.ChromaticGreen, false);
    GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacterAvoidingFrameEffect (new ChromaCurse (FrameEffectType.ChromaticBlue), FrameEffectType.ChromaticGreen, false);
    GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacterAvoidingFrameEffect (new ChromaCurse (FrameEffectType.ChromaticBlue), FrameEffectType.ChromaticGreen, false);
  }

  /// <summary>
  /// Sorts characters into blue-only and red-only lists. Conversion happens only when exactly one
  /// list is non-empty. For example, two blue-only characters and no red-only ones both lose blue
  /// and gain green, while one blue-only plus one red-only converts nobody.
  /// </summary>
  public void CheckCurses () {
    List<Character> blueChars = new List<Character>();
    List<Character> redChars = new List<Character>();

    foreach (Character character in GameState.sharedInstance.characters) {
      if (character.frame.HasFrameEffectOfType (FrameEffectType.ChromaticBlue) != null && character.frame.HasFrameEffectOfType (FrameEffectType.ChromaticRed) == null) {
        blueChars.Add (character);
      }

      if (character.frame.HasFrameEffectOfType (FrameEffectType.ChromaticRed) != null && character.frame.HasFrameEffectOfType (FrameEffectType.ChromaticBlue) == null) {
        redChars.Add (character);
      }

      // One character holding both colours ends the whole check, so no one is converted this
      // second.
      if (character.frame.HasFrameEffectOfType (FrameEffectType.ChromaticRed) != null && character.frame.HasFrameEffectOfType (FrameEffectType.ChromaticBlue) != null) {
        return;
      }
    }

    if (blueChars.Count > 0 && redChars.Count == 0) {
      foreach (Character blueChar in blueChars) {
        FrameEffect blueCurse = blueChar.frame.HasFrameEffectOfType (FrameEffectType.ChromaticBlue);
        if (blueCurse != null) {
          blueChar.frame.RemoveFrameEffect (blueCurse);
          blueChar.AddHarmfulFrameEffect (new ChromaCurse (FrameEffectType.ChromaticGreen));
        }
      }
    } else if (redChars.Count > 0 && blueChars.Count == 0) {

      foreach (Character redChar in redChars) {
        FrameEffect redCurse = redChar.frame.HasFrameEffectOfType (FrameEffectType.ChromaticRed);
        if (redCurse != null) {
          redChar.frame.RemoveFrameEffect (redCurse);
          redChar.AddHarmfulFrameEffect (new ChromaCurse (FrameEffectType.ChromaticGreen));
        }
      }
    }
  }

  /// <summary>
  /// Each character takes tickDamage per red or blue curse it has, so holding both costs 2 ×
  /// tickDamage a second. Characters with neither are still passed to the damage call with 0.
  /// </summary>
  void DamageWithCurses() {
    foreach (Character character in GameState.sharedInstance.characters) {
      float bonusDamage = 0;
      if (character.frame.HasFrameEffectOfType (FrameEffectType.ChromaticBlue) != null) {
        bonusDamage += tickDamage;
      }

      if (character.frame.HasFrameEffectOfType (FrameEffectType.ChromaticRed) != null) {
        bonusDamage += tickDamage;
      }

      GameState.sharedInstance.DamageCharacterWithoutExtra (bonusDamage, character);
    }
  }
}
