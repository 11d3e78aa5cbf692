using System.IO;
using UnityEngine;
using Xunit;
public class ZScratch : TestGame {
	[Fact]
	public void Dump () {
		var sb = new System.Text.StringBuilder();
		Run("wait 2");
		GlobalState.sharedInstance.lastBossKilled = 13;
		GlobalState.sharedInstance.currentlySelectedSpells = new SpellType[] { SpellType.SlowHeal, SpellType.Dispel, SpellType.FastHeal, SpellType.Soulwell };
		GlobalState.sharedInstance.SaveState();
		sb.Append(Run("click Play\nshow\nclick 13\nclick Continue\nshow\nkey Escape\nshow\nclick Continue\nclick Continue\nwait 1\nshow\nclick Info\nshow\nclick Continue\nshow\ntap Dps1\nclick Spell1\nwait 2\nshow\nclick Spell3\nwait 3\nshow\nkey Escape\nshow\nkey Escape\nkey Menu\nshow\nkey Escape\nshow\nclick Info\nkey Escape\nshow"));
		File.WriteAllText("/tmp/scratch/out1.txt", sb.ToString());
		sb.Clear();
		Fight(10);
		sb.Append(Run("show\ntap Boss\nclick Spell0\nwait 3\nshow\nclick Info\nshow"));
		File.WriteAllText("/tmp/scratch/out2.txt", sb.ToString());
		sb.Clear();
		Run("wait 1");
		GlobalState.sharedInstance.lastBossKilled = 13;
		Fight(14);
		GameState.sharedInstance.boss.TakeDamage(1e6f);
		sb.Append(Run("show\nclick Continue\nshow\nclick Continue\nshow"));
		File.WriteAllText("/tmp/scratch/out3.txt", sb.ToString());
	}
}
