using UnityEngine;

/// <summary>
/// Shows interstitial ads through Interop while the ad-removal purchase has not been made.
/// </summary>
public class AdManager : MonoBehaviour {

	public static AdManager sharedInstance;

	void Awake () {
		if (sharedInstance == null) {
			sharedInstance = this;
		} else {
			Destroy (this);
		}
	}

	void Start () {
		if (InAppManager.sharedInstance.AdsEnabled ()) {
			Interop.PreloadAd ();
		}
	}

	/// <summary>
	/// Each shown interstitial is used up, so the next one is preloaded right away.
	/// </summary>
	public void ShowAd () {
		if (InAppManager.sharedInstance.AdsEnabled ()) {
			Interop.ShowInterAd ();
			Interop.PreloadAd ();
		}
	}
}
