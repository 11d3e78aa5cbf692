using UnityEngine;

/// <summary>
/// The boss in the fight scene: shows its name and health and runs its InnerBoss every unpaused
/// frame until the fight ends. A selectable boss is won by healing its bossCharacter to full.
/// </summary>
public class Boss : MonoBehaviour {

	public BossHealthBar healthBar;
	public InnerBoss innerBoss;
	public Character bossCharacter;

	float health;

	public void Configure (InnerBoss boss) {
		innerBoss = boss;
		innerBoss.hostBoss = this;
		health = boss.maxHealth;
		FindObjectOfType<GameplayController> ().bossNameText.text = boss.name;
		healthBar.Reset ();
		Deselect ();

		if (boss.selectable) {
			// The healed boss gets a party frame of its own for its effects and heal texts; taps on
			// it count as taps on the boss (layer 5).
			GameObject frame = Instantiate (ResourceProvider.sharedInstance.characterFrameCanvasPrefab);
			frame.transform.SetParent (transform, false);
			bossCharacter = new Character (boss.maxHealth / 10f, boss.maxHealth, 1);
			bossCharacter.healthBar = frame.GetComponentInChildren<HealthBar> ();
			bossCharacter.frame = bossCharacter.healthBar.GetComponentInParent<CharacterFrame> ();
			bossCharacter.healthBar.transform.parent.gameObject.layer = 5;
			bossCharacter.Setup ();
			healthBar.SetHealth (0.1f);
		}
	}

	public void TakeDamage (float value) {
		if (GameState.sharedInstance.finished) {
			return;
		}
		health -= value;
		healthBar.SetHealth (health / innerBoss.maxHealth);
		if (health <= 0f) {
			Win ();
		}
	}

	void Update () {
		if (GameState.sharedInstance.paused || GameState.sharedInstance.finished) {
			return;
		}
		innerBoss.ManualUpdate ();

		if (bossCharacter != null) {
			bossCharacter.ManualUpdate ();
			healthBar.SetHealth (bossCharacter.health / bossCharacter.maxHealth);
			if (bossCharacter.health >= bossCharacter.maxHealth) {
				Win ();
			}
		}
	}

	void Win () {
		UIManager.sharedInstance.ClearRedFrames ();
		GameState.sharedInstance.DidWin ();
	}

	public void Select () {
		healthBar.Select ();
	}

	public void Deselect () {
		healthBar.Deselect ();
	}
}
