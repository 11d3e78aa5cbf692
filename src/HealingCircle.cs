/*
 * Instant heal with a 6.5-second cooldown and cost 70 that heals the five most injured characters,
 * or seven with ExpansiveCircle, each for 40 times the healing modifier.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealingCircle : Spell {

	public int healsNumberOfCharacters;

	public HealingCircle() {
		this.cooldown = 6.5f;
		this.castTime = 0.0f;
		this.healValue = 40.0f;
		this.cost = 70.0f;
		this.type = SpellType.HealingCircle;

		if (GlobalState.sharedInstance.TalentOfTypeLearned(TalentType.ExpansiveCircle)) {
			this.healsNumberOfCharacters = 7;
		} else {
			this.healsNumberOfCharacters = 5;
		}
	}

	public override void Update() {
		
		healValue = healValue * healingModifier;
		GameState.sharedInstance.HealMostInjuredCharacters(healsNumberOfCharacters, healValue);
		// Credits the per-character amount once for each slot, so modifier 1.0 with five slots
		// records 40 × 5 = 200.
		DidHealForAmount(healValue * healsNumberOfCharacters);
		base.Update();
	}

	public override Sprite SpellSprite() {
		return ResourceProvider.sharedInstance.healingCircleSprite;
	}

	public override string SpellText() {
		return ResourceProvider.sharedInstance.languageManager.GetTextValue("Spell.Text.HealingCircle");
	}
}
