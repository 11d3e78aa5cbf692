using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One boss of the roster: party size, health, attack, traits and the debuffs its info panel shows.
/// Boss drives it through ManualUpdate. Texts come from the language files under
/// Boss.&lt;index&gt;.Name, .Description and .Debuff0 to .Debuff2 (Boss.Tutorial for the tutorial).
/// </summary>
public class InnerBoss {

	public string name;
	public string longDescription;
	public int numberOfTanks;
	public int numberOfHealers;
	public int numberOfDps;
	public int numberOfDebuffs;
	public Sprite debuffSprite;
	public Sprite debuffSprite1;
	public Sprite debuffSprite2;
	public string debuffString;
	public string debuffString1;
	public string debuffString2;
	public bool selectable;
	public float maxHealth;
	/// <summary>
	/// Damage of the current attack: the base damage raised by the traits' extraDamage.
	/// </summary>
	public float damage;
	public float aoeDamage;
	public float damageModifier = 1f;
	public Character target;
	public Character secondTarget;
	public Boss hostBoss;
	public List<BossTrait> traits = new List<BossTrait> ();

	string key;
	float baseDamage;
	/// <summary>
	/// Seconds between attacks; the traits' extraAttackSpeed shortens it.
	/// </summary>
	float attackSpeed = 2f;
	float attackTimer;

	/// <summary>
	/// A boss ability that applies frame effects every timeToProc seconds, the first at half of
	/// it.
	/// </summary>
	class Curse : BossTrait {
		public System.Action apply;

		public override void ManualUpdate () {
			innerTimeToProc -= Time.deltaTime;
			if (innerTimeToProc < 0) {
				apply ();
				innerTimeToProc = timeToProc;
			}
		}
	}

	InnerBoss (string key, int tanks, int healers, int dps, float maxHealth, float damage) {
		this.key = key;
		name = Text ("Name");
		longDescription = Text ("Description");
		numberOfTanks = tanks;
		numberOfHealers = healers;
		numberOfDps = dps;
		this.maxHealth = maxHealth;
		baseDamage = damage;
		this.damage = damage;
	}

	string Text (string part) {
		return ResourceProvider.sharedInstance.languageManager.GetTextValue ("Boss." + key + "." + part);
	}

	void AddDebuff (Sprite sprite) {
		string text = Text ("Debuff" + numberOfDebuffs);
		if (numberOfDebuffs == 0) {
			debuffSprite = sprite;
			debuffString = text;
		} else if (numberOfDebuffs == 1) {
			debuffSprite1 = sprite;
			debuffString1 = text;
		} else {
			debuffSprite2 = sprite;
			debuffString2 = text;
		}
		numberOfDebuffs++;
	}

	void AddCurse (float cooldown, System.Action apply) {
		Curse curse = new Curse ();
		curse.timeToProc = cooldown;
		curse.innerTimeToProc = cooldown / 2;
		curse.apply = apply;
		traits.Add (curse);
	}

	/// <summary>
	/// Keeps one curse of the type on the party: a new one comes when none is left, e.g. after
	/// its host died.
	/// </summary>
	void KeepCurse (FrameEffectType type) {
		AddCurse (5f, delegate {
			if (!GameState.sharedInstance.HasAnyFrameEffectOfType (type)) {
				GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (FrameEffect.FrameEffectOfType (type), true);
			}
		});
	}

	/// <summary>
	/// The roster rises in difficulty with the index; each party damage dealer takes 10 health a
	/// second off the boss.
	/// </summary>
	public static InnerBoss BossAtIndex (int index) {
		ResourceProvider rp = ResourceProvider.sharedInstance;
		InnerBoss ib = null;

		switch ((InnerBossOrder) index) {
		case InnerBossOrder.TutorialBoss:
			ib = new InnerBoss ("Tutorial", 1, 0, 2, 600, 8);
			break;
		case InnerBossOrder.Corey:
			ib = new InnerBoss ("0", 1, 1, 3, 1800, 6);
			ib.aoeDamage = 4;
			ib.traits.Add (new Aoe { procEverySeconds = 30f });
			break;
		case InnerBossOrder.Xyonia:
			ib = new InnerBoss ("1", 1, 1, 4, 2800, 7);
			ib.aoeDamage = 5;
			ib.traits.Add (new Decimate { procEverySeconds = 12f });
			ib.AddCurse (20f, delegate {
				GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (new Madness (), false);
			});
			ib.AddDebuff (rp.smallIconPlague);
			break;
		case InnerBossOrder.Dreadlord:
			ib = new InnerBoss ("2", 1, 1, 4, 3200, 8);
			ib.aoeDamage = 4;
			ib.traits.Add (new Aoe { procEverySeconds = 30f });
			ib.AddCurse (15f, delegate {
				GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (new Plague (), true);
			});
			ib.AddCurse (25f, delegate {
				GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (new GenericCurse (), true);
			});
			ib.AddDebuff (rp.smallIconPlague);
			ib.AddDebuff (rp.smallIconGenericCurse);
			break;
		case InnerBossOrder.Firestrasz:
			ib = new InnerBoss ("3", 2, 1, 4, 3200, 10);
			ib.traits.Add (new Cleaver ());
			ib.traits.Add (new Blaster ());
			ib.AddDebuff (rp.smallIconBlastwave);
			break;
		case InnerBossOrder.Batchwerk:
			ib = new InnerBoss ("4", 1, 2, 5, 4000, 9);
			ib.traits.Add (new Enrage ());
			ib.KeepCurse (FrameEffectType.Jumpcurse);
			ib.AddDebuff (rp.smallIconJumpred);
			break;
		case InnerBossOrder.Lucifer:
			ib = new InnerBoss ("5", 2, 2, 5, 4200, 11);
			ib.aoeDamage = 5;
			ib.traits.Add (new Aoe { procEverySeconds = 25f });
			ib.AddCurse (15f, delegate {
				GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (new Impale (), false);
			});
			ib.AddCurse (20f, delegate {
				GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (new NecroticCurse (), true);
			});
			ib.AddDebuff (rp.smallIconImpale);
			ib.AddDebuff (rp.smallIconNecroticAura);
			break;
		case InnerBossOrder.Xxeamna:
			ib = new InnerBoss ("6", 2, 2, 6, 4800, 12);
			ib.aoeDamage = 4;
			ib.traits.Add (new CurseInfuser ());
			ib.traits.Add (new Decimate { procEverySeconds = 10f });
			ib.AddDebuff (rp.smallIconInfusionCurse);
			break;
		case InnerBossOrder.Beast:
			ib = new InnerBoss ("7", 2, 2, 6, 5100, 13);
			ib.attackSpeed = 1.8f;
			ib.traits.Add (new Cocooner { cooldown = 15f });
			ib.traits.Add (new Enrage ());
			ib.AddDebuff (rp.smallIconDeathWeb);
			break;
		case InnerBossOrder.Mushroom:
			ib = new InnerBoss ("8", 2, 2, 7, 5600, 13);
			ib.AddCurse (35f, delegate {
				GameState.sharedInstance.ApplyHarmfulFrameEffectToAllCharacters (FrameEffectType.Plague, false);
			});
			ib.traits.Add (new Healcurser { cooldown = 20f });
			ib.AddDebuff (rp.smallIconPlague);
			ib.AddDebuff (rp.smallIconJumpgreen);
			break;
		case InnerBossOrder.Chromagon:
			ib = new InnerBoss ("9", 2, 2, 7, 6000, 14);
			ib.aoeDamage = 6;
			ib.traits.Add (new ChromaticCurser { tickDamage = 2f, cooldown = 10f });
			ib.traits.Add (new Aoe { procEverySeconds = 20f });
			ib.AddDebuff (rp.smallIconChromagonRed);
			ib.AddDebuff (rp.smallIconChromagonBlue);
			ib.AddDebuff (rp.smallIconChromagonGreen);
			break;
		case InnerBossOrder.Dreamrunner:
			// No damage dealers: the fight is won by healing the boss itself to full.
			ib = new InnerBoss ("10", 2, 4, 0, 1000, 12);
			ib.selectable = true;
			ib.aoeDamage = 4;
			ib.traits.Add (new Decimate { procEverySeconds = 10f });
			ib.AddCurse (12f, delegate {
				GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (new NecroticCurse (), true);
			});
			ib.AddDebuff (rp.smallIconNecroticAura);
			break;
		case InnerBossOrder.Warchief:
			ib = new InnerBoss ("11", 2, 2, 7, 6300, 16);
			ib.aoeDamage = 5;
			ib.traits.Add (new Cleaver ());
			ib.traits.Add (new Enrage ());
			ib.traits.Add (new Aoe { procEverySeconds = 25f });
			ib.AddCurse (12f, delegate {
				GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (new Impale (), false);
			});
			ib.AddDebuff (rp.smallIconImpale);
			break;
		case InnerBossOrder.Oldeye:
			// No tanks: its fixate picks any character.
			ib = new InnerBoss ("12", 0, 3, 9, 8100, 8);
			ib.damageModifier = 1.5f;
			ib.traits.Add (new Fixate ());
			ib.traits.Add (new Blaster { cooldown = 15f });
			ib.AddCurse (20f, delegate {
				GameState.sharedInstance.ApplyHarmfulFrameEffectToRandomCharacter (new GenericCurse (), true);
			});
			ib.AddDebuff (rp.smallIconBlastwave);
			ib.AddDebuff (rp.smallIconGenericCurse);
			break;
		case InnerBossOrder.Komrog:
			ib = new InnerBoss ("13", 2, 3, 8, 8200, 16);
			ib.aoeDamage = 4;
			ib.KeepCurse (FrameEffectType.UberCurse);
			ib.traits.Add (new Cocooner { cooldown = 20f });
			ib.traits.Add (new Decimate { procEverySeconds = 8f });
			ib.AddDebuff (rp.smallIconUberCurse);
			ib.AddDebuff (rp.smallIconDeathCurse);
			ib.AddDebuff (rp.smallIconDeathWeb);
			break;
		case InnerBossOrder.Jaelkiden:
			ib = new InnerBoss ("14", 2, 3, 9, 9000, 18);
			ib.attackSpeed = 1.8f;
			ib.traits.Add (new Cleaver ());
			ib.traits.Add (new Enrage ());
			ib.traits.Add (new CurseInfuser { cooldown = 30f });
			ib.KeepCurse (FrameEffectType.Jumpcurse);
			ib.AddDebuff (rp.smallIconInfusionCurse);
			ib.AddDebuff (rp.smallIconJumpred);
			break;
		}
		return ib;
	}

	public void Start () {
		foreach (BossTrait trait in traits) {
			trait.hostInnerBoss = this;
		}
		attackTimer = attackSpeed;
		AcquireTarget ();
	}

	public void AcquireTarget () {
		target = GameState.sharedInstance.FindTank ();
		secondTarget = GameState.sharedInstance.FindSecondTank ();
		UIManager.sharedInstance.SetRedFrame (target);
	}

	public void CharacterDidDie (Character character) {
		if (character == target) {
			AcquireTarget ();
		}
	}

	/// <summary>
	/// Runs the traits' timers, then the attack: a trait that replaces the attack attacks instead
	/// of the boss.
	/// </summary>
	public void ManualUpdate () {
		float extraDamage = 0f;
		float extraAttackSpeed = 0f;
		bool replaced = false;
		foreach (BossTrait trait in traits) {
			trait.ManualUpdate ();
			extraDamage += trait.extraDamage;
			extraAttackSpeed += trait.extraAttackSpeed;
			replaced = replaced || trait.replacesAttack;
		}

		attackTimer -= Time.deltaTime * (1f + extraAttackSpeed);
		if (attackTimer > 0f) {
			return;
		}
		attackTimer = attackSpeed;
		damage = baseDamage * (1f + extraDamage);
		// Marked again on each attack: the frames made with the party clear their red frame when
		// they start, after Start picked the target.
		UIManager.sharedInstance.SetRedFrame (target);

		if (!replaced) {
			GameState.sharedInstance.DamageTankOrIfNonTankDamageExtra (damage, target);
			return;
		}
		foreach (BossTrait trait in traits) {
			if (trait.replacesAttack) {
				trait.Attack ();
			}
		}
	}
}
