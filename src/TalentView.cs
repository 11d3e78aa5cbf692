/*
 * Marks learned talents by tinting one image per talent light green, rechecking GlobalState each
 * time the component is enabled; image N corresponds to TalentType value N.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalentView : MonoBehaviour
{
    public Image talent0;
    public Image talent1;
    public Image talent2;
    public Image talent3;
    public Image talent4;
    public Image talent5;
    public Image talent6;
    public Image talent7;

    public void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// Only learned talents are touched, so an image for an unlearned talent keeps whatever color
    /// it already has.
    /// </summary>
    public void Refresh()
    {
        GlobalState gs = GlobalState.sharedInstance;

        // The tint is RGB (100/255, 1, 100/255), about (0.39, 1, 0.39), at full opacity.
        if (gs.TalentOfTypeLearned(TalentType.LuckyHeals)) { talent0.color = new Color(100.0f / 255, 1, 100.0f / 255); }
        if (gs.TalentOfTypeLearned(TalentType.RapidMind)) { talent1.color = new Color(100.0f / 255, 1, 100.0f / 255); }
        if (gs.TalentOfTypeLearned(TalentType.FocusedHealing)) { talent2.color = new Color(100.0f / 255, 1, 100.0f / 255); }
        if (gs.TalentOfTypeLearned(TalentType.Invigoration)) { talent3.color = new Color(100.0f / 255, 1, 100.0f / 255); }
        if (gs.TalentOfTypeLearned(TalentType.ExpansiveCircle)) { talent4.color = new Color(100.0f / 255, 1, 100.0f / 255); }
        if (gs.TalentOfTypeLearned(TalentType.TripleHeal)) { talent5.color = new Color(100.0f / 255, 1, 100.0f / 255); }
        if (gs.TalentOfTypeLearned(TalentType.SecondBreath)) { talent6.color = new Color(100.0f / 255, 1, 100.0f / 255); }
        if (gs.TalentOfTypeLearned(TalentType.CombatWounds)) { talent7.color = new Color(100.0f / 255, 1, 100.0f / 255); }
    }
}
