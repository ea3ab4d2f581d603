// Stand-in for an app-store billing client: always ready, lists a price, and answers unpaid: a
// purchase is refused unless `paid` is set; owned products are kept in memory. Every answer comes
// on the next frame, never inside the call.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Store {
	// Only tests may set this: purchases then go through.
	public static bool paid;
	public static bool isReady = true;
	public static string defaultPrice = "$0.99";
	public static readonly HashSet<string> owned = new HashSet<string>();

	public static string price(string productId) { return defaultPrice; }

	public static bool owns(string productId) { return owned.Contains(productId); }

	// done(true, "") once bought; otherwise done(false, reason).
	public static void purchase(string productId, Action<bool, string> done) {
		StoreRunner.later(() => {
			string error = owned.Contains(productId) ? "purchase refused: already owned" : paid ? null : "purchase refused: not paid";
			if (error == null) owned.Add(productId);
			done(error == null, error ?? "");
		});
	}

	// Uses up an owned product so it can be bought again.
	public static void consume(string productId, Action<bool, string> done) {
		StoreRunner.later(() => {
			bool ok = owned.Remove(productId);
			done(ok, ok ? "" : "consume refused: not owned");
		});
	}
}

// The hidden object that gives the store's answers on the next frame (made on first use, kept across scenes).
class StoreRunner : MonoBehaviour {
	static StoreRunner instance;

	public static void later(Action answer) {
		if (instance == null) {
			var go = new GameObject("StoreRunner");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<StoreRunner>();
		}
		instance.StartCoroutine(nextFrame(answer));
	}

	static IEnumerator nextFrame(Action answer) {
		yield return null;
		answer();
	}
}
