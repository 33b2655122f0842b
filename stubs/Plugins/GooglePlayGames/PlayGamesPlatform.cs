// Stand-in for the Google Play Games plug-in's platform (sign-in service): a plain sign-in of the
// device's account (setting PLAY_GAMES_ACCOUNT, default "player"), answered on the next frame as the
// service answers on a later frame; the saved games are the folder-kept client of BasicApi.SavedGame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform s_instance;

		private readonly PlayGamesClientConfiguration m_configuration;
		private readonly PlayGamesLocalUser m_local_user;
		private readonly ISavedGameClient m_saved_game_client;

		private PlayGamesPlatform(PlayGamesClientConfiguration configuration)
		{
			m_configuration = configuration;
			m_local_user = new PlayGamesLocalUser(this);
			m_saved_game_client = new FolderSavedGameClient(this);
		}

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_instance == null)
				{
					InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
				}
				return s_instance;
			}
		}

		public ILocalUser localUser
		{
			get { return m_local_user; }
		}

		public ISavedGameClient SavedGame
		{
			get { return m_saved_game_client; }
		}

		internal bool SavedGamesEnabled
		{
			get { return m_configuration.EnableSavedGames; }
		}

		internal string SignedInAccount
		{
			get { return PlayGamesHelperObject.Account; }
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			s_instance = new PlayGamesPlatform(configuration);
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		internal static void log(string message)
		{
			if (DebugLogEnabled)
			{
				Debug.Log("[Play Games] " + message);
			}
		}

		public void Authenticate(Action<bool> callback)
		{
			string account = Environment.GetEnvironmentVariable("PLAY_GAMES_ACCOUNT") ?? "player";
			log("signing in " + account);
			PlayGamesHelperObject.run_next_frame(() =>
			{
				PlayGamesHelperObject.Account = account.Length == 0 ? null : account;
				log(IsAuthenticated() ? "signed in " + account : "sign-in failed");
				callback(IsAuthenticated());
			});
		}

		public bool IsAuthenticated()
		{
			return SignedInAccount != null;
		}

		public void SignOut()
		{
			log("signed out " + SignedInAccount);
			PlayGamesHelperObject.Account = null;
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		private readonly PlayGamesPlatform m_platform;

		internal PlayGamesLocalUser(PlayGamesPlatform platform)
		{
			m_platform = platform;
		}

		public void Authenticate(Action<bool> callback)
		{
			m_platform.Authenticate(callback);
		}
	}

	/// <summary>
	/// Holds the sign-in of this run and runs the service's answers on the game thread one frame
	/// after the call. It lives in the scene, so a new start (the scene reset) drops both.
	/// </summary>
	public class PlayGamesHelperObject : MonoBehaviour
	{
		private static PlayGamesHelperObject s_instance;

		private readonly List<KeyValuePair<int, Action>> m_queue = new List<KeyValuePair<int, Action>>();
		private string m_account;

		internal static string Account
		{
			get { return s_instance != null ? s_instance.m_account : null; }
			set { Instance.m_account = value; }
		}

		private static PlayGamesHelperObject Instance
		{
			get
			{
				if (s_instance == null)
				{
					GameObject owner = new GameObject("PlayGamesHelperObject");
					DontDestroyOnLoad(owner);
					s_instance = owner.AddComponent<PlayGamesHelperObject>();
				}
				return s_instance;
			}
		}

		internal static void run_next_frame(Action action)
		{
			Instance.m_queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
		}

		private void Update()
		{
			List<KeyValuePair<int, Action>> due = m_queue.FindAll(call => call.Key < Time.frameCount);
			m_queue.RemoveAll(call => call.Key < Time.frameCount);
			foreach (KeyValuePair<int, Action> call in due)
			{
				call.Value();
			}
		}
	}
}
