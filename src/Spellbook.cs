/*
 * Drives a spell selection screen: it pages through the spells the global state makes available,
 * two per page, and keeps a four-entry loadout whose last slot is reserved for ultimate spells.
 * Clicking a page spell spawns a copy of its image and records its type. A later
 * CheckIfNearSpellSlot call with that image assigns the recorded type to the first slot within
 * reach, after duplicate and ultimate checks. The loadout list must exist before any assignment,
 * which Start ensures through PreloadSpells, and ContinueButtonPressed hands the list back to the
 * global state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Spellbook : MonoBehaviour {

	public Text bossNameText;
	public Text bossDetailsText;

	public Image topSpellImage;
	public Text topSpellText;
	public Text topSpellManaText;
	public Text topSpellCastText;
    public Image bottomSpellImage;
	public Text bottomSpellText;
	public Text bottomSpellManaText;
	public Text bottomSpellCastText;
    public Image bottomSpellManaOrb;
    public Image bottomSpellClock;

    public Image spellSlotImage0;
	public Image spellSlotImage1;
	public Image spellSlotImage2;
	public Image spellSlotImage3;

    public Button backButton;
    public Button continueButton;
    public Button nextPageButton;
    public Button previousPageButton;

    public Image spawnedImage;

	public GameObject spellImagePrefab;

	/// <summary>
	/// Zero-based page index; page n shows availableSpells entries 2n on top and 2n+1 at the
	/// bottom.
	/// </summary>
	private int currentPage;
	/// <summary>
	/// Type recorded by DidClickSpell and consumed, then reset to None, by CheckIfNearSpellSlot.
	/// </summary>
	private SpellType selectedSpellType;

	/// <summary>
	/// Loadout indexed by slot 0 to 3, filled in order from the global selection by PreloadSpells
	/// and then replaced entry by entry on assignment.
	/// </summary>
	public List<Spell> currentSpells;
	public List<Spell> availableSpells;

    public Text backButtonText;
    public Text continueButtonText;
    // Use this for initialization
    void Start () {
		LoadSpellbook();
		PreloadSpells();
        Localize();
	}
	
	void LoadSpellbook() {
		availableSpells = GlobalState.sharedInstance.AvailableSpells();
		ReloadSpellbook();
	}

	void ReloadSpellbook() {
		currentPage = 0;
		SetPage();
	}

	void SetPage() {
		// When no spell exists at the top index the page is left as it was; when only the top one
		// exists the bottom half is blanked and hidden, e.g. 3 spells on page 1 show index 2 on
		// top and an empty bottom.
		if (availableSpells.Count > currentPage * 2) {
			topSpellImage.sprite = availableSpells[currentPage * 2].SpellSprite();
			topSpellManaText.text = availableSpells[currentPage * 2].cost.ToString();
			topSpellCastText.text = availableSpells[currentPage * 2].castTime.ToString();
			topSpellText.text = availableSpells[currentPage * 2].SpellText();

			if (availableSpells.Count > currentPage * 2 + 1) {
                bottomSpellImage.enabled = true;
				bottomSpellImage.sprite = availableSpells[currentPage * 2 + 1].SpellSprite();
				bottomSpellManaText.text = availableSpells[currentPage * 2 + 1].cost.ToString();
				bottomSpellCastText.text = availableSpells[currentPage * 2 + 1].castTime.ToString();
				bottomSpellText.text = availableSpells[currentPage * 2 + 1].SpellText();
                bottomSpellManaOrb.enabled = true;
                bottomSpellClock.enabled = true;
            } else {
				bottomSpellImage.sprite = null;
                bottomSpellImage.enabled = false;
				bottomSpellManaText.text = string.Empty;
				bottomSpellCastText.text = string.Empty;
				bottomSpellText.text = string.Empty;
                bottomSpellManaOrb.enabled = false;
                bottomSpellClock.enabled = false;
            }
		}
	}

	void PreloadSpells() {
		
		currentSpells = new List<Spell>();
		Image[] slotImages = new Image[] {
			spellSlotImage0,
			spellSlotImage1,
			spellSlotImage2,
			spellSlotImage3
		};

		// The nth entry of the global selection goes to slot n-1, so the selection may hold at
		// most four entries.
		foreach (SpellType type in GlobalState.sharedInstance.currentlySelectedSpells) {
			Spell spell = Spell.SpellOfType(type);
			currentSpells.Add(spell);

			Image targetSlotImage = slotImages[currentSpells.Count - 1];
			targetSlotImage.sprite = spell.SpellSprite();

            // Set ultimate slot to have a different sprite if empty
			if (spell.type == SpellType.None && targetSlotImage == spellSlotImage3) {
				targetSlotImage.sprite = ResourceProvider.sharedInstance.emptyUltimateSpellSprite;
			}
		}
	}

    public void BackButtonPressed() {
    }

    public void ContinueButtonPressed() {
        // Passes the current loadout, including any entries still of type None.
        GlobalState.sharedInstance.SetCurrentSpells(currentSpells);
    }

    public void NextPageButtonPressed() {
        // Advances only if the next page has a top spell: with 5 spells, page 0 goes to 1 (5 > 2),
        // page 1 goes to 2 (5 > 4), and page 2 stays (5 > 6 fails).
        if (availableSpells.Count > (currentPage * 2) + 2) {
			currentPage += 1;
			SetPage();
		}
    }

    public void PreviousPageButtonPressed() {
        if (currentPage > 0) {
			currentPage -= 1;
			SetPage();
		}
    }

    public void DidClickSpell(Image clickedImage) {
        GameObject spawnedObject = Instantiate(spellImagePrefab);
		// Anything not tagged topSpell is taken as the bottom spell, which must exist on the
		// current page for the index read to succeed.
		if (clickedImage.gameObject.tag == "topSpell") {
			Spell topSpell = availableSpells[currentPage * 2];
			selectedSpellType = topSpell.type;
		}
		else {
			Spell bottomSpell = availableSpells[currentPage * 2 + 1];
			selectedSpellType = bottomSpell.type;
		}
		// The copy is parented to the first Canvas found and placed over the clicked image so it
		// starts where the click happened.
		spawnedObject.transform.SetParent(FindObjectOfType<Canvas>().transform);
		spawnedObject.transform.localScale = Vector3.one;
		spawnedObject.transform.position = clickedImage.gameObject.transform.position;

        spawnedImage = spawnedObject.GetComponent<Image>();
        spawnedImage.sprite = clickedImage.sprite;
        spawnedImage.SetNativeSize();
    }

    public void CheckIfNearSpellSlot(Image img) {
        Transform imageTransform = img.gameObject.transform;
        // Distances are measured between transform positions in the x-y plane, ignoring z.
        float slot0Distance = Vector2.Distance(imageTransform.position, spellSlotImage0.gameObject.transform.position);
        float slot1Distance = Vector2.Distance(imageTransform.position, spellSlotImage1.gameObject.transform.position);
        float slot2Distance = Vector2.Distance(imageTransform.position, spellSlotImage2.gameObject.transform.position);
        float slot3Distance = Vector2.Distance(imageTransform.position, spellSlotImage3.gameObject.transform.position);
        

        // Each distance is passed as a screen x coordinate, so for a camera whose view starts at
        // the left edge the viewport x is that length as a fraction of its pixel width: on a
        // 1000-pixel view, 120 pixels gives 0.12.
        float viewSlot0Distance = Camera.main.ScreenToViewportPoint(new Vector3(slot0Distance, 0.0f, 0.0f)).x;
        float viewSlot1Distance = Camera.main.ScreenToViewportPoint(new Vector3(slot1Distance, 0.0f, 0.0f)).x;
        float viewSlot2Distance = Camera.main.ScreenToViewportPoint(new Vector3(slot2Distance, 0.0f, 0.0f)).x;
        float viewSlot3Distance = Camera.main.ScreenToViewportPoint(new Vector3(slot3Distance, 0.0f, 0.0f)).x;

        float levelingDistance = 0.15f;


        // Slots are tested in order 0 to 3 and only the first one within 0.15 receives the spell,
        // so overlapping reach favours the lower slot.
        if (viewSlot0Distance < levelingDistance) {
            TryToAssignSpellTypeToIndex(selectedSpellType, 0, img.sprite);
        }
        else if (viewSlot1Distance < levelingDistance) {
            TryToAssignSpellTypeToIndex(selectedSpellType, 1, img.sprite);
        }
        else if (viewSlot2Distance < levelingDistance) {
            TryToAssignSpellTypeToIndex(selectedSpellType, 2, img.sprite);
        }
        else if (viewSlot3Distance < levelingDistance) {
            TryToAssignSpellTypeToIndex(selectedSpellType, 3, img.sprite);
        }

        // Reset whether or not a slot was hit, so another assignment needs a fresh click on a page
        // spell.
        selectedSpellType = SpellType.None;
    }

    /// <summary>
    /// Checks run in this order: a type already anywhere in the loadout (None excepted) shows an
    /// alert and returns at once, which also covers dropping a spell onto the slot that holds it;
    /// otherwise a non-ultimate aimed at slot 3 or an ultimate aimed at slots 0 to 2 shows an alert
    /// and blocks the change.
    /// </summary>
    void TryToAssignSpellTypeToIndex(SpellType type, int index, Sprite sprite) {
        
		Spell spell = Spell.SpellOfType(type);

        bool shouldRenderSpell = true;

		// Check whether the spell is already selected
		foreach (Spell currentSpell in currentSpells) {
			if (currentSpell.type == type && type != SpellType.None) {
				shouldRenderSpell = false;
                ShowAlert(ResourceProvider.sharedInstance.languageManager.GetTextValue("Spellbook.Error"), 
                          ResourceProvider.sharedInstance.languageManager.GetTextValue("Spellbook.AlreadySelected"),
                          ResourceProvider.sharedInstance.LocalizedFont());
				return;
			}
		}
			
        if (index == 3 && !spell.isUltimate) {
            ShowAlert(ResourceProvider.sharedInstance.languageManager.GetTextValue("Spellbook.Error"), 
                      ResourceProvider.sharedInstance.languageManager.GetTextValue("Spellbook.CannotRegularToUltimate"),
                      ResourceProvider.sharedInstance.LocalizedFont());

            shouldRenderSpell = false;
        }

        if (spell.isUltimate && index != 3) {
            ShowAlert(ResourceProvider.sharedInstance.languageManager.GetTextValue("Spellbook.Error"), 
                      ResourceProvider.sharedInstance.languageManager.GetTextValue("Spellbook.CannotUltimateToRegular"),
                      ResourceProvider.sharedInstance.LocalizedFont());

            shouldRenderSpell = false;
        }

		if (shouldRenderSpell) {
			// The loadout entry and the slot picture change together; the picture is the dragged
			// sprite rather than one taken from the new spell.
			currentSpells[index] = spell;
			Image[] slotImages = new Image[] {
				spellSlotImage0,
				spellSlotImage1,
				spellSlotImage2,
				spellSlotImage3
			};

			slotImages[index].sprite = sprite;
		}
    }

    public void ShowAlert(string title, string text, Font font) {
        // The alert is created at the origin, then parented to the first Canvas and stretched to
        // fill it by zeroing both offsets.
        GameObject alertObject = Instantiate(ResourceProvider.sharedInstance.alertPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        AlertPanel alertPanel = alertObject.GetComponent<AlertPanel>();
        alertObject.transform.parent = FindObjectOfType<Canvas>().transform;
        RectTransform alertPanelTransform = alertPanel.GetComponent<RectTransform>();
        alertPanel.transform.localScale = Vector3.one;
        alertPanelTransform.localPosition = Vector3.zero;
        alertPanelTransform.offsetMax = Vector2.zero;
        alertPanelTransform.offsetMin = Vector2.zero;

        alertPanel.alertText.text = text;
        alertPanel.alertTitleText.text = title;

        // Language
        alertPanel.alertText.font = font;
        alertPanel.alertTitleText.font = font;
        alertPanel.closeButtonText.font = font;
    }

    /// <summary>
    /// Hardware Back goes to the map and Menu goes to the main menu, only on Android and Windows
    /// Phone.
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.WP8Player) 
        {
            if (Input.GetKeyDown (KeyCode.Escape))
            {
                LevelManager.sharedInstance.LoadMapScene();
            }
            else if (Input.GetKeyDown(KeyCode.Menu)) 
            {
                LevelManager.sharedInstance.LoadMainMenuScene();
            }
        }
    }

    /// <summary>
    /// The localized font stays on these components, so text that SetPage writes for later pages
    /// uses it too; the fixed labels are then filled from the language manager.
    /// </summary>
    void Localize() {
        Font font = ResourceProvider.sharedInstance.LocalizedFont();
        bossNameText.font = font;
        bossDetailsText.font = font;
        topSpellText.font = font;
        bottomSpellText.font = font;
        backButtonText.font = font;
        continueButtonText.font = font;

        bossNameText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Spellbook.SelectSpells");
        bossDetailsText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Spellbook.SelectSpells.Text");
        backButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Spellbook.Back");
        continueButtonText.text = ResourceProvider.sharedInstance.languageManager.GetTextValue("Spellbook.Continue");
    }
}
