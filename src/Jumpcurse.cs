using UnityEngine;

/// <summary>
/// Deals 5 unmodified damage every second for 10 seconds. When it runs out or is dispelled it
/// jumps to another living character; it dies with its host.
/// </summary>
public class Jumpcurse : FrameEffect {
	public float damagePerTick;
	private float timeTillTick;
	private float originalTimeTillTick;

	public Jumpcurse() {
		this.type = FrameEffectType.Jumpcurse;
		this.durationLeft = 10.0f;
		this.sprite = SpriteForType(this.type);
		this.harmful = true;
		this.damagePerTick = 5.0f;
		this.timeTillTick = 1.0f;
		this.originalTimeTillTick = timeTillTick;

		// The host still holds this curse while onRemoval runs, so the new one lands on someone
		// else.
		this.onRemoval = delegate(Character c) {
			GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter(new Jumpcurse(), true);
		};
	}

	public override void CheckTrigger() {
		base.CheckTrigger();
		timeTillTick -= Time.deltaTime;
		if (timeTillTick < 0.0f) {
			hostFrame.TakeUnmodifiedDamage(damagePerTick);
			timeTillTick = originalTimeTillTick;
		}
	}
}
