using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health bar of a character frame. The green image fills by the health fraction; the absorb image
/// behind it fills by health plus absorb, so a shield shows past the green part.
/// </summary>
public class HealthBar : MonoBehaviour {
	public Image greenBarImage;
	public Image absorbBarImage;

	public void SetHealth (float health, float absorb, float maxHealth) {
		greenBarImage.fillAmount = health / maxHealth;
		absorbBarImage.fillAmount = Mathf.Min (health + absorb, maxHealth) / maxHealth;
	}
}
