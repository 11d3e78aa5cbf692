/*
 * Heal-over-time spell lasting 12 seconds that heals its host every 2 seconds for one sixth of 60
 * times the healing modifier and carries a Renew frame effect for that time. With Invigoration,
 * its finish callback puts a secondary Renew on another heavily damaged character, and secondaries
 * spawn no further ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class Renew : Spell {
	private int ticksDone;
	private bool isSecondary;

	public Renew() {
		this.cooldown = 4.5f;
		this.isOverTime = true;
		this.duration = 12.0f;
		this.currentDuration = 0.0f;
		this.healValue = 60.0f;
		this.originalHealValue = this.healValue;
		this.castTime = 0.0f;
		this.hasFrameEffect = true;
		this.frameEffect = FrameEffect.FrameEffectOfType(FrameEffectType.Renew, this.duration);
		this.cost = 10.0f;
		this.type = SpellType.Renew;

		if (GlobalState.sharedInstance.TalentOfTypeLearned(TalentType.Invigoration)) {
			this.onFinishedCallback = SpawnRenewOnExpiration;
		}
	}

	/// <summary>
	/// Restarts the timer, the tick count and the frame effect's remaining time, so a refreshed
	/// Renew runs its full duration again.
	/// </summary>
	public void ResetRenewState() {
		this.currentDuration = 0.0f;
		this.ticksDone = 0;
		this.frameEffect.durationLeft = this.duration;
	}

	public override void Update() {
		base.Update();

		// Ticks happen once currentDuration passes 2, 4, 6 seconds and so on; with modifier 1.0,
		// each tick heals 60 / 6 = 10.
		if (currentDuration > 2.0f * (ticksDone + 1)) {
			healValue = originalHealValue * healingModifier;
			host.Heal(healValue / 6.0f);
			DidHealForAmount(healValue / 6.0f);
			ticksDone++;
		}
	}


	public override Sprite SpellSprite() {
		return ResourceProvider.sharedInstance.renewSprite;
	}

	public override string SpellText() {
		return ResourceProvider.sharedInstance.languageManager.GetTextValue("Spell.Text.Renew");
	}

	// Talent: When Renew expires, spawns another renew on the most damaged character!
	private void SpawnRenewOnExpiration(bool unused) {
		if (isSecondary) {
			return;
		}
		var targets = GameState.sharedInstance.MostDamagedCharactersList();
		if (targets != null) {
			// Only the first listed character that is not the host receives the new Renew.
			foreach (Character ch in targets) {
				if (ch != host) {
					Renew renew = new Renew();
					renew.isSecondary = true;
					GameState.sharedInstance.ApplySpellDirectlyToCharacter(renew, ch);
					break;
				}
			}
		}
	}
}
