/*
 * Non-harmful five-second effect that sets the flag reversing healing on its host.
 */
using UnityEngine;

public class NecroticCurse : FrameEffect {

	public NecroticCurse() {
		this.type = FrameEffectType.NecroticCurse;
		this.durationLeft = 5.0f;
		this.sprite = SpriteForType(type);
		this.harmful = false;
		this.reversesHostHealing = true;
	}

}
