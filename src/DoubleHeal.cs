/*
 * Defines a 2-second, 35-mana heal that heals its host and then the most injured characters, and
 * counts every target in the reported total.
 */
using UnityEngine;

public class DoubleHeal : Spell {
  public DoubleHeal() {
    castTime = 2f;
    healValue = 40;
    cost = 35f;
    type = SpellType.DoubleHeal;
  }

  public override void Update() {
    healValue = this.healValue * this.healingModifier;

        host.Heal (healValue);

        // By default there is one extra target; the TripleHeal talent replaces that count with
        // tripleHealTargetsBeyondFirst.
        int numberOfCharactersToHeal = 1;
        if (GlobalState.sharedInstance.TalentOfTypeLearned(TalentType.TripleHeal))
        {
            numberOfCharactersToHeal = GlobalState.tripleHealTargetsBeyondFirst;
        }

        GameState.sharedInstance.HealMostInjuredCharacters (numberOfCharactersToHeal, healValue);

        // The total covers the host plus the extra targets, so healValue 40 with one extra target
        // reports 80.
        DidHealForAmount (healValue * (1 + numberOfCharactersToHeal));

    base.Update ();
  }

  public override Sprite SpellSprite() {
    return ResourceProvider.sharedInstance.doubleHealSprite;
  }

  public override string SpellText() {
    return ResourceProvider.sharedInstance.languageManager.GetTextValue ("Spell.Text.DoubleHeal");
  }
}
