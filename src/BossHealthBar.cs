/*
 * Wraps one Image as a bar: SetHealth sets its fill fraction, Reset fills it, and Select/Deselect
 * swap between the blue and green bar sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHealthBar : MonoBehaviour {
  public Image greenBarImage;

  public void SetHealth(float value) {
    greenBarImage.fillAmount = value;
  }

  public void Reset() {
    greenBarImage.fillAmount = 1f;
  }

  public void Select()
  {
    greenBarImage.sprite = ResourceProvider.sharedInstance.blueBossBarImage;
  }

  public void Deselect()
    {
    greenBarImage.sprite = ResourceProvider.sharedInstance.greenBossBarImage;
    }
}
