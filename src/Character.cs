using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A party member. GameState drives it through ManualUpdate; its CharacterFrame shows the frame
/// effects and its HealthBar the health. Sorting a list puts the most injured first.
/// </summary>
public class Character : IComparable<Character> {
	/// <summary>
	/// Boss damage each damage dealer deals per second while alive.
	/// </summary>
	const float damagePerSecond = 10f;

	public CharacterRole role;
	public HealthBar healthBar;
	public CharacterFrame frame;
	public float health;
	public float maxHealth;
	public bool isDead;
	public bool invulnerableToAoe;

	float baseDamageModifier;
	float damageModifier;
	float absorb;
	List<Spell> spells = new List<Spell> ();

	public Character (float health, float maxHealth, float damageModifier) {
		this.health = health;
		this.maxHealth = maxHealth;
		this.baseDamageModifier = damageModifier;
		this.damageModifier = damageModifier;
	}

	public void Setup () {
		frame.host = this;
		frame.AssignRole (role);
		UpdateHealthBar ();
	}

	public void TakeDamage (float value) {
		TakeUnmodifiedDamage (value * damageModifier);
	}

	/// <summary>
	/// The green chromatic curse sets invulnerableToAoe again on every check; one aoe hit uses it
	/// up, so it lapses once the curse is gone.
	/// </summary>
	public void TakeAOEDamage (float value) {
		if (invulnerableToAoe) {
			invulnerableToAoe = false;
			return;
		}
		TakeDamage (value);
	}

	/// <summary>
	/// Absorbs soak the damage first; each active spell is then told, so a HolySeal can react.
	/// </summary>
	public void TakeUnmodifiedDamage (float value) {
		if (isDead || value <= 0f) {
			return;
		}
		float soaked = Mathf.Min (absorb, value);
		absorb -= soaked;
		health = Mathf.Max (health - (value - soaked), 0f);
		frame.ShowDamageText (Mathf.RoundToInt (value - soaked).ToString ());
		UpdateHealthBar ();

		foreach (Spell spell in spells.ToArray ()) {
			spell.HostDidReceiveDamage (value);
		}
	}

	/// <summary>
	/// Blocked and reversed healing come from the frame effects. With CombatWounds, heals on a
	/// character below half health are stronger. What goes past maxHealth counts as overheal.
	/// </summary>
	public void Heal (float value) {
		if (isDead || frame.HasEffectsThatDisableHealing ()) {
			return;
		}
		if (frame.HasEffectsThatReverseHealing ()) {
			TakeUnmodifiedDamage (value);
			return;
		}
		if (health < maxHealth / 2f && GlobalState.sharedInstance.TalentOfTypeLearned (TalentType.CombatWounds)) {
			value *= GlobalState.combatWoundsModifier;
		}
		float healed = Mathf.Min (value, maxHealth - health);
		GameState.sharedInstance.AddOverhealAmount ((int)(value - healed));
		health += healed;
		frame.ShowHealText (Mathf.RoundToInt (value).ToString ());
		UpdateHealthBar ();
	}

	/// <summary>
	/// A second Renew restarts the one already running instead of stacking. The spell stays active
	/// until it finishes; its own finish callback still runs first.
	/// </summary>
	public void AddSpell (Spell spell) {
		foreach (Spell active in spells) {
			if (spell is Renew && active is Renew) {
				((Renew)active).ResetRenewState ();
				return;
			}
		}
		spell.host = this;
		if (spell.hasFrameEffect) {
			frame.DidReceiveFrameEffect (spell.frameEffect);
		}
		Action<bool> callback = spell.onFinishedCallback;
		spell.onFinishedCallback = delegate(bool finished) {
			if (callback != null) {
				callback (finished);
			}
			spells.Remove (spell);
		};
		spells.Add (spell);
	}

	public void AddHarmfulFrameEffect (FrameEffect effect) {
		frame.DidReceiveFrameEffect (effect);
	}

	/// <summary>
	/// Value is extra damage taken in percent: 20 makes hits 20% stronger.
	/// </summary>
	public void SetDamageModifier (float value) {
		damageModifier = baseDamageModifier * (1f + value / 100f);
	}

	public void RemoveDamageModifier () {
		damageModifier = baseDamageModifier;
	}

	public void Dispel () {
		frame.DispelHarmfulFrameEffect ();
	}

	public void AddAbsorb (float value) {
		absorb += value;
		UpdateHealthBar ();
	}

	public void RemoveAbsorb (float value) {
		absorb = Mathf.Max (absorb - value, 0f);
		UpdateHealthBar ();
	}

	/// <summary>
	/// Spells update before the death check, so an Angel can save its host first.
	/// </summary>
	public void ManualUpdate () {
		if (isDead) {
			return;
		}
		foreach (Spell spell in spells.ToArray ()) {
			spell.Update ();
		}
		if (role == CharacterRole.Ranged || role == CharacterRole.Melee) {
			GameState.sharedInstance.BossTakeDamage (damagePerSecond * Time.deltaTime);
		}
		if (health <= 0f) {
			isDead = true;
			spells.Clear ();
			frame.SetDead ();
			GameState.sharedInstance.CharacterDidDie (this);
		}
	}

	public bool CanBeSelected () {
		return !isDead;
	}

	public int CompareTo (Character other) {
		return (health / maxHealth).CompareTo (other.health / other.maxHealth);
	}

	void UpdateHealthBar () {
		healthBar.SetHealth (health, absorb, maxHealth);
	}
}
