/*
 * Holds the player's lasting progress: furthest boss killed, equipped spells, learned talents and
 * spare talent points, plus session flags for the chosen boss, tutorial and debug mode.
 * sharedInstance loads it lazily from the save file on first access and falls back to defaults.
 * SaveState writes it as XML in the editors and on two Windows platforms, and through
 * BinaryFormatter elsewhere, where only the four values in GetObjectData are kept. Spell unlocks,
 * talent points and map states all derive from lastBossKilled and selectedBossIndex, while
 * volumes, frame rate and the first-launch flag live in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SmartLocalization;

[System.Serializable]
public class GlobalState : ISerializable {

	public static int SAVEGAME_VERSION = 1;
	public static double luckyHealsCooldown = 10;
	public static float combatWoundsModifier = 1.3f;
	public static int tripleHealTargetsBeyondFirst = 2;
	public static int secondBreathManaGainedAmount = 150;

	private static string saveFileName = "047.bin" ;

	private static GlobalState hiddenInstance ;

	/// <summary>
	/// LoadState returns null when the file is missing or unreadable, so first access then gets a
	/// fresh default state, which is not written until something calls SaveState.
	/// </summary>
	public static GlobalState sharedInstance {
		get {
			if( hiddenInstance == null ){
				hiddenInstance = GlobalState.LoadState() ;
				if( hiddenInstance == null ) hiddenInstance = new GlobalState() ;
			}
			return hiddenInstance ;
		}
	}

	/// <summary>
	/// XML names for these fields; the binary path uses the keys in GetObjectData instead.
	/// </summary>
	[XmlArray("Spells")]
    public SpellType[] currentlySelectedSpells;
    public int selectedBossIndex;
	public bool tutorialMode;
	public bool debugMode;
	[XmlArray("Talents")]
	public int[] learnedTalents;
	[XmlAttribute ("TalentPointsAvailable")]
	public int talentPointsAvailable;
    [XmlAttribute ("LastBossKilled")]
    public int lastBossKilled;

    /// <summary>
    /// Defaults: no boss killed (-1), SlowHeal and Renew in the first two of four spell slots, and
    /// eight talent slots all unlearned.
    /// </summary>
    GlobalState () {
        lastBossKilled = -1;
        currentlySelectedSpells = new SpellType[] { SpellType.SlowHeal, SpellType.Renew, SpellType.None , SpellType.None };
		learnedTalents = new int[8];
		talentPointsAvailable = 0;
    }

	/// <summary>
	/// Binary deserialization constructor; selectedBossIndex, tutorialMode and debugMode are not
	/// stored, so they come back as 0 and false.
	/// </summary>
	public GlobalState (SerializationInfo info, StreamingContext ctxt) {
		lastBossKilled = (int) info.GetValue ("lastBoss", typeof(int));
		currentlySelectedSpells = (SpellType[]) info.GetValue ("spells", typeof(SpellType[]));
		learnedTalents = (int[]) info.GetValue ("talents", typeof(int[]));
		talentPointsAvailable = (int) info.GetValue ("talentPoints", typeof(int));
	}

    public void SaveState () {
		using(StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/" + saveFileName)){
			// This platform test must match the one in LoadState, since each side reads only its
			// own format.
			if( 	Application.platform == RuntimePlatform.WP8Player
				||	Application.platform == RuntimePlatform.WSAPlayerARM
				||	Application.platform == RuntimePlatform.OSXEditor
				||	Application.platform == RuntimePlatform.WindowsEditor
			){
				XmlSerializer xmlWriter = new XmlSerializer( typeof(GlobalState) ) ;
				xmlWriter.Serialize( sw, this ) ;
			} else {
				BinaryFormatter binaryWriter = new BinaryFormatter ();
				binaryWriter.Serialize( sw.BaseStream, this) ;
			}
			sw.Close() ;
		}
    }

    /// <summary>
    /// Before reading the file it attaches the language manager to the ResourceProvider object and
    /// loads the language, so text is ready even when no save exists. Any exception is logged and
    /// yields null.
    /// </summary>
    public static GlobalState LoadState () {

		LanguageManager languageManager = LanguageManager.Instance ;
		languageManager.transform.SetParent( ResourceProvider.sharedInstance.gameObject.transform ) ;
		ResourceProvider.sharedInstance.languageManager = languageManager ;
		ResourceProvider.sharedInstance.LoadLanguage () ;

		try {
			using(StreamReader sr = new StreamReader(Application.persistentDataPath + "/" + saveFileName)){
				GlobalState loadedState = null;
				if( 	Application.platform == RuntimePlatform.WP8Player
					||	Application.platform == RuntimePlatform.WSAPlayerARM
					||	Application.platform == RuntimePlatform.OSXEditor
					||	Application.platform == RuntimePlatform.WindowsEditor
				){
					XmlSerializer xmlReader = new XmlSerializer (typeof(GlobalState)) ;
					loadedState = xmlReader.Deserialize(sr.BaseStream) as GlobalState ;
				} else {
					BinaryFormatter binaryReader = new BinaryFormatter();
					loadedState = (GlobalState)binaryReader.Deserialize(sr.BaseStream) ;
				}
				return loadedState;
			}
		} catch (System.Exception e) {
			Debug.Log (e);
			return null ;
		}
    }

	public void GetObjectData (SerializationInfo info, StreamingContext ctxt) {
		info.AddValue("lastBoss", lastBossKilled);
		info.AddValue ("spells", currentlySelectedSpells);
		info.AddValue ("talents", learnedTalents);
		info.AddValue ("talentPoints", talentPointsAvailable);
	}

    /// <summary>
    /// Replaces the whole selection with the given spells' types in order and saves at once.
    /// </summary>
    public void SetCurrentSpells (List<Spell> spells) {
        SpellType[] st = new SpellType[spells.Count];
        for (int c = 0; c < spells.Count; c++ ) {
            Spell spell = spells[c];
            st[c] = spell.type;
        }
        currentlySelectedSpells = st;
		SaveState ();
    }

    /// <summary>
    /// Each map holds five bosses. With lastBossKilled 6 and map 1, bossesBeatenBeforeIndex is 1,
    /// so slots 0 and 1 are Defeated, 2 is Unlocked, and 3 and 4 are Locked. A fresh save (-1) on
    /// map 0 unlocks only slot 0.
    /// </summary>
    public MapBossState[] BossesOnMapForMapIndex (int index) {
        int bossesBeatenBeforeIndex = lastBossKilled - 5 * index;
        MapBossState[] states = new MapBossState[5];
        for (int i = 0; i < 5; i++) {
            if (i <= bossesBeatenBeforeIndex) {
                states[i] = MapBossState.Defeated;
            } else if (i == bossesBeatenBeforeIndex + 1) {
                states[i] = MapBossState.Unlocked;
            } else {
                states[i] = MapBossState.Locked;
            }
        }

        return states; 
    }

    public List<Spell> AvailableSpells () {
        List<Spell> spellList = new List<Spell> ();
        // No boss order is defaults.
        spellList.Add(new Renew());
        spellList.Add(new GreaterHeal());
        // Order for rest of spells.
        InnerBossOrder lastBoss = (InnerBossOrder) lastBossKilled;

        // Compares enum values numerically; at -1, with nothing killed, only the two default
        // spells are offered.
        if (lastBoss >= InnerBossOrder.Corey) {
            spellList.Add(new HealingCircle());
        }
        if (lastBoss >= InnerBossOrder.Xyonia) {
            spellList.Add(new Dispel());
        }
        if (lastBoss >= InnerBossOrder.Dreadlord) {
            spellList.Add(new FlashHeal());
        }
        if (lastBoss >= InnerBossOrder.Firestrasz) {
            spellList.Add(new HealingSong());
        }
        if (lastBoss >= InnerBossOrder.Batchwerk) {
            spellList.Add(new AngelSpell());
        }
        if (lastBoss >= InnerBossOrder.Lucifer) {
            spellList.Add(new HolyShield());
        }
        if (lastBoss >= InnerBossOrder.Xxeamna) {
            spellList.Add(new HolySeal());
        }
        if (lastBoss >= InnerBossOrder.Mushroom) {
            spellList.Add(new DoubleHeal());
        }
        if (lastBoss >= InnerBossOrder.Dreamrunner) {
            spellList.Add(new Soulwell());
        }

        return spellList;
    }

    public void IncreaseBossCount () {
        // Advances only when the selected boss is the next unbeaten one, so replays leave progress
        // unchanged; the analytics event name counts kills from 1.
        if (selectedBossIndex == (lastBossKilled + 1)) {
            lastBossKilled++;
			string bossName = "Killed boss " + (lastBossKilled + 1);
			UnityEngine.Analytics.Analytics.CustomEvent (bossName, null);
        }
    }

    public List<Spell> SpellListForKillingBoss () {
        InnerBossOrder selectedBoss = (InnerBossOrder) selectedBossIndex;
        List<Spell> addedSpells = new List<Spell>();
        // Returns an empty list for bosses already beaten; otherwise it adds at most one spell,
        // the one AvailableSpells gates on the same boss.
        if (selectedBoss <= (InnerBossOrder) lastBossKilled) {
            return addedSpells;
        }

        if (selectedBoss == InnerBossOrder.Corey) {
            addedSpells.Add(new HealingCircle());
        }
        if (selectedBoss == InnerBossOrder.Xyonia) {
            addedSpells.Add(new Dispel());
        }
        if (selectedBoss == InnerBossOrder.Dreadlord) {
            addedSpells.Add(new FlashHeal());
        }
        if (selectedBoss == InnerBossOrder.Firestrasz) {
            addedSpells.Add(new HealingSong());
        }
        if (selectedBoss == InnerBossOrder.Batchwerk) {
            addedSpells.Add(new AngelSpell());
        }
        if (selectedBoss == InnerBossOrder.Lucifer) {
            addedSpells.Add(new HolyShield());
        }
        if (selectedBoss == InnerBossOrder.Xxeamna) {
            addedSpells.Add(new HolySeal());
        }
        if (selectedBoss == InnerBossOrder.Mushroom) {
            addedSpells.Add(new DoubleHeal());
        }
        if (selectedBoss == InnerBossOrder.Dreamrunner) {
            addedSpells.Add(new Soulwell());
        }

        return addedSpells;
    }


	public bool DidUnlockTalentForKillingBoss () {
		int selectedBoss = selectedBossIndex;
		// First-time kills of bosses 0, 2, 4, 7, 9 and 12 grant a point; these match the
		// thresholds in TalentPointsAtLastBossKilled, so a reset recomputes the same total.
		if (selectedBoss <= lastBossKilled) {
			return false;
		}

		bool did = false;

		if (
			selectedBoss == 0 ||
			selectedBoss == 2 ||
			selectedBoss == 4 ||
			selectedBoss == 7 ||
			selectedBoss == 9 ||
			selectedBoss == 12
			) {
			did = true;
		}

		return did;
	}


	public bool TalentOfTypeLearned (TalentType type) {
		// TalentType is used directly as an index into the eight-slot learnedTalents array.
		return learnedTalents [(int)type] > 0;
	}

	/// <summary>
	/// Does not itself check talentPointsAvailable or prerequisites.
	/// </summary>
	public void LearnTalentOfType (TalentType type) {
		talentPointsAvailable--;
		learnedTalents [(int)type] = 1;
	}

	/// <summary>
	/// Unlisted types return an empty string.
	/// </summary>
	public string LongDescriptionForTalent (TalentType type) {
		string desc = string.Empty;

		switch (type) {
		case TalentType.LuckyHeals:
			desc = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.LuckyHeals");
			break;
		case TalentType.RapidMind:
			desc = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.RapidMind");
			break;
		case TalentType.FocusedHealing:
			desc = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.FocusedHealing");
			break;
		case TalentType.Invigoration:
			desc = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.Invigoration");
			break;
		case TalentType.ExpansiveCircle:
			desc = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.ExpansiveCircle");
			break;
		case TalentType.TripleHeal:
			desc = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.TripleHeal");
			break;
		case TalentType.SecondBreath:
			desc = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.SecondBreath");
			break;
		case TalentType.CombatWounds:
			desc = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.CombatWounds");
			break;
		default:
			break;
		}
		return desc;
	}

	/// <summary>
	/// The same lookup as LongDescriptionForTalent, with a .Name suffix on each key.
	/// </summary>
	public string TitleForTalent (TalentType type) {
		string title = string.Empty;

		switch (type) {
		case TalentType.LuckyHeals:
			title = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.LuckyHeals.Name");
			break;
		case TalentType.RapidMind:
			title = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.RapidMind.Name");
			break;
		case TalentType.FocusedHealing:
			title = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.FocusedHealing.Name");
			break;
		case TalentType.Invigoration:
			title = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.Invigoration.Name");
			break;
		case TalentType.ExpansiveCircle:
			title = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.ExpansiveCircle.Name");
			break;
		case TalentType.TripleHeal:
			title = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.TripleHeal.Name");
			break;
		case TalentType.SecondBreath:
			title = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.SecondBreath.Name");
			break;
		case TalentType.CombatWounds:
			title = ResourceProvider.sharedInstance.languageManager.GetTextValue("Talent.CombatWounds.Name");
			break;
		default:
			break;
		}
		return title;
	}

	public bool HasLearnedTalents () {
		bool has = false;
		for (int i = 0; i < learnedTalents.Length; i++) {
			if (learnedTalents [i] > 0) {
				has = true;
				break;
			}
		}
		return has;
	}

	public int HasLearnedNumberOfTalents () {
		int num = 0;
		for (int i = 0; i < learnedTalents.Length; i++) {
			if (learnedTalents [i] > 0) {
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// The first three talents have no requirement; later ones need a given earlier talent, a total
	/// count, or both, so SecondBreath needs three talents including LuckyHeals. Unlisted types
	/// return false.
	/// </summary>
	public bool PrerequisitesFilledForTalent (TalentType type) {
		bool filled = false;

		switch (type) {
		case TalentType.LuckyHeals:
			filled = true;
			break;
		case TalentType.RapidMind:
			filled = true;
			break;
		case TalentType.FocusedHealing:
			filled = true;
			break;
		case TalentType.Invigoration:
			filled = TalentOfTypeLearned(TalentType.RapidMind);
			break;
		case TalentType.ExpansiveCircle:
			filled = HasLearnedNumberOfTalents() >= 2;
			break;
		case TalentType.TripleHeal:
			filled = (HasLearnedNumberOfTalents() >= 2) && TalentOfTypeLearned(TalentType.FocusedHealing);
			break;
		case TalentType.SecondBreath:
			filled = (HasLearnedNumberOfTalents() >= 3) && TalentOfTypeLearned(TalentType.LuckyHeals);
			break;
		case TalentType.CombatWounds:
			filled = (HasLearnedNumberOfTalents() >= 3) && TalentOfTypeLearned(TalentType.ExpansiveCircle);
			break;
		default:
			break;
		}

		return filled;
	}

	/// <summary>
	/// Besides clearing talents and resetting the spell slots, it rolls progress back two bosses,
	/// not below -1, and recomputes points from that, so lastBossKilled 5 becomes 3, giving 2
	/// points.
	/// </summary>
	public void ResetTalents () {
		learnedTalents = new int[8];

		lastBossKilled = Mathf.Max (-1, lastBossKilled - 2);
		talentPointsAvailable = TalentPointsAtLastBossKilled();
		currentlySelectedSpells = new SpellType[] { SpellType.SlowHeal, SpellType.Renew, SpellType.None , SpellType.None };

		SaveState ();
	}

	public void GainTalentPoint () {
		talentPointsAvailable++;
	}

	/// <summary>
	/// Points equal the number of thresholds 0, 2, 4, 7, 9 and 12 reached, so 8 gives 4.
	/// </summary>
	public int TalentPointsAtLastBossKilled () {
		int points = 0;

		if (lastBossKilled >= 0) {
			points = 1;
		}

		if (lastBossKilled >= 2) {
			points = 2;
		}

		if (lastBossKilled >= 4) {
			points = 3;
		}

		if (lastBossKilled >= 7) {
			points = 4;
		}

		if (lastBossKilled >= 9) {
			points = 5;
		}

		if (lastBossKilled >= 12) {
			points = 6;
		}

		return points;
	}

	public void ResetGlobalState () {
		// Replaces the cached instance and saves the defaults; the object this is called on keeps
		// its old values, so later reads must go through sharedInstance.
		hiddenInstance = new GlobalState ();
		hiddenInstance.SaveState ();
	}

	public void LoadSettings () {
		float musicVol = 0.0f;
		float soundVol = 0.0f;
		int qualityInt = 0;

		// Saved values are read only when the Settings key exists; otherwise both volumes default
		// to half and quality to 1.
		if (PlayerPrefs.HasKey ("Settings")) {
			musicVol = PlayerPrefs.GetFloat ("MusicVolume");
			soundVol = PlayerPrefs.GetFloat ("SoundVolume");
			qualityInt = PlayerPrefs.GetInt ("QualityFocused");
		} else {
			musicVol = 0.5f;
			soundVol = 0.5f;
			qualityInt = 1;
		}

		SoundManager.sharedInstance.source.volume = musicVol;
		SoundManager.sharedInstance.soundEffectsSource.volume = soundVol;
		SoundManager.sharedInstance.soundEffectsSourceSecondary.volume = soundVol;

		// Quality above zero targets 60 frames per second, otherwise 20.
		Application.targetFrameRate = (qualityInt > 0)? 60 : 20;
	}

	public bool IsFirstLaunch () {
		bool isFirst = false;
		// Stores a marker value on the first call, so only the first call per install returns
		// true.
		int first = PlayerPrefs.GetInt ("firstLaunch");
		if (first != 9000) {
			isFirst = true;
			PlayerPrefs.SetInt ("firstLaunch", 9000);
			PlayerPrefs.Save ();
		}
		return isFirst;
	}
}
