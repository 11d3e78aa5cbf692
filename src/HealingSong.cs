/*
 * Ultimate channeled heal lasting 4 seconds, with a 30-second cooldown and cost 50; during the
 * channel it heals the ten most injured characters four times, each for 25 times the healing
 * modifier.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealingSong : Spell {
	
	public int healsNumberOfCharacters;
	int ticks;

	public HealingSong() {
		this.isUltimate = true;
		this.isChanneled = true;
		this.isOverTime = true;
		this.cooldown = 30.0f;
		this.duration = 4.0f;
		this.castTime = this.duration;
		this.healValue = 25f;
		this.originalHealValue = this.healValue;
		this.cost = 50.0f;
		this.type = SpellType.HealingSong;
		this.healsNumberOfCharacters = 10;
		this.ticks = 4;
	}

	public override void Update() {
		// The ticks count down from 4 and fire as currentDuration passes 0.75, 1.75, 2.75 and 3.75
		// seconds. Only one branch can run per Update call, so each mark fires once.
		if (this.ticks == 4 && this.currentDuration > 0.75f) {
			Trigger();
			this.ticks--;
		} else if (this.ticks == 3 && this.currentDuration > 1.75f) {
			Trigger();
			this.ticks--;
		} else if (this.ticks == 2 && this.currentDuration > 2.75f) {
			Trigger();
			this.ticks--;
		} else if (this.ticks == 1 && this.currentDuration > 3.75f) {
			Trigger();
			this.ticks--;
		}
		base.Update();
	}

	void Trigger() {
		// Each tick recomputes the amount from originalHealValue, so the modifier is applied once
		// per tick and not compounded.
		healValue = originalHealValue * healingModifier;
		GameState.sharedInstance.HealMostInjuredCharacters(healsNumberOfCharacters, healValue);
		DidHealForAmount(healValue * healsNumberOfCharacters);
	}

	public override Sprite SpellSprite() {
		return ResourceProvider.sharedInstance.healingSongSprite;
	}

	public override string SpellText() {
		return ResourceProvider.sharedInstance.languageManager.GetTextValue("Spell.Text.HealingSong");
	}
}
