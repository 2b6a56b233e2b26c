// Plain stand-in of the Prime31 Google Play Games plug-in (a sign-in service): signing in always works when asked,
// scores and achievements are kept in memory, and the Play Games screens are printed on standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]

namespace Prime31
{
	public class MonoBehaviourGUI : MonoBehaviour { }
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	internal static void Succeeded(string player) => authenticationSucceededEvent?.Invoke(player);
	internal static void Failed(string error) => authenticationFailedEvent?.Invoke(error);
}

public static class PlayGameServices
{
	static bool signedIn;
	static readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>(StringComparer.Ordinal);
	static readonly List<string> achievements = new List<string>();

	public static void enableDebugLog(bool shouldEnable) { }

	public static bool isSignedIn() => signedIn;

	public static void attemptSilentAuthentication()
	{
		if (signedIn) GPGManager.Succeeded(SystemInfo.deviceUniqueIdentifier);
		else GPGManager.Failed("not signed in");
	}

	public static void authenticate()
	{
		signedIn = true;
		GPGManager.Succeeded(SystemInfo.deviceUniqueIdentifier);
	}

	public static void submitScore(string leaderboardId, long score, string tag) => scores[leaderboardId] = score;

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		if (!achievements.Contains(achievementId)) achievements.Add(achievementId);
	}

	public static void showLeaderboards() =>
		Console.Out.WriteLine("leaderboards:" + string.Concat(scores.Select(s => " " + s.Key + "=" + s.Value)));

	public static void showAchievements() =>
		Console.Out.WriteLine("achievements:" + string.Concat(achievements.Select(a => " " + a)));

	public static void showShareDialog(string prefillText, string url) => Console.Out.WriteLine("share: " + prefillText + " " + url);

	// Back to a new install: signed out, nothing submitted.
	internal static void reset()
	{
		signedIn = false;
		scores.Clear();
		achievements.Clear();
	}
}
