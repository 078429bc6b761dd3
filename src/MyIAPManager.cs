/*
 * Buys two non-consumable episode unlocks through Unity Purchasing on Android, and unlocks each
 * episode in the game once its receipt passes validation. The constructor registers both products
 * and starts initialization. OnInitialized stores the controller and sets initOk, which
 * OnPurchaseClicked and getPrice both check before they touch the controller. ProcessPurchase
 * validates each receipt locally and enables the matching episode. For purchases started through
 * OnPurchaseClicked, it also forwards the price and currency to analytics objects found in the
 * scene by name. Store failures reach the player through showStoreError.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class MyIAPManager  : IStoreListener
{
	private IStoreController controller;  // The Unity Purchasing system.
	private IExtensionProvider extensions;  // The store-specific Purchasing subsystems.

	/// <summary>
	/// Set only by OnInitialized. While it is false, controller is null, and purchase and price
	/// lookups fall back.
	/// </summary>
	bool initOk = false;
	/// <summary>
	/// Set after the first InitiatePurchase and never cleared. Purchases delivered before any click
	/// still unlock their episode but are not reported to analytics.
	/// </summary>
	bool  actualPurchase = false;

	// Use this for initialization
	public MyIAPManager () {

		// On other platforms nothing is registered or initialized, so initOk stays false for the
		// whole lifetime of the object.
		if (Application.platform != RuntimePlatform.Android)
			return;
		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance());

		// Each product is mapped to the Google Play store under the same string as its product ID.
		builder.AddProduct("com.talrinix.game.free.odysseus1.episode1", ProductType.NonConsumable, 
			new IDs { { "com.talrinix.game.free.odysseus1.episode1", GooglePlay.Name }});
		builder.AddProduct("com.talrinix.game.free.odysseus1.episode2", ProductType.NonConsumable, 
			new IDs { { "com.talrinix.game.free.odysseus1.episode2", GooglePlay.Name }});


		UnityPurchasing.Initialize(this, builder);

	}


	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.

		// Overall Purchasing system, configured with products for this application.
		this.controller = controller;
		// Store specific subsystem, for accessing device-specific store features.
		this.extensions = extensions;

		initOk = true;
	}


	/// <summary>
	/// Only these three failure reasons show a message; any other reason passes silently.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.

		if (error == InitializationFailureReason.AppNotKnown) {
			showStoreError ("App unknown");
		}

		if (error == InitializationFailureReason.NoProductsAvailable) {
			showStoreError ("NoProductsAvailable");
		}

		if (error == InitializationFailureReason.PurchasingUnavailable) {
			showStoreError ("PurchasingUnavailable");
		}
	}

	public void OnPurchaseClicked(string productId) {
		if (!initOk) {
			showStoreError ("please, try later");
			return;
		}


		// The outcome arrives later through ProcessPurchase or OnPurchaseFailed, not as a return
		// value.
		controller.InitiatePurchase(productId);

		actualPurchase = true;
	}


	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		IPurchaseReceipt[] validity=null;
		bool validPurchase = true;

		// Validation runs locally, against the tangle data built into the app and the app's bundle
		// identifier.
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
		try {
			
			IPurchaseReceipt[] result = validator.Validate (e.purchasedProduct.receipt);
			validity = result;

			Debug.Log ("Receipt is valid. Contents:");
			foreach (IPurchaseReceipt productReceipt in result) {
				Debug.Log (productReceipt.productID);
				Debug.Log (productReceipt.purchaseDate);
				Debug.Log (productReceipt.transactionID);

			}
		} catch (IAPSecurityException) {
			Debug.Log ("Invalid receipt, not unlocking content");
			// A failed check leaves validity null, but validPurchase keeps the loop below from
			// running, so nothing unlocks.
			validPurchase = false;
			showStoreError ("in-app validation error");
		}

		if (validPurchase) {
			// One receipt may list several products, and each matching ID unlocks its own episode
			// number.
			foreach (IPurchaseReceipt pr in validity) {
				if (pr.productID == "com.talrinix.game.free.odysseus1.episode1") {

					engine.Instance.rootObj.GetComponent<eps> ().enableEpisode (1);	
					// Price and currency come from the controller's product metadata, so this step
					// relies on initialization having succeeded.
					if (GameObject.Find ("Facebook") != null && actualPurchase) {
						GameObject.Find ("Facebook").GetComponent<facebookInit> ().logPurchase (pr.productID,
							controller.products.WithID (pr.productID).metadata.localizedPrice,
							controller.products.WithID (pr.productID).metadata.isoCurrencyCode
						);
					}
					if (GameObject.Find ("AppsFlyer") != null && actualPurchase) {
						GameObject.Find ("AppsFlyer").GetComponent<appsFlyer> ().logPurchase (pr.productID,
							controller.products.WithID (pr.productID).metadata.localizedPrice,
							controller.products.WithID (pr.productID).metadata.isoCurrencyCode
						);
					}


				}
				if (pr.productID == "com.talrinix.game.free.odysseus1.episode2") {

					engine.Instance.rootObj.GetComponent<eps> ().enableEpisode (2);
					if (GameObject.Find ("Facebook") != null && actualPurchase) {
						GameObject.Find ("Facebook").GetComponent<facebookInit> ().logPurchase (pr.productID,
							controller.products.WithID (pr.productID).metadata.localizedPrice,
							controller.products.WithID (pr.productID).metadata.isoCurrencyCode
						);
					}

					if (GameObject.Find ("AppsFlyer") != null && actualPurchase) {
						GameObject.Find ("AppsFlyer").GetComponent<appsFlyer> ().logPurchase (pr.productID,
							controller.products.WithID (pr.productID).metadata.localizedPrice,
							controller.products.WithID (pr.productID).metadata.isoCurrencyCode
						);
					}

				}
			}
		}


		// Indicate we have handled this purchase, we will not be informed of it again.
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.

	}
	/// <summary>
	/// Every message starts with a fixed store-error line. With the default empty argument, only
	/// that line is shown.
	/// </summary>
	private void showStoreError(string err=""){
		game_interface.Instance.showMessage ("Store access error.\n" + err);
	}

	/// <summary>
	/// Builds the product ID from the episode number, so 2 gives the ID ending in "episode2".
	/// Before initialization, the fixed "2.99 USD" text is returned instead.
	/// </summary>
	public string getPrice(int epNum){
		string rc = "2.99 USD";
		
		string product = "com.talrinix.game.free.odysseus1.episode" + epNum.ToString ();

		if (initOk) {
			rc = controller.products.WithID(product).metadata.localizedPrice + " " + controller.products.WithID(product).metadata.isoCurrencyCode;
		}

		return rc;
	}
}
