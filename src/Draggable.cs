/*
 * Follows the mouse while the left button is held, then hands its Image to the Spellbook and
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Draggable : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		if (Input.GetMouseButton(0)) {
			transform.position = Input.mousePosition;
		} else {
			FindObjectOfType<Spellbook>().CheckIfNearSpellSlot(gameObject.GetComponent<Image>());
		    Destroy(gameObject);
		}
	}
}
