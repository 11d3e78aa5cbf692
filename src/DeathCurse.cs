/*
 * Non-harmful effect that deals 100 unmodified damage to its host once its 6-second countdown
 * passes zero; its 6.2-second duration outlasts that countdown.
 */
using UnityEngine;

public class DeathCurse : FrameEffect {
	private float timeTillTick;
	private bool didDamage;

	public DeathCurse() {
		this.type = FrameEffectType.DeathCurse;
		this.durationLeft = 6.0f + 0.2f;
		this.sprite = SpriteForType(this.type);
		this.harmful = false;
		this.timeTillTick = 6.0f;
	}

	public override void CheckTrigger() {
		base.CheckTrigger();
		timeTillTick -= Time.deltaTime;
		if (timeTillTick < 0.0f) {
			Trigger();
		}
	}

	private void Trigger() {
		// The countdown is never reset and stays below zero, so this flag keeps the hit to one.
		if (!this.didDamage) {
			hostFrame.TakeUnmodifiedDamage(100.0f);
			this.didDamage = true;
		}
	}
}
