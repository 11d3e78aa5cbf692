/*
 * Boss attack that replaces the normal hit by splitting the host's damage between its target and
 * its second target.
 */
using UnityEngine;

public class Cleaver : BossTrait {

  public override void Configure () {
    base.Configure ();
    replacesAttack = true;


  }

  /// <summary>
  /// With one character alive the target takes full damage. Otherwise each target takes half, so
  /// 100 becomes 50 and 50. A dead second target triggers AcquireTarget, repeated until the second
  /// target differs from the target when more than one character is alive.
  /// </summary>
  public override void Attack () {
    base.Attack ();
    if (GameState.sharedInstance.NumberOfAliveCharacters () == 1) {
      GameState.sharedInstance.DamageTankOrIfNonTankDamageExtra (hostInnerBoss.damage, hostInnerBoss.target);
      return;
    }

    GameState.sharedInstance.DamageTankOrIfNonTankDamageExtra (hostInnerBoss.damage / 2, hostInnerBoss.target);

    if (hostInnerBoss.secondTarget.isDead) {
      hostInnerBoss.AcquireTarget ();

      if (GameState.sharedInstance.NumberOfAliveCharacters () > 1) {
        while (hostInnerBoss.secondTarget == hostInnerBoss.target) {
          hostInnerBoss.AcquireTarget ();
        }
      }
    }
    GameState.sharedInstance.DamageTankOrIfNonTankDamageExtra (hostInnerBoss.damage / 2, hostInnerBoss.secondTarget);
  }


}
