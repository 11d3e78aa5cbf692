/*
 * Base class for status effects shown on a character frame, holding the remaining duration, icon,
 * host frame, optional callbacks and damage or healing modifiers, plus a virtual CheckTrigger that
 * subclasses override to act over time. The two-argument factory defers to the one-argument
 * factory, which builds the subclasses with their own fixed durations. Only types it does not
 * handle become plain FrameEffect instances with the given duration. SpriteForType picks each icon
 * from ResourceProvider.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FrameEffect {
	/// <summary>
	/// Remaining lifetime in seconds; several subclasses compare it against thresholds to schedule
	/// their ticks.
	/// </summary>
	public float durationLeft;
	public FrameEffectType type;
	public Sprite sprite;
	public bool shown;
	public GameObject visibleObject;
	public bool harmful;
	/// <summary>
	/// Subclasses reach the host character through hostFrame.host and deal damage through this
	/// frame, so it must be set before CheckTrigger runs.
	/// </summary>
	public CharacterFrame hostFrame;
	/// <summary>
	/// Optional callbacks that take a character; they stay null unless a subclass or the factory
	/// sets them.
	/// </summary>
	public Action<Character> onRemoval;
	public Action<Character> onDying;
	/// <summary>
	/// Stays 0 unless a subclass sets it: GenericCurse uses 0.001 and InfusionCurse raises it on
	/// each tick.
	/// </summary>
	public float hostDamageModifier;
	public bool disablesHostHealing;
	public bool reversesHostHealing;

	public FrameEffect() {
		
	}

	public static FrameEffect FrameEffectOfType(FrameEffectType type, float durationLeft) {
		
		// Types with a dedicated subclass ignore durationLeft and keep that subclass's duration;
		// the lookup runs twice, and the second new instance is the one returned.
		if (FrameEffectOfType(type) != null) {
			return FrameEffectOfType(type);
		}

		FrameEffect frameEffect = new FrameEffect();
		frameEffect.type = type;
		frameEffect.durationLeft = durationLeft;
		frameEffect.sprite = frameEffect.SpriteForType(type);
		// Removes the 50 absorb that the HolyShield spell adds.
		if (frameEffect.type == FrameEffectType.HolyShield) {
			frameEffect.onRemoval = delegate(Character c) {
				c.RemoveAbsorb(50.0f);
			};
		}

		return frameEffect;
	}

	/// <summary>
	/// Returns a new instance for the eight types that have their own class, and null for every
	/// other type, which the two-argument factory takes as the signal to build a plain FrameEffect.
	/// </summary>
	public static FrameEffect FrameEffectOfType(FrameEffectType type) {
		switch (type) {
		case FrameEffectType.Plague:
			return new Plague();
		case FrameEffectType.InfusionCurse:
			return new InfusionCurse();
		case FrameEffectType.Jumpcurse:
			return new Jumpcurse();
		case FrameEffectType.Impale:
			return new Impale();
		case FrameEffectType.Blastwave:
			return new Blastwave();
		case FrameEffectType.UberCurse:
			return new UberCurse();
		case FrameEffectType.DeathCurse:
			return new DeathCurse();
		case FrameEffectType.NecroticCurse:
			return new NecroticCurse();
		default:
			return null;
		}
	}

	/// <summary>
	/// Any type without a branch here gets a null sprite.
	/// </summary>
	public Sprite SpriteForType(FrameEffectType type) {
		Sprite sprite = null;
		if (type == FrameEffectType.Renew) {
			sprite = ResourceProvider.sharedInstance.SmallIconRenew;
		} else if (type == FrameEffectType.Angel) {
			sprite = ResourceProvider.sharedInstance.smallIconAngel;
		} else if (type == FrameEffectType.Plague) {
			sprite = ResourceProvider.sharedInstance.smallIconPlague;
		} else if (type == FrameEffectType.HolyShield) {
			sprite = ResourceProvider.sharedInstance.smallIconHolyShield;
		} else if (type == FrameEffectType.InfusionCurse) {
			sprite = ResourceProvider.sharedInstance.smallIconInfusionCurse;
		} else if (type == FrameEffectType.HolySeal) {
			sprite = ResourceProvider.sharedInstance.smallIconHolySeal;
		} else if (type == FrameEffectType.GenericCurse) {
			sprite = ResourceProvider.sharedInstance.smallIconGenericCurse;
		} else if (type == FrameEffectType.DeathWeb) {
			sprite = ResourceProvider.sharedInstance.smallIconDeathWeb;
		} else if (type == FrameEffectType.ChromaticGreen) {
			sprite = ResourceProvider.sharedInstance.smallIconChromagonGreen;
		} else if (type == FrameEffectType.ChromaticBlue) {
			sprite = ResourceProvider.sharedInstance.smallIconChromagonBlue;
		} else if (type == FrameEffectType.ChromaticRed) {
			sprite = ResourceProvider.sharedInstance.smallIconChromagonRed;
		} else if (type == FrameEffectType.Jumpcurse) {
			sprite = ResourceProvider.sharedInstance.smallIconJumpred;
		} else if (type == FrameEffectType.Healcurse) {
			sprite = ResourceProvider.sharedInstance.smallIconJumpgreen;
		} else if (type == FrameEffectType.Impale) {
			sprite = ResourceProvider.sharedInstance.smallIconImpale;
		} else if (type == FrameEffectType.Blastwave) {
			sprite = ResourceProvider.sharedInstance.smallIconBlastwave;
		} else if (type == FrameEffectType.UberCurse) {
			sprite = ResourceProvider.sharedInstance.smallIconUberCurse;
		} else if (type == FrameEffectType.DeathCurse) {
			sprite = ResourceProvider.sharedInstance.smallIconDeathCurse;
		} else if (type == FrameEffectType.NecroticCurse) {
			sprite = ResourceProvider.sharedInstance.smallIconNecroticAura;
		}
		return sprite;
	}

	public virtual void CheckTrigger() {
		// By default empty. Override to specify behavior.
	}
}
