/*
 * Boss ability that hits every character with the host's aoeDamage once per cycle, yelling a
 * warning when under two seconds remain.
 */
using UnityEngine;

public class Decimate : BossTrait {

  bool didAnnounceAoe = false;
  float _procEverySeconds = 5;

  /// <summary>
  /// Setting this makes the next hit come at a third of the value and later ones at the full value,
  /// so 9 gives a hit after 3 seconds, then every 9. Until it is set, the countdown starts at 0 and
  /// the first update hits at once.
  /// </summary>
  public float procEverySeconds {
    get {
      return _procEverySeconds;
    }
    set {
      _procEverySeconds = value;
      innerTimeToProc = value / 3;
      Configure ();
    }
  }

  public override void Configure () {
    base.Configure ();
  }

  public override void Attack () {

    base.Attack ();
    GameState.sharedInstance.DamageAllCharacters (hostInnerBoss.aoeDamage, true);
  }

  public override void ManualUpdate () {
    innerTimeToProc -= Time.deltaTime;

    if (innerTimeToProc < 0) {
      Proc ();
      innerTimeToProc = procEverySeconds;
    }

    if (innerTimeToProc < 2 && didAnnounceAoe == false) {
      string text = ResourceProvider.sharedInstance.languageManager.GetTextValue ("Boss.Ability.Yell.Decimate");
      UIManager.sharedInstance.SetStatusText (text);
      didAnnounceAoe = true;
    }
  }

  void Proc () {
    Attack ();
    UIManager.sharedInstance.SetStatusText (string.Empty);
    didAnnounceAoe = false;
  }
}
