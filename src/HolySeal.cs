/*
 * Heal-on-damage spell lasting 15 seconds. The first time its host is damaged, and the host has no
 * effects that reverse healing, it heals the host for 30 times the modifier, ends itself and jumps
 * a new seal to another living character. A chain stops after four jumps, when the seal with
 * jumpsDone 4 is reached, or when only one character is alive.
 */
using UnityEngine;
using UnityEngine.UI;

public class HolySeal : Spell {
	public static int totalJumps = 4;
	public int jumpsDone;

	public HolySeal() {
		this.cooldown = 3.0f;
		this.isOverTime = true;
		this.duration = 15.0f;
		this.currentDuration = 0.0f;
		this.healValue = 30.0f;
		this.castTime = 1.0f;
		this.hasFrameEffect = true;
		this.frameEffect = FrameEffect.FrameEffectOfType(FrameEffectType.HolySeal, this.duration);
		this.cost = 30.0f;
		this.type = SpellType.HolySeal;
		this.jumpsDone = 0;
	}

	public override Sprite SpellSprite() {
		return ResourceProvider.sharedInstance.holySealSprite;
	}

	public override string SpellText() {
		return ResourceProvider.sharedInstance.languageManager.GetTextValue("Spell.Text.HolySeal");
	}

	public override void HostDidReceiveDamage(float value) {
		base.HostDidReceiveDamage(value);

		if (host.frame.HasEffectsThatReverseHealing()) {
			return;
		}

		healValue = healValue * healingModifier;
		host.Heal(healValue);
		DidHealForAmount(healValue);
		// Placing currentDuration 0.01 seconds short of the 15-second duration lets Spell.Update
		// finish the seal shortly, and the frame effect's remaining time is set to zero.
		this.currentDuration = 14.99f;
		this.frameEffect.durationLeft = 0.0f;

		if (jumpsDone >= HolySeal.totalJumps) {
			return;
		}

		HolySeal holySeal = new HolySeal();
		holySeal.healingModifier = healingModifier;
		holySeal.jumpsDone = this.jumpsDone + 1;
		int aliveCharacters = GameState.sharedInstance.NumberOfAliveCharacters();
		if (aliveCharacters > 1) {
			// It starts from the most damaged character and, while that pick is the host, draws
			// random living characters instead.
			Character chara = GameState.sharedInstance.MostDamagedCharacter();
			// Must not jump to ourselves.
			while (chara == host) {
				chara = GameState.sharedInstance.RandomAliveCharacter();
			}
			GameState.sharedInstance.ApplySpellDirectlyToCharacter(holySeal, chara);
		} else {
			return;
		}
	}

}
