// Stand-in for the Google Play Games plug-in's saved-games service: each signed-in account's saved
// games are kept in a folder (setting PLAY_GAMES_SAVED_GAMES_PATH, default "PlayGamesSavedGames"
// under persistentDataPath) as <name>.bin (the data) and <name>.meta (commit count, played ticks,
// description). Open creates a missing game and holds it open; read needs it open; a commit writes
// and closes it. A commit over a copy another commit changed since the open keeps the copy with the
// longest played time. Answers come one frame after the call.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success = 1,
		InternalError = -2,
		AuthenticationError = -3,
		BadInputError = -4
	}

	public enum SelectUIStatus
	{
		SavedGameSelected = 1,
		UserClosedUI = 2,
		AuthenticationError = -3
	}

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

		private static SavedGameMetadata read_metadata(string account, string filename)
		{
			string path = Path.Combine(folder(account), filename + ".meta");
			string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[] { "0", "0", "" };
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
		/// Runs the request on the next frame for the signed-in account; without a sign-in that
		/// granted saved games the request is refused.
		/// </summary>
		private void on_next_frame(Action<string> request, Action refused)
		{
			PlayGamesHelperObject.run_next_frame(() =>
			{
				string account = m_platform.SignedInAccount;
				if (account == null || !m_platform.SavedGamesEnabled)
				{
					refused();
				}
				else
				{
					request(account);
				}
			});
		}

		private static bool is_open_for(ISavedGameMetadata metadata, string account)
		{
			SavedGameMetadata held = metadata as SavedGameMetadata;
			return held != null && held.IsOpen && held.Account == account;
		}

		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			on_next_frame(account =>
			{
				if (filename == null || !VALID_FILENAME.IsMatch(filename))
				{
					callback(SavedGameRequestStatus.BadInputError, null);
					return;
				}
				SavedGameMetadata metadata = read_metadata(account, filename);
				if (!File.Exists(Path.Combine(folder(account), filename + ".meta")))
				{
					write(metadata, null);
				}
				metadata.IsOpen = true;
				PlayGamesPlatform.log("opened " + account + "/" + filename);
				callback(SavedGameRequestStatus.Success, metadata);
			},
			() => callback(SavedGameRequestStatus.AuthenticationError, null));
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			on_next_frame(account =>
			{
				if (!is_open_for(metadata, account))
				{
					completedCallback(SavedGameRequestStatus.BadInputError, null);
					return;
				}
				byte[] data = File.ReadAllBytes(Path.Combine(folder(account), metadata.Filename + ".bin"));
				PlayGamesPlatform.log("read " + data.Length + " bytes of " + account + "/" + metadata.Filename);
				completedCallback(SavedGameRequestStatus.Success, data);
			},
			() => completedCallback(SavedGameRequestStatus.AuthenticationError, null));
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			on_next_frame(account =>
			{
				if (!is_open_for(metadata, account))
				{
					callback(SavedGameRequestStatus.BadInputError, null);
					return;
				}
				SavedGameMetadata opened = (SavedGameMetadata)metadata;
				SavedGameMetadata stored = read_metadata(account, opened.Filename);
				TimeSpan played = updateForMetadata.UpdatedPlayedTime ?? opened.TotalTimePlayed;
				opened.IsOpen = false;
				// Another commit since this open is a conflict: the copy played longest is kept.
				if (stored.Commits != opened.Commits && stored.TotalTimePlayed > played)
				{
					PlayGamesPlatform.log("conflict on " + account + "/" + opened.Filename + ": kept the copy played longer");
					callback(SavedGameRequestStatus.Success, stored);
					return;
				}
				SavedGameMetadata committed = new SavedGameMetadata
				{
					Filename = opened.Filename, Account = account, Commits = stored.Commits + 1, TotalTimePlayed = played,
					Description = updateForMetadata.UpdatedDescription ?? stored.Description
				};
				write(committed, updatedBinaryData);
				PlayGamesPlatform.log("committed " + (updatedBinaryData == null ? 0 : updatedBinaryData.Length) + " bytes to " + account + "/" + opened.Filename);
				callback(SavedGameRequestStatus.Success, committed);
			},
			() => callback(SavedGameRequestStatus.AuthenticationError, null));
		}

		/// <summary>
		/// The selection screen lists the account's saved games, latest first, up to the maximum; the
		/// player takes the first one shown, or closes the screen when none is.
		/// </summary>
		public void ShowSelectSavedGameUI(string title, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			on_next_frame(account =>
			{
				string[] shown = (Directory.Exists(folder(account)) ? Directory.GetFiles(folder(account), "*.meta") : new string[0])
					.OrderByDescending(File.GetLastWriteTimeUtc).Take((int)maxDisplayedSavedGames).Select(Path.GetFileNameWithoutExtension).ToArray();
				Debug.Log(title + ": " + string.Join(", ", shown));
				if (shown.Length == 0)
				{
					callback(SelectUIStatus.UserClosedUI, null);
				}
				else
				{
					callback(SelectUIStatus.SavedGameSelected, read_metadata(account, shown[0]));
				}
			},
			() => callback(SelectUIStatus.AuthenticationError, null));
		}
	}
}
