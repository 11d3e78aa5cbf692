/*
 * Harmful 20-second effect that deals 7 unmodified damage to its host each second; once it has
 * hurt the host and the host is back at full health, it damages all characters by 25 instead.
 */
using UnityEngine;

public class Blastwave : FrameEffect {
	public float damagePerTick;
	private float timeTillTick;
	private float originalTimeTillTick;
	private bool didDamage;

	public Blastwave() {
		this.type = FrameEffectType.Blastwave;
		this.durationLeft = 20.0f;
		this.sprite = SpriteForType(this.type);
		this.harmful = true;
		this.damagePerTick = 7.0f;
		this.timeTillTick = 1.0f;
		this.originalTimeTillTick = timeTillTick;
	}

	public override void CheckTrigger() {
		base.CheckTrigger();
		// This check runs before the timer, so while the host stays at full health after a hit,
		// every CheckTrigger call repeats the blast and the tick timer stops advancing.
		if (this.didDamage && hostFrame.host.health == hostFrame.host.maxHealth) {
			TriggerBlastwave();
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

	private void TriggerBlastwave() {
		GameState.sharedInstance.DamageAllCharacters(25.0f, true);
	}
}
