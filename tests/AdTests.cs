/*
 * Checks that a purchase the store refuses shows the store's reason, keeps the Remove Ads control
 * and ads on, and still leaves an interstitial on the next Play, and that a recorded DisableAds
 * purchase survives a restart and keeps ads off the map.
 */
using OnePF;
using Xunit;

public class AdTests : TestGame {

	[Fact]
	public void PurchaseFailsWithTheStoreReasonAndAdsStay () {
		string shown = Run ("wait 2\nclick RemoveAds\nclick Purchase\nshow");
		Assert.Contains ("Purchases are not available on this device", shown);
		Assert.Contains ("controls: Play Tutorial Talents Settings RemoveAds Close", shown);
		Assert.True (InAppManager.sharedInstance.AdsEnabled ());
		Assert.Contains ("[ad] interstitial shown", Run ("click Close\nclick Play"));
	}

	[Fact]
	public void NoAdsOnTheMapOnceAPurchaseIsRecorded () {
		Run ("wait 2");
		OpenIAB.SimulatePurchaseForTest ("DisableAds");
		Restart ();
		string shown = Run ("wait 2\nclick Play\nshow");
		Assert.Contains ("scene: MapScene", shown);
		Assert.DoesNotContain ("[ad]", shown);
	}
}
