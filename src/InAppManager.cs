/*
 * Sells a single item that turns ads off, using the OpenIAB plugin. Start maps one generic SKU to
 * per-store product ids and initializes billing, and PurchaseAdsDisable starts a purchase. The
 * plugin's static events report results back to the handlers subscribed in OnEnable. A successful
 * purchase writes a marker into PlayerPrefs, which AdsEnabled reads later. Either outcome is shown
 * through the scene's MainMenuSceneManager, and the first instance to wake becomes sharedInstance.
 */
using OnePF;
using UnityEngine;
using UnityEngine.UI;

public class InAppManager : MonoBehaviour
{

    /// <summary>
    /// Generic SKU used in purchase calls; Start maps it to each store's own product id, so callers
    /// never pass store-specific ids.
    /// </summary>
    private const string disableAdsSku = "DisableAds";

    public static InAppManager sharedInstance;



    /// <summary>
    /// Set when the plugin reports that billing is supported.
    /// </summary>
    bool _isInitialized;

    private void Awake()
    {
        if (sharedInstance == null)
        {
            sharedInstance = this;
        }
        else
        {
            // Removes only this duplicate component, not its GameObject, so sharedInstance stays
            // the first one.
            Destroy(this);
        }
    }

    void OnEnable()
    {
        Debug.Log("In app manager started");
        // Listen to all events for illustration purposes
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
    }

    /// <summary>
    /// The events are static, so every handler added in OnEnable is removed here; otherwise they
    /// would keep calling into a disabled or destroyed component.
    /// </summary>
    void OnDisable()
    {
        // Remove all event handlers
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
    }

    // Use this for initialization
    void Start()
    {
        // Each store gets its own product id for the same generic SKU, and all mappings are
        // registered before init below.
        OpenIAB.mapSku(disableAdsSku, OpenIAB_iOS.STORE, "lh_disable_ads");
        OpenIAB.mapSku(disableAdsSku, OpenIAB_WP8.STORE, "disable_ads_LH");
        OpenIAB.mapSku(disableAdsSku, OpenIAB_Android.STORE_GOOGLE, "disable_ads_lh");

        var options = new Options();
        options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        // Uses the store that installed the app first and falls back to the best match otherwise.
        options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

        options.verifyMode = OptionsVerifyMode.VERIFY_SKIP;

        OpenIAB.init (options);
    }

    void billingSupportedEvent()
    {
        _isInitialized = true;
        Debug.Log("billingSupportedEvent");
    }

    void billingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
    }

    void queryInventorySucceededEvent(Inventory inventory)
    {
        Debug.Log("queryInventorySucceededEvent: " + inventory);
        if (inventory != null)
        {

        }
    }

    void queryInventoryFailedEvent(string error)
    {
        Debug.Log("queryInventoryFailedEvent: " + error);
    }

    void purchaseSucceededEvent(Purchase purchase)
    {
        Handheld.StopActivityIndicator();
        Debug.Log("purchaseSucceededEvent: " + purchase);
        // AdsEnabled checks for this marker value. Save writes it out at once, so the purchase
        // persists even if the app quits before a normal save.
        PlayerPrefs.SetInt("ads", 9000);
        PlayerPrefs.Save();
        // Needs a MainMenuSceneManager in the loaded scene; FindObjectOfType returns null
        // otherwise and this call throws.
        FindObjectOfType<MainMenuSceneManager>().ShowPurchaseResultAlert(true, null);
       
    }

    void purchaseFailedEvent(int errorCode, string errorMessage)
    {
        Handheld.StopActivityIndicator();
        Debug.Log("purchaseFailedEvent: " + errorMessage);
		FindObjectOfType<MainMenuSceneManager>().ShowPurchaseResultAlert(false, errorMessage);
       
    }

    public void PurchaseAdsDisable()
    {
        // Passes an empty developer payload. The activity indicator started next is stopped by
        // either purchase handler.
        OpenIAB.purchaseProduct (disableAdsSku, string.Empty);
        Handheld.StartActivityIndicator ();
    }

    public void RestorePurchases()
    {
        OpenIAB.restoreTransactions();
    }

    public bool AdsEnabled()
    {
        int ads = PlayerPrefs.GetInt("ads");
        // GetInt returns 0 for a missing key, so ads stay enabled until a purchase has stored
        // 9000.
        if (ads == 9000) { return false; } else { return true; }
    }

}
