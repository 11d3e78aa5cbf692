/*
 * Harmful curse with a very long duration that hits its host every 1.8 seconds for 5, then 10, 15
 * and so on. On removal it applies a new UberCurse and a DeathCurse to random characters, and on
 * dying it applies a DeathCurse and damages all characters by 15.
 */
using UnityEngine;

public class UberCurse : FrameEffect {
	public float damagePerTick;
	private float timeTillTick;
	private float originalTimeTillTick;
	private int ticksDone;

	public UberCurse() {
		this.type = FrameEffectType.UberCurse;
		this.durationLeft = 90000.0f;
		this.sprite = SpriteForType(this.type);
		this.harmful = true;
		this.damagePerTick = 4.0f;
		this.timeTillTick = 1.8f;
		this.originalTimeTillTick = timeTillTick;
		this.ticksDone = 0;

		this.onRemoval = delegate(Character c) {
			GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter(new UberCurse(), false);
			GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter(new DeathCurse(), false);
		};
		this.onDying = delegate(Character c) {
			GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter(new DeathCurse(), false);
			GameState.sharedInstance.DamageAllCharacters(15.0f, true);
		};
	}

	public override void CheckTrigger() {
		base.CheckTrigger();
		timeTillTick -= Time.deltaTime;
		if (timeTillTick < 0.0f) {
			Trigger();
			timeTillTick = originalTimeTillTick;
		}
	}

	private void Trigger() {
		// The hit is 4 + (0 + 1) = 5 at first; ticksDone then grows by 5, so the next hit is 4 +
		// (5 + 1) = 10.
		hostFrame.TakeUnmodifiedDamage(damagePerTick + (ticksDone + 1));
		ticksDone += 5;
	}
}
