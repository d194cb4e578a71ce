/*
 * Reads the saved purchase state of the "fullgame" product into PlayerPrefs key "fullgame" as 1 or
 * 0. A web request coroutine sets `internet`, and `wait` pauses one second before using it. The
 * result is checked only when that request has finished without error by then. A completed
 * non-consumable purchase also sets the key to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class in_app : MonoBehaviour {

    public GameObject logo;
    public bool internet;
    void Start() {
        StartCoroutine(wait());
    }
    /// <summary>
    /// Subscribes to purchase events only after the one-second delay, so purchase events raised
    /// before then do not reach this handler.
    /// </summary>
    public IEnumerator wait() {
        StartCoroutine(checkInternetConnection());
        yield return new WaitForSeconds(1f);
        PurchaseManager.OnPurchaseNonConsumable += PurchaseManager_OnPurchaseNonConsumable;
        if (internet) {
            if (PurchaseManager.CheckBuyState("fullgame")) {
                PlayerPrefs.SetInt("fullgame",1);
            } else {
                PlayerPrefs.SetInt("fullgame", 0);
            }
            Debug.Log(string.Empty + PlayerPrefs.GetInt("fullgame"));
        } 
        else {
           Debug.Log("no internet");
        }
    }
    private void PurchaseManager_OnPurchaseNonConsumable(PurchaseEventArgs args) {
        Debug.Log("Nice");
        PlayerPrefs.SetInt("fullgame", 1);
    }
    /// <summary>
    /// Any request error, such as no network, leaves `internet` false.
    /// </summary>
    private IEnumerator checkInternetConnection() {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null) {
            internet = false;
        } else {
            internet = true;
        }
    }
}
