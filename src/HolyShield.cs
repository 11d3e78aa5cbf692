using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds an absorb of 50 for 15 seconds. The HolyShield frame effect removes those 50 when it ends.
/// </summary>
public class HolyShield : Spell {

	public HolyShield() {
		this.isAbsorb = true;
		this.cooldown = 3.0f;
		this.duration = 15.0f;
		this.currentDuration = 0.0f;
		this.healValue = 50f;
		this.castTime = 0.0f;
		this.hasFrameEffect = true;
		this.frameEffect = FrameEffect.FrameEffectOfType(FrameEffectType.HolyShield, this.duration);
		this.cost = 25.0f;
		this.type = SpellType.HolyShield;
	}

	public override void Update() {
		// isOverTime is not set, so base.Update finishes the spell on the same call.
		host.AddAbsorb(healValue);
		DidHealForAmount(healValue);
		base.Update();
	}

	public override Sprite SpellSprite() {
		return ResourceProvider.sharedInstance.holyShieldSprite;
	}

	public override string SpellText() {
		return ResourceProvider.sharedInstance.languageManager.GetTextValue("Spell.Text.HolyShield");
	}
}
