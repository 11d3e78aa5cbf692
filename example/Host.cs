// Stands in for the device: starts the game, turns command lines into taps, keys and time, and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Turns text commands into engine input. Each command finds UI components by name among
/// Engine.Objects, acts on them and then steps frames. Every frame step reports a scene change once
/// and renames the party frames, so the next command can find them by role and number.
/// </summary>
public class Host {
	/// <summary>
	/// Static, so a later Start can remove the previous host's handlers from Interop before adding
	/// its own; otherwise each ad would print once per Start.
	/// </summary>
	static EventHandler adShown, adPreloaded;
	readonly TextWriter output;
	string scene;
	/// <summary>
	/// QuitRequested is checked after every batch of frames, and this flag keeps the quit notice to
	/// one line per Start.
	/// </summary>
	bool quitShown;

	public Host (TextWriter output) {
		this.output = output;
	}

	public void Start () {
		Engine.Reset();
		Scenes.Register();
		Application.platform = RuntimePlatform.Android;
		// The platform's ad code: one line for each ad the game asks for.
		Interop.showAdHandler -= adShown;
		Interop.preloadAdHandler -= adPreloaded;
		adShown = (s, e) => output.WriteLine("[ad] interstitial shown");
		adPreloaded = (s, e) => output.WriteLine("[ad] preloaded");
		Interop.showAdHandler += adShown;
		Interop.preloadAdHandler += adPreloaded;
		// Clearing the name makes the first Frames call announce the splash scene.
		scene = null;
		quitShown = false;
		Engine.LoadScene("Splash");
		Frames(3);
	}

	public void Execute (string command) {
		// Empty entries are dropped, so "click   Play" gives the same words as "click Play".
		string[] w = command.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0] == "quit") {
			return;
		}
		string name = w.Length > 1 ? w[1] : "";
		float number;
		// The number comes from the third word when there is one, else the second: "wait 2" parses
		// "2", "slide Music 0.5" parses "0.5". The invariant culture keeps "0.5" valid whatever
		// the machine's locale.
		bool hasNumber = float.TryParse(w.Length > 2 ? w[2] : name, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (w[0]) {
		case "show":
			Show();
			return;
		case "wait":
			if (!hasNumber) {
				output.WriteLine("wait needs seconds");
				return;
			}
			// The end time is fixed before the loop. The 1e-4 margin stops one extra frame when
			// summed frame times land a hair under it.
			for (double end = Time.time + number; Time.time < end - 1e-4;) {
				Frames(1);
			}
			return;
		case "click":
			Button button = Pick<Button>(name);
			if (button == null) {
				return;
			}
			// The click goes straight to onClick, with no pointer position; Pick has already
			// required a usable button.
			button.onClick.Invoke();
			break;
		case "tap":
			GameObject target = Find(name);
			if (target == null) {
				return;
			}
			// Down and up are one frame apart, so scripts that poll Input see a press and then a
			// release at the object's position.
			Input.SetMouse(target.transform.position, true);
			Frames(1);
			Input.SetMouse(target.transform.position, false);
			break;
		case "drag":
			Button spell = Pick<Button>(name);
			GameObject slot = Find(w.Length > 2 ? w[2] : "");
			if (spell == null || slot == null) {
				return;
			}
			// The pointer is held from the spell to the slot. The click in between lets the
			// spell's listener react before the pointer moves, and the release happens over the
			// slot.
			Input.SetMouse(spell.transform.position, true);
			spell.onClick.Invoke();
			Frames(1);
			Input.SetMouse(slot.transform.position, true);
			Frames(1);
			Input.SetMouse(slot.transform.position, false);
			break;
		case "key":
			KeyCode key;
			// Enum.TryParse ignores case, so "escape" matches Escape. None is rejected because it
			// presses nothing.
			if (!Enum.TryParse(name, true, out key) || key == KeyCode.None) {
				output.WriteLine("keys: Escape, Menu");
				return;
			}
			Input.PressKey(key);
			break;
		case "slide":
			if (!hasNumber) {
				output.WriteLine("slide NAME VALUE");
				return;
			}
			Slider slider = Pick<Slider>(name);
			if (slider == null) {
				return;
			}
			slider.value = number;
			break;
		case "toggle":
			if (w.Length < 3 || w[2] != "on" && w[2] != "off") {
				output.WriteLine("toggle NAME on|off");
				return;
			}
			Toggle toggle = Pick<Toggle>(name);
			if (toggle == null) {
				return;
			}
			toggle.isOn = w[2] == "on";
			break;
		default:
			output.WriteLine("unknown command: " + w[0] + " (show, click, tap, drag, key, slide, toggle, wait, quit)");
			return;
		}
		// Only commands that acted reach this point. Show, wait and every error return earlier and
		// step no frames.
		Frames(5);
	}

	/// <summary>
	/// The loop checks the scene count+1 times but steps only count frames. With count 1 it checks,
	/// steps, then checks again, so a scene loaded by the last frame is still announced.
	/// </summary>
	void Frames (int count) {
		for (int i = 0; i <= count; i++) {
			if (Engine.SceneName != scene) {
				scene = Engine.SceneName;
				output.WriteLine("-- scene " + scene);
			}
			if (i < count) {
				Engine.Frame();
			}
		}
		if (Engine.QuitRequested && !quitShown) {
			quitShown = true;
			output.WriteLine("-- the game quit");
		}
		// Runs after every batch, so frames created during these frames are named before the next
		// command looks them up.
		NameFrames();
	}

	// Party frames are named by role and number (Tank1, Healer1, Dps1, ...), the healed boss's frame BossFrame.
	static void NameFrames () {
		GameState gs = GameState.sharedInstance;
		if (gs == null || gs.characters == null) {
			return;
		}
		var counts = new Dictionary<string, int>();
		foreach (Character c in gs.characters) {
			// Every role but Tank and Healer counts as Dps. Each role keeps its own count: two
			// tanks become Tank1 and Tank2.
			string role = c.role == CharacterRole.Tank || c.role == CharacterRole.Healer ? c.role.ToString() : "Dps";
			counts[role] = counts.GetValueOrDefault(role) + 1;
			c.frame.name = role + counts[role];
		}
		// The boss's frame comes from the boss, not the party list, so it gets its own fixed name.
		if (gs.boss.bossCharacter != null) {
			gs.boss.bossCharacter.frame.name = "BossFrame";
		}
	}

	// The last created usable one (active, interactable, no CanvasGroup above it blocking) of that name.
	T Pick<T> (string name) where T : Selectable {
		// The name match ignores case. The two messages tell "no such control" apart from "present
		// but not usable"; the method returns null in both cases.
		var found = Engine.Objects.Where(o => Is(o, name)).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();
		T usable = found.LastOrDefault(Usable);
		if (found.Count == 0) {
			output.WriteLine("no " + typeof(T).Name.ToLower() + " named " + name + " here");
		} else if (usable == null) {
			output.WriteLine(name + " can't be used now");
		}
		return usable;
	}

	// Active, interactable, not blocked by a CanvasGroup; a button also needs its image (what takes the tap).
	static bool Usable (Selectable c) {
		// && binds tighter than ||, so the image check applies only to buttons.
		return c.gameObject.activeInHierarchy && c.interactable && !Blocked(c.transform) && (!(c is Button) || c.image != null && c.image.enabled);
	}

	GameObject Find (string name) {
		// Unlike Pick, this needs only an active object. CanvasGroups are not checked, so a tap
		// can land on an object inside a hidden panel.
		GameObject go = Engine.Objects.LastOrDefault(o => Is(o, name) && o.activeInHierarchy);
		if (go == null) {
			output.WriteLine("nothing named " + name + " here");
		}
		return go;
	}

	static bool Is (GameObject go, string name) {
		return string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase);
	}

	static bool Blocked (Transform t) {
		// The walk starts at the object itself. Any group on the way with interactable or
		// blocksRaycasts off blocks it; Scenes.Group turns both off for hidden panels.
		for (; t != null; t = t.parent) {
			CanvasGroup g = t.GetComponent<CanvasGroup>();
			if (g != null && (!g.interactable || !g.blocksRaycasts)) {
				return true;
			}
		}
		return false;
	}

	// On screen: active, under a Canvas, not hidden by a CanvasGroup at alpha 0.
	static bool Visible (GameObject go) {
		if (!go.activeInHierarchy || go.GetComponentInParent<Canvas>() == null) {
			return false;
		}
		for (Transform t = go.transform; t != null; t = t.parent) {
			CanvasGroup g = t.GetComponent<CanvasGroup>();
			if (g != null && g.alpha <= 0) {
				return false;
			}
		}
		return true;
	}

	void Show () {
		output.WriteLine("scene: " + Engine.SceneName);
		SoundManager sound = Object.FindObjectOfType<SoundManager>();
		if (sound != null && sound.source.isPlaying) {
			output.WriteLine("music: " + sound.source.clip.name);
		}
		// Objects inside a CharacterFrame are left out here because FrameLine reports them on the
		// frame's own line.
		var shown = Engine.Objects.Where(o => Visible(o) && o.GetComponentInParent<CharacterFrame>() == null).ToList();
		foreach (GameObject go in shown) {
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrWhiteSpace(text.text)) {
				// Each line of a multi-line text gets the same indent.
				output.WriteLine("  " + text.text.Replace("\n", "\n  "));
			}
		}
		var bars = new List<string>();
		var images = new List<string>();
		var buttons = new List<string>();
		foreach (GameObject go in shown) {
			Image image = go.GetComponent<Image>();
			// Only partly filled images count as bars: 0.42 is listed as "BossHealth 0.42", while
			// full or empty ones are not. The name comes from the enclosing BossHealthBar when
			// there is one.
			if (image != null && image.enabled && image.fillAmount < 0.995f && image.fillAmount > 0.005f) {
				BossHealthBar bar = go.GetComponentInParent<BossHealthBar>();
				bars.Add((bar != null ? bar.name : go.name) + " " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
			}
			// The suffix is the sprite name, replaced by the value for sliders and by on/off for
			// toggles.
			string sprite = image != null && image.enabled && image.sprite != null ? "=" + image.sprite.name : "";
			Selectable control = go.GetComponent<Selectable>();
			if (control is Slider) {
				sprite = "=" + ((Slider)control).value.ToString("0.00", CultureInfo.InvariantCulture);
			} else if (control is Toggle) {
				sprite = ((Toggle)control).isOn ? "=on" : "=off";
			}
			if (control != null && Usable(control)) {
				buttons.Add(go.name + sprite);
			} else if (sprite != "" && go.GetComponentInParent<Button>() == null) {
				images.Add(go.name + sprite);
			}
		}
		GameState gs = GameState.sharedInstance;
		if (gs != null && gs.characters != null) {
			// The boss character is added last, so its line comes after the party's.
			var party = new List<Character>(gs.characters);
			if (gs.boss.bossCharacter != null) {
				party.Add(gs.boss.bossCharacter);
			}
			foreach (Character c in party) {
				output.WriteLine("  " + FrameLine(c));
			}
		}
		if (bars.Count > 0) {
			output.WriteLine("bars: " + string.Join(", ", bars));
		}
		if (images.Count > 0) {
			output.WriteLine("images: " + string.Join(" ", images));
		}
		// Printed even when empty, so an empty list shows that nothing can be used.
		output.WriteLine("controls: " + string.Join(" ", buttons));
	}

	static string FrameLine (Character c) {
		CharacterFrame f = c.frame;
		string line = f.name + " " + Mathf.RoundToInt(c.health) + "/" + Mathf.RoundToInt(c.maxHealth);
		if (f.isDead) {
			line += " dead";
		}
		if (f.selected) {
			line += " selected";
		}
		if (f.RedFrameShown()) {
			line += " targeted";
		}
		if (f.frameEffects != null && f.frameEffects.Count > 0) {
			line += " [" + string.Join(" ", f.frameEffects.Select(e => e.type)) + "]";
		}
		foreach (GameObject go in Engine.Objects) {
			PoppingText number = go.GetComponent<PoppingText>();
			if (number != null && go.activeInHierarchy && go.GetComponentInParent<CharacterFrame>() == f) {
				// Every active popping text under this frame is appended: a red "45" adds " -45",
				// a heal "120" adds " +120".
				line += (number.isRed ? " -" : " +") + go.GetComponent<Text>().text;
			}
		}
		return line;
	}
}
