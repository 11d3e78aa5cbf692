// Party member rules (damage, healing, spells, death) played through the game's own spells and frame
// effects in the first boss's fight, with the boss's own attacks and abilities switched off.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterTests : TestGame {

	static GameState gs { get { return GameState.sharedInstance; } }
	static List<Character> party { get { return gs.characters; } }

	/// <summary>Starts the fight (1 tank, 1 healer, 3 damage dealers) with an idle boss; returns the tank.</summary>
	static Character Calm () {
		Fight (0);
		gs.boss.enabled = false;
		return party [0];
	}

	static void Cast (Spell spell, Character c) {
		// The extra 0.1 s lets the spell's effect apply before the test checks health.
		gs.ApplySpellDirectlyToCharacter (spell, c);
		Engine.Run (0.1f);
	}

	static void Curse (FrameEffect effect, Character c) {
		c.AddHarmfulFrameEffect (effect);
		Engine.Run (0.1f);
	}

	// ---- Damage

	[Fact]
	public void AbsorbSoaksDamageBeforeHealth () {
		Character c = Calm ();
		Cast (new HolyShield (), c);
		// The shield takes all of the first 30. Of the second 30 it takes only 20 and 10 reaches
		// health, which shows that it absorbs 50.
		gs.DamageCharacterWithoutExtra (30f, c);
		Assert.Equal (100f, c.health);
		gs.DamageCharacterWithoutExtra (30f, c);
		Assert.Equal (90f, c.health);
		// The bar shows health over max health, 90 / 100.
		Assert.Equal (0.9f, c.healthBar.greenBarImage.fillAmount, 3);
		// The first of two shields takes only its own 50 when it ends.
		Cast (new HolyShield (), party [1]);
		Engine.Run (3f);
		Cast (new HolyShield (), party [1]);
		Engine.Run (12.5f);
		gs.DamageCharacterWithoutExtra (30f, party [1]);
		// Health stays full only if the second shield's 50 was still there after the first ended.
		Assert.Equal (100f, party [1].health);
	}

	[Fact]
	public void CurseModifierRaisesHitsUntilDispelled () {
		Character c = Calm ();
		// The infusion's first tick, 4 s in, deals nothing and sets a 20 % modifier.
		Curse (new InfusionCurse (), c);
		Engine.Run (4.2f);
		gs.DamageCharacterWithoutExtra (10f, c);
		// 10 × 1.2 = 12, which leaves 88. After the dispel a plain 10 leaves 78.
		Assert.Equal (88f, c.health, 3);
		Cast (new Dispel (), c);
		gs.DamageCharacterWithoutExtra (10f, c);
		Assert.Equal (78f, c.health, 3);
	}

	[Fact]
	public void GreenCurseKeepsOffEveryAoe () {
		Character c = Calm ();
		Curse (new ChromaCurse (FrameEffectType.ChromaticGreen), c);
		// Two 20-point AoEs, one before and one after a frame, take the uncursed second member to
		// 60 and do not touch the green-cursed one.
		gs.DamageAllCharacters (20f, true);
		Engine.Run (0.1f);
		gs.DamageAllCharacters (20f, true);
		Assert.Equal (100f, c.health);
		Assert.Equal (60f, party [1].health);
	}

	[Fact]
	public void LivingDamageDealersWearTheBossDown () {
		Calm ();
		Image bar = gs.boss.healthBar.greenBarImage;
		float before = bar.fillAmount;
		Engine.Run (1f);
		// Three damage dealers, 10 a second each, on 1800 health.
		Assert.InRange (before - bar.fillAmount, 0.015f, 0.018f);
		for (int i = 2; i < 5; i++) {
			// 200 kills each damage dealer, after which the bar must stop moving.
			gs.DamageCharacterWithoutExtra (200f, party [i]);
		}
		Engine.Run (0.1f);
		before = bar.fillAmount;
		Engine.Run (1f);
		Assert.Equal (before, bar.fillAmount);
	}

	// ---- Healing

	[Fact]
	public void WebBlocksHealing () {
		Character c = Calm ();
		c.health = 50f;
		Curse (new DeathWeb (), c);
		Cast (new FlashHeal (), c);
		Assert.Equal (50f, c.health);
	}

	[Fact]
	public void NecroticCurseTurnsHealingIntoDamage () {
		Character c = Calm ();
		c.health = 80f;
		Curse (new NecroticCurse (), c);
		Cast (new FlashHeal (), c);
		// Flash Heal's 45 is taken as damage instead: 80 - 45 = 35.
		Assert.Equal (35f, c.health);
	}

	[Fact]
	public void HealingStopsAtMaxHealthAndCountsTheRestAsOverheal () {
		Character c = Calm ();
		c.health = 90f;
		Cast (new FlashHeal (), c);
		Assert.Equal (100f, c.health);
		// Enough damage to end the fight, so the win screen shows the overheal figure.
		gs.BossTakeDamage (5000f);
		// 35 of the 45 healed went past full.
		Assert.Equal ("77 %", UIManager.sharedInstance.winOverhealAmountText.text);
	}

	[Fact]
	public void CombatWoundsStrengthensHealsBelowHalfHealthOnceLearned () {
		Calm ();
		party [2].health = 40f;
		Cast (new FlashHeal (), party [2]);
		// Before the talent a heal at 40 is the plain 45, giving 85.
		Assert.Equal (85f, party [2].health);
		GlobalState.sharedInstance.LearnTalentOfType (TalentType.CombatWounds);
		party [0].health = 40f;
		party [1].health = 50f;
		Cast (new FlashHeal (), party [0]);
		Cast (new FlashHeal (), party [1]);
		// With the talent, 40 gets 45 × 1.3 = 58.5, giving 98.5. A member at exactly 50 gets the
		// plain 45, so half health does not count.
		Assert.Equal (98.5f, party [0].health, 3);
		Assert.Equal (95f, party [1].health);
	}

	[Fact]
	public void PartyHealsGoToTheMostInjuredFirst () {
		Calm ();
		float[] start = { 90f, 30f, 50f, 100f, 70f };
		for (int i = 0; i < 5; i++) {
			party [i].health = start [i];
		}
		// Only the two lowest, at 30 and 50, gain 10, and the others keep their health.
		gs.HealMostInjuredCharacters (2, 10f);
		Assert.Equal (new[] { 90f, 40f, 60f, 100f, 70f }, party.Select (ch => ch.health));
	}

	// ---- Spells

	[Fact]
	public void SecondRenewRestartsTheFirst () {
		Character c = Calm ();
		c.health = 10f;
		Cast (new Renew (), c);
		Engine.Run (6.9f);
		// Ticks of 10 at 2, 4 and 6 s take 10 to 40.
		Assert.Equal (40f, c.health, 3);
		// Ticks again at 2 and 4 s from the restart: not the first's 8, 10 and 12 s, nor both.
		Cast (new Renew (), c);
		Engine.Run (5.4f);
		// Two more ticks take 40 to 60, and only one Renew stays on the frame.
		Assert.Equal (60f, c.health, 3);
		Assert.Single (c.frame.frameEffects);
	}

	[Fact]
	public void FinishedRenewEndsAndStillSpawnsItsInvigorationRenew () {
		Character c = Calm ();
		GlobalState.sharedInstance.LearnTalentOfType (TalentType.Invigoration);
		c.health = 10f;
		party [3].health = 50f;
		Cast (new Renew (), c);
		Engine.Run (16f);
		// All six ticks, the last at 12 s as the Renew finishes.
		Assert.Equal (70f, c.health, 3);
		// The Invigoration Renew is expected on the fourth member, which starts at 50.
		Assert.NotNull (party [3].frame.HasFrameEffectOfType (FrameEffectType.Renew));
	}

	[Fact]
	public void HolySealHealsOnAHitAndJumpsToTheMostInjured () {
		Character c = Calm ();
		c.health = 60f;
		party [2].health = 50f;
		Cast (new HolySeal (), c);
		gs.DamageCharacterWithoutExtra (20f, c);
		// 60 - 20 + 30: the hit sets off a 30-point heal.
		Assert.Equal (70f, c.health);
		Engine.Run (0.1f);
		Assert.Null (c.frame.HasFrameEffectOfType (FrameEffectType.HolySeal));
		gs.DamageCharacterWithoutExtra (10f, party [2]);
		// The seal moved to the third member at 50, so its 10-point hit heals 30 and lands at 70.
		Assert.Equal (70f, party [2].health);
	}

	[Fact]
	public void RecastSoulwellReplacesTheRunningOne () {
		Fight (14);
		gs.boss.enabled = false;
		gs.player.ResolveHealingSpell (new Soulwell ());
		Engine.Run (29.9f);
		gs.player.ResolveHealingSpell (new Soulwell ());
		// By now the second cast's time has run out as well.
		Engine.Run (30.5f);
		Assert.False (gs.player.soulwellUp);
		party [0].health = 50f;
		Engine.Run (3f);
		// Nothing heals the first member afterward, so no part of the first Soulwell stayed
		// behind.
		Assert.Equal (50f, party [0].health);
	}

	// ---- Death

	[Fact]
	public void CharacterDiesAtZeroHealthAndStaysDead () {
		Character c = Calm ();
		Cast (new Renew (), c);
		gs.DamageCharacterWithoutExtra (150f, c);
		// Three seconds of Renew ticks must not bring the dead tank back above 0.
		Engine.Run (3f);
		Assert.True (c.isDead && c.frame.isDead && !c.CanBeSelected ());
		Assert.Equal (0f, c.health);
		Assert.NotEqual (c, gs.boss.innerBoss.target);
	}

	[Fact]
	public void AngelSavesItsHostOnce () {
		Character c = Calm ();
		Cast (new AngelSpell (), c);
		gs.DamageCharacterWithoutExtra (150f, c);
		Engine.Run (0.1f);
		Assert.False (c.isDead);
		Assert.Equal (100f, c.health);
		// The save leaves the host at full health with a Renew.
		Assert.NotNull (c.frame.HasFrameEffectOfType (FrameEffectType.Renew));
		// The angel is used up, so the same 150 now kills.
		gs.DamageCharacterWithoutExtra (150f, c);
		Engine.Run (0.1f);
		Assert.True (c.isDead);
	}
}
