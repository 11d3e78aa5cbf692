/*
 * Checks that the save survives a new game: values written by SaveState come back after Restart,
 * and a save folder holding an unreadable file starts from the default progress, talents and
 * spells.
 */
using System.IO;
using Xunit;

public class SaveTests : TestGame {

	[Fact]
	public void ProgressSurvivesARestart () {
		Run ("wait 3");
		GlobalState state = GlobalState.sharedInstance;
		state.lastBossKilled = 4;
		state.talentPointsAvailable = 2;
		// Learning RapidMind spends one of the two points given just above, which is why one point
		// is expected after the restart.
		state.LearnTalentOfType (TalentType.RapidMind);
		state.currentlySelectedSpells = new SpellType[] { SpellType.FastHeal, SpellType.Renew, SpellType.Dispel, SpellType.None };
		state.SaveState ();

		Restart ();
		Run ("wait 3");
		GlobalState loaded = GlobalState.sharedInstance;
		// Restart clears the shared instance, so a different object here proves the values were
		// read back from the save folder rather than kept in memory.
		Assert.NotSame (state, loaded);
		Assert.Equal (4, loaded.lastBossKilled);
		Assert.Equal (1, loaded.talentPointsAvailable);
		Assert.True (loaded.TalentOfTypeLearned (TalentType.RapidMind));
		Assert.False (loaded.TalentOfTypeLearned (TalentType.LuckyHeals));
		Assert.Equal (state.currentlySelectedSpells, loaded.currentlySelectedSpells);
	}

	[Fact]
	public void AnUnreadableSaveStartsFresh () {
		Directory.CreateDirectory (dataDir);
		// The folder has to exist before the write, because the constructor only sets the path and
		// does not create it.
		File.WriteAllText (Path.Combine (dataDir, "047.bin"), "not a save");
		Restart ();
		Run ("wait 3");
		GlobalState state = GlobalState.sharedInstance;
		Assert.Equal (-1, state.lastBossKilled);
		Assert.Equal (0, state.talentPointsAvailable);
		Assert.False (state.HasLearnedTalents ());
		Assert.Equal (new SpellType[] { SpellType.SlowHeal, SpellType.Renew, SpellType.None, SpellType.None }, state.currentlySelectedSpells);
	}
}
