/*
 * Boss ability that, on a repeating countdown, hits every character with the host's aoeDamage
 * three times about 0.45 seconds apart and yells a warning when under two seconds remain.
 * ManualUpdate runs the countdown each frame. Proc resets the warning flag and starts the damage
 * coroutine on the host boss.
 */
using UnityEngine;
using System.Collections;

public class Aoe : BossTrait {

  bool didAnnounceAoe = false;
  float _procEverySeconds;
  public float procEverySeconds {
    get {
      return _procEverySeconds;
    }
    set {
      _procEverySeconds = value;
      Configure ();
    }
  }

  /// <summary>
  /// The base constructor runs this before procEverySeconds is set, which leaves the cycle at 0
  /// until the setter runs it again.
  /// </summary>
  public override void Configure () {
    base.Configure ();
    timeToProc = procEverySeconds;
    innerTimeToProc = timeToProc;

  }

  public override void Attack () {
    base.Attack ();
    GameState.sharedInstance.DamageAllCharacters (hostInnerBoss.aoeDamage, true);
  }

  public override void ManualUpdate () {
    innerTimeToProc -= Time.deltaTime;

    if (innerTimeToProc < 0) {
      Proc ();
      innerTimeToProc = timeToProc;
    }

    if (innerTimeToProc < 2 && didAnnounceAoe == false) {
      didAnnounceAoe = true;
      UIManager.sharedInstance.SetStatusText (ResourceProvider.sharedInstance.languageManager.GetTextValue ("Boss.Ability.Yell.Aoe"));
    }
  }

  void Proc () {
    didAnnounceAoe = false;
    // delay damage
    hostInnerBoss.hostBoss.StartCoroutine (DoDamage ());
    SoundManager.sharedInstance.PlayAoeSound ();
    UIManager.sharedInstance.SetStatusText (string.Empty);
  }

  IEnumerator DoDamage () {
    Attack ();
    yield return new WaitForSeconds (0.45f);
    Attack ();
    yield return new WaitForSeconds (0.45f);
    Attack ();
    SoundManager.sharedInstance.EndAoeSound ();
  }
}
