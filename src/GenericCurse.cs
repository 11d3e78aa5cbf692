/*
 * Harmful 180-second effect that sets its host damage modifier to 0.001.
 */
using UnityEngine;

public class GenericCurse : FrameEffect {

	public GenericCurse() {
		this.type = FrameEffectType.GenericCurse;
		this.durationLeft = 180.0f;
		this.sprite = SpriteForType(type);
		this.harmful = true;
		this.hostDamageModifier = 0.001f;
	}
}
