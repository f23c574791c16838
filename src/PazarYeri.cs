using UnityEngine;
using UnionAssets.FLE;

/// <summary>
/// Static wrapper over the Android billing manager, so every caller shares one store state.
/// </summary>
public class PazarYeri : MonoBehaviour {
	
	public const string no_ads = "no_ads";

	
	
	private static bool _isInited = false;
	private static bool ListnersAdded=false;
	
	//Call any time when you want isInited variable to updated
	//Before this was called you can't make any purshase
	//becouse store is not connected yet
	public static void init() {
		// Listeners are added and the store is loaded once, however often init is called.
		if (ListnersAdded) {
			
			return;
		}
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener ("on_product_purchased", OnProductPurchased);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener ("on_product_consumed", OnProductConsumed);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener ("on_billing_setup_finished", OnBillingConnected);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore ();
		ListnersAdded=true;		
		
	}
	
	//Call this function to make a purchase
	public static void purchase(string SKU) {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase (SKU);
	}
	
	public static void consume(string SKU) {
		SA_Singleton<AndroidInAppPurchaseManager>.instance.consume (SKU);
	}
	
	
	public static bool isInited {
		get {return _isInited;}
	}
	
	
	/// <summary>
	/// Purchase and consume both mark "NO_ADS" as "True"; other SKUs are ignored.
	/// </summary>
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		switch(purchase.SKU) {
		case no_ads:	PlayerPrefs.SetString ("NO_ADS", "True"); break;
			
			
		}
	}
	
	private static void OnProcessingConsumeProduct (GooglePurchaseTemplate purchase) {
		switch(purchase.SKU) {
		case no_ads:  PlayerPrefs.SetString ("NO_ADS", "True"); break;
			
			
		}
	}
	
	//Fired when some product get purchased
	private static void OnProductPurchased(CEvent e) {
		BillingResult result =  e.data as BillingResult;
		
		// A failed purchase changes nothing and is only logged.
		if(result.isSuccess) {
			OnProcessingPurchasedProduct(result.purchase);
		} else {
			
		}
		
		
		Debug.Log ("Purchased Responce: "+ result.response.ToString() +" " + result.message);
	}
	
	
	
	//Fired when some product get consumed
	private static void OnProductConsumed(CEvent e) {
		BillingResult result =  e.data as BillingResult;
		
		if(result.isSuccess) {
			OnProcessingConsumeProduct (result.purchase);
		} else {
			
		}
		
		
		Debug.Log ("Cousume Responce: "+ result.response.ToString() +" " + result.message);
		
	}
	
	//Connect store
	private static void OnBillingConnected(CEvent e) {
		BillingResult result =  e.data as BillingResult;
		
		// Setup finishes once, so this listener removes itself first.
		SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener ("on_billing_setup_finished", OnBillingConnected);
		
		// Product details are requested only after setup succeeds; on failure isInited stays
		// false.
		if(result.isSuccess) {
			SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener ("on_retrieve_produc_finished", OnRetriveProductsFinised);
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
			//Store connected
		}
		
		
		Debug.Log ("Connection Responce: "+ result.response.ToString() +" " + result.message);
		
	}
	
	//Products data retrived
	private static void	OnRetriveProductsFinised(CEvent e) {
		BillingResult result =  e.data as BillingResult;
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener ("on_retrieve_produc_finished", OnRetriveProductsFinised);
		
		if(result.isSuccess) {
			//Store is connected and we can get all store inentory and make purchases
			UpdateStoreData();
			// Set only here, once both billing setup and product retrieval have succeeded.
			_isInited = true;
			
			
		} else {
			//something goes wrong
		}
		
	}
	
	//We can check inventory content here
	private static void UpdateStoreData() {
		foreach(GoogleProductTemplate tpl in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products) {
			Debug.Log(tpl.title);
			Debug.Log(tpl.price);
		}
		
		// Copies ownership from the store inventory into "NO_ADS", so an earlier purchase counts
		// even when the local flag was never written.
		if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(no_ads)) {
			PlayerPrefs.SetString ("NO_ADS", "True");
		}
		
	}
}
