/*
 * Frame effect lasting 6 seconds that blocks healing on its host and deals five ticks of 20
 * unmodified damage, 100 in all.
 */
using UnityEngine;

public class DeathWeb : FrameEffect {

  public int ticksDone;
  public float damagePerTick;

  public DeathWeb () : base () {
    type = FrameEffectType.DeathWeb;
    durationLeft = 6f;
    sprite = SpriteForType (type);
    disablesHostHealing = true;
    damagePerTick = 20f;
    ticksDone = 0;
  }

  /// <summary>
  /// ticksDone makes each threshold (4, 3, 2, 1 and 0.2 seconds left) fire once and in order. The
  /// else-if chain allows at most one tick per check.
  /// </summary>
  public override void CheckTrigger () {
    base.CheckTrigger ();
    if (durationLeft < 4f && ticksDone == 0) {
      Trigger ();
      ticksDone++;
    } else if (durationLeft < 3f && ticksDone == 1) {
      Trigger ();
      ticksDone++;
    } else if (durationLeft < 2f && ticksDone == 2) {
      Trigger ();
      ticksDone++;
    } else if (durationLeft < 1f && ticksDone == 3) {
      Trigger ();
      ticksDone++;
    } else if (durationLeft < 0.2f && ticksDone == 4) {
      Trigger ();
      ticksDone++;
    }
  }

  void Trigger() {
    hostFrame.TakeUnmodifiedDamage (damagePerTick);
  }
}
