/*
 * Harmful 12-second effect that deals 30 unmodified damage four times, as durationLeft drops below
 * 9, 6, 3 and 0.5, for 120 in total.
 */
using UnityEngine;

public class Plague : FrameEffect {
	public int ticksDone;
	public float damagePerTick;

	public Plague() {
		this.type = FrameEffectType.Plague;
		this.durationLeft = 12.0f;
		this.sprite = SpriteForType(this.type);
		this.harmful = true;
		this.ticksDone = 0;
		this.damagePerTick = 30.0f;
	}

	public override void CheckTrigger() {
		base.CheckTrigger();

		// ticksDone selects the next threshold, so each hit fires once, and a call past several
		// thresholds catches up over the following calls.
		if (durationLeft < 9.0f && ticksDone == 0) {
			Trigger();
			ticksDone++;
		} else if (durationLeft < 6.0f && ticksDone == 1) {
			Trigger();
			ticksDone++;
		} else if (durationLeft < 3.0f && ticksDone == 2) {
			Trigger();
			ticksDone++;
		} else if (durationLeft < 0.5f && ticksDone == 3) {
			Trigger();
			ticksDone++;
		}
	}

	private void Trigger() {
		hostFrame.TakeUnmodifiedDamage(damagePerTick);
	}
}
