/*
 * Draws one character's frame: its selection or dead sprite, a red highlight, a role icon, up to
 * three buff icons, and floating heal and damage text. Timed effects live in frameEffects. Each
 * unpaused frame ticks their durations, reapplies host damage modifiers, and removes expired
 * effects after running their callbacks on the host. Icons live separately in visibleFrameEffects,
 * whose order maps to the three buff slots, so adding or removing an effect also moves icons.
 * After SetDead, the next update fires any dying callbacks and clears every effect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterFrame : MonoBehaviour {

	public SpriteRenderer frameSpriteRenderer;
	public SpriteRenderer redFrame;

	public bool selected;

	public bool isDead;

	public Transform rolePosition;

	public Transform buffPosition0;
	public Transform buffPosition1;
	public Transform buffPosition2;

	public List<FrameEffect> frameEffects;
	public List<GameObject> visibleFrameEffects;

	public Character host;

	public Canvas canvas;

	/// <summary>
	/// A dead frame ignores selection, so its dead sprite stays in place.
	/// </summary>
	public void SetSelected(bool selected) {
		if (isDead)
			return;

		if (selected)
			frameSpriteRenderer.sprite = ResourceProvider.sharedInstance.characterFrameSelected;
		else
			frameSpriteRenderer.sprite = ResourceProvider.sharedInstance.characterFrame;

		this.selected = selected;
	}

	/// <summary>
	/// Effects are not cleared here; UpdateFrameEffects clears them on the next unpaused frame.
	/// </summary>
	public void SetDead() {
		frameSpriteRenderer.sprite = ResourceProvider.sharedInstance.characterFrameDead;
		isDead = true;
	}

	void Start () {
		// Effects may be added only after Start, since the lists are created here; anything stored
		// in them beforehand is replaced.
		frameEffects = new List<FrameEffect>();
		visibleFrameEffects = new List<GameObject>();

		// The red highlight starts hidden.
		HideRedFrame();
	}

	void Update () {
		// While paused, durations stop counting down and no effect triggers.
		if (GameState.sharedInstance.paused)
			return;
		UpdateFrameEffects();
	}

	void UpdateFrameEffects() {
		// Iterates a copy because RemoveFrameEffect edits the list during the loop.
		FrameEffect[] frameEffects = this.frameEffects.ToArray();

		foreach (var frameEffect in frameEffects) {
			if (isDead) {
				if (frameEffect.onDying != null)
					frameEffect.onDying(host);

				RemoveFrameEffect(frameEffect);
			} else {
				// Example: with 0.02 s left and a 0.033 s frame, durationLeft becomes -0.013, so
				// the effect runs its removal callback and is removed below.
				frameEffect.durationLeft -= Time.deltaTime;

				// The modifier is set again every frame while the effect lasts, and it is cleared
				// in RemoveFrameEffect.
				if (frameEffect.hostDamageModifier > 0f)
					host.SetDamageModifier(frameEffect.hostDamageModifier);

				if (frameEffect.durationLeft <= 0) {
					if (frameEffect.onRemoval != null)
						frameEffect.onRemoval(host);

					RemoveFrameEffect(frameEffect);
				}

				frameEffect.CheckTrigger();
			}
		}
	}

	public void RemoveFrameEffect(FrameEffect ef) {
		if (ef.visibleObject != null) {
			visibleFrameEffects.Remove(ef.visibleObject);
			Destroy(ef.visibleObject);
		}

		frameEffects.Remove(ef);

		// Undoes the per-frame SetDamageModifier call made in UpdateFrameEffects.
		if (ef.hostDamageModifier > 0)
			host.RemoveDamageModifier();

		// Shifts the remaining icons down so they fill slots from the first; effects stored
		// without an icon do not get one here.
		RepositionFrameEffects();
	}

	void RepositionFrameEffects() {
		// Index i takes slot i; AddFrameEffect keeps this list at three or fewer, so every icon
		// has a slot.
		for (int i = 0; i < visibleFrameEffects.Count; i++) {
			var effectObject = visibleFrameEffects[i];

			if (i == 0)
				effectObject.transform.position = buffPosition0.transform.position;
			else  if (i == 1)
				effectObject.transform.position = buffPosition1.transform.position;
			else if (i == 2)
				effectObject.transform.position = buffPosition2.transform.position;
		}
	}

	public void DidReceiveFrameEffect(FrameEffect effect) {
		// Records this frame on the effect before it is stored.
		effect.hostFrame = this;

		AddFrameEffect(effect);
	}

	public void AddFrameEffect(FrameEffect effect) {
		// With three icons shown, the new effect is stored but not drawn.
		if (visibleFrameEffects.Count >= 3)
			effect.shown = false;
		else {
			var effectObject = Instantiate(ResourceProvider.sharedInstance.frameEffectPrefab);
			effectObject.GetComponent<SpriteRenderer>().sprite = effect.sprite;
			// The slot is the icon count before adding: with one icon shown, the new one goes to
			// the second slot. Parenting afterwards keeps this world position, since SetParent
			// keeps it by default.
			effectObject.transform.position = FrameEffectCalculatedPosition();
			effectObject.transform.SetParent(gameObject.transform);

			visibleFrameEffects.Add(effectObject);

			effect.visibleObject = effectObject;
			effect.shown = true;
		}

		frameEffects.Add(effect);
	}

	/// <summary>
	/// Falls back to the origin at three or more icons, a case AddFrameEffect never reaches.
	/// </summary>
	Vector2 FrameEffectCalculatedPosition() {
		var pos = Vector2.zero;

		switch (visibleFrameEffects.Count) {
			case 0:
				pos = buffPosition0.transform.position;
				break;

			case 1:
				pos = buffPosition1.transform.position;
				break;

			case 2:
				pos = buffPosition2.transform.position;
				break;
		}

		return pos;
	}

	/// <summary>
	/// Each call adds another icon under rolePosition; a role with no case keeps the prefab's
	/// sprite.
	/// </summary>
	public void AssignRole(CharacterRole role) {
		var roleObject = Instantiate(ResourceProvider.sharedInstance.rolePrefab);

		switch (role) {
		case CharacterRole.Tank:
			roleObject.GetComponent<SpriteRenderer>().sprite = ResourceProvider.sharedInstance.roleTank;
			break;
			
		case CharacterRole.Healer:
			roleObject.GetComponent<SpriteRenderer>().sprite = ResourceProvider.sharedInstance.roleHealer;
			break;
			
		case CharacterRole.Melee:
			roleObject.GetComponent<SpriteRenderer>().sprite = ResourceProvider.sharedInstance.roleMelee;
			break;
			
		case CharacterRole.Ranged:
			roleObject.GetComponent<SpriteRenderer>().sprite = ResourceProvider.sharedInstance.roleRanged;
			break;
		}

		roleObject.transform.position = rolePosition.transform.position;
		roleObject.transform.SetParent(rolePosition.transform);
	}
	
	public void DispelHarmfulFrameEffect() {
		// Removes only the first harmful effect in insertion order and runs its removal callback,
		// just as expiry does.
		FrameEffect effectToBeDispelled = null;

		foreach (var frameEffect in frameEffects) {
			if (frameEffect.harmful) {
				effectToBeDispelled = frameEffect;
				break;
			}
		}

		if (effectToBeDispelled != null) {
			if (effectToBeDispelled.onRemoval != null)
				effectToBeDispelled.onRemoval(host);

			RemoveFrameEffect(effectToBeDispelled);
		}
	}

	public void TakeUnmodifiedDamage(float value) {
		host.TakeUnmodifiedDamage(value);
	}

	public FrameEffect HasFrameEffectOfType(FrameEffectType type) {
		// Despite the name, returns the first matching effect or null.
		FrameEffect matchingEffect = null;

		foreach (var frameEffect in frameEffects) {
			if (frameEffect.type == type) {
				matchingEffect = frameEffect;
				break;
			}
		}

		return matchingEffect;
	}

	public bool HasEffectsThatDisableHealing() {
		bool hasEffect = false;

		foreach (var frameEffect in frameEffects) {
			if (frameEffect.disablesHostHealing) {
				hasEffect = true;
				break;
			}
		}

		return hasEffect;
	}

	public bool HasEffectsThatReverseHealing() {
		bool hasEffect = false;

		foreach (var frameEffect in frameEffects) {
			if (frameEffect.reversesHostHealing) {
				hasEffect = true;
				break;
			}
		}
		
		return hasEffect;
	}

	public void ShowHealText(string str) {
		// Text objects come from the provider instead of being instantiated. They are parented
		// without keeping world position, then placed half a unit right of the frame; damage text
		// goes half a unit left.
		var textObject = ResourceProvider.sharedInstance.NextPoppingTextGreen();
		var text = textObject.GetComponent<Text>();
		text.text = str;
		textObject.transform.SetParent(canvas.transform, false);

		var newPosition = transform.position + new Vector3(0.5f, 0f, 0f);
		textObject.transform.position = newPosition;
		
		textObject.gameObject.GetComponent<PoppingText>().StartMoving();
	}

	public void ShowDamageText(string str) {
		var textObject = ResourceProvider.sharedInstance.NextPoppingTextRed();
		var text = textObject.GetComponent<Text>();
		text.text = str;
		textObject.transform.SetParent(canvas.transform, false);
		
		var newPosition = transform.position - new Vector3(0.5f, 0f, 0f);
		textObject.transform.position = newPosition;

		var poppingText = textObject.GetComponent<PoppingText>();
		// Set before StartMoving so it applies from the start.
		poppingText.isRed = true;
		poppingText.StartMoving();
	}

	public void ShowRedFrame() {
		redFrame.enabled = true;
	}

	public void HideRedFrame() {
		redFrame.enabled = false;
	}

	public bool RedFrameShown() {
		return redFrame.enabled;
	}
}
