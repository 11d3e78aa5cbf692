/*
 * Boss ability that puts an InfusionCurse on a random character, yelling a warning once per cycle
 * two seconds ahead and clearing the status text when the curse lands.
 */
using UnityEngine;

public class CurseInfuser : BossTrait {

  bool didAnnounceInfusionCurse = false;

  public float cooldown {
    get {
      return timeToProc;
    }
    set {
      timeToProc = value;
      innerTimeToProc = value;
    }
  }

  /// <summary>
  /// The first curse comes after 10 seconds and later ones every 45. The cooldown setter resets
  /// both to one value.
  /// </summary>
  public override void Configure () {
    timeToProc = 45f;
    innerTimeToProc = 10f;

  }

  public override void ManualUpdate () {
    innerTimeToProc -= Time.deltaTime;

    if (innerTimeToProc < 0) {
      Proc ();
      innerTimeToProc = timeToProc;
    }
    if (innerTimeToProc < 2 && !didAnnounceInfusionCurse) {
      didAnnounceInfusionCurse = true;
      UIManager.sharedInstance.SetStatusText (ResourceProvider.sharedInstance.languageManager.GetTextValue ("Boss.Ability.Yell.Curser"));
    }
  }

  void Proc () {
    didAnnounceInfusionCurse = false;
    UIManager.sharedInstance.SetStatusText (string.Empty);
    GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (new InfusionCurse (), false);

  }
}
