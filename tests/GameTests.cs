// One test a job of the game, played through the example's scenes and commands.
using UnityEngine;
using Xunit;

public class GameTests : TestGame {
	/// <summary>
	/// Texts are looked up through the loaded language, so the assertions follow whatever language
	/// the game has loaded instead of hard-coding English.
	/// </summary>
	static string T (string key) {
		return ResourceProvider.sharedInstance.languageManager.GetTextValue(key);
	}

	/// <summary>
	/// Read fresh on each use because Restart clears the shared GlobalState, and a cached reference
	/// would keep pointing at the old object.
	/// </summary>
	static GlobalState State {
		get { return GlobalState.sharedInstance; }
	}

	// A save with progress, as if bosses up to lastBossKilled had been beaten.
	static void Progress (int lastBossKilled) {
		// Two seconds carry the splash through to the main menu, as the splash test shows, so the
		// commands after Progress start from that menu.
		Run("wait 2");
		State.lastBossKilled = lastBossKilled;
		// Without this write, the values live only in memory and a Restart would lose them.
		State.SaveState();
	}

	[Fact]
	public void SplashGoesToTheMainMenu () {
		// One second is still the splash; only the second wait below reaches the menu.
		Assert.DoesNotContain("MainMenu", Run("wait 1"));
		string shown = Run("wait 1\nshow");
		Assert.Contains("-- scene MainMenu", shown);
		Assert.Contains("music: themeMusic", shown);
		// The menu's texts appear in the show output as indented lines of their own, hence the
		// surrounding newline and spaces.
		Assert.Contains("\n  " + T("MainMenu.Play") + "\n", shown);
		Assert.Contains("controls: Play Tutorial Talents Settings RemoveAds", shown);
	}

	[Fact]
	public void PlayShowsTheFirstBossOnTheMap () {
		string shown = Run("wait 2\nclick Play\nshow");
		Assert.Contains("scene: MapScene", shown);
		Assert.Contains(InnerBoss.BossAtIndex(0).name, shown);
		// A fresh save has no boss killed, so boss 0 is open and boss 1 is locked.
		Assert.Contains("0=mapSkull 1=mapSkullLocked", shown);
		Assert.Contains("[ad] interstitial shown", shown);
		// With no progress, the right arrow leaves the same boss and skulls in place.
		shown = Run("click RightArrow\nshow");
		Assert.Contains(InnerBoss.BossAtIndex(0).name, shown);
		Assert.Contains("0=mapSkull 1=mapSkullLocked", shown);
		Assert.Contains("-- scene Spellbook", Run("click Continue"));
		Assert.Equal(0, State.selectedBossIndex);
	}

	[Fact]
	public void SettingsAreSavedAndComeBack () {
		Run("wait 2\nclick Settings\nslide Music 0.2");
		// The music slider applies the volume at once, before Close.
		Assert.Equal(0.2f, SoundManager.sharedInstance.source.volume);
		// The sound slider is given -2 and later reads back as 0.00, so out-of-range input ends at
		// the bottom.
		Run("toggle Battery on\nslide Sound -2\nclick Close");
		// The saved values are checked after Close.
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(0, PlayerPrefs.GetInt("QualityFocused"));
		Assert.Equal(20, Application.targetFrameRate);
		Restart();
		string shown = Run("wait 2\nclick Settings\nshow");
		// The panel reads its values back from the save after the restart.
		Assert.Contains("Battery=on Quality=off Music=0.20 Sound=0.00", shown);
		Assert.Equal(0.2f, SoundManager.sharedInstance.source.volume);
		// At 20 frames a second each frame runs two or three fixed steps: one back press only closes the settings.
		Assert.DoesNotContain("-- the game quit", Run("key Escape"));
		Assert.DoesNotContain("Music=", Run("show"));
		// With the settings closed, the next back press quits from the menu.
		Assert.Contains("-- the game quit", Run("key Escape"));
	}

	[Fact]
	public void ResetProgressAfterConfirming () {
		Progress(3);
		// The first Reset click only shows the confirmation text; progress is still 3.
		string shown = Run("click Settings\nclick Reset\nshow");
		Assert.Contains(T("Settings.ProgressReset"), shown);
		Assert.Equal(3, State.lastBossKilled);
		// The second click confirms, and the restart below shows the reset was saved.
		Run("click Reset");
		Restart();
		Run("wait 2");
		Assert.Equal(-1, State.lastBossKilled);
	}

	[Fact]
	public void LearnedTalentIsSaved () {
		Run("wait 2");
		// Set in memory only; learning below spends it and saves it.
		State.talentPointsAvailable = 1;
		string shown = Run("click Talents\nclick Talent2\nshow\nclick Learn\nshow");
		Assert.Contains(State.TitleForTalent(TalentType.FocusedHealing), shown);
		Assert.Contains("Talent2=focusedHealing ", shown);
		Restart();
		Run("wait 2");
		Assert.True(State.TalentOfTypeLearned(TalentType.FocusedHealing));
		Assert.Equal(0, State.talentPointsAvailable);
	}

	[Fact]
	public void MapSelectsBossesAndChangesMaps () {
		// Bosses 0 to 6 beaten, so boss 7 is the one selected on entering the map.
		Progress(6);
		string shown = Run("click Play\nshow");
		Assert.Contains(InnerBoss.BossAtIndex(7).name, shown);
		Assert.Contains("LeftArrow Back Continue 5=mapSkullDefeated 6=mapSkullDefeated 7=mapSkull 8=mapSkullLocked", shown);
		Assert.All(State.BossesOnMapForMapIndex(2), s => Assert.Equal(MapBossState.Locked, s));
		// Clicking a locked skull does not select that boss.
		Assert.DoesNotContain(InnerBoss.BossAtIndex(8).name, Run("click 8\nshow"));
		Assert.Contains("Map=map1", Run("click LeftArrow\nclick RightArrow\nshow"));
		// Going back a map and clicking skull 3 selects an already beaten boss.
		shown = Run("click LeftArrow\nclick 3\nshow");
		Assert.Contains(InnerBoss.BossAtIndex(3).name, shown);
		Assert.Contains("4=mapSkullDefeated", shown);
		Assert.Contains("-- scene Spellbook", Run("click Continue"));
		Assert.Equal(3, State.selectedBossIndex);
	}

	[Fact]
	public void SpellbookRefusesARegularSpellInTheUltimateSlot () {
		// Beating boss 0 makes the healing circle available, as the won-fight test shows.
		Progress(0);
		// Slot3 is the ultimate slot and rejects a regular spell, staying empty.
		string shown = Run("click Play\nclick Continue\nclick NextPage\ndrag TopSpell Slot3\nshow");
		Assert.Contains(T("Spellbook.CannotRegularToUltimate"), shown);
		Assert.Contains("Slot3=emptyUltimateSpellSprite", shown);
		// Close dismisses the message; Slot2 then accepts the same spell.
		shown = Run("click Close\ndrag TopSpell Slot2\nshow");
		Assert.DoesNotContain(T("Spellbook.CannotRegularToUltimate"), shown);
		Assert.Contains("Slot2=healingCircleSprite", shown);
		Assert.Contains("-- scene LoadingScene", Run("click Continue"));
		Restart();
		Run("wait 2");
		// The choice made in the spellbook is saved when leaving for the fight.
		Assert.Equal(SpellType.HealingCircle, State.currentlySelectedSpells[2]);
	}

	[Fact]
	public void TappedFrameGetsTheCastHeals () {
		Fight(0);
		// Half health leaves room for the heal to show.
		GameState.sharedInstance.characters[0].health = 50;
		string shown = Run("tap Tank1\nclick Spell0\nshow");
		Assert.Contains("Tank1 50/100 selected", shown);
		Assert.Contains("CastBar", shown);
		Assert.Contains("Spell0Fill", shown);
		shown = Run("wait 2.5\nshow");
		// The health is matched loosely because the fight keeps running during the cast; the +40
		// is the heal landing.
		Assert.Matches(@"Tank1 \d+/100 selected.* \+40", shown);
		// Mana starts at 1000 and drops by the cost of GreaterHeal.
		Assert.Contains((1000 - new GreaterHeal().cost) + "/1000", shown);
		Assert.Contains("[Renew]", Run("click Spell1\nshow"));
	}

	[Fact]
	public void PauseAndResume () {
		Fight(0);
		string shown = Run("click Pause\nshow");
		Assert.Contains("\n  " + T("Gameplay.Paused") + "\n", shown);
		Assert.True(GameState.sharedInstance.paused);
		// Identical output after five seconds means nothing advances while paused.
		Assert.Equal(shown, Run("wait 5\nshow"));
		Assert.DoesNotContain("\n  " + T("Gameplay.Paused") + "\n", Run("click Resume\nshow"));
		Assert.False(GameState.sharedInstance.paused);
	}

	[Fact]
	public void InfoAlertShowsTheDebuffsAndTheBackKeyClosesIt () {
		// Boss 14 has at least two debuffs, both checked below.
		Fight(14);
		InnerBoss boss = GameState.sharedInstance.boss.innerBoss;
		string shown = Run("click Info\nshow");
		Assert.Contains(boss.debuffString, shown);
		Assert.Contains("DebuffImage0=" + boss.debuffSprite.name, shown);
		Assert.Contains(boss.debuffString1, shown);
		Assert.Contains("DebuffImage1=" + boss.debuffSprite1.name, shown);
		Assert.True(GameState.sharedInstance.paused);
		// Back closes the alert and unpauses; a second back opens the pause menu.
		Assert.DoesNotContain(boss.debuffString, Run("key Escape\nshow"));
		Assert.False(GameState.sharedInstance.paused);
		Assert.Contains("\n  " + T("Gameplay.Paused") + "\n", Run("key Escape\nshow"));
		// A three-debuff alert after a two-debuff one shows its third image again.
		Run("click Resume");
		GameState.sharedInstance.LoadBoss(9);
		Assert.Contains("DebuffImage2=" + GameState.sharedInstance.boss.innerBoss.debuffSprite2.name, Run("click Info\nshow"));
	}

	[Fact]
	public void DispelTakesACurseOff () {
		Progress(1);
		// Set before Fight, because the fight takes its spells from the global state.
		State.currentlySelectedSpells[2] = SpellType.Dispel;
		Fight(1);
		GameState.sharedInstance.characters[1].AddHarmfulFrameEffect(FrameEffect.FrameEffectOfType(FrameEffectType.Plague));
		Assert.Contains("Healer1 100/100 [Plague]", Run("show"));
		string shown = Run("tap Healer1\nclick Spell2\nshow");
		// After the dispel nothing is left in brackets after the frame.
		Assert.Matches(@"Healer1 \d+/100 selected\n", shown);
		Assert.Contains("Spell2=dispelSprite", shown);
	}

	[Fact]
	public void WonFightUnlocksTheNextBossAndItsSpell () {
		Fight(0);
		Run("tap Tank1");
		// Every third pass casts Spell1 and waits 1.5 s, the others cast Spell0 and wait 3 s; for
		// example passes 0, 1, 2 give Spell1, Spell0, Spell0. The loop stops when the fight
		// finishes, or after 60 passes.
		for (int i = 0; i < 60 && !GameState.sharedInstance.finished; i++) {
			Run(i % 3 == 0 ? "click Spell1\nwait 1.5" : "click Spell0\nwait 3");
		}
		string shown = Run("show");
		Assert.Contains(T("Gameplay.YouWin"), shown);
		Assert.Contains(T("Gameplay.TalentGained"), shown);
		Assert.Contains("SpellImage=healingCircleSprite", shown);
		// Three Continues lead from the win screen back to the map, where boss 1 is now open.
		shown = Run("click Continue\nclick Continue\nclick Continue\nshow");
		Assert.Contains(InnerBoss.BossAtIndex(1).name, shown);
		Assert.Contains("0=mapSkullDefeated 1=mapSkull ", shown);
		Restart();
		Run("wait 2");
		Assert.Equal(0, State.lastBossKilled);
		Assert.Equal(1, State.talentPointsAvailable);
	}

	[Fact]
	public void LostFightCanBeRetriedOrQuit () {
		Run("wait 2");
		State.currentlySelectedSpells[3] = SpellType.Soulwell;
		Fight(14);
		// The party falls while Soulwell still runs.
		Run("tap Dps1\nclick Spell3\nwait 3");
		// Damage of 1000 to each character, unmodified by effects.
		GameState.sharedInstance.characters.ForEach(c => c.TakeUnmodifiedDamage(1000f));
		string shown = Run("wait 2\nshow");
		Assert.Contains(T("Gameplay.YouLose"), shown);
		// Retry reloads the fight with the party at full health.
		shown = Run("click Retry\nshow");
		Assert.Contains("-- scene LoadingScene", shown);
		Assert.DoesNotContain(T("Gameplay.YouLose"), shown);
		Assert.Contains("Tank1 100/100", shown);
		Run("wait 120");
		Assert.Contains("-- scene MainMenu", Run("click Quit"));
	}

	[Fact]
	public void TutorialStepsAdvance () {
		string shown = Run("wait 2\nclick Tutorial\nshow");
		Assert.Contains(T("Tutorial.Step0"), shown);
		// Steps 1 to 4 each appear on Continue, and the game stays paused through them.
		for (int step = 1; step <= 4; step++) {
			Assert.Contains(T("Tutorial.Step" + step), Run("click Continue\nshow"));
			Assert.True(GameState.sharedInstance.paused);
		}
		// The fifth Continue ends the tutorial and unpauses.
		Assert.DoesNotContain(T("Tutorial.Step4"), Run("click Continue\nshow"));
		Assert.False(GameState.sharedInstance.paused);
	}
}
