/*
 * Sets up AppsFlyer tracking when the component starts and reports purchases as af_purchase rich
 * events.
 */
using UnityEngine;
using System.Collections.Generic;

public class appsFlyer : MonoBehaviour {
	// Use this for initialization
	void Start () {

		AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID ("com.talrinix.game.free.odysseus1"); 
		AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY","AppsFlyerTrackerCallbacks");
	}


	/// <summary>
	/// Sends one purchase with quantity fixed at 1. Any exception while building or sending the
	/// event is caught and only logged, so callers never see it.
	/// </summary>
	public void logPurchase(string productName, decimal priceAmount, string priceCurrency){
		try {
		Dictionary<string, string> eventList = new Dictionary<string, string>();
		eventList.Add("af_currency", priceCurrency);
		eventList.Add("af_revenue", priceAmount.ToString());
		eventList.Add("af_content_id", productName);
		eventList.Add("af_quantity", "1");
		AppsFlyer.trackRichEvent("af_purchase", eventList);
		}catch{
		Debug.Log ("AppsFlyer sending error");
	}
	}
}
