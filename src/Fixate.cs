/*
 * Boss attack that replaces the normal hit with one on the current target, scaled by
 * damageModifier and without extra damage, and that periodically switches target with a yell.
 */
using UnityEngine;

public class Fixate : BossTrait {

  /// <summary>
  /// Counts seconds since the last yell. Announce zeroes it and ManualUpdate adds frame time.
  /// </summary>
  float lastAnnounce = 9000;

  public override void Configure () {
    base.Configure ();
    replacesAttack = true;
    // The first switch comes after 8.333 seconds, about a third of the 25-second cycle.
    timeToProc = 25f;
    innerTimeToProc = 8.333f;
  }

  public override void Attack () {
    base.Attack ();
    GameState.sharedInstance.DamageCharacterWithoutExtra (hostInnerBoss.damageModifier * hostInnerBoss.damage, hostInnerBoss.target);
  }

  public override void ManualUpdate () {
    base.ManualUpdate ();
    innerTimeToProc -= Time.deltaTime;
    if (innerTimeToProc < 0) {
      ChangeTarget ();
      innerTimeToProc = timeToProc;
    }

    lastAnnounce += Time.deltaTime;
  }

  public void ChangeTarget () {
    hostInnerBoss.AcquireTarget ();
    Announce ();
  }

  public void Announce () {
    UIManager.sharedInstance.SetStatusText (ResourceProvider.sharedInstance.languageManager.GetTextValue ("Boss.Ability.Yell.Fixate"));
    lastAnnounce = 0;
  }
}
