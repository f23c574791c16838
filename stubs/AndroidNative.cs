// Stand-in for the Android native plug-in: Google Play sign-in, leaderboards and achievements, in-app
// billing and AdMob. No device, store or ad network: sign-in always succeeds, scores and achievements
// are kept in memory, shown UIs are printed, an ad that is shown opens and closes at once, and the
// store answers unpaid unless a test's own call has marked a product paid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnionAssets.FLE;

// One instance a type, made on first use as a GameObject holding T, kept across level loads.
public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new() {
	static T current;

	public static T instance {
		get {
			if (current == null || current.destroyed) {
				var go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				current = go.AddComponent<T>();
			}
			return current;
		}
	}
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
	GPConnectionState connection = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState state { get { return instance.connection; } }

	public void connect() {
		// Connected on return, whereas a real Google Play sign-in finishes later, after the
		// device's sign-in flow.
		connection = GPConnectionState.STATE_CONNECTED;
		Debug.Log("Google Play: signed in");
	}

	public void disconnect() {
		connection = GPConnectionState.STATE_DISCONNECTED;
		Debug.Log("Google Play: signed out");
	}
}

public class GPLeaderBoard {
	public readonly List<long> scores = new List<long>();
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	readonly Dictionary<string, GPLeaderBoard> leaderBoards = new Dictionary<string, GPLeaderBoard>();
	public readonly List<string> achievements = new List<string>();

	public void reportAchievementById(string id) {
		if (!achievements.Contains(id)) achievements.Add(id);
		Debug.Log("Google Play: achievement " + id + " reported");
	}

	public void showAchievementsUI() { Debug.Log("Google Play achievements: " + string.Join(", ", achievements)); }

	public void submitScoreById(string leaderboardId, long score) {
		GetLeaderBoard(leaderboardId).scores.Add(score);
		Debug.Log("Google Play: score " + score + " submitted to " + leaderboardId);
	}

	public void showLeaderBoardById(string leaderboardId) {
		Debug.Log("Google Play leaderboard " + leaderboardId + ": " + string.Join(", ", GetLeaderBoard(leaderboardId).scores.OrderByDescending(s => s)));
	}

	public GPLeaderBoard GetLeaderBoard(string leaderboardId) {
		GPLeaderBoard board;
		if (!leaderBoards.TryGetValue(leaderboardId, out board)) leaderBoards[leaderboardId] = board = new GPLeaderBoard();
		return board;
	}
}

namespace UnionAssets.FLE {
	public class CEvent {
		public object data;
		public CEvent(object data) { this.data = data; }
	}
}

public class GoogleProductTemplate {
	public string title, price;
}

public class GooglePurchaseTemplate {
	public string SKU;
}

public class BillingResult {
	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;
	public bool isSuccess { get { return response == 0; } }
}

public class AndroidInventory {
	public readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
	internal readonly HashSet<string> paid = new HashSet<string>();
	public bool IsProductPurchased(string SKU) { return paid.Contains(SKU); }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager> {
	readonly Dictionary<string, List<Action<CEvent>>> listeners = new Dictionary<string, List<Action<CEvent>>>();
	public readonly AndroidInventory inventory = new AndroidInventory();

	// Only a test's own call marks a product paid.
	internal static void MarkPaid(string SKU) {
		instance.inventory.paid.Add(SKU);
		instance.inventory.products.Add(new GoogleProductTemplate { title = SKU, price = "paid" });
	}

	public void addEventListener(string eventName, Action<CEvent> listener) {
		if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Action<CEvent>>();
		listeners[eventName].Add(listener);
	}

	public void removeEventListener(string eventName, Action<CEvent> listener) {
		if (listeners.ContainsKey(eventName)) listeners[eventName].Remove(listener);
	}

	void Dispatch(string eventName, bool success, string message, string SKU = null) {
		var result = new BillingResult { response = success ? 0 : 1, message = message, purchase = SKU == null ? null : new GooglePurchaseTemplate { SKU = SKU } };
		if (listeners.ContainsKey(eventName)) {
			// Listeners run inside the call that dispatches, before loadStore, purchase or consume
			// returns, whereas real billing answers arrive later from the store.
			foreach (var listener in listeners[eventName].ToArray()) listener(new CEvent(result));
		}
	}

	public void loadStore() { Dispatch("on_billing_setup_finished", true, "Billing service connected"); }
	public void retrieveProducDetails() { Dispatch("on_retrieve_produc_finished", true, "Products retrieved"); }

	public void purchase(string SKU) {
		bool paid = inventory.IsProductPurchased(SKU);
		Dispatch("on_product_purchased", paid, paid ? "Purchased" : "Not paid", SKU);
	}

	public void consume(string SKU) {
		bool paid = inventory.IsProductPurchased(SKU);
		Dispatch("on_product_consumed", paid, paid ? "Consumed" : "Not paid", SKU);
	}
}

public interface AdMobBanner { }

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController> {
	bool loaded;
	// Set by a test's own call: no network, so a load gets no answer.
	internal bool offline;
	public bool IsInited { get; private set; }
	public string InterstisialUnitId { get; private set; }
	public Action OnInterstitialLoaded = delegate { };
	public Action OnInterstitialFailedLoading = delegate { };
	public Action OnInterstitialOpened = delegate { };
	public Action OnInterstitialClosed = delegate { };

	public void Init(string interstisialUnitId) {
		IsInited = true;
		InterstisialUnitId = interstisialUnitId;
		Debug.Log("AdMob: initialised with " + interstisialUnitId);
	}

	public void SetInterstisialsUnitID(string interstisialUnitId) { InterstisialUnitId = interstisialUnitId; }

	public void LoadInterstitialAd() {
		if (offline) return;
		loaded = true;
		OnInterstitialLoaded();
	}

	// A loaded ad that is shown opens, then closes.
	public void ShowInterstitialAd() {
		if (!loaded) return;
		loaded = false;
		Debug.Log("AdMob: interstitial " + InterstisialUnitId + " shown");
		OnInterstitialOpened();
		OnInterstitialClosed();
	}
}
