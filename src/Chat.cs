/*
 * Plays a burst of fake chat after a fight. Win and loss requests pick a script, and each line is
 * built at once from a channel prefab with the localized font. A coroutine then attaches each line
 * to the scrolling content after its delay. A win has a three-in-ten chance of one of three fixed
 * scripts and otherwise draws 36 random lines; a loss always draws 30 random lines. The
 * showingChat flag is set by the first request, so later requests on the same component play
 * nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Chat : MonoBehaviour {

	/// <summary>
	/// Each prefab needs a Text component, which the matching AddLine method reads.
	/// </summary>
	public GameObject textLinePrefabRaid;
	public GameObject textLinePrefabYell;
	public GameObject textLinePrefabGuild;
	public GameObject textLinePrefabWhisper;
	
	/// <summary>
	/// Parent that each line joins once its delay has passed.
	/// </summary>
	public Transform contentTransform;

	/// <summary>
	/// Blocks overlapping scripts; set on the first win or loss request.
	/// </summary>
	bool showingChat;

	/// <summary>
	/// Sampled uniformly by index, so a name listed more than once comes up more often. For
	/// example, a name listed three times among 52 entries is drawn with chance 3/52 per pick.
	/// </summary>
	private string[] names = {
		"Tovrin", "Malvo", "Drusk", "Quell", "Pannik", "Vorsha", "Telmar", "Drusk", "Brugga",
		"Yarven", "Fennix", "Gulbo", "Drusk", "Wendrel", "Crispan", "Morwick", "Zephlin", "Ilvara",
		"Velmira", "Ruddock", "Grimbolt", "Pellan", "Hask", "Jorrum", "Bramwell", "Stonequill", "Orlaith", "Kessick",
		"Tamsel", "Wixley", "Dunmore", "Farrow", "Lisk", "Corvane", "Emberly", "Niv", "Holt", "Sorrel",
		"Varrig", "Sabeth", "Mossbeard", "Tannic", "Blightpaw", "Fernwhistle", "Calder", "Plinth", "Quorra", "Inkweasel",
		"Plumjelly", "Trask", "Widelens", "Merrow"
	};

	/// <summary>
	/// Messages for random win lines; any entry may be picked, and repeats are possible.
	/// </summary>
	private string[] winTexts = {
		"YES!", 
		"finally",
		"asdfghsdgdasgdashsd",
		"pwnt",
		"at last",
		"OMFG",
		"YESSSSSSSS",
		"!!!!!!!!!!!",
		"SCREAM",
		"i thought we won't ever kill it",
		"YES YES YES",
		"SO GOOOD",
		"WE GOT IT",
		"DAYM",
		"GOOD JOB",
		"gj!",
		"gz!!",
		"gz",
		"GZ",
		"hahaha",
		"zomg",
		"YES 1%",
		"YEAH",
		"OH YES",
		"NICE",
		"gzg",
		"GRATZZZZZZ",
		"SO DARKWING NICE",
		":DDDDDd",
		":D",
		"ress",
		"res plz",
		"too too",
		"HI MOM",
		"nice :)",
		"=D",
		"hahah",
		"=))))",
		"need itemz",
		"LOVE YOU ALL",
		"good",
		"i love",
		"gooooooooood",
		"healers are good",
		"wow at those skills",
		"WOW",
		"FINALLY YES",
		"GOGOGOGOG",
		"HERE WE GO",
		"YISS",
		"DOWN YOU GO DARKHAT",
		"wpic!!!!!!!!1",
		"epic!@"
	};

	
	/// <summary>
	/// Messages for random loss lines, picked the same way.
	/// </summary>
	private string[] loseTexts = {
		"worst tanking ever",
		"can dps stop walking into void zones?",
		"kick tank plz",
		"why is healer so useless",
		"WTF",
		"WHY ONLY ONE HEALER HEALS",
		"srsly",
		"NOOOO",
		"so close yet so far",
		"daym",
		".........",
		"HEALS ARE SO BAD",
		"never got healed, kick healer plz",
		"HEALER",
		"SO BAD",
		"COME ON WE CAN DO IT",
		"ffs",
		"jesus",
		"CAN TANK NOT CLEAVE RAID",
		"NO DECURSING, MAGES WTF",
		"CAN MAGES FOCUS ON DECURSE PLZ",
		"GG",
		"useless",
		"dps are so bad",
		"half this raid dont have any idea what to do",
		"why raid if you quit after a wipe",
		"REPORT HEALER",
		"im leaving",
		"can dps not do 4k dps",
		"5k dps was cool in MC",
		"JEZUS",
		"do you have a clue",
		"maybe someone actually interrupt?",
		"other healers just afk",
		"START HEALING PLZ",
		"HELL",
		"can you like heal",
		"do you use pots?",
		"maybe gear more before coming?",
		"i knew you were shiet",
		"lame",
		"ne smogla",
		"just bad",
		"can we have dps not stand in fire",
		"MAYBE NOT GET UNDER CLEAVE???",
		"I GOT 10 TICKS NOBODY DISPELLED REALLY",
		"REALLY?",
		"can i go sleep plz",
		"do you have dps spec",
		"MAYBE SPAM AOE HEAL?",
		"OMG",
		"NOOO",
		":((((((",
		":|",
		":<",
		"damnnn",
		"just ALT + F4",
		"why is tank in berserker stance",
		"RELAX GYUS",
		"WE CAN DO IT",
		"res plz",
		"res",
		"rezzz",
		"can anyone mass res",
		"JUST RUN",
		"tank is afk....",
		"MAYBE COUNTDOWN NEXT PULL",
		"KICK PRIEST",
		"priest not healing",
		"saw priest afk",
		"can you get on vent",
		"do you use healbot?",
		"can you dispel?",
		"wipe again",
		"raidleader sucks",
		"our guild is so bad",
		"wow",
		"such useless raid",
		"maybe taunt next time",
		"AVOID FIRE",
		"GET OUT",
		"i blame priest",
		"healer useless",
		"4 looking for guild",
		"biblethump",
		"why you aggro boss?!",
		"MAYBE FADE",
		"HOW ABOUT NOT FACE BOSS INTO RAID",
		"somebody triggered whelps",
		"thats a 50 dkp minus",
		"he didnt run out",
		"fool",
		"l2p plz",
		"our raid is intellectually challenged",
		"havent wiped here for ages",
		"WIPE AGAIN",
		"again",
		"dps more?",
		"do you have shadow spec? because you suck at healing",
		"plz stop raiding",
		"maybe wow is not for you",
		"do you play with steering wheel and pedals?",
		"can you like use keyboard",
		"DID U LEARN SPELLS PAST RANK 1?",
		"healers not helping",
		"tank is made of paper",
		"MORE HOTS",
		"I SAID MORE HOTS",
		"maybe next try",
		"NEXT TRY OR RO",
		"my gear is red...",
		"anybody has bullets?",
		"anybody has repairbot?",
		"can you stay out of combat to rez",
		"WE SHOULD DO IT",
		"after all nihilum did it only 8 months ago",
		"why did he left guild",
		"maybe heal mroe?",
		"uninstall please",
		"can you quit and giev me you're gold",
		"WHY A HEALER WITH FISHING ROD",
		"i hate this game"
	};

	/// <summary>
	/// The line exists from the start but stays outside the chat content until the wait ends.
	/// SetParent with false keeps the prefab's local layout values rather than its world position.
	/// </summary>
	IEnumerator AddMessageWithDelay(float delay, GameObject message) {
		yield return new WaitForSeconds(delay);
		
		message.transform.SetParent(contentTransform, false);
	}

	/// <summary>
	/// Delays count from this call, not from the previous line, so scripts order their lines by
	/// giving increasing absolute delays.
	/// </summary>
	public void AddLineRaid(string text, float delay) {
		var line = Instantiate(textLinePrefabRaid);
		
		var lineText = line.GetComponent<Text>();
		// The font is set per line so it follows the current language.
		lineText.font = ResourceProvider.sharedInstance.LocalizedFont();
		lineText.text = text;

		StartCoroutine(AddMessageWithDelay(delay, line));
	}

	/// <summary>
	/// Same steps as AddLineRaid, using the yell prefab.
	/// </summary>
	public void AddLineYell(string text, float delay) {
		var line = Instantiate(textLinePrefabYell);
		
		var lineText = line.GetComponent<Text>();
		lineText.font = ResourceProvider.sharedInstance.LocalizedFont();
		lineText.text = text;
		
		StartCoroutine(AddMessageWithDelay(delay, line));
	}

	/// <summary>
	/// Same steps as AddLineRaid, using the guild prefab.
	/// </summary>
	public void AddLineGuild(string text, float delay) {
		var line = Instantiate(textLinePrefabGuild);
		
		var lineText = line.GetComponent<Text>();
		lineText.font = ResourceProvider.sharedInstance.LocalizedFont();
		lineText.text = text;
		
		StartCoroutine(AddMessageWithDelay(delay, line));
	}

	/// <summary>
	/// Same steps as AddLineRaid, using the whisper prefab.
	/// </summary>
	public void AddLineWhisper(string text, float delay) {
		var line = Instantiate(textLinePrefabWhisper);
		
		var lineText = line.GetComponent<Text>();
		lineText.font = ResourceProvider.sharedInstance.LocalizedFont();
		lineText.text = text;
		
		StartCoroutine(AddMessageWithDelay(delay, line));
	}

	void Localize() {
	}

	public void ExecuteWin() {
		// Random.Range with ints excludes the maximum, giving 0 to 9. Indices 0, 1 and 2 select
		// the fixed scripts, so three wins in ten use one of them.
		var rnd = Random.Range(0, 10);
		
		PlayWinChatAtIndex(rnd);
	}

	public void ExecuteLoss() {
		// The value is passed along, but PlayLoseChatAtIndex ignores it.
		var rnd = Random.Range(0, 10);
		
		PlayLoseChatAtIndex(rnd);
	}

	public void PlayWinChatAtIndex(int index) {
		if (showingChat)
			return;

		// Set before the switch, so a fixed script also blocks later requests.
		showingChat = true;

		switch (index) {
			case 0:
				ShowChatRagnarosWorldFirst();
				break;

			case 1:
				ShowChatAlgalonWorldFirst();
				break;

			case 2:
				ShowChatMimironHeroicWorldFirst();
				break;

			// Every other index, including negatives or values above 9, plays random lines.
			default:
				ShowRandomWinChat();
				break;
		}
	}

	public void PlayLoseChatAtIndex(int index) {
		if (showingChat)
			return;

		showingChat = true;

		// The index plays no part; losses always use random lines.
		ShowRandomLoseChat();
	}

	public void ShowChatRagnarosWorldFirst() {
		// Lines are mostly 0.6 s apart, and the last appears 25 s after the call.
		AddLineGuild("[Torvek]: SERVERWIDE FIRST", 0.0f);
		AddLineGuild("[Gallow]: DUCK ME SIDEWAYS", 0.6f);
		AddLineWhisper("To [Pibbin]: oh god", 1.2f);
		AddLineGuild("[Lanthorn]: HOLY", 1.8f);
		AddLineGuild("[Ruvik]: YEEEESSSSSSSS", 2.4f);
		AddLineGuild("[Osmund]: 1%", 3.0f);
		AddLineGuild("[Feyrin]: FKILL KILL KILl", 3.6f);
		AddLineRaid("[Pibbin]: DEAD", 4.2f);
		AddLineRaid("[Kalvorn]: WOOOOOT! ", 4.8f);
		AddLineRaid("[Zuli]: DUCK YEAH ", 5.4f);
		AddLineGuild("[Wendle]: woot", 6.0f);
		AddLineGuild("[Brannoc]: YES!!!", 6.6f);
		AddLineGuild("[Torvek]: KILL", 7.2f);
		AddLineGuild("[Osmund]: dead!", 7.8f);
		AddLineGuild("[Feyrin]: DUCKING FINISH AND DEAD", 8.4f);
		AddLineRaid("[Kalvorn]: DUCK YES! ", 9.0f);
		AddLineGuild("[Tuppet]: AWESOME", 9.6f);
		AddLineGuild("[Grevla]: HAHAHAHA", 10.2f);
		AddLineGuild("[Doppel]: DUCKING HAVE IT", 10.8f);
		AddLineGuild("[Vantek]: omg", 11.4f);
		AddLineYell("[Morrigo] yells: DUCK YES", 12.0f);
		AddLineRaid("[Quillon]: OMFG ", 12.6f);
		AddLineGuild("[Vusk]: WOOOOOOOO", 13.2f);
		AddLineGuild("[Pimbly]: HAHAHAHAHA", 13.8f);
		AddLineGuild("[Yelvaris]: woo", 14.4f);
		AddLineGuild("[Ormak]: YES", 15.0f);
		AddLineRaid("[Tessaly]: woot!!!@ ", 15.6f);
		AddLineRaid("[Cobble]: DUCK YEA", 16.2f);
		AddLineGuild("[Gallow]: HAHAHAHAHAHA", 16.8f);
		AddLineGuild("[Vusk]: WOHAWEOTHGHGHG", 17.4f);
		AddLineGuild("[Vennix]: OWNAGE", 18.0f);
		AddLineGuild("[Kalvorn]: OMG!!!!!!!!!! ", 18.6f);
		AddLineRaid("[Alacrin]: WOOOOOOOO", 19.2f);
		AddLineRaid("[Mirri]: DUCK", 19.8f);
		AddLineRaid("[Brewcaptain]: DUCK YES DUCK YES DUCK YES", 20.4f);
		AddLineGuild("[Selvanna]: YESSSSSSSSSSSSSS ", 21.0f);
		AddLineRaid("[Quillon]: DUCK YEAH ", 21.5f);
		AddLineGuild("[Lanthorn]: WOPOOOOOOOOOOOOOOOO ", 22.1f);
		AddLineRaid("[Dunhallow]: DUCK YEAH ", 22.7f);
		AddLineGuild("[Torvek]: YES", 23.3f);
		AddLineRaid("[Brewcaptain]: DUCK YES DUCK YES DUCK YES", 23.9f);
		AddLineRaid("[Purrwick]: F$#@@#&#@%&S!!!", 24.5f);
		AddLineGuild("[Illowen]: YES", 25.0f);
	}

	void ShowChatAlgalonWorldFirst() {
		// Starts at 0.5 s and steps by 0.5 s, ending at 21 s.
		AddLineGuild("[Brenvik]: OWNED", 0.5f);
		AddLineGuild("[Tolgar]: HEZ DONE", 1.0f);
		AddLineGuild("[Tolgar]: :D", 1.5f);
		AddLineGuild("<AFK>[Aylo]: DUCKWING NICE", 2.0f);
		AddLineGuild("[Kezzi]: Gz!", 2.5f);
		AddLineGuild("[Drusk]: IT SHOWED WHO'S THE STRONG TANK", 3.0f);
		AddLineGuild("[Madrel]: Gzz", 3.5f);
		AddLineRaid("[Vargul]: GET DKING PWNT HIT KING FGITH", 4.0f);
		AddLineGuild("[Brenvik]: WHAT THE CHUCK CAN I DO", 4.5f);
		AddLineGuild("[Drusk]: BEST FRAPS :d", 5.0f);
		AddLineRaid("[Vargul]: GET STOMPED", 5.5f);
		AddLineRaid("[Vargul]: STOMPED", 6.0f);
		AddLineGuild("[Fizzwell]: gzz", 6.5f);
		AddLineWhisper("From: [Dorla]: Gz", 7.0f);
		AddLineWhisper("From: [Huffle]: Gz :O", 7.5f);
		AddLineWhisper("From: [Crackfuse]: Gz", 8.0f);
		AddLineWhisper("From: [Orrinth]: GZ!!!!!!!!!!!!!!!!", 8.5f);
		AddLineWhisper("From: [Tamrin]: gz!", 9.0f);
		AddLineWhisper("From: [Ithiel]: Gz :)", 9.5f);
		AddLineWhisper("From: [Bertolf]: Gz!", 10.0f);
		AddLineWhisper("From: [Loudlark]: GZ!!!!!", 10.5f);
		AddLineWhisper("From: [Fennel]: gratz som fan :D", 11.0f);
		AddLineWhisper("From: [Twinveil]: GZ!!!!!!!!", 11.5f);
		AddLineWhisper("From: [Orrinth]: DARKWING GINGER", 12.0f);
		AddLineWhisper("From: [Rusko]: gz!!", 12.5f);
		AddLineWhisper("From: [Delwyn]: gz!!", 13.0f);
		AddLineWhisper("From: [Totemik]: GZ", 13.5f);
		AddLineWhisper("From: [Smallfry]: gz", 14.0f);
		AddLineWhisper("From: [Knackwell]: GZ!", 14.5f);
		AddLineWhisper("From: [Gorvin]: gz :)", 15.0f);
		AddLineWhisper("From: [Mossel]: Gz!", 15.5f);
		AddLineWhisper("From: [Grumbul]: gz :)", 16.0f);
		AddLineWhisper("From: [Windfancy]: GZGZ", 16.5f);
		AddLineGuild("[Sorbello]: so darkwing bad jorvin", 17.0f);
		AddLineGuild("[Vargul]: IFHEZIUFHZFHZEUFHZEUGEZIUZGEZHEIZUEGZ", 17.5f);
		AddLineWhisper("From: [Loudlark]: GRATTIS", 18.0f);
		AddLineWhisper("From: [Yelvar]: say gz to everyone :) and gz", 18.5f);
		AddLineGuild("[Vargul]: you are the worst tank", 19.0f);
		AddLineGuild("[Vargul]: CAN I GO DARKWING SLEEP NOW", 19.5f);
		AddLineGuild("[Zorbello]: ever", 20.0f);
		AddLineWhisper("From: [Palimo]: gratz:)", 20.5f);
		AddLineWhisper("From: [Quimby]: gz!", 21.0f);
	}

	public void ShowChatMimironHeroicWorldFirst() {
		// Seventeen lines at 0.5 s steps, ending at 8.5 s, the shortest script.
		AddLineRaid("[Hollis]: SCREAM", 0.5f);
		AddLineRaid("[Hollis]: MORE", 1.0f);
		AddLineGuild("[Dampener]: ASdkasdf", 1.5f);
		AddLineRaid("[Tirza]: hahahahaha", 2.0f);
		AddLineRaid("[Hollis]: MORE", 2.5f);
		AddLineRaid("[Hollis]: MORE", 3.0f);
		AddLineGuild("[Furymeter]: WI)=UDFOW)=UER')=QU2i", 3.5f);
		AddLineRaid("[Hollis]: MORE", 4.0f);
		AddLineGuild("[Drusk]: LOL I DIDNT FRAPS!", 4.5f);
		AddLineGuild("[Furymeter]: dwqd", 5.0f);
		AddLineRaid("[Hollis]: MORE", 5.5f);
		AddLineRaid("[Hollis]: MORE", 6.0f);
		AddLineGuild("[Pell]: gj!", 6.5f);
		AddLineRaid("[Hollis]: MORE", 7.0f);
		AddLineRaid("[Hollis]: MORE", 7.5f);
		AddLineGuild("[Ninestream]: OMFG", 8.0f);
		AddLineGuild("[Vasko]: HAHAHAHAAHA GJ", 8.5f);
	}

	void ShowNextWinLineWithDelay(float delay) {
		// The sender and whisper sender are drawn separately; only one of them appears, depending
		// on the channel.
		var name = names[Random.Range(0, names.Length)];
		var nameWhisper = names[Random.Range(0, names.Length)];
		var text = winTexts[Random.Range(0, winTexts.Length)];

		// Values 0 to 3 select guild, raid, yell or whisper, each with chance 1/4.
		var channelRandom = Random.Range(0, 4);
	
		if (channelRandom == 0) {
			AddLineGuild("["+name+"]: "+text, delay);
		} else if (channelRandom == 1) {
			AddLineRaid("["+name+"]: "+text, delay);
		} else if (channelRandom == 2) {
			AddLineYell("["+name+"] yells: "+text, delay);
		} else {
			AddLineWhisper("From: ["+nameWhisper+"]: "+text, delay);
		}
	}

	void ShowRandomWinChat() {
		// Produces 36 lines at 0.65 s steps: the first at once, the last at 35 × 0.65 = 22.75 s.
		for (int i=0; i<36; i++) {
			ShowNextWinLineWithDelay(0.65f * i);
		}
	}

	void ShowNextLoseLineWithDelay(float delay) {
		var name = names[Random.Range(0, names.Length)];
		var nameWhisper = names[Random.Range(0, names.Length)];
		var text = loseTexts[Random.Range(0, loseTexts.Length)];
		
		// Values 0 to 4 select whisper on 0, raid on 1 or 4, yell on 2 and guild on 3. Raid
		// therefore gets 2/5 of the lines and the others 1/5 each.
		var channelRandom = Random.Range(0, 5);
		
		if (channelRandom == 0) {
			AddLineWhisper("From: ["+nameWhisper+"]: "+text, delay);
		} else if (channelRandom == 1 || channelRandom == 4) {
			AddLineRaid("["+name+"]: "+text, delay);
		} else if (channelRandom == 2) {
			AddLineYell("["+name+"] yells: "+text, delay);
		} else {
			AddLineGuild("["+name+"]: "+text, delay);
		}
	}
	
	void ShowRandomLoseChat() {
		for (int i=0; i<30; i++) {
			ShowNextLoseLineWithDelay(0.85f * i);
		}
	}
}
