/*
 * Frame effect for one chromatic colour, lasting 999 seconds. Red and blue are harmful and green
 * is not. Each trigger check on green sets the host invulnerableToAoe.
 */
using UnityEngine;

public class ChromaCurse : FrameEffect {

  public int ticksDone;
  public float damagePerTick;

  public ChromaCurse (FrameEffectType type) : base () {
    this.type = type;
    durationLeft = 999f;
    sprite = SpriteForType (type);
    if (type == FrameEffectType.ChromaticRed || type == FrameEffectType.ChromaticBlue) {
      harmful = true;
    } else {
      harmful = false;
    }
  }

  public override void CheckTrigger () {
    base.CheckTrigger ();

    if (type == FrameEffectType.ChromaticGreen) {
      hostFrame.host.invulnerableToAoe = true;
    }
  }
}
