// Stand-ins for outside packages the scripts call: Unity Ads (UnityEngine.Advertisements), Master
// Audio (DarkTonic.MasterAudio) and Google Play Games (GooglePlayGames). They print what a player
// would see or hear.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>Every ad is ready and watched to the end.</summary>
	public static class Advertisement
	{
		public static bool IsReady(string placement) => true;

		public static void Show(string placement, ShowOptions options)
		{
			Console.WriteLine("ad " + placement);
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		public static void PlaySound3DAtTransform(string sound, Transform source = null, float volume = 1, float? pitch = null, float delay = 0, string variation = null) =>
			Console.WriteLine("sound " + sound);

		/// <summary>Plays the playlist's clip of that name.</summary>
		public static void TriggerPlaylistClip(string clip) => Console.WriteLine("music " + clip);
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public void ShowLeaderboardUI(string board) => Leaderboards.Show(board);
	}
}
