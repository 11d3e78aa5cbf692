/*
 * Runs one boss fight. Start loads the boss chosen in GlobalState, or the tutorial boss, then
 * builds one health-bar frame per party member in rows of three. It then creates tanks, healers
 * and ranged characters in that order and binds each to the next frame. Boss code calls the
 * damage, heal and frame-effect helpers, which pick targets from the characters list, mostly
 * through RandomAliveCharacter. Update polls the back keys and, unless the fight is paused or
 * finished, ticks every character and calls DidLose once none has health left. DidWin and DidLose
 * show result panels with the totals gathered by the Add methods, and DidWin also updates saved
 * progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameState : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to run Awake; other code reaches the fight through it.
	/// </summary>
	public static GameState sharedInstance;
	public bool debugMode;
	public Boss boss;
	public Player player;
	public List<Character> characters;
	public List<HealthBar> healthBars;

	/// <summary>
	/// Running totals fed by AddHealAmount, AddOverhealAmount and AddManaSpentAmount, zeroed in
	/// Start and shown by DidWin or DidLose.
	/// </summary>
	private int healAmount;
	private int overhealAmount;
	private int manaSpent;
	/// <summary>
	/// While either flag is true, Update skips character updates; finished is set once the fight is
	/// won or lost, so DidLose fires only once.
	/// </summary>
	public bool paused;
	public bool finished;

	/// <summary>
	/// Count of consecutive SlowHeal casts, reset by any other spell type; see
	/// ThirdSpellcastIsHeal.
	/// </summary>
	public int healCounter;

	private void Awake () {
		if (sharedInstance == null) {
			sharedInstance = this;
		} else {
			// Destroy(this) removes only this component, leaving its GameObject in the scene.
			Destroy (this);
		}
	}
	
	public void Start () {

		ResourceProvider.sharedInstance.SetupPoppingTexts ();
		debugMode = GlobalState.sharedInstance.debugMode;
		// The boss must be loaded first because its tank, healer and dps counts size the frames
		// and characters built next; in tutorial mode the selected index is overwritten so win
		// handling sees the tutorial boss.
		if (GlobalState.sharedInstance.tutorialMode) {
			LoadBoss ((int) InnerBossOrder.TutorialBoss);
			GlobalState.sharedInstance.selectedBossIndex = (int) InnerBossOrder.TutorialBoss;
		} else {
			LoadBoss (GlobalState.sharedInstance.selectedBossIndex);
		}
		GenerateHealthBars ();
		GenerateCharacters ();

		healAmount = 0;
		overhealAmount = 0;
		manaSpent = 0;

		// Debug mode starts every character, tanks included, already damaged by 80.
		if (debugMode) {
			DamageAllCharacters (80, true);
		}

		// Started only after the characters exist, so boss logic can target them.
		boss.innerBoss.Start ();

		UIManager.sharedInstance.CheckInfoButton ();

		UIManager.sharedInstance.debuffAlert.GetComponent<DebuffAlert> ().HideDebuffAlertWithoutUnpausing ();
	}

	private void GenerateHealthBars () {
		healthBars = new List<HealthBar> ();
		// Rows hold three frames: i / 3 gives the row, and a new row is made when it exceeds the
		// last row index. With 5 characters, i = 0 opens row 0 and i = 3 opens row 1, giving rows
		// of 3 and 2.
		int numberOfCharacters = boss.innerBoss.numberOfDps + boss.innerBoss.numberOfTanks + boss.innerBoss.numberOfHealers;
		int numberOfLines = -1;
		GameObject currentFrameLine = null;
		for (int i = 0; i < numberOfCharacters; i++) {
			if (i / 3 > numberOfLines) {
				// New row, instantiate the row wrap
				currentFrameLine = Instantiate (ResourceProvider.sharedInstance.characterLineFramePrefab);
				currentFrameLine.transform.SetParent (UIManager.sharedInstance.characterFramesHolder.transform, false);
				numberOfLines++;
			}
			// Instantiate frame per character
			GameObject frame = Instantiate (ResourceProvider.sharedInstance.characterFrameCanvasPrefab);
			frame.transform.SetParent (currentFrameLine.transform, false);

			// Store healthBar for future use
			healthBars.Add (frame.GetComponentInChildren<HealthBar> ());
		}
	}

	/// <summary>
	/// Consumes healthBars in order, tanks first, then healers, then ranged, so tanks take the
	/// first list slots; FindTank and the tank damage methods look for tanks at indices 0 and 1.
	/// The three counts are the same ones GenerateHealthBars summed, so every index is in range.
	/// </summary>
	private void GenerateCharacters () {
		characters = new List<Character> ();
		int currentHealthBarIndex = 0;
		for (int i = 0; i < boss.innerBoss.numberOfTanks; i++) {
			Character character = new Character (100, 100, 1);
			character.role = CharacterRole.Tank;
			characters.Add (character);
			character.healthBar = healthBars [currentHealthBarIndex];
			character.frame = character.healthBar.GetComponentInParent<CharacterFrame> ();
			character.Setup ();
			currentHealthBarIndex++;
		}
		for (int i = 0; i < boss.innerBoss.numberOfHealers; i++) {
			Character character = new Character (100, 100, 1);
			character.role = CharacterRole.Healer;
			characters.Add (character);
			character.healthBar = healthBars [currentHealthBarIndex];
			character.frame = character.healthBar.GetComponentInParent<CharacterFrame> ();
			character.Setup ();
			currentHealthBarIndex++;
		}
		for (int i = 0; i < boss.innerBoss.numberOfDps; i++) {
			Character character = new Character (100, 100, 1);
			character.role = CharacterRole.Ranged;
			characters.Add (character);
			character.healthBar = healthBars [currentHealthBarIndex];
			character.frame = character.healthBar.GetComponentInParent<CharacterFrame> ();
			character.Setup ();
			currentHealthBarIndex++;
		}
	}

	/// <summary>
	/// Does nothing when nobody is alive.
	/// </summary>
	public void TakeDamage (float value) {
		int aliveCharacters = NumberOfAliveCharacters();
		if (aliveCharacters > 0) {
			Character victim = RandomAliveCharacter ();
			victim.TakeDamage (value);
		}
	}

	/// <summary>
	/// Returns the first living tank among list slots 0 and 1, else a random living character; a
	/// list shorter than two goes straight to the random pick.
	/// </summary>
	public Character FindTank () {

		if (characters.Count < 2) {
			return RandomAliveCharacter ();
		}

		Character ch = null;
		Character a = characters [0];
		Character b = characters [1];

		if (!a.isDead && a.role == CharacterRole.Tank) {
			ch = a;
		} else if (!b.isDead && b.role == CharacterRole.Tank) {
			ch = b;
		} else {
			ch = FindRandomCharacter ();
		}

		return ch;
	}

	public Character FindSecondTank () {
		if (characters.Count < 2) {
			return RandomAliveCharacter ();
		}
		Character a = characters [0];
		Character b = characters [1];

		// b is returned only when both first slots are living tanks, so in that case it never
		// repeats FindTank's choice of a.
		if (!a.isDead && a.role == CharacterRole.Tank && !b.isDead && b.role == CharacterRole.Tank) {
			return b;
		} else {
			return FindRandomCharacter ();
		}
	}

	public Character FindRandomCharacter () {
		return RandomAliveCharacter ();
	}

	public void DamageCharacterWithoutExtra (float value, Character ch) {
		ch.TakeDamage (value);
	}

	public void DamageTankOrIfNonTankDamageExtra (float value, Character ch) {
		if (ch.role == CharacterRole.Tank) {
			ch.TakeDamage (value);
		} else {
			// Non-tanks take five times the value, so 20 becomes 100.
			ch.TakeDamage (5 * value);
		}
	}

	/// <summary>
	/// Needs at least one character. If slot 0 is dead, a random living character takes five times
	/// the value instead.
	/// </summary>
	public void DamageFirstTank (float value) {
		Character a = characters [0];
		if (a.isDead) {
			DamageRandomCharacter (value * 5, true);
		} else {
			a.TakeDamage (value);
		}
	}

	/// <summary>
	/// An index past the end does nothing; a dead or non-tank character at that index sends five
	/// times the value to a random living character.
	/// </summary>
	public void DamageNthTank (float value, int index) {
		if (index < characters.Count) {
			Character a = characters [index];
			if (a.isDead || a.role != CharacterRole.Tank) {
				DamageRandomCharacter (value * 5, true);
			} else {
				a.TakeDamage (value);
			}
		}
	}

	/// <summary>
	/// Needs at least two characters. Each living character in slots 0 and 1 takes half; each dead
	/// one sends twice the full amount to a random character, so 100 gives 50 per living slot or
	/// 200 per dead one.
	/// </summary>
	public void DamageTwoTanks (float valueToSplit) {
		Character a = characters [0];
		Character b = characters [1];
		if (a.isDead) {
			DamageRandomCharacter (valueToSplit * 2, true);
		} else {
			a.TakeDamage (valueToSplit / 2);
		}
		if (b.isDead) {
			DamageRandomCharacter (valueToSplit * 2, true);
		} else {
			b.TakeDamage (valueToSplit / 2);
		}
	}

	/// <summary>
	/// When tanks are excluded it rerolls while the pick is a tank, but with fewer than three alive
	/// it stops after the first reroll, so a tank can still be hit.
	/// </summary>
	public void DamageRandomCharacter (float value, bool damagesTanks) {
		int aliveCharacters = NumberOfAliveCharacters();
		if (aliveCharacters > 0) {
			Character victim = RandomAliveCharacter ();
			if (!damagesTanks && victim.role == CharacterRole.Tank) {
				while (victim.role == CharacterRole.Tank) {
					victim = RandomAliveCharacter ();
					if (aliveCharacters < 3) {
						break;
					}
				}
			}
			victim.TakeDamage (value);
		}
	}

	/// <summary>
	/// Uses TakeAOEDamage rather than TakeDamage and skips dead characters.
	/// </summary>
	public void DamageAllCharacters (float value, bool damagesTanks) {
		foreach (Character character in characters) {
			if (!character.isDead) {
				if (!damagesTanks && character.role == CharacterRole.Tank) {
					continue;
				}
				character.TakeAOEDamage (value);
			}
		}
	}

	public void BossTakeDamage (float value) {
		boss.TakeDamage (value);
	}

	private void UpdateKeys () {
		// Only on Android and WP8: Escape closes an open debuff alert or else toggles pause, and
		// Menu pauses.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WP8Player ) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				if (UIManager.sharedInstance.debuffAlert.activeSelf) {
					FindObjectOfType<DebuffAlert> ().HideDebuffAlert ();
				} else
					UIManager.sharedInstance.TogglePause ();
			} else if (Input.GetKeyDown(KeyCode.Menu)) {
				sharedInstance.SetPause (true);
			}
		}
	}

	public void Update () {
		// Keys are read before the pause check so Escape still works while paused.
		UpdateKeys ();

		if (paused) {
			return;
		}

		if (finished) {
			return;
		}

		UpdateCharacters ();
	}

	/// <summary>
	/// Dead characters are still updated each frame; anyone with health above zero counts as alive,
	/// and an empty list counts as a loss.
	/// </summary>
	private void UpdateCharacters () {
		bool isDead = true;
		foreach (Character item in characters) {
			item.ManualUpdate ();

			if (item.health > 0) {
				isDead = false;
			}
		}
		if (isDead) {
			DidLose ();
		}
	}

	public void HealCharacter (Character character, float value) {
		character.Heal (value);
	}

	/// <summary>
	/// Copies the list, sorts it by Character's own comparison, keeps the living and heals the
	/// first N of them; with fewer living than N it heals them all.
	/// </summary>
	public void HealMostInjuredCharacters (int numberOfCharactersToHeal, float valueToHeal) {

		List<Character> sorted = new List<Character> (characters);
		sorted.Sort ();

		List<Character> sortedLiving = new List<Character> ();

		foreach (Character character in sorted) {
			if (!character.isDead) {
				sortedLiving.Add (character);
			}
		}

		for (int i = 0; i < numberOfCharactersToHeal && i < sortedLiving.Count; i++) {
			Character ch = sortedLiving [i];
			ch.Heal (valueToHeal);
		}
	}

	public int NumberOfAliveCharacters () {
		int number = 0;
		for ( int i = 0 ; i < characters.Count ; i++ ) {
			Character ch = characters [i];
			if (!ch.isDead) {
				number++;
			}
		}
		return number;
	}

	/// <summary>
	/// When nobody is alive it returns characters[0] instead of null.
	/// </summary>
	public Character RandomAliveCharacter () {
		List<Character> livingList = new List<Character> ();
		for ( int i = 0 ; i < characters.Count ; i++ ) {
			Character ch = characters [i];
			if (!ch.isDead) {
				livingList.Add (ch);
			}
		}

		if (livingList.Count < 1) {
			return characters [0];
		}

		return livingList [Random.Range (0, livingList.Count)];
	}

	/// <summary>
	/// Returns null when no one is alive.
	/// </summary>
	public Character MostDamagedCharacter () {
		List<Character> list = MostDamagedCharactersList ();
		if (list != null && list.Count > 0) {
			return list [0];
		}
		return null;
	}

	/// <summary>
	/// Uses the same sort as HealMostInjuredCharacters, but returns null rather than an empty list
	/// when no one is alive.
	/// </summary>
	public List<Character> MostDamagedCharactersList () {

		List<Character> sorted = new List<Character> (characters);
		sorted.Sort ();

		List<Character> sortedLiving = new List<Character> ();

		foreach (Character character in sorted) {
			if (!character.isDead) {
				sortedLiving.Add (character);
			}
		}
		if (sortedLiving.Count > 0)
			return sortedLiving;
		return null;
	}

	public void TogglePause () {
		paused = !paused;
	}

	public void SetPause (bool didPause) {
		paused = didPause;
	}

	public void LoadBoss (int index) {
		InnerBoss ib = InnerBoss.BossAtIndex (index);
		boss.Configure (ib);
	}

	public void DidWin () {
		SoundManager.sharedInstance.PlayVictoryFanfare ();
		finished = true;
		// Overheal is shown as a percentage of total healing, so 200 healed with 50 overheal shows
		// 25; zero healing shows 0.
		UIManager.sharedInstance.UpdateHealAmountTexts (healAmount, healAmount > 0 ? (int) ((float) overhealAmount / healAmount * 100) : 0, manaSpent);
		UIManager.sharedInstance.ShowWinPanel ();

		// Talent and spell rewards are checked before IncreaseBossCount because both compare
		// selectedBossIndex with lastBossKilled and would report nothing once it advances.
		if (GlobalState.sharedInstance.DidUnlockTalentForKillingBoss ()) {
			GlobalState.sharedInstance.GainTalentPoint ();
			UIManager.sharedInstance.ShowTutorialPanel ();
			UIManager.sharedInstance.tutorialAlertText.font = ResourceProvider.sharedInstance.LocalizedFont ();
			UIManager.sharedInstance.tutorialAlertText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue ("Gameplay.TalentGained");
		}

		List<Spell> spellList = GlobalState.sharedInstance.SpellListForKillingBoss ();
		if (spellList.Count > 0) {
			HandleGainSpells (spellList);
		}
		// A tutorial win only clears tutorial mode and does not advance boss progress.
		if (GlobalState.sharedInstance.tutorialMode) {
			GlobalState.sharedInstance.tutorialMode = false;
		} else {
			GlobalState.sharedInstance.IncreaseBossCount ();
		}
		GlobalState.sharedInstance.SaveState ();

		// Runs after the count update, so a first-time kill is already in lastBossKilled.
		CheckLastBoss ();
	}

	private void HandleGainSpells (List<Spell> spellList) {
		foreach (Spell spell in spellList) {
			UIManager.sharedInstance.ShowSpellGainedAlert (spell);
		}
	}

	public void DidLose () {
		SoundManager.sharedInstance.PlayLosingFanfare ();
		finished = true;
		// Losses always report a zero overheal percentage.
		UIManager.sharedInstance.UpdateHealAmountTexts (healAmount, 0, manaSpent);
		UIManager.sharedInstance.ShowLosePanel ();
	}

	public void AddHealAmount (int value) {
		healAmount += value;
	}

	public void AddOverhealAmount (int value) {
		overhealAmount += value;
	}

	public void AddManaSpentAmount (int value) {
		manaSpent += value;
	}

	/// <summary>
	/// Draws up to 50 random characters looking for a living one without this effect type, and not
	/// a tank when tanks are excluded; if none is found it returns without applying anything. The
	/// draw before the loop is always replaced by the loop's first draw.
	/// </summary>
	public void ApplyHarmfulFrameEffectToRandomCharacter (FrameEffect effect, bool appliesToTanks) {
		int aliveCharacters = NumberOfAliveCharacters();
		if (aliveCharacters > 0) {
			Character ch = RandomAliveCharacter ();
			bool hasIt = true;
			int i = 0;
			while (hasIt) {
				ch = RandomAliveCharacter ();
				i++;
				if (i > 50) {
					return;
				}
				if (ch.isDead) {
					continue;
				}
				if (ch.frame.HasFrameEffectOfType (effect.type) != null) {
					continue;
				}
				if (!appliesToTanks && ch.role == CharacterRole.Tank) {
					continue;
				}
				hasIt = false;
			}

			ch.AddHarmfulFrameEffect (effect);
		}
	}

	/// <summary>
	/// Builds one effect per eligible character through FrameEffect.FrameEffectOfType.
	/// </summary>
	public void ApplyHarmfulFrameEffectToAllCharacters (FrameEffectType type, bool appliesToTanks) {
		foreach (Character ch in characters) {
			if (!ch.isDead) {
				if (ch.frame.HasFrameEffectOfType (type) != null) {
					continue;
				}
				if (!appliesToTanks && ch.role == CharacterRole.Tank) {
					continue;
				}
				ch.AddHarmfulFrameEffect (FrameEffect.FrameEffectOfType (type));
			}
		}
	}

	/// <summary>
	/// The same 50-try search, also skipping characters that carry toIgnore; unlike
	/// ApplyHarmfulFrameEffectToRandomCharacter it does not first check that anyone is alive.
	/// </summary>
	public void ApplyHarmfulFrameEffectToRandomCharacterAvoidingFrameEffect (FrameEffect effect, FrameEffectType toIgnore, bool appliesToTanks) {
		Character ch = RandomAliveCharacter ();
		bool hasIt = true;
		int i = 0;
		while (hasIt) {
			ch = RandomAliveCharacter ();
			i++;
			if (i > 50) {
				return;
			}
			if (ch.isDead) {
				continue;
			}
			if (ch.frame.HasFrameEffectOfType (toIgnore) != null) {
				continue;
			}
			if (ch.frame.HasFrameEffectOfType (effect.type) != null) {
				continue;
			}
			if (!appliesToTanks && ch.role == CharacterRole.Tank) {
				continue;
			}
			hasIt = false;
		}

		ch.AddHarmfulFrameEffect (effect);
	}

	/// <summary>
	/// True only at exactly three consecutive SlowHeal casts; a fourth makes it false until another
	/// spell type resets the count.
	/// </summary>
	public bool ThirdSpellcastIsHeal () {
		return (healCounter == 3);
	}

	public void DidCastSpellOfType (SpellType type) {
		if (type == SpellType.SlowHeal) {
			healCounter++;
		} else {
			ResetHealCastCounter ();
		}
	}

	public void ResetHealCastCounter () {
		healCounter = 0;
	}

	public void ApplySpellDirectlyToCharacter (Spell spell, Character character) {
		character.AddSpell (spell);
	}

	public void CharacterDidDie(Character c)
	{
		boss.innerBoss.CharacterDidDie (c);
	}

	/// <summary>
	/// Checks dead characters too.
	/// </summary>
	public bool HasAnyFrameEffectOfType (FrameEffectType type) {
		foreach (Character character in characters) {
			if (character.frame.HasFrameEffectOfType (type) != null) {
				return true;
			}
		}
		return false;
	}

	private void CheckLastBoss () {
		// Reached after IncreaseBossCount; the alert shows only when boss 14 is both the selected
		// boss and the furthest killed.
		if (GlobalState.sharedInstance.lastBossKilled == 14 && GlobalState.sharedInstance.selectedBossIndex == 14) {
			UIManager.sharedInstance.ShowGameOverAlert ();
		}
	}
}
