/*
 * Defines a 1.5-second heal of 45 points whose mana cost is fixed when an instance is constructed.
 * The cost drops from 20 to 5 while the LuckyHeals talent is learned and its cooldown has passed.
 */
using UnityEngine;

public class FlashHeal : Spell {

  /// <summary>
  /// This is static, so every instance shares it. It moves forward only when the discounted cost is
  /// granted, so luckyHealsCooldown is measured from the last discounted construction.
  /// </summary>
  static System.DateTime lastCastTime = new System.DateTime(2015,1,1);

    public FlashHeal() {
        System.DateTime currentTime = System.DateTime.Now;
        double secondsSinceLastCast = (currentTime - lastCastTime).TotalSeconds;

        castTime = 1.5f;
        healValue = 45;

        if (secondsSinceLastCast >= GlobalState.luckyHealsCooldown && GlobalState.sharedInstance.TalentOfTypeLearned(TalentType.LuckyHeals)) {
            cost = 5f;
            lastCastTime = System.DateTime.Now;
        } else {
            cost = 20f;
        }

        type = SpellType.FastHeal;
    }

    public override void Update() {
        healValue *= healingModifier;

        host.Heal (healValue);
        DidHealForAmount (healValue);
        base.Update ();
    }

    public override Sprite SpellSprite() {
        return ResourceProvider.sharedInstance.fastHealSprite;
    }

    public override string SpellText() {
      return ResourceProvider.sharedInstance.languageManager.GetTextValue ("Spell.Text.FastHeal");
    }
}
