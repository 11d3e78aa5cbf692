// Boss tests: the roster, winning and losing, targeting, and the trait rules the fights rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : TestGame {

	static GameState gs { get { return GameState.sharedInstance; } }
	static InnerBoss boss { get { return gs.boss.innerBoss; } }
	static List<Character> party { get { return gs.characters; } }

	/// <summary>Runs the fight in 0.1 s steps, keeping everyone alive just below full health.</summary>
	static void Hold (float seconds, Action step = null) {
		// Rounds to whole 0.1 s steps, so 29.9 s is 299 steps. Health is reset before each step
		// and the callback runs after it, so the callback sees that step's damage on top of
		// maxHealth - 1. Only hits above that amount kill. Dead members are skipped so they stay
		// dead.
		for (int i = 0; i < Mathf.RoundToInt (seconds * 10); i++) {
			foreach (Character c in party) {
				if (!c.isDead) {
					c.health = c.maxHealth - 1;
				}
			}
			Engine.Run (0.1f);
			if (step != null) {
				step ();
			}
		}
	}

	static bool Has (Character c, FrameEffectType type) {
		// HasFrameEffectOfType returns the effect or null, so this is true when the frame carries
		// at least one effect of that type.
		return c.frame.HasFrameEffectOfType (type) != null;
	}

	// ---- Roster

	[Fact]
	public void EveryBossBuildsAndItsFightRunsWithTheDebuffsItShows () {
		HashSet<Type> traits = new HashSet<Type> ();
		// Index -9000 is the tutorial fight, which is also used below, and it is followed by boss
		// indices 0 to 14.
		foreach (int index in new[] { -9000 }.Concat (Enumerable.Range (0, 15))) {
			Fight (index);
			// An empty name fails, and so does a name or description that begins with "Boss.".
			Assert.False (string.IsNullOrEmpty (boss.name) || boss.name.StartsWith ("Boss."), "name of " + index);
			Assert.False (boss.longDescription.StartsWith ("Boss."), "description of " + index);
			Assert.Equal (boss.numberOfTanks + boss.numberOfHealers + boss.numberOfDps, party.Count);
			// The boss's targeting serves two tanks at the most.
			Assert.InRange (party.Count (c => c.role == CharacterRole.Tank), 0, 2);
			Sprite[] sprites = { boss.debuffSprite, boss.debuffSprite1, boss.debuffSprite2 };
			string[] texts = { boss.debuffString, boss.debuffString1, boss.debuffString2 };
			for (int d = 0; d < 3; d++) {
				// Debuff slot d must have both a sprite and a text exactly when d is below
				// numberOfDebuffs, and unused slots must be null.
				Assert.Equal (d < boss.numberOfDebuffs, sprites [d] != null);
				Assert.Equal (d < boss.numberOfDebuffs, texts [d] != null && !texts [d].StartsWith ("Boss."));
			}
			// Every effect the boss puts on the party is one of the debuffs its info panel shows.
			Hold (40f, delegate {
				foreach (Character c in party) {
					foreach (FrameEffect e in c.frame.frameEffects) {
						Assert.Contains (e.sprite, sprites);
					}
				}
			});
			// Traits are gathered across every fight, so each listed trait type must appear on at
			// least one boss, not on all of them.
			traits.UnionWith (boss.traits.Select (t => t.GetType ()));
		}
		foreach (Type t in new[] { typeof (Aoe), typeof (Enrage), typeof (Cleaver), typeof (Decimate), typeof (Fixate),
			typeof (Blaster), typeof (Cocooner), typeof (CurseInfuser), typeof (Healcurser), typeof (ChromaticCurser) }) {
			Assert.Contains (t, traits);
		}
	}

	// ---- Winning and losing

	[Fact]
	public void KillingTheBossWinsOnceAndRecordsTheKill () {
		Fight (0);
		// This leaves 10 of the first boss's 1800 health, and the damage dealers finish it during
		// the next second.
		gs.BossTakeDamage (1790f);
		Hold (1f);
		Assert.True (gs.finished);
		Assert.True (UIManager.sharedInstance.winGroup.gameObject.activeSelf);
		Assert.Equal (0, GlobalState.sharedInstance.lastBossKilled);
		Assert.Equal (1, GlobalState.sharedInstance.talentPointsAvailable);
		// A second hit after the win must leave the bar unchanged, so the kill is settled once and
		// the boss takes no more damage.
		float fill = gs.boss.healthBar.greenBarImage.fillAmount;
		gs.BossTakeDamage (500f);
		Assert.Equal (fill, gs.boss.healthBar.greenBarImage.fillAmount);
	}

	[Fact]
	public void AFightWhereAllDieIsLost () {
		Fight (0);
		// 1000 is well above every member's health, so the whole party dies in one call.
		gs.DamageAllCharacters (1000f, true);
		Engine.Run (0.2f);
		Assert.True (gs.finished);
		Assert.True (UIManager.sharedInstance.loseGroup.gameObject.activeSelf);
		// Boss damage after a loss must not turn it into a win, and lastBossKilled stays at -1.
		gs.BossTakeDamage (1e6f);
		Assert.False (UIManager.sharedInstance.winGroup.gameObject.activeSelf);
		Assert.Equal (-1, GlobalState.sharedInstance.lastBossKilled);
	}

	[Fact]
	public void TheTutorialIsWonWithTheOneHealSlot () {
		Fight (-9000);
		// Tutorial panels pause the fight, so they are dismissed until the game runs again.
		while (gs.paused) {
			UIManager.sharedInstance.HideTutorialPanel ();
		}
		gs.player.selectedCharacter = party [0];
		// This casts slot 0 on the first member every 0.1 s for at most 40 s, and the loop stops
		// as soon as the fight ends.
		for (int i = 0; i < 400 && !gs.finished; i++) {
			gs.player.CastSpellAtIndex (0);
			Engine.Run (0.1f);
		}
		Assert.True (UIManager.sharedInstance.winGroup.gameObject.activeSelf);
		Assert.DoesNotContain (party, c => c.isDead);
		Assert.False (GlobalState.sharedInstance.tutorialMode);
	}

	[Fact]
	public void ASelectableBossIsTappedAndWonByHealingItToFull () {
		Fight (10);
		Character dreamer = gs.boss.bossCharacter;
		Assert.True (boss.selectable);
		// The boss character starts below full health, which gives the player something to heal.
		Assert.True (dreamer.health < dreamer.maxHealth);
		// A press, one frame, then a release at the boss's position selects the boss character as
		// a tap would.
		Input.SetMouse (gs.boss.transform.position, true);
		Engine.Frame ();
		Input.SetMouse (gs.boss.transform.position, false);
		Assert.Same (dreamer, gs.player.selectedCharacter);
		Assert.Equal (ResourceProvider.sharedInstance.blueBossBarImage, gs.boss.healthBar.greenBarImage.sprite);
		// Leaves 50 to heal, and 8 s of casting slot 0 must fill it and win.
		dreamer.health = dreamer.maxHealth - 50f;
		Hold (8f, delegate { gs.player.CastSpellAtIndex (0); });
		Assert.True (gs.finished);
		Assert.True (UIManager.sharedInstance.winGroup.gameObject.activeSelf);
	}

	// ---- Targeting

	[Fact]
	public void TheBossTargetsAndMarksItsTankAndRetargetsWhenItDies () {
		Fight (3);
		// Fight 3 is expected to start with the first member as target and the second as the
		// second target.
		Assert.Same (party [0], boss.target);
		Assert.Same (party [1], boss.secondTarget);
		Engine.Run (2.1f);
		Assert.True (party [0].frame.RedFrameShown ());
		// 1000 unmodified damage kills the tank outright, so the next step must move both the
		// target and the red frame to the second member.
		party [0].TakeUnmodifiedDamage (1000f);
		Engine.Run (0.1f);
		Assert.Same (party [1], boss.target);
		Assert.True (party [1].frame.RedFrameShown ());
		Assert.False (party [0].frame.RedFrameShown ());
	}

	[Fact]
	public void TheAttackHitsTheTargetEveryAttackSpeedSeconds () {
		Fight (0);
		Engine.Run (1.8f);
		// No hit has landed by 1.8 s, and the 6-point hit lands before 2.0 s on the target alone.
		Assert.Equal (100f, party [0].health);
		Engine.Run (0.2f);
		Assert.Equal (94f, party [0].health);
		Assert.All (party.Skip (1), c => Assert.Equal (100f, c.health));
	}

	// ---- Traits and effects

	[Fact]
	public void CleaverSplitsTheAttackOverTheSecondTarget () {
		Fight (3);
		Engine.Run (2.1f);
		// Both tanks lose 5 from the same attack at about 2 s.
		Assert.Equal (95f, party [0].health);
		Assert.Equal (95f, party [1].health);
	}

	[Fact]
	public void EnrageHitsHarderAndFasterOnlyDuringItsWindow () {
		Fight (4);
		float start = Time.time - 0.1f;
		List<float> times = new List<float> ();
		List<float> damages = new List<float> ();
		Hold (24f, delegate {
			// Hold keeps the tank at 99, so a 9-point hit brings it to 90 or lower, and each hit
			// is logged once with the boss's damage at that moment.
			if (party [0].health <= 90f) {
				times.Add (Time.time - start);
				damages.Add (boss.damage);
			}
		});
		// Enrage procs at 15 s for 5 s: 15% more damage and attack speed.
		Assert.Equal (12, times.Count);
		for (int i = 0; i < times.Count; i++) {
			bool enraged = times [i] > 15f && times [i] < 20f;
			// Enraged hits deal 9 × 1.15 = 10.35, compared to three decimals.
			Assert.Equal (enraged ? 9f * 1.15f : 9f, damages [i], 3);
			if (i > 0 && times [i - 1] > 15f && times [i] < 20f) {
				// Two hits both inside the window are about 2 / 1.15 ≈ 1.74 s apart. Pairs that
				// straddle the window edges are not checked.
				Assert.InRange (times [i] - times [i - 1], 1.6f, 1.88f);
			} else if (i > 0 && (times [i] < 15f || times [i - 1] > 20f)) {
				Assert.InRange (times [i] - times [i - 1], 1.9f, 2.15f);
			}
		}
	}

	[Fact]
	public void AoeHitsThePartyThreeTimesThroughTheBoss () {
		Fight (0);
		Hold (29.9f);
		Engine.Run (1.2f);
		// After 299 steps every member is at 99, and the 1.2 s without resets lets three AoE hits
		// land. The first member is left out because the boss attacks it too.
		Assert.All (party.Skip (1), c => Assert.Equal (99f - 3 * boss.aoeDamage, c.health));
	}

	[Fact]
	public void FixateHitsItsTargetWithoutTankExtra () {
		Fight (12);
		Engine.Run (2.1f);
		Character target = boss.target;
		// The target loses 12 (1.5 × 8), and no other member is hurt.
		Assert.Equal (100f - 1.5f * 8f, target.health);
		Assert.Single (party, c => c.health < 100f);
		// Fixate's new target (picked at 8.3 s) is the one marked.
		Hold (7f);
		Assert.True (boss.target.frame.RedFrameShown ());
		Assert.Single (party, c => c.frame.RedFrameShown ());
	}

	[Fact]
	public void ChromaticCursesOfOneColourTurnGreen () {
		Fight (9);
		party [2].AddHarmfulFrameEffect (new ChromaCurse (FrameEffectType.ChromaticRed));
		party [3].AddHarmfulFrameEffect (new ChromaCurse (FrameEffectType.ChromaticRed));
		Engine.Run (1.2f);
		// Two red curses on different members both turn green, and the red is gone.
		Assert.True (Has (party [2], FrameEffectType.ChromaticGreen) && Has (party [3], FrameEffectType.ChromaticGreen));
		Assert.False (Has (party [2], FrameEffectType.ChromaticRed));
		party [4].AddHarmfulFrameEffect (new ChromaCurse (FrameEffectType.ChromaticRed));
		party [5].AddHarmfulFrameEffect (new ChromaCurse (FrameEffectType.ChromaticBlue));
		Engine.Run (1.2f);
		// A lone red beside a blue finds no partner of its own colour, so both keep their colour.
		Assert.True (Has (party [4], FrameEffectType.ChromaticRed) && Has (party [5], FrameEffectType.ChromaticBlue));
	}

	[Fact]
	public void TheBlastersWaveIsDispelled () {
		Fight (3);
		Hold (4.5f);
		// After 4.5 s exactly one member carries the Blastwave, so Single finds its host.
		Character host = party.Single (c => Has (c, FrameEffectType.Blastwave));
		gs.ApplySpellDirectlyToCharacter (new Dispel (), host);
		Engine.Run (0.1f);
		Assert.False (Has (host, FrameEffectType.Blastwave));
	}

	[Fact]
	public void JumpcurseJumpsWhenDispelledOrRunOut () {
		Fight (0);
		party [1].AddHarmfulFrameEffect (new Jumpcurse ());
		Engine.Run (1.1f);
		// The curse has dealt 5 damage by 1.1 s.
		Assert.Equal (95f, party [1].health);
		party [1].Dispel ();
		Assert.False (Has (party [1], FrameEffectType.Jumpcurse));
		// Dispelling moves the curse to exactly one other member.
		Character next = party.Single (c => Has (c, FrameEffectType.Jumpcurse));
		Hold (10.2f);
		// After about 10 s it has left that member on its own and still sits on exactly one
		// member.
		Assert.False (Has (next, FrameEffectType.Jumpcurse));
		Assert.Single (party, c => Has (c, FrameEffectType.Jumpcurse));
	}

	[Fact]
	public void AKeptCurseComesBackWhenItsHostDies () {
		Fight (4);
		Engine.Run (3f);
		Character host = party.Single (c => Has (c, FrameEffectType.Jumpcurse));
		// Killing the host removes the curse from the party entirely, until it returns on one
		// member 10 s later.
		host.TakeUnmodifiedDamage (1000f);
		Engine.Run (0.2f);
		Assert.DoesNotContain (party, c => Has (c, FrameEffectType.Jumpcurse));
		Hold (10f);
		Assert.Single (party, c => Has (c, FrameEffectType.Jumpcurse));
	}
}
