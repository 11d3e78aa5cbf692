/*
 * Defines an ultimate over-time spell that watches its host. Once the host's health reaches zero
 * or below, it heals the host by healValue, reports the heal, sets its own duration counters and
 * puts a Renew on the host.
 */
using UnityEngine;

public class AngelSpell : Spell {
    public AngelSpell() {
        cooldown = 10;
        isOverTime = true;
        duration = 15;
        currentDuration = 0;
        healValue = 100;
        castTime = 0;
        hasFrameEffect = true;
        frameEffect = FrameEffect.FrameEffectOfType(FrameEffectType.Angel, duration);
        cost = 10;
        type = SpellType.Angel;
        isUltimate = true;
    }

    public override void Update() {
        base.Update ();

        // The rescue triggers only at health 0 or lower, and heals 100 from that point.
        if (host.health <= 0f) {
            host.Heal(healValue);
            DidHealForAmount(healValue);

            currentDuration = 9000;
            frameEffect.durationLeft = 0;

            host.AddSpell (new Renew ());
        }
    }

    public override Sprite SpellSprite() {
      return ResourceProvider.sharedInstance.angelSprite;
  }

  public override string SpellText() {
    return ResourceProvider.sharedInstance.languageManager.GetTextValue ("Spell.Text.Angel");
  }
}
