/*
 * Defines an instant spell with no cooldown and a cost of 10 mana, whose Update calls host.Dispel
 * before the shared Spell update runs.
 */
using UnityEngine;

public class Dispel : Spell {
    public Dispel() {
        cooldown = 0;
        castTime = 0;
        cost = 10;
        type = SpellType.Dispel;
    }

    public override void Update() {
        host.Dispel();

        base.Update ();
    }

    public override Sprite SpellSprite() {
    return ResourceProvider.sharedInstance.dispelSprite;
  }

  public override string SpellText() {
    return ResourceProvider.sharedInstance.languageManager.GetTextValue ("Spell.Text.Dispel");
  }
}
