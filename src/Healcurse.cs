/*
 * Harmful effect that, on its first CheckTrigger, starts a coroutine on the host frame that heals
 * the host by 100 each second while the game is unpaused and waits a physics step while it is
 * paused. On removal it stops that coroutine, multiplies the player's healing modifier by 1.25 and
 * grants the player 400 mana.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Healcurse : FrameEffect {
	public float healingPerTick;
	private bool healingStarted;
	IEnumerator routine;

	public Healcurse() {
		this.type = FrameEffectType.Healcurse;
		this.durationLeft = 9999.0f;
		this.sprite = SpriteForType(this.type);
		this.harmful = true;
		this.healingPerTick = 100.0f;

		this.onRemoval = delegate(Character c) {
			GameState.sharedInstance.player.healingModifier *= 1.25f;
			// StopCoroutine needs the same IEnumerator that was passed to StartCoroutine, which is
			// why it is kept in a field.
			hostFrame.StopCoroutine(routine);
			GameState.sharedInstance.player.GainMana(400);
		};
	}

	public override void CheckTrigger() {
		
		base.CheckTrigger();
		if (!healingStarted) {
			routine = HealHost(healingPerTick);
			hostFrame.StartCoroutine(routine);
			healingStarted = true;
		}
	}

	public IEnumerator HealHost(float value) {
		while (true) {
			if (!GameState.sharedInstance.paused) {
				yield return new WaitForSeconds(1f);
				hostFrame.host.Heal(value);
			} else {
				yield return new WaitForFixedUpdate();
			}
		}
	}
}
