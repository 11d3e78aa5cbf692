/*
 * Harmful 44-second curse whose ticks are driven by its remaining duration.
 */
using UnityEngine;

// Applies a fraction of the damage every second.
public class InfusionCurse : FrameEffect {
	public int ticksDone;
	public float damagePerTick;

	public InfusionCurse() {
		this.type = FrameEffectType.InfusionCurse;
		this.durationLeft = 44.0f;
		this.sprite = SpriteForType(this.type);
		this.harmful = true;
		this.ticksDone = 0;
	}

	public override void CheckTrigger() {
		base.CheckTrigger();

		// Ticks fire as durationLeft drops below 40, 39, 38 and so on; the damage is 0, 2, 4 and
		// so on up to 22, and the modifier reads 20, 40, 60 and so on.
		if (durationLeft < (40 - ticksDone)) {
			Trigger(Mathf.Min(ticksDone * 2, 22));
			this.hostDamageModifier = (ticksDone + 1) * 20;
			ticksDone++;
		}
	}

	private void Trigger(int damage) {
		hostFrame.TakeUnmodifiedDamage(damage);
	}
}
