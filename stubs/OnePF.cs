// Stand-in for the OpenIAB billing plug-in (namespace OnePF): billing is supported, every purchase fails unpaid, restore finds nothing.
using System;
using System.Collections.Generic;

namespace OnePF {
	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }
	public enum OptionsVerifyMode { VERIFY_SKIP }

	public class Options {
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
		public SearchStrategy storeSearchStrategy;
		public OptionsVerifyMode verifyMode;
	}

	public class Inventory { }

	public class Purchase {
		public string Sku;
		public override string ToString() { return "Purchase " + Sku; }
	}

	public static class OpenIAB_Android { public const string STORE_GOOGLE = "google"; }
	public static class OpenIAB_iOS { public const string STORE = "ios"; }
	public static class OpenIAB_WP8 { public const string STORE = "wp8"; }

#pragma warning disable CS0067 // events the game subscribes to that this stand-in never raises
	public static class OpenIABEventManager {
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;

		internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }
		internal static void PurchaseSucceeded(Purchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
		internal static void PurchaseFailed(int code, string reason) { if (purchaseFailedEvent != null) purchaseFailedEvent(code, reason); }
	}

	public static class OpenIAB {
		/// <summary>
		/// This stub drops the sku mapping, whereas OpenIAB records it so each store gets its own
		/// sku.
		/// </summary>
		public static void mapSku(string sku, string storeName, string storeSku) { }

		/// <summary>
		/// The event fires at once inside init, so only handlers subscribed before the call hear
		/// it; OpenIAB reports after connecting to the store.
		/// </summary>
		public static void init(Options options) { OpenIABEventManager.BillingSupported(); }

		public static void purchaseProduct(string sku, string developerPayload) {
			OpenIABEventManager.PurchaseFailed(3, "Purchases are not available on this device");
		}

		// Nothing was ever bought, so there is nothing to restore.
		public static void restoreTransactions() { }

		// For tests only: the game, the example and the settings never call this.
		public static void SimulatePurchaseForTest(string sku) {
			OpenIABEventManager.PurchaseSucceeded(new Purchase { Sku = sku });
		}
	}
}
