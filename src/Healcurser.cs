/*
 * Boss ability that every 10 seconds by default puts a Healcurse on a random character, yelling
 * once per cycle when under two seconds remain and clearing the status text when the curse lands.
 */
using UnityEngine;

public class Healcurser : BossTrait {

  bool didAnnounceHealcurse = false;

  /// <summary>
  /// Setting the cooldown restarts the current countdown at the new value.
  /// </summary>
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
    timeToProc = 10f;
    innerTimeToProc = 10f;

  }

  public override void ManualUpdate () {
    innerTimeToProc -= Time.deltaTime;

    if (innerTimeToProc < 0) {
      Proc ();
      innerTimeToProc = timeToProc;
    }

    if (innerTimeToProc < 2 && !didAnnounceHealcurse) {
      didAnnounceHealcurse = true;

      UIManager.sharedInstance.SetStatusText (ResourceProvider.sharedInstance.languageManager.GetTextValue ("Boss.Ability.Yell.Healcurser"));
    }
  }

  void Proc () {
    didAnnounceHealcurse = false;
    GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (new Healcurse (), true);
    UIManager.sharedInstance.SetStatusText (string.Empty);

  }
}
