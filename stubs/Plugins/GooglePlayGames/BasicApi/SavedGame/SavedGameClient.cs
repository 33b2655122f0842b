// Stand-in for the Google Play Games plug-in's saved-games service: each signed-in account's saved
// games are kept in a folder (setting PLAY_GAMES_SAVED_GAMES_PATH, default "PlayGamesSavedGames"
// under persistentDataPath) as <name>.bin (the data) and <name>.meta (commit count, played ticks,
// description). Open creates a missing game and holds it open; read needs it open; a commit writes
// and closes it. A commit over a copy another commit changed since the open keeps the copy with the
// longest played time. The service does the work when asked; answers come on the next frame.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>
	/// This stub has only Success, AuthenticationError and BadInputError, so no answer here is ever
	/// a timeout or an internal error, which the plug-in can also report.
	/// </summary>
	public enum SavedGameRequestStatus
	{
		Success = 1,
		AuthenticationError = -3,
		BadInputError = -4
	}

	public enum SelectUIStatus
	{
		SavedGameSelected = 1,
		UserClosedUI = 2,
		AuthenticationError = -3
	}

	/// <summary>
	/// The plug-in offers several strategies, but this stub has only this one, and it applies it
	/// when a commit finds another commit, not when the game is opened.
	/// </summary>
	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime
	}

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
		TimeSpan TotalTimePlayed { get; }
	}

	/// <summary>
	/// The plug-in's interface has more calls, such as fetching all saved games or deleting one;
	/// this stub has only these four.
	/// </summary>
	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ShowSelectSavedGameUI(string title, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
	}

	public struct SavedGameMetadataUpdate
	{
		private TimeSpan? m_played_time;
		private string m_description;

		internal TimeSpan? UpdatedPlayedTime
		{
			get { return m_played_time; }
		}

		internal string UpdatedDescription
		{
			get { return m_description; }
		}

		public struct Builder
		{
			private TimeSpan? m_played_time;
			private string m_description;

			public Builder WithUpdatedPlayedTime(TimeSpan played_time)
			{
				m_played_time = played_time;
				return this;
			}

			public Builder WithUpdatedDescription(string description)
			{
				m_description = description;
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();
				update.m_played_time = m_played_time;
				update.m_description = m_description;
				return update;
			}
		}
	}

	internal class SavedGameMetadata : ISavedGameMetadata
	{
		public bool IsOpen { get; set; }
		public string Filename { get; set; }
		public TimeSpan TotalTimePlayed { get; set; }
		public string Description { get; set; }
		public string Account { get; set; }
		public int Commits { get; set; }
	}

	internal class FolderSavedGameClient : ISavedGameClient
	{
		private static readonly Regex VALID_FILENAME = new Regex("^[a-zA-Z0-9._~-]{1,100}$");

		private readonly PlayGamesPlatform m_platform;

		internal FolderSavedGameClient(PlayGamesPlatform platform)
		{
			m_platform = platform;
		}

		private static string folder(string account)
		{
			string root = Environment.GetEnvironmentVariable("PLAY_GAMES_SAVED_GAMES_PATH");
			return Path.Combine(string.IsNullOrEmpty(root) ? Path.Combine(Application.persistentDataPath, "PlayGamesSavedGames") : root, account);
		}

		private static SavedGameMetadata read_metadata(string account, string filename, out bool stored)
		{
			string path = Path.Combine(folder(account), filename + ".meta");
			stored = File.Exists(path);
			string[] lines = stored ? File.ReadAllLines(path) : new string[] { "0", "0", "" };
			return new SavedGameMetadata
			{
				Filename = filename, Account = account, Commits = int.Parse(lines[0], CultureInfo.InvariantCulture),
				TotalTimePlayed = new TimeSpan(long.Parse(lines[1], CultureInfo.InvariantCulture)), Description = lines[2]
			};
		}

		private static void write(SavedGameMetadata metadata, byte[] data)
		{
			string path = Path.Combine(folder(metadata.Account), metadata.Filename);
			Directory.CreateDirectory(folder(metadata.Account));
			File.WriteAllBytes(path + ".bin", data ?? new byte[0]);
			File.WriteAllLines(path + ".meta", new string[] { metadata.Commits.ToString(CultureInfo.InvariantCulture),
				metadata.TotalTimePlayed.Ticks.ToString(CultureInfo.InvariantCulture), (metadata.Description ?? "").Replace('\n', ' ') });
		}

		/// <summary>
		/// The account whose saved games a request may use: signed in with saved games granted.
		/// </summary>
		private string account()
		{
			return m_platform.SavedGamesEnabled ? m_platform.SignedInAccount : null;
		}

		/// <summary>
		/// The service does the work when asked; its answer reaches the game on the next frame.
		/// </summary>
		private static void answer(string request, string status, Action callback)
		{
			PlayGamesPlatform.log(request + ": " + status);
			PlayGamesHelperObject.run_next_frame(callback);
		}

		private static bool is_open_for(ISavedGameMetadata metadata, string account)
		{
			SavedGameMetadata held = metadata as SavedGameMetadata;
			return account != null && held != null && held.IsOpen && held.Account == account;
		}

		/// <summary>
		/// This stub ignores source and resolutionStrategy; the game is read straight from the
		/// folder.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			string user = account();
			SavedGameRequestStatus status = user == null ? SavedGameRequestStatus.AuthenticationError :
				filename == null || !VALID_FILENAME.IsMatch(filename) ? SavedGameRequestStatus.BadInputError : SavedGameRequestStatus.Success;
			SavedGameMetadata metadata = null;
			if (status == SavedGameRequestStatus.Success)
			{
				metadata = read_metadata(user, filename, out bool stored);
				if (!stored)
				{
					write(metadata, null);
				}
				metadata.IsOpen = true;
			}
			answer("open " + filename, status.ToString(), () => callback(status, metadata));
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			string user = account();
			byte[] data = is_open_for(metadata, user) ? File.ReadAllBytes(Path.Combine(folder(user), metadata.Filename + ".bin")) : null;
			SavedGameRequestStatus status = user == null ? SavedGameRequestStatus.AuthenticationError :
				data == null ? SavedGameRequestStatus.BadInputError : SavedGameRequestStatus.Success;
			answer("read " + (data == null ? 0 : data.Length) + " bytes", status.ToString(), () => completedCallback(status, data));
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			string user = account();
			if (!is_open_for(metadata, user))
			{
				SavedGameRequestStatus refused = user == null ? SavedGameRequestStatus.AuthenticationError : SavedGameRequestStatus.BadInputError;
				answer("commit", refused.ToString(), () => callback(refused, null));
				return;
			}
			SavedGameMetadata opened = (SavedGameMetadata)metadata;
			SavedGameMetadata committed = read_metadata(user, opened.Filename, out _);
			TimeSpan played = updateForMetadata.UpdatedPlayedTime ?? opened.TotalTimePlayed;
			opened.IsOpen = false;
			// Another commit since this open is a conflict: the copy played longest is kept.
			bool keep_stored = committed.Commits != opened.Commits && committed.TotalTimePlayed > played;
			if (!keep_stored)
			{
				committed.Commits++;
				committed.TotalTimePlayed = played;
				committed.Description = updateForMetadata.UpdatedDescription ?? committed.Description;
				write(committed, updatedBinaryData);
			}
			answer("commit " + (keep_stored ? "kept the copy played longer" : (updatedBinaryData == null ? 0 : updatedBinaryData.Length) + " bytes"),
				"Success", () => callback(SavedGameRequestStatus.Success, committed));
		}

		/// <summary>
		/// The selection screen lists the account's saved games, latest first, up to the maximum; the
		/// player takes the first one shown, or closes the screen when none is.
		/// </summary>
		public void ShowSelectSavedGameUI(string title, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			string user = account();
			string[] shown = (user != null && Directory.Exists(folder(user)) ? Directory.GetFiles(folder(user), "*.meta") : new string[0])
				.OrderByDescending(File.GetLastWriteTimeUtc).Take((int)maxDisplayedSavedGames).Select(Path.GetFileNameWithoutExtension).ToArray();
			// This stub shows no screen and does not wait for the player, unlike the plug-in: the
			// newest game counts as chosen, the title goes only to the log, and both create and
			// delete flags are ignored.
			SelectUIStatus status = user == null ? SelectUIStatus.AuthenticationError : shown.Length == 0 ? SelectUIStatus.UserClosedUI : SelectUIStatus.SavedGameSelected;
			ISavedGameMetadata selected = shown.Length == 0 ? null : read_metadata(user, shown[0], out _);
			answer(title + " [" + string.Join(", ", shown) + "]", status.ToString(), () => callback(status, selected));
		}
	}
}
