/*
 * Single-target heal costing 10, with a 2.5-second cast or 2.0 with RapidMind; it heals its host
 * for 40 times the healing modifier, doubled when FocusedHealing is learned and GameState reports
 * the third cast as a heal.
 */
using UnityEngine;
using UnityEngine.UI;

public class GreaterHeal : Spell {

	public GreaterHeal() {
		this.castTime = 2.5f;
		if (GlobalState.sharedInstance.TalentOfTypeLearned(TalentType.RapidMind)) {
			this.castTime = 2.0f;
		}
		this.healValue = 40.0f;
		this.cost = 10.0f;
		this.type = SpellType.SlowHeal;
	}

	public override void Update() {
		
		// With the default modifier of 1.0, this heals 40, or 80 on the doubled branch, which also
		// resets the heal cast counter.
		healValue = healValue * healingModifier;

		if (GameState.sharedInstance.ThirdSpellcastIsHeal() && GlobalState.sharedInstance.TalentOfTypeLearned(TalentType.FocusedHealing)) {
			host.Heal(healValue * 2.0f);
			DidHealForAmount(healValue * 2.0f);
			GameState.sharedInstance.ResetHealCastCounter();

		} else {
			host.Heal(healValue);
			DidHealForAmount(healValue);
		}
		base.Update();
	}

	public override Sprite SpellSprite() {
		return ResourceProvider.sharedInstance.slowHealSprite;
	}

	public override string SpellText() {
		return ResourceProvider.sharedInstance.languageManager.GetTextValue("Spell.Text.Heal");
	}
}
