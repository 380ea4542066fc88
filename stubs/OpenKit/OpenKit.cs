// Stand-in for OpenKit (a leaderboard service, not rebuilt): login always succeeds; prints what is shown and submitted.
using System;

namespace OpenKit {
	public static class OKManager {
		public static void ShowLoginToOpenKitWithDismissCallback(Action callback) {
			Console.WriteLine("[OpenKit] login");
			OKUser.current = new OKUser();
			callback();
		}
		public static void ShowLeaderboards() { Console.WriteLine("[OpenKit] leaderboards shown"); }
		public static void ShowAchievements() { Console.WriteLine("[OpenKit] achievements shown"); }
		public static void ShowLeaderboard(int id) { Console.WriteLine("[OpenKit] leaderboard " + id + " shown"); }
	}

	public class OKUser {
		internal static OKUser current;
		public static OKUser GetCurrentUser() { return current; }
		public static void LogOut() { current = null; }
	}

	public class OKScore {
		readonly long value;
		readonly int leaderboardID;
		public string displayString;
		public OKScore(long value, int leaderboardID) { this.value = value; this.leaderboardID = leaderboardID; }
		/// <summary>
		/// Always reports success with a null error, and sends nothing anywhere.
		/// </summary>
		public void SubmitScoreNatively(Action<bool, string> callback) {
			Console.WriteLine("[OpenKit] score " + value + " to leaderboard " + leaderboardID + " (" + displayString + ")");
			callback(true, null);
		}
	}
}
