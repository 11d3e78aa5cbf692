/*
 * Non-harmful effect with a very long duration that deals 12 unmodified damage to its host every 2
 * seconds; once it has done damage and the host is back at full health, it removes itself from the
 * host frame.
 */
using UnityEngine;

public class Impale : FrameEffect {
	public float damagePerTick;
	private float timeTillTick;
	private float originalTimeTillTick;
	private bool didDamage;

	public Impale() {
		this.type = FrameEffectType.Impale;
		this.durationLeft = 90000.0f;
		this.sprite = SpriteForType(this.type);
		this.harmful = false;
		this.damagePerTick = 12.0f;
		this.timeTillTick = 2.0f;
		this.originalTimeTillTick = timeTillTick;
	}

	public override void CheckTrigger() {
		base.CheckTrigger();
		if (this.didDamage && hostFrame.host.health == hostFrame.host.maxHealth) {
			// Impale ends when healed all the way.
			hostFrame.RemoveFrameEffect(this);
			return;
		}
		timeTillTick -= Time.deltaTime;
		if (timeTillTick < 0.0f) {
			Trigger();
			timeTillTick = originalTimeTillTick;
		}
	}

	private void Trigger() {
		hostFrame.TakeUnmodifiedDamage(damagePerTick);
		didDamage = true;
	}
}
