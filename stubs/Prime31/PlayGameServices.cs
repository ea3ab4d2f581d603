// Stand-in for the Prime31 play-games plug-in (PlayGameServices, GPGManager, DTOBase, Utils): a
// local sign-in service with one local player. Scores and achievements are kept in memory; every
// result comes back through the matching GPGManager event on the next frame, never inside the call.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31 {
	public class DTOBase {
		// The public fields, for logging.
		public override string ToString() {
			var parts = new List<string>();
			foreach (var f in GetType().GetFields()) parts.Add(f.Name + ": " + f.GetValue(this));
			return GetType().Name + " {" + string.Join(", ", parts) + "}";
		}
	}

	public static class Utils {
		public static void logObject(object obj) { Debug.Log(describe(obj)); }

		static string describe(object obj) {
			var parts = new List<string>();
			if (obj is IDictionary) {
				foreach (DictionaryEntry e in (IDictionary)obj) parts.Add(e.Key + ": " + describe(e.Value));
				return "{" + string.Join(", ", parts) + "}";
			}
			if (obj is IEnumerable && !(obj is string)) {
				foreach (object o in (IEnumerable)obj) parts.Add(describe(o));
				return "[" + string.Join(", ", parts) + "]";
			}
			return obj == null ? "null" : obj.ToString();
		}
	}

	public static class PlayGameServices {
		public const string playerId = "local_player", playerName = "Player";
		// Stand-in switch (host/tests): the next sign-in, score submission or achievement unlock fails.
		public static bool failNext;
		// Kept in memory: best score per leaderboard, unlocked achievement ids.
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public static readonly HashSet<string> achievements = new HashSet<string>();
		static bool signedIn;
		static GPGToastPlacement toastPlacement;
		static int toastOffset;

		// The reason the next request fails, or null; a set failNext is used up here.
		static string failure() {
			if (failNext) { failNext = false; return "request failed (stand-in failNext)"; }
			return signedIn ? null : "not signed in";
		}

		/// <summary>
		/// Only logs the client id and ignores the three flags, where the plug-in itself hands them
		/// to the native Play Games client.
		/// </summary>
		public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews) {
			Debug.Log("PlayGameServices.init: " + clientId);
		}

		public static void setAchievementToastSettings(GPGToastPlacement placement, int offset) {
			toastPlacement = placement;
			toastOffset = offset;
		}

		public static void authenticate() {
			bool fail = failNext;
			failNext = false;
			GPGManager.later(() => {
				if (fail) { GPGManager.authenticationFailed("sign-in failed (stand-in failNext)"); return; }
				signedIn = true;
				GPGManager.authenticationSucceeded(playerId);
			});
		}

		public static bool isSignedIn() { return signedIn; }

		public static void signOut() {
			GPGManager.later(() => { signedIn = false; GPGManager.userSignedOut(); });
		}

		public static void submitScore(string leaderboardId, long score) {
			string error = failure();
			GPGManager.later(() => {
				if (error != null) { GPGManager.submitScoreFailed(leaderboardId, error); return; }
				long best;
				bool newBest = !scores.TryGetValue(leaderboardId, out best) || score > best;
				if (newBest) scores[leaderboardId] = score;
				GPGManager.submitScoreSucceeded(leaderboardId, new Dictionary<string, object> {
					{ "leaderboardId", leaderboardId }, { "score", score }, { "best", scores[leaderboardId] }, { "newBest", newBest } });
			});
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification) {
			string error = failure();
			GPGManager.later(() => {
				if (error != null) { GPGManager.unlockAchievementFailed(achievementId, error); return; }
				bool newlyUnlocked = achievements.Add(achievementId);
				// No toast is shown; the placement and offset stored by
				// setAchievementToastSettings only appear in this log line.
				if (newlyUnlocked && showsCompletionNotification)
					Debug.Log("Achievement unlocked toast (" + toastPlacement + ", offset " + toastOffset + "): " + achievementId);
				GPGManager.unlockAchievementSucceeded(achievementId, newlyUnlocked);
			});
		}

		/// <summary>
		/// The time scope, isSocial and personalWindow are ignored: the list holds at most the
		/// local player's own best score, always at rank 1.
		/// </summary>
		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow) {
			bool ok = signedIn;
			GPGManager.later(() => {
				if (!ok) { GPGManager.loadScoresFailed(leaderboardId, "not signed in"); return; }
				var list = new List<GPGScore>();
				long v;
				if (scores.TryGetValue(leaderboardId, out v))
					list.Add(new GPGScore { rank = 1, formattedRank = "1", value = v, formattedScore = v.ToString(), playerId = playerId, displayName = playerName });
				GPGManager.loadScoresSucceeded(list);
			});
		}

		/// <summary>
		/// Writes one log line where the plug-in opens its full-screen leaderboard view; the time
		/// scope only appears in that text.
		/// </summary>
		public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope) {
			long v;
			Debug.Log("Leaderboard " + leaderboardId + " (" + timeScope + "): "
				+ (scores.TryGetValue(leaderboardId, out v) ? "1. " + playerName + " " + v : "no scores"));
		}

		/// <summary>
		/// Logs the unlocked ids where the plug-in opens its full-screen achievements view.
		/// </summary>
		public static void showAchievements() {
			Debug.Log("Achievements unlocked (" + achievements.Count + "): " + string.Join(", ", achievements));
		}
	}

	// Raises the plug-in's events; the hidden object that raises them on the next frame.
	public class GPGManager : MonoBehaviour {
		// The licence, cloud-data, reveal and increment events are only subscribed to: no call here raises them.
#pragma warning disable 0067
		public static event Action<string> authenticationSucceededEvent, authenticationFailedEvent;
		public static event Action licenseCheckFailedEvent, userSignedOutEvent;
		public static event Action<string> reloadDataForKeyFailedEvent, reloadDataForKeySucceededEvent;
		public static event Action<string> loadCloudDataForKeyFailedEvent, updateCloudDataForKeyFailedEvent;
		public static event Action<int, string> loadCloudDataForKeySucceededEvent, updateCloudDataForKeySucceededEvent;
		public static event Action<string> clearCloudDataForKeyFailedEvent, clearCloudDataForKeySucceededEvent;
		public static event Action<string> deleteCloudDataForKeyFailedEvent, deleteCloudDataForKeySucceededEvent;
		public static event Action<string, string> unlockAchievementFailedEvent, incrementAchievementFailedEvent, revealAchievementFailedEvent;
		public static event Action<string, bool> unlockAchievementSucceededEvent, incrementAchievementSucceededEvent;
		public static event Action<string> revealAchievementSucceededEvent;
		public static event Action<string, string> submitScoreFailedEvent, loadScoresFailedEvent;
		public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;
#pragma warning restore 0067

		static GPGManager instance;

		// Runs the raise on the next frame, from this hidden object (made on first use, kept across scenes).
		internal static void later(Action raise) {
			if (instance == null) {
				var go = new GameObject("GPGManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<GPGManager>();
			}
			instance.StartCoroutine(nextFrame(raise));
		}

		static IEnumerator nextFrame(Action raise) {
			yield return null;
			raise();
		}

		internal static void authenticationSucceeded(string param) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(param); }
		internal static void authenticationFailed(string error) { if (authenticationFailedEvent != null) authenticationFailedEvent(error); }
		internal static void userSignedOut() { if (userSignedOutEvent != null) userSignedOutEvent(); }
		internal static void submitScoreSucceeded(string id, Dictionary<string, object> report) { if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(id, report); }
		internal static void submitScoreFailed(string id, string error) { if (submitScoreFailedEvent != null) submitScoreFailedEvent(id, error); }
		internal static void unlockAchievementSucceeded(string id, bool newlyUnlocked) { if (unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(id, newlyUnlocked); }
		internal static void unlockAchievementFailed(string id, string error) { if (unlockAchievementFailedEvent != null) unlockAchievementFailedEvent(id, error); }
		internal static void loadScoresSucceeded(List<GPGScore> scores) { if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores); }
		internal static void loadScoresFailed(string id, string error) { if (loadScoresFailedEvent != null) loadScoresFailedEvent(id, error); }
	}
}
