/*
 * Holds only settings: a 2-second cast, cost 50, 30-second cooldown and duration, and heal value
 * 16; applying it runs Spell's base timing unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Soulwell : Spell {

	public Soulwell() {
		this.cooldown = 30.0f;
		this.duration = 30.0f;
		this.currentDuration = 0.0f;
		this.healValue = 16.0f;
		this.originalHealValue = this.healValue;
		this.castTime = 2.0f;
		this.cost = 50.0f;
		this.type = SpellType.Soulwell;
	}

	public override Sprite SpellSprite() {
		return ResourceProvider.sharedInstance.soulwellSprite;
	}

	public override string SpellText() {
		return ResourceProvider.sharedInstance.languageManager.GetTextValue("Spell.Text.Soulwell");
	}
}
