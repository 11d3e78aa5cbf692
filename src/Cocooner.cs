/*
 * Boss ability that every 5 seconds by default puts a DeathWeb on a random character, yelling a
 * warning once per cycle when under two seconds remain.
 */
using UnityEngine;

public class Cocooner : BossTrait {

  bool didAnnounceDeathWeb = false;

  /// <summary>
  /// Setting the cooldown also restarts the current countdown at the new value.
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
    timeToProc = 5f;
    innerTimeToProc = timeToProc;

  }

  public override void ManualUpdate () {
    innerTimeToProc -= Time.deltaTime;

    if (innerTimeToProc < 0) {
      Proc ();
      innerTimeToProc = timeToProc;
    }
    if (innerTimeToProc < 2 && !didAnnounceDeathWeb) {
      didAnnounceDeathWeb = true;
      UIManager.sharedInstance.SetStatusText (ResourceProvider.sharedInstance.languageManager.GetTextValue ("Boss.Ability.Yell.Cocooner"));
    }
  }

  void Proc () {
    didAnnounceDeathWeb = false;
    GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (new DeathWeb (), false);

  }
}
