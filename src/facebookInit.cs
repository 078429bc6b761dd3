/*
 * Starts the Facebook SDK when the component wakes, or reports app activation if it is already
 * running, freezes game time while Facebook hides the game, and logs purchases once the SDK is
 * ready.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;


public class facebookInit : MonoBehaviour
{
    void Awake()
    {
        if (!FB.IsInitialized)
        {
            // InitCallback activates the app only if initialization succeeded; OnHideUnity runs
            // when Facebook hides or shows the game.
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // A timeScale of 0 halts time-scaled updates; 1 restores normal speed.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    public void logPurchase(string productName, decimal priceAmount, string priceCurrency)
    {        
        // Purchases made before initialization are dropped without any log.
        if (Facebook.Unity.FB.IsInitialized)
        {
            // Define product attributes
            Dictionary<string, object> packageParams = new Dictionary<string, object>();
            packageParams["mygame_packagename"] = productName;
            // Log purchase
            Facebook.Unity.FB.LogPurchase((float)priceAmount, priceCurrency, packageParams);
        }
    }
}
