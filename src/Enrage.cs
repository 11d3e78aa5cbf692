/*
 * Boss ability that periodically raises the host's extraDamage and extraAttackSpeed by 0.15 for a
 * limited time, with status yells before, at the start and at the end.
 */
using UnityEngine;

public class Enrage : BossTrait {

  bool didUnproc = true;

  public Enrage () {
  }

  public override void Configure () {
    // procs every 15 sec, lasts 5 seconds
    timeToProc = 15f;
    innerTimeToProc = timeToProc;
    procDuration = 0f;
  }

  /// <summary>
  /// The expiry check runs before the countdown, and didUnproc limits Unproc to one call per proc.
  /// The warning text is rewritten every frame while under three seconds remain.
  /// </summary>
  public override void ManualUpdate () {
    procDuration -= Time.deltaTime;
    if (procDuration < 0 && didUnproc == false) {
      Unproc ();
    }

    innerTimeToProc -= Time.deltaTime;

    if (innerTimeToProc < 0) {
      Proc ();
      innerTimeToProc = timeToProc;
    }
    if (innerTimeToProc < 3) {
      UIManager.sharedInstance.SetStatusText (ResourceProvider.sharedInstance.languageManager.GetTextValue ("Boss.Ability.Yell.Enrage"));
    }
  }

  void Proc () {
    didUnproc = false;
    UIManager.sharedInstance.SetStatusText (ResourceProvider.sharedInstance.languageManager.GetTextValue ("Boss.Ability.Yell.Activated.Enrage"));
    procDuration = 5f;
    extraDamage = 0.15f;
    extraAttackSpeed = 0.15f;
  }

  void Unproc() {
    didUnproc = true;
    UIManager.sharedInstance.SetStatusText (ResourceProvider.sharedInstance.languageManager.GetTextValue ("Boss.Ability.Yell.Finished.Enrage"));
    extraDamage = 0f;
    extraAttackSpeed = 0f;
  }
}
