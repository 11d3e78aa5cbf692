// Stands in for the engine's scene files and prefabs: builds each scene's objects, fills the scripts' fields and wires their buttons.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene from code. A scene gets a root Canvas with its scripts, the buttons it needs
/// are wired by hand, and Fill then makes placeholder objects for the public fields still empty.
/// Fill skips any field already set, so hand wiring must come before the Fill call for that script.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Made once in Managers. Fight's chats and the Spellbook use them, so those scenes depend on
	/// the main menu having loaded first.
	/// </summary>
	static GameObject raidLine, yellLine, guildLine, whisperLine, draggedSpell;

	public static void Register () {
		Engine.AddScene("Splash", () => New("Splash", Canvas()).AddComponent<SplashNext>());
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("main", Fight);
		Engine.AddScene("MapScene", Map);
		Engine.AddScene("Spellbook", Spellbook);
		// LoadingController's fields become children of the canvas, because Fill puts them under
		// the script's own object.
		Engine.AddScene("LoadingScene", () => Fill(Canvas().gameObject.AddComponent<LoadingController>()));
		Engine.AddScene("TalentsScene", Talents);
	}

	static void MainMenu () {
		// A scene file would make the managers on every load and their Awake would drop the copies:
		// making them once comes to the same.
		if (ResourceProvider.sharedInstance == null) {
			Managers();
		}
		Transform c = Canvas();
		var h = c.gameObject.AddComponent<SmallHandler>();
		var mm = c.gameObject.AddComponent<MainMenuSceneManager>();
		// Btn puts buttons at the origin by default; position matters only for the tap and drag
		// commands.
		Btn("Play", c, h.LoadMapScreen);
		Btn("Tutorial", c, h.LoadTutorialScene);
		Btn("Talents", c, h.LoadTalentsScene);
		Btn("Settings", c, mm.ShowSettings);
		Btn("RemoveAds", c, mm.InAppButtonPressed);
		// The panel starts hidden with alpha 0 and interactions off, so its controls stay unusable
		// until ShowSettings.
		mm.settingsAlert = Group("SettingsPanel", c, false);
		// Runs after the buttons and panel are assigned, so only the script's remaining fields get
		// placeholders.
		Fill(mm, c);
		// The settings fields are made inside the panel, so hiding the panel also blocks them.
		var s = Fill(mm.settingsAlert.gameObject.AddComponent<SettingsController>());
		s.qualityToggle.isOn = true;
		// Listeners are added after Fill because Fill is what creates these toggles and sliders.
		s.batteryToggle.onValueChanged.AddListener(s.BatteryTogglePressed);
		s.qualityToggle.onValueChanged.AddListener(s.QualityTogglePressed);
		s.musicSlider.onValueChanged.AddListener(s.MusicSliderValueChanged);
		s.soundSlider.onValueChanged.AddListener(s.SoundSliderValueChanged);
		Btn("Reset", s.transform, s.ResetButtonPressed);
		Btn("Language", s.transform, s.ShowLanguageAlert);
		Btn("Close", s.transform, () => { s.SaveSettings(); mm.HideSettings(); });
	}

	// The managers that outlive scene loads (ResourceProvider first: LevelManager's Awake loads the
	// save and the language through it) and the prefabs they hand out.
	static void Managers () {
		var go = New("Managers");
		var rp = go.AddComponent<ResourceProvider>();
		go.AddComponent<LevelManager>();
		go.AddComponent<InAppManager>();
		go.AddComponent<AdManager>();
		Fill(go.AddComponent<SoundManager>());

		// Alert has already set closeButton, so only the other alert and close fields get
		// placeholders.
		rp.alertPrefab = Asset(Fill(Alert(), null, "alert", "close"));
		// One prefab serves both the reset alert and the talents alert.
		rp.settingsResetAlert = rp.talentsAlertPrefab = Asset(Fill(Alert()));
		var sg = New("SpellGained").AddComponent<SpellGainedPanel>();
		sg.continueButton = Btn("Continue", sg.transform, sg.ContinueButtonPressed);
		rp.spellGainedAlertPrefab = Asset(Fill(sg));
		rp.poppingTextGreen = Asset(New("HealText").AddComponent<Text>().gameObject.AddComponent<PoppingText>());
		rp.poppingTextRed = Asset(New("DamageText").AddComponent<Text>().gameObject.AddComponent<PoppingText>());
		rp.poppingTextRed.GetComponent<PoppingText>().isRed = true;

		var la = New("LanguageAlert").AddComponent<LanguageAlert>();
		int y = 0;
		foreach (string n in new[] { "English", "French", "German", "Russian", "Spanish", "Japanese" }) {
			// The handler is bound by name, e.g. EnglishButtonPressed, and the button is stored in
			// a field such as englishButton; a missing method or field throws here. The buttons
			// run from y 500 down in 60 px steps: English at 500, Japanese at 200.
			Button b = Btn(n, la.transform, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), la, n + "ButtonPressed"), 640, 500 - 60 * y++);
			typeof(LanguageAlert).GetField(n.ToLower() + "Button").SetValue(la, b);
		}
		Btn("Confirm", la.transform, la.ConfirmButtonPressed);
		Btn("Close", la.transform, la.CloseButtonPressed);
		rp.languageAlertPrefab = Asset(Fill(la));

		var ia = New("PurchaseAlert").AddComponent<InAppAlert>();
		Btn("Purchase", ia.transform, ia.PurchaseButtonPressed);
		Btn("Restore", ia.transform, ia.RestoreButtonPressed);
		Btn("Close", ia.transform, ia.CloseButtonPressed);
		rp.purchaseAlertPrefab = Asset(Fill(ia));

		// Party frame: the HealthBar sits beneath the frame's layer-13 collider, which Player's raycast hits.
		var f = New("Frame").AddComponent<CharacterFrame>();
		var box = New("Collider", f.transform);
		// Player's raycast checks for layer 13, so the collider is what makes the frame tappable.
		box.layer = 13;
		box.AddComponent<BoxCollider2D>().size = new Vector2(180, 80);
		Fill(New("HealthBar", box.transform).AddComponent<HealthBar>());
		rp.characterFrameCanvasPrefab = Asset(Fill(f));
		rp.characterLineFramePrefab = Asset(New("Row").AddComponent<HorizontalLayoutGroup>());
		rp.characterLineFramePrefab.GetComponent<HorizontalLayoutGroup>().spacing = 200;
		rp.frameEffectPrefab = Asset(New("FrameEffect").AddComponent<SpriteRenderer>());
		rp.rolePrefab = Asset(New("Role").AddComponent<SpriteRenderer>());
		rp.mapSkull = Skull("mapSkull");
		rp.mapSkullLocked = Skull("mapSkullLocked");
		rp.mapSkullDefeated = Skull("mapSkullDefeated");
		// Runs after all the prefab assignments above, which Fill then leaves as they are.
		Fill(rp);

		raidLine = Asset(New("RaidLine").AddComponent<Text>());
		yellLine = Asset(New("YellLine").AddComponent<Text>());
		guildLine = Asset(New("GuildLine").AddComponent<Text>());
		whisperLine = Asset(New("WhisperLine").AddComponent<Text>());
		draggedSpell = Asset(New("DraggedSpell").AddComponent<Image>().gameObject.AddComponent<Draggable>());
	}

	static void Map () {
		Transform c = Canvas();
		var h = c.gameObject.AddComponent<SmallHandler>();
		var m = c.gameObject.AddComponent<MapScreenController>();
		m.mapImage = New("Map", c).AddComponent<Image>();
		// One array is shared by all three fields, so both maps use the same five spawn points.
		// These sit at x 200 to 1080 in 220 px steps, with y alternating between 300 and 380.
		m.bossSpawnPoints = m.bossSpawnPointsMap1 = m.bossSpawnPointsMap2 = new Transform[5];
		for (int i = 0; i < 5; i++) {
			m.bossSpawnPoints[i] = New("Spawn" + i, m.mapImage.transform, 200 + 220 * i, 300 + 80 * (i % 2)).transform;
		}
		m.leftArrow = Btn("LeftArrow", c, m.PreviousMapButtonPressed, 40, 360);
		// The arrows get CanvasGroups so the controller can hide them; a group with interactions
		// off also makes Host treat the arrow as unusable.
		m.leftArrowGroup = m.leftArrow.gameObject.AddComponent<CanvasGroup>();
		m.rightArrow = Btn("RightArrow", c, m.NextMapButtonPressed, 1240, 360);
		m.rightArrowGroup = m.rightArrow.gameObject.AddComponent<CanvasGroup>();
		m.backButton = Btn("Back", c, h.LoadMainMenuScreen);
		m.continueButton = Btn("Continue", c, () => { m.ContinueButtonPressed(); h.LoadSpellsScene(); });
		Fill(m, c);
	}

	static void Spellbook () {
		Transform c = Canvas();
		var h = c.gameObject.AddComponent<SmallHandler>();
		var s = c.gameObject.AddComponent<Spellbook>();
		s.topSpellImage = SpellImage("TopSpell", c, s, 640, 520);
		s.topSpellImage.tag = "topSpell";
		s.bottomSpellImage = SpellImage("BottomSpell", c, s, 640, 340);
		// Slots stand 320 px (a quarter of the screen width) apart: a drop counts within 0.15 of it.
		for (int i = 0; i < 4; i++) {
			// The fields spellSlotImage0 to spellSlotImage3 are set by reflection, with slots at x
			// 160, 480, 800 and 1120.
			typeof(Spellbook).GetField("spellSlotImage" + i).SetValue(s, New("Slot" + i, c, 160 + 320 * i, 100).AddComponent<Image>());
		}
		s.backButton = Btn("Back", c, () => { s.BackButtonPressed(); h.LoadMapScreen(); });
		s.continueButton = Btn("Continue", c, () => { s.ContinueButtonPressed(); h.LoadGameplayScene(); });
		s.nextPageButton = Btn("NextPage", c, s.NextPageButtonPressed);
		s.previousPageButton = Btn("PreviousPage", c, s.PreviousPageButtonPressed);
		// Needs the asset made in Managers.
		s.spellImagePrefab = draggedSpell;
		Fill(s, c);
	}

	static Image SpellImage (string name, Transform c, Spellbook s, float x, float y) {
		Button b = Btn(name, c, null, x, y);
		// The listener hands Spellbook the button's own image, which is also what the method
		// returns for the field.
		b.onClick.AddListener(() => s.DidClickSpell(b.image));
		return b.image;
	}

	static void Talents () {
		Transform c = Canvas();
		var h = c.gameObject.AddComponent<SmallHandler>();
		var t = c.gameObject.AddComponent<TalentsController>();
		for (int i = 0; i < 8; i++) {
			Button b = Btn("Talent" + i, c, null, 100 + 150 * i, 500);
			// b is declared inside the loop, so each listener captures its own button.
			b.onClick.AddListener(() => t.DidTapTalent(b));
			typeof(TalentsController).GetField("talent" + i).SetValue(t, b);
		}
		t.learnButtonGroup = Btn("Learn", c, t.DidPressLearn).gameObject.AddComponent<CanvasGroup>();
		t.resetButtonGroup = Btn("Reset", c, t.DidPressReset).gameObject.AddComponent<CanvasGroup>();
		t.backButton = Btn("Back", c, h.LoadMainMenuScreen);
		// The learn and reset fields are created inside their buttons' groups, so hiding a group
		// hides them too. The last call fills what is left on the canvas; backButton is already
		// set and is skipped.
		Fill(t, t.learnButtonGroup.transform, "learn");
		Fill(t, t.resetButtonGroup.transform, "reset");
		Fill(t, c, "talent", "available", "back");
	}

	// The fight: panels hide their own texts and buttons, so each panel's fields are made inside it.
	static void Fight () {
		Transform c = Canvas();
		var h = c.gameObject.AddComponent<SmallHandler>();
		var gc = c.gameObject.AddComponent<GameplayController>();
		gc.background = New("Background", c).AddComponent<Image>();
		var ui = New("UIManager", c).AddComponent<UIManager>();
		var p = New("Player", c).AddComponent<Player>();
		var gs = New("GameState", c).AddComponent<GameState>();
		gs.player = p;
		var bossObject = New("Boss", c, 1000, 560);
		// Layer 5 marks the boss for taps; Boss.Configure gives the healed boss's frame collider
		// the same layer.
		bossObject.layer = 5;
		bossObject.AddComponent<BoxCollider2D>().size = new Vector2(300, 120);
		gs.boss = bossObject.AddComponent<Boss>();
		gs.boss.healthBar = Bar("BossHealth", c);
		ui.characterFramesHolder = New("Frames", c, 150, 620);
		ui.characterFramesHolder.AddComponent<VerticalLayoutGroup>().spacing = 100;

		p.manaBar = Bar("ManaBar", c);
		p.globalCooldownBar = Bar("GlobalCooldown", c);
		p.castBar = Bar("CastBar", c);
		ui.playerCastBar = p.castBar.gameObject.AddComponent<CanvasGroup>();
		// Runs after the three bars are set, so only Player's other fields are created.
		Fill(p, c);
		Btn("Cancel", c, p.CancelCast);
		ui.spellButtonsImages = new Image[4];
		ui.darkSpellButtonsImages = new Image[4];
		for (int i = 0; i < 4; i++) {
			// A copy is needed because the lambda would otherwise capture the loop variable and
			// see 4 once the loop ends.
			int k = i;
			Button b = Btn("Spell" + i, c, () => p.CastSpellAtIndex(k), 300 + 200 * i, 60);
			ui.darkSpellButtonsImages[i] = b.image;
			// The fill image is a child of the button, so Show does not list it separately.
			ui.spellButtonsImages[i] = New("Spell" + i + "Fill", b.transform).AddComponent<Image>();
		}
		ui.infoButton = Btn("Info", c, ui.ShowDebuffAlert).gameObject;
		Btn("Pause", c, ui.TogglePause);

		ui.winGroup = Group("WinPanel", c, true);
		Transform win = ui.winGroup.transform;
		ui.winChat = Chat(win);
		ui.talentView = Fill(New("TalentView", win).AddComponent<TalentView>()).gameObject;
		Pairs(gc, ui, win, "winAlert", "winAmountHealed", "winOverheal", "winManaSpent", "winKill", "winContinue");
		Btn("Continue", win, h.LoadMapScreen);

		ui.loseGroup = Group("LosePanel", c, true);
		Transform lose = ui.loseGroup.transform;
		ui.loseChat = Chat(lose);
		Pairs(gc, ui, lose, "loseAlert", "loseAmountHealed", "loseManaSpent", "loseKill", "loseRetry", "loseQuit");
		ui.retryButton = Btn("Retry", lose, h.RetryGameplay);
		ui.quitButton = Btn("Quit", lose, h.LoadMainMenuScreen);

		ui.tutorialOverlayGroup = Group("TutorialPanel", c, true);
		Btn("Continue", ui.tutorialOverlayGroup.transform, ui.HideTutorialPanel);
		// Fill returns the UIManager, so GameplayController ends up holding the same tutorial
		// Text.
		gc.tutorialAlertText = Fill(ui, ui.tutorialOverlayGroup.transform, "tutorialAlert").tutorialAlertText;
		Fill(gc, ui.tutorialOverlayGroup.transform, "tutorial");

		var d = New("DebuffAlert", c).AddComponent<DebuffAlert>();
		ui.debuffAlert = d.gameObject;
		// The alert is its own panel: hiding the panel deactivates the alert, so the back key pauses again.
		d.debuffPanel = d.gameObject.AddComponent<CanvasGroup>();
		d.debuffGroup1 = Group("OneDebuff", d.transform, true);
		d.debuffGroup3 = Group("ThreeDebuffs", d.transform, true);
		Btn("Continue", d.debuffGroup1.transform, d.HideDebuffAlert);
		Btn("Continue", d.debuffGroup3.transform, d.HideDebuffAlert);
		// The three-debuff images and texts go in group 3, and the alert's remaining fields go in
		// group 1.
		Fill(d, d.debuffGroup3.transform, "debuffImage0", "debuffImage1", "debuffImage2", "debuffText0", "debuffText1", "debuffText2");
		Fill(d, d.debuffGroup1.transform);
		Fill(gc, d.debuffGroup1.transform, "debuff1");
		Fill(gc, d.debuffGroup3.transform, "debuff3");

		ui.pauseOverlayGroup = Group("PausePanel", c, true);
		Btn("Resume", ui.pauseOverlayGroup.transform, ui.TogglePause);
		Btn("Quit", ui.pauseOverlayGroup.transform, h.LoadMainMenuScreen);
		Fill(gc, ui.pauseOverlayGroup.transform, "pause");

		// The canvas-wide Fill calls come after all panel-specific ones. Because Fill skips set
		// fields, running them earlier would put panel fields on the canvas, outside the panels
		// that hide them.
		gc.statusText = Fill(ui, c).statusText;
		Fill(gc, c);
	}

	// A panel's titles and values in reading order: each prefix names a title (GameplayController) and its value (UIManager).
	static void Pairs (GameplayController gc, UIManager ui, Transform panel, params string[] prefixes) {
		foreach (string prefix in prefixes) {
			// The title is filled before the value for each prefix, so the children come out in
			// reading order.
			Fill(gc, panel, prefix);
			Fill(ui, panel, prefix);
		}
	}

	static Chat Chat (Transform parent) {
		var chat = New("Chat", parent).AddComponent<Chat>();
		chat.textLinePrefabRaid = raidLine;
		chat.textLinePrefabYell = yellLine;
		chat.textLinePrefabGuild = guildLine;
		chat.textLinePrefabWhisper = whisperLine;
		chat.contentTransform = New("Lines", chat.transform).transform;
		return chat;
	}

	static AlertPanel Alert () {
		var a = New("Alert").AddComponent<AlertPanel>();
		a.closeButton = Btn("Close", a.transform, a.CloseButtonPressed);
		return a;
	}

	static GameObject Skull (string sprite) {
		// The button has no parent and becomes an asset with the given sprite, to be cloned onto
		// the map.
		Button b = Btn("Skull", null, null);
		b.image.sprite = new Sprite(sprite);
		return Asset(b);
	}

	static BossHealthBar Bar (string name, Transform parent) {
		var bar = New(name, parent).AddComponent<BossHealthBar>();
		bar.greenBarImage = bar.gameObject.AddComponent<Image>();
		return bar;
	}

	static Transform Canvas () {
		// Each scene root is its own Canvas; Host's Visible needs a Canvas above an object.
		var go = New("Canvas");
		go.AddComponent<Canvas>();
		return go.transform;
	}

	static CanvasGroup Group (string name, Transform parent, bool shown) {
		var g = New(name, parent).AddComponent<CanvasGroup>();
		g.alpha = shown ? 1 : 0;
		// A hidden group fails both Visible (alpha 0) and Usable (interactable and raycasts off).
		g.interactable = g.blocksRaycasts = shown;
		return g;
	}

	static Button Btn (string name, Transform parent, UnityAction onClick, float x = 0, float y = 0) {
		var go = New(name, parent, x, y);
		// Every button gets an Image, which Host's Usable requires for a button.
		go.AddComponent<Image>();
		var b = go.AddComponent<Button>();
		if (onClick != null) {
			b.onClick.AddListener(onClick);
		}
		return b;
	}

	static GameObject New (string name, Transform parent = null, float x = 0, float y = 0) {
		var go = new GameObject(name);
		// A null parent leaves the object at the root. The position is set as local coordinates
		// after parenting.
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static GameObject Asset (Component c) {
		Engine.MakeAsset(c.gameObject);
		return c.gameObject;
	}

	// Fills each unassigned public engine field of the script (only those whose names start with one of
	// the prefixes, when given): components on a new child of parent (default: the script's object)
	// named after the field, placeholders named after the field for art, fonts and sounds.
	static T Fill<T> (T script, Transform parent = null, params string[] prefixes) where T : Component {
		foreach (FieldInfo f in script.GetType().GetFields()) {
			Type t = f.FieldType;
			// A field is skipped when it is static, already set, or, when prefixes are given, its
			// name starts with none of them.
			if (f.IsStatic || f.GetValue(script) != null || (prefixes.Length > 0 && !Array.Exists(prefixes, f.Name.StartsWith))) {
				continue;
			}
			if (t == typeof(Sprite)) {
				f.SetValue(script, new Sprite(f.Name));
			} else if (t == typeof(Font)) {
				f.SetValue(script, new Font(f.Name));
			} else if (t == typeof(AudioClip)) {
				f.SetValue(script, new AudioClip(f.Name));
			} else if (t == typeof(GameObject) || t == typeof(Transform)) {
				GameObject go = New(Name(f.Name), parent ?? script.transform);
				f.SetValue(script, t == typeof(GameObject) ? (object)go : go.transform);
			} else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Component).Assembly && t.Namespace.StartsWith("UnityEngine")) {
				GameObject go = New(Name(f.Name), parent ?? script.transform);
				if (t == typeof(Button)) {
					// Buttons get an Image here as in Btn, so Usable accepts them.
					go.AddComponent<Image>();
				}
				f.SetValue(script, go.AddComponent(t));
			}
		}
		return script;
	}

	// "closeButton" -> "Close", "musicSlider" -> "Music", "talentText" -> "TalentText".
	static string Name (string field) {
		foreach (string suffix in new[] { "Button", "Slider", "Toggle" }) {
			// The length check keeps a field named just "Button" from becoming empty. Since the
			// suffixes are tried in order, "xToggleButton" loses both and becomes "X".
			if (field.EndsWith(suffix) && field.Length > suffix.Length) {
				field = field.Substring(0, field.Length - suffix.Length);
			}
		}
		return char.ToUpper(field[0]) + field.Substring(1);
	}
}
