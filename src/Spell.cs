/*
 * Base class for spells that holds the timing, cost, target and optional frame effect; SpellOfType
 * builds the subclass for a SpellType. Subclass Update overrides apply their effect and call
 * base.Update, which advances over-time spells and fires the finish callback once;
 * DidHealForAmount reports healed amounts to GameState.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Spell {
	public float cooldown;
	public float castTime;
	public float healValue;
	public Action<bool> onFinishedCallback;
	public Character host;
	public float cost;
	public bool isOverTime;
	public bool isChanneled;
	public bool isAbsorb;
	public float duration;
	public float currentDuration;
	public bool hasFrameEffect;
	public FrameEffect frameEffect;
	public SpellType type;
	public bool isUltimate;
	/// <summary>
	/// The unscaled heal amount, kept so that over-time spells can reapply healingModifier to it on
	/// each tick.
	/// </summary>
	protected float originalHealValue;
	public float healingModifier = 1.0f;

	public Spell() { }

	public static Spell SpellOfType(SpellType spellType) {
		Spell spell = null;
		switch (spellType) {
		case SpellType.FastHeal:
			spell = new FlashHeal();
			break;
		case SpellType.Renew:
			spell = new Renew();
			break;
		case SpellType.SlowHeal:
			spell = new GreaterHeal();
			break;
		case SpellType.HealingCircle:
			spell = new HealingCircle();
			break;
		case SpellType.Angel:
			spell = new AngelSpell();
			break;
		case SpellType.Dispel:
			spell = new Dispel();
			break;
		case SpellType.DoubleHeal:
			spell = new DoubleHeal();
			break;
		case SpellType.HealingSong:
			spell = new HealingSong();
			break;
		case SpellType.HolyShield:
			spell = new HolyShield();
			break;
		case SpellType.HolySeal:
			spell = new HolySeal();
			break;
		case SpellType.Soulwell:
			spell = new Soulwell();
			break;
		case SpellType.None:
			spell = new EmptySpell();
			break;
		default:
			spell = new EmptySpell();
			break;
		}
		// This overwrites the type set by the constructor, so unknown types that fall back to
		// EmptySpell still report the requested type.
		spell.type = spellType;
		return spell;
	}

	public virtual void Update() {
		// Nothing advances while the game is paused. Instant spells finish on their first unpaused
		// call, and over-time spells finish once currentDuration passes duration.
		if (GameState.sharedInstance.paused) {
			return;
		}
		if (this.isOverTime) {
			this.currentDuration += Time.deltaTime;	
			if (this.currentDuration > this.duration) {
				OnFinish();
			}
		} else {
			OnFinish();
		}
	}

	void OnFinish() {
		// The callback is cleared after its single call, so later OnFinish calls on an expired
		// spell do nothing.
		if (this.onFinishedCallback != null) {
			this.onFinishedCallback(true);
			this.onFinishedCallback = null;
		}
	}

	public override string ToString() {
		return this.GetType().Name;
	}

	public virtual Sprite SpellSprite() {
		return ResourceProvider.sharedInstance.emptySpellSprite;
	}

	public virtual string SpellText() {
		return "Hello, this is spell text.";
	}

	public virtual void DidHealForAmount(float value) {
		// The amount is truncated to an int, so 10.8 is recorded as 10.
		GameState.sharedInstance.AddHealAmount((int)value);
	}

	public virtual void HostDidReceiveDamage(float value) {
		// optional action for spells that react when host receives damage.
	}
}
