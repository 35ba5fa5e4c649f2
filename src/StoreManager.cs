/*
 * Sells six consumable cash packs through Unity IAP. Awake registers the product ids, builds a
 * receipt validator and starts initialization; OnInitialized stores the controller and copies each
 * product's trimmed title, price text and description into public strings for the UI. A pack
 * button calls Initiate_Purchase with a fixed index, which is blocked while a purchase is
 * outstanding. ProcessPurchase validates the receipt on Google Play and Apple platforms, parses
 * the matching pack's description as the cash amount, adds it through GeneralManager and reports
 * it. OnPurchaseFailed and ProcessPurchase both clear the in-progress flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

public class StoreManager :MonoBehaviour, IStoreListener
{
	public static StoreManager instance = null;

	// Product identifiers of the consumable cash packs, as defined on the stores.
	public const string IAP_ProductId1 = "com.cricketchallenge.cash20000";
	public const string IAP_ProductId2 = "com.cricketchallenge.cash30000";
	public const string IAP_ProductId3 = "com.cricketchallenge.cash40000";
	public const string IAP_ProductId4 = "com.cricketchallenge.cash50000";
	public const string IAP_ProductId5 = "com.cricketchallenge.cash75000";
	public const string IAP_ProductId6 = "com.cricketchallenge.cash100000";


	/// <summary>
	/// Becomes true only at the end of OnInitialized, after every pack string below has been
	/// filled.
	/// </summary>
	[HideInInspector]  public bool isInitialised;

	/// <summary>
	/// Localized price text as supplied by the store, stored unparsed for display.
	/// </summary>
	[HideInInspector]  public string iap_CoinPack1_Cost;

	[HideInInspector]  public string iap_CoinPack2_Cost;

	[HideInInspector]  public string iap_CoinPack3_Cost;

	[HideInInspector]  public string iap_CoinPack4_Cost;

	[HideInInspector]  public string iap_CoinPack5_Cost;

	[HideInInspector]  public string iap_CoinPack6_Cost;


	/// <summary>
	/// Besides being display text, the description is parsed with int.Parse in ProcessPurchase as
	/// the amount of cash to credit, so it must hold only an integer.
	/// </summary>
	[HideInInspector]  public string iap_CoinPack1_Description;

	[HideInInspector]  public string iap_CoinPack2_Description;

	[HideInInspector]  public string iap_CoinPack3_Description;

	[HideInInspector]  public string iap_CoinPack4_Description;
	[HideInInspector]  public string iap_CoinPack5_Description;
	[HideInInspector]  public string iap_CoinPack6_Description;

	/// <summary>
	/// Store title with everything from the first '(' onward removed.
	/// </summary>
	[HideInInspector]  public string iap_CoinPack1_Title;

	[HideInInspector]  public string iap_CoinPack2_Title;

	[HideInInspector]  public string iap_CoinPack3_Title;

	[HideInInspector]  public string iap_CoinPack4_Title;

	[HideInInspector]  public string iap_CoinPack5_Title;

	[HideInInspector]  public string iap_CoinPack6_Title;

	/// <summary>
	/// Positions in controller.products.all; pack N always refers to entry N-1, the same positions
	/// OnInitialized reads titles, prices and descriptions from.
	/// </summary>
	private const int iap_CoinPack1_Index = 0;
	private const int iap_CoinPack2_Index = 1;
	private const int iap_CoinPack3_Index = 2;
	private const int iap_CoinPack4_Index = 3;
	private const int iap_CoinPack5_Index = 4;
	private const int iap_CoinPack6_Index = 5;

	private IStoreController m_Controller;
	private IAppleExtensions m_AppleExtensions;
	private bool m_IsGooglePlayStoreSelected;

	private string m_LastTransationID;
	private string m_LastReceipt;
	private string m_CloudMoolahUserName;
	private bool m_IsLoggedIn;

	/// <summary>
	/// Set by Initiate_Purchase and cleared by ProcessPurchase or OnPurchaseFailed, so a second tap
	/// while a store dialog is open is ignored.
	/// </summary>
	private bool m_PurchaseInProgress;
	private Selectable m_InteractableSelectable;
	private CrossPlatformValidator validator;
	private int totalLevelCoinsMultiplier;
	void Awake ()
	{
		instance = this;

		var module = StandardPurchasingModule.Instance ();

        var configurationBuilder = ConfigurationBuilder.Instance (module);

        configurationBuilder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        // True only on Android builds targeting Google Play; ProcessPurchase uses it to decide
        // whether to validate receipts.
        m_IsGooglePlayStoreSelected = Application.platform == RuntimePlatform.Android && module.androidStore == AndroidStore.GooglePlay;


        // Define our products.
        configurationBuilder.AddProduct (IAP_ProductId1, ProductType.Consumable);
        configurationBuilder.AddProduct (IAP_ProductId2, ProductType.Consumable);
        configurationBuilder.AddProduct (IAP_ProductId3, ProductType.Consumable);
        configurationBuilder.AddProduct (IAP_ProductId4, ProductType.Consumable);
        configurationBuilder.AddProduct (IAP_ProductId5, ProductType.Consumable);
        configurationBuilder.AddProduct (IAP_ProductId6, ProductType.Consumable);

        // The validator checks receipts against the two tangle data sets and the application
        // identifier.
        validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);


        // Initialization is asynchronous: the outcome arrives later through OnInitialized or
        // OnInitializeFailed on this object.
        UnityPurchasing.Initialize(this, configurationBuilder);


	}

	//
	// --- IStoreListener
	//
	public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.

		// Overall Purchasing system, configured with products for this application.
		m_Controller = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
		// Register for callbacks on deferred purchases. For more info see the Apple page in the IAP Guide.
		m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

		// Writes each purchasable product's metadata, transaction id and receipt to the log.
		foreach (var v in controller.products.all)
		{
			if (v.availableToPurchase)
			{
				Debug.Log (string.Join (" - ",
					new[]
					{
					v.metadata.localizedTitle,
                    v.metadata.localizedDescription,
					v.metadata.isoCurrencyCode,
					v.metadata.localizedPrice.ToString (),
					v.metadata.localizedPriceString,
                    v.transactionID,
                    v.receipt
				}));
			}
		}


		// IndexOf returns -1 when there is no '(', keeping the full title; for "Cash Pack (Game)"
		// the index is 10, so Remove keeps "Cash Pack " including its trailing space.
		string txt = controller.products.all [0].metadata.localizedTitle;
		int indexok = txt.IndexOf ('(');
		iap_CoinPack1_Title = indexok >= 0 ? txt.Remove(indexok) : txt;

		txt = controller.products.all [1].metadata.localizedTitle;
		indexok = txt.IndexOf ('(');
		iap_CoinPack2_Title = indexok >= 0 ? txt.Remove(indexok) : txt;

		txt = controller.products.all [2].metadata.localizedTitle;
		indexok = txt.IndexOf ('(');
		iap_CoinPack3_Title = indexok >= 0 ? txt.Remove(indexok) : txt;

		txt = controller.products.all [3].metadata.localizedTitle;
		indexok = txt.IndexOf ('(');
		iap_CoinPack4_Title = indexok >= 0 ? txt.Remove(indexok) : txt;

		txt = controller.products.all [4].metadata.localizedTitle;
		indexok = txt.IndexOf ('(');
		iap_CoinPack5_Title = indexok >= 0 ? txt.Remove(indexok) : txt;

		txt = controller.products.all [5].metadata.localizedTitle;
		indexok = txt.IndexOf ('(');
		iap_CoinPack6_Title = indexok >= 0 ? txt.Remove(indexok) : txt;


		// Price strings come from the same index positions as the titles, so pack N's title, cost
		// and description all describe the same product.
		iap_CoinPack1_Cost = controller.products.all [0].metadata.localizedPriceString;
		iap_CoinPack2_Cost = controller.products.all [1].metadata.localizedPriceString;
		iap_CoinPack3_Cost = controller.products.all [2].metadata.localizedPriceString;
		iap_CoinPack4_Cost = controller.products.all [3].metadata.localizedPriceString;
		iap_CoinPack5_Cost = controller.products.all [4].metadata.localizedPriceString;
		iap_CoinPack6_Cost = controller.products.all [5].metadata.localizedPriceString;


		iap_CoinPack1_Description = controller.products.all [0].metadata.localizedDescription;
		iap_CoinPack2_Description = controller.products.all [1].metadata.localizedDescription;
		iap_CoinPack3_Description = controller.products.all [2].metadata.localizedDescription;
		iap_CoinPack4_Description = controller.products.all [3].metadata.localizedDescription;
		iap_CoinPack5_Description = controller.products.all [4].metadata.localizedDescription;
		iap_CoinPack6_Description = controller.products.all [5].metadata.localizedDescription;

		// Set last, so code polling this flag sees every pack string already assigned.
		isInitialised = true;
	}

	// Called when a purchase completes.
	//
	// May be called at any time after OnInitialized().
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		Debug.Log ("Receipt: " + e.purchasedProduct.receipt);

		// Transaction id and receipt are kept for the most recent purchase only.
		m_LastTransationID = e.purchasedProduct.transactionID;
		m_LastReceipt = e.purchasedProduct.receipt;
		m_PurchaseInProgress = false;

		// Receipts are validated on Google Play, iPhone, macOS and tvOS players; elsewhere the
		// purchase is credited without validation.
		if (m_IsGooglePlayStoreSelected || Application.platform == RuntimePlatform.IPhonePlayer
			|| Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.tvOS)
		{
			try
			{
				// Validate throws IAPSecurityException for a receipt it rejects, which jumps to
				// the catch below; on success each contained receipt is logged.
				var result = validator.Validate(e.purchasedProduct.receipt);
				Debug.LogError("Receipt is valid. Contents:");
				foreach (IPurchaseReceipt productReceipt in result) {
					Debug.Log(productReceipt.productID);
					Debug.Log(productReceipt.purchaseDate);
					Debug.Log(productReceipt.transactionID);

					GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
					if (null != google) {
						Debug.Log(google.purchaseState);
						Debug.Log(google.purchaseToken);
					}

					AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
					if (null != apple) {
						Debug.Log(apple.originalTransactionIdentifier);
						Debug.Log(apple.subscriptionExpirationDate);
						Debug.Log(apple.cancellationDate);
						Debug.Log(apple.quantity);
					}
				}
			}
			catch (IAPSecurityException ex)
			{
				Debug.LogError ("Invalid receipt, not unlocking content:" + ex.Message);
				GoogleAnalyticsV4.instance.LogEvent ("IAPPurchased", "Failed", string.Empty, 0);

				// Complete is returned even for a rejected receipt, so the store finishes the
				// transaction but no cash is added.
				return PurchaseProcessingResult.Complete;
			}
		}

		// The product id picks the description to parse; if none of the six ids matches, the
		// amount stays 0 and "0 cash credited" is still shown.
		int totalLevelCoinsMultiplier = 0;
		if (e.purchasedProduct.definition.id.Equals (IAP_ProductId1)) 
		{
			totalLevelCoinsMultiplier = int.Parse(iap_CoinPack1_Description);
		}
		else if (e.purchasedProduct.definition.id.Equals (IAP_ProductId2)) 
		{
			totalLevelCoinsMultiplier = int.Parse(iap_CoinPack2_Description);
		}else if (e.purchasedProduct.definition.id.Equals (IAP_ProductId3)) 
		{
			totalLevelCoinsMultiplier = int.Parse(iap_CoinPack3_Description);
		}else if (e.purchasedProduct.definition.id.Equals (IAP_ProductId4)) 
		{
			totalLevelCoinsMultiplier = int.Parse(iap_CoinPack4_Description);
		}else if (e.purchasedProduct.definition.id.Equals (IAP_ProductId5)) 
		{
			totalLevelCoinsMultiplier = int.Parse(iap_CoinPack5_Description);
		}else if (e.purchasedProduct.definition.id.Equals (IAP_ProductId6)) 
		{
			totalLevelCoinsMultiplier = int.Parse(iap_CoinPack6_Description);
		}
		// Adds the parsed amount to the current total; a description of "20000" raises a total of
		// 5000 to 25000.
		GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () + totalLevelCoinsMultiplier);
		GameManager.instance.ShowGenericNotification(totalLevelCoinsMultiplier.ToString()+ " cash credited" , 2);
		GoogleAnalyticsV4.instance.LogEvent ("IAPPurchased", e.purchasedProduct.definition.id, string.Empty, 0);

		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed (Product item, PurchaseFailureReason r)
	{
		Debug.Log ("Purchase failed: " + item.definition.id);
		Debug.Log (r);

		// Clearing the flag lets the player start another purchase after a failure or
		// cancellation.
		m_PurchaseInProgress = false;
	}

	public void OnInitializeFailed (InitializationFailureReason error)
	{
		Debug.Log ("Billing failed to initialize!");
		// Each failure reason is only logged; none retries initialization.
		switch (error)
		{
		case InitializationFailureReason.AppNotKnown:
			Debug.LogError ("Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			// Ask the user if billing is disabled in device settings.
			Debug.Log ("Billing disabled!");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			// Developer configuration error; check product metadata.
			Debug.Log ("No products available for purchase!");
			break;
		}
	}
	void OnTransactionsRestored (bool success)
	{
		Debug.Log ("Transactions restored.");
	}

	// Custom function to define what happens when a deferred purchase is recevied
	private void OnDeferred(Product item)
	{
		Debug.Log("Purchase deferred: " + item.definition.id);
	}



	void OnEnable ()
	{
		
	}


	public void Initiate_Purchase(int index)
	{
		// Returns immediately while an earlier purchase has not reached ProcessPurchase or
		// OnPurchaseFailed.
		if (m_PurchaseInProgress == true)
		{
			Debug.Log ("Please wait, purchasing ...");
			return;
		}

		m_PurchaseInProgress = true;
		// The index selects from controller.products.all, so it must be 0 to 5 and m_Controller
		// must already be set by OnInitialized.
		m_Controller.InitiatePurchase (m_Controller.products.all [index]);
	}

	/// <summary>
	/// Each pack button starts the purchase by index and logs an analytics press with that pack's
	/// product id, whether or not the purchase actually starts.
	/// </summary>
	public void IAP_CoinPack1_Pressed ()
	{
		Initiate_Purchase (iap_CoinPack1_Index);
		GoogleAnalyticsV4.instance.LogEvent ("IAPPressed", IAP_ProductId1, string.Empty, 0);
	}

	public void IAP_CoinPack2_Pressed ()
	{
		Initiate_Purchase (iap_CoinPack2_Index);
		GoogleAnalyticsV4.instance.LogEvent ("IAPPressed", IAP_ProductId2, string.Empty, 0);
	}

	public void IAP_CoinPack3_Pressed ()
	{
		Initiate_Purchase (iap_CoinPack3_Index);
		GoogleAnalyticsV4.instance.LogEvent ("IAPPressed", IAP_ProductId3, string.Empty, 0);
	}

	public void IAP_CoinPack4_Pressed ()
	{
		Initiate_Purchase (iap_CoinPack4_Index);
		GoogleAnalyticsV4.instance.LogEvent ("IAPPressed", IAP_ProductId4, string.Empty, 0);
	}

	public void IAP_CoinPack5_Pressed ()
	{
		Initiate_Purchase (iap_CoinPack5_Index);
		GoogleAnalyticsV4.instance.LogEvent ("IAPPressed", IAP_ProductId5, string.Empty, 0);
	}


	public void IAP_CoinPack6_Pressed ()
	{
		Initiate_Purchase (iap_CoinPack6_Index);
		GoogleAnalyticsV4.instance.LogEvent ("IAPPressed", IAP_ProductId6, string.Empty, 0);
	}



	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
