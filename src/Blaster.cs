/*
 * Boss ability that every 13 seconds puts a Blastwave on a random character and yells a warning
 * two seconds ahead.
 */
using UnityEngine;

public class Blaster : BossTrait {

  bool didAnnounceBlastwave = false;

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
  /// This does not call the base. The first blast comes after a third of the cycle, 13 / 3 ≈ 4.33
  /// seconds, and later ones every 13.
  /// </summary>
  public override void Configure () {
    timeToProc = 13f;
    innerTimeToProc = timeToProc / 3;

  }

  public override void ManualUpdate () {
    innerTimeToProc -= Time.deltaTime;

    if (innerTimeToProc < 0) {
      Proc ();
      innerTimeToProc = timeToProc;
    }
    if (innerTimeToProc < 2 && !didAnnounceBlastwave) {
      didAnnounceBlastwave = true;
      UIManager.sharedInstance.SetStatusText (ResourceProvider.sharedInstance.languageManager.GetTextValue ("Boss.Ability.Yell.Blaster"));
    }
  }

  void Proc () {
    didAnnounceBlastwave = false;
    GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (new Blastwave (), true);
    UIManager.sharedInstance.SetStatusText (string.Empty);

  }
}
