/*
 * Base for boss abilities, holding a countdown reset value and remaining time, the owning
 * InnerBoss, and damage modifiers. The constructor runs the virtual Configure.
 */
using UnityEngine;

public class BossTrait {

  public float timeToProc;
  public float innerTimeToProc;
  public InnerBoss hostInnerBoss;
  public float extraDamage;
  public float extraAttackSpeed;
  public float procDuration;
  public bool replacesAttack;

  public BossTrait () {
    Configure ();
  }

  public virtual void Configure () {

  }

  public virtual void ManualUpdate () {

  }

  public virtual void Attack () {


  }
}
