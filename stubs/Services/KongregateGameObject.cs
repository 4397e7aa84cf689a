// Stand-in for the ad and billing service object (KongregateGameObject): no ad is ever
// available, so ShowAd answers through the game's "ad unavailable" callback; the store is not
// initialized, has no prices, and every purchase answers unpaid. Only a test may make the next
// purchase answer paid (AnswerNextPurchasePaid), which then reaches purchaseSucceeded like a
// real receipt. Every request is recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public class KongregateGameObject : MonoBehaviour {
	public static KongregateGameObject instance;
	// The store is not initialized.
	public static bool IAPInitialized;

	// product id -> price text: none known
	public Dictionary<string, string> prices = new Dictionary<string, string>();
	public bool hasMobileGameInventory;

	// The game's purchase handling: told the product id of a paid purchase.
	public Action<string> purchaseSucceeded;

	// What was asked, in order.
	public List<string> adsRequested = new List<string>();
	public List<KeyValuePair<string, string>> storeAnalytics = new List<KeyValuePair<string, string>>();
	public List<string> purchaseRequests = new List<string>();

	bool nextPurchasePaid;

	void Awake() {
		instance = this;
	}

	// No ad is available: the game hears it through FPI.inst.afterAdUnavailable.
	public void ShowAd(string placement) {
		adsRequested.Add(placement);
		if (FPI.inst != null && FPI.inst.afterAdUnavailable != null) {
			FPI.inst.afterAdUnavailable();
		}
	}

	public void SetStoreAnalytics(string a, string b) {
		storeAnalytics.Add(new KeyValuePair<string, string>(a, b));
	}

	// Every purchase answers unpaid (nothing is bought), except the one after a test's AnswerNextPurchasePaid.
	public void BuySomething(string productId) {
		purchaseRequests.Add(productId);
		if (nextPurchasePaid) {
			nextPurchasePaid = false;
			if (purchaseSucceeded != null) {
				purchaseSucceeded(productId);
			}
		}
	}

	// For tests only (never the example or the game): the next BuySomething answers paid, once.
	public void AnswerNextPurchasePaid() {
		nextPurchasePaid = true;
	}
}
