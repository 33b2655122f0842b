/*
 * Bridges the game's save system and Google Play Games saved games: it activates the platform,
 * signs the player in, reads the cloud save into local state, and writes later local saves back to
 * the cloud. After sign-in, the file is opened and read, and the loaded state is checked against
 * the player's previous level and XP progress before it is kept. Each finished local save is
 * committed to an open cloud file, and after each commit the file is reopened so the next save can
 * commit. IsTransactionPending is set before each asynchronous request and cleared in its
 * callback, and sign-in and the save listener both skip while it is set.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GooglePlayGamesProxy
{
	#region CONSTANTS

	/// <summary>
	/// Keys for flags kept in SaveSystem, so their values last as long as the stored state does.
	/// </summary>
	private const string AUTOMATICALLY_AUTHENTICATE_SAVE_KEY  = "GooglePlayGamesProxy::AutomaticAuthentication";
	private const string BROADCAST_LOG_EVENTS_SAVE_KEY        = "GooglePlayGamesProxy::BroadcastLogEvents";

	private const		 string CLOUD_SAVE_FILE_NAME              = "PrizeClaw2SaveCloud";

	#endregion

	#region Events

	/// <summary>
	/// Static events use Synchronized accessors, so adding and removing handlers takes a lock on
	/// the type.
	/// </summary>
	public static event Action<string> on_log_event
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add { _on_log_event += value; }
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove { _on_log_event -= value; }
	}
	private static Action<string> _on_log_event;

	public static event Action on_sign_out_event
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add { _on_sign_out_event += value; }
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove { _on_sign_out_event -= value; }
	}
	private static Action _on_sign_out_event;

	public static event Action<bool> on_social_authenticated_event
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add { _on_social_authenticated_event += value; }
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove { _on_social_authenticated_event -= value; }
	}
	private static Action<bool> _on_social_authenticated_event;

	#endregion

	#region Fields

	private ISavedGameMetadata _current_meta_data;
	private bool               _editor_authenticated;

	#endregion

	#region Properties

	/// <summary>
	/// Persisted flag read by on_setup; reads and commits set it to whether they succeeded, and
	/// sign_out clears it.
	/// </summary>
	public bool AutomaticAuthentication
	{
		get
		{
			return SaveSystem.get_bool(AUTOMATICALLY_AUTHENTICATE_SAVE_KEY);
		}
		set
		{
			SaveSystem.set_bool(AUTOMATICALLY_AUTHENTICATE_SAVE_KEY, value);
		}
	}

	public bool BroadcastLogEvents
	{
		get
		{
			return SaveSystem.get_bool(BROADCAST_LOG_EVENTS_SAVE_KEY);
		}
		set
		{
			SaveSystem.set_bool(BROADCAST_LOG_EVENTS_SAVE_KEY, value);
		}
	}

	public int DataLoadedLength
	{
		get
		{
			return _data_loaded_length;
		}
		private set
		{
			_data_loaded_length = value;
		}
	}
	private int _data_loaded_length;

	public int DataSentLength
	{
		get
		{
			return _data_sent_length;
		}
		private set
		{
			_data_sent_length = value;
		}
	}
	private int _data_sent_length;

	/// <summary>
	/// Created on first access and then reused; no constructor work is done, so activate must still
	/// be called.
	/// </summary>
	public static GooglePlayGamesProxy											Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GooglePlayGamesProxy();
			}
			
			return _instance;
		}
	}

	public bool																	IsActivated
	{
		get
		{
			return _is_activated;
		}
		private set
		{
			_is_activated = value;
		}
	}
	private bool																_is_activated;

	public bool																	IsAuthenticated
	{
		get
		{
			// Reports false while the platform is not activated or the network is down, whatever
			// the platform says.
			if (!IsActivated || !NetworkStateManager.isConnected)
				return false;

			// In the editor the platform's own state is not used; the flag set by
			// on_social_authenticated and cleared by sign_out stands in.
			if (Application.isEditor)
				return _editor_authenticated;
		
			return PlayGamesPlatform.Instance.IsAuthenticated();
		}
	}

	public bool																	IsLoadingFile
	{
		get
		{
			return _is_loading_file;
		}
		private set
		{
			_is_loading_file = value;
		}
	}
	private bool																_is_loading_file;

	/// <summary>
	/// True only with automatic sign-in on and sign-in, a request or a load still outstanding.
	/// </summary>
	public bool																	IsPendingInitialLoad
	{
		get
		{
			return AutomaticAuthentication && (IsTransactionPending || IsLoadingFile || !IsAuthenticated);
		}
	}

	public bool																	IsTransactionPending
	{
		get
		{
			return _is_transaction_pending;
		}
		private set
		{
			_is_transaction_pending = value;
		}
	}
	private bool																_is_transaction_pending;

	/// <summary>
	/// Gates cloud writes: only a successful read outside the editor sets it, and sign_in and
	/// sign_out clear it.
	/// </summary>
	public bool																	IsUpdatingPermitted
	{
		get
		{
			return _is_updating_permitted;
		}
		private set
		{
			_is_updating_permitted = value;
		}
	}
	private bool																_is_updating_permitted;

	#endregion

	#region Methods

	/// <summary>
	/// Runs at most once: while offline it does nothing, so a later call can still activate.
	/// </summary>
	public void activate()
	{
		log_status("Activating...\n" +
		           "NetworkStateManager.isConnected: " + NetworkStateManager.isConnected + "\n" +
		           "IsActivated: " + IsActivated);

		if (NetworkStateManager.isConnected && !IsActivated)
		{
			// Subscribed once, here, so every finished local save reaches the cloud write path.
			SaveSystem.on_save_game_state_finished_event += on_save_game_state_finished_listener;

			PlayGamesClientConfiguration.Builder builder = new PlayGamesClientConfiguration.Builder();
			
			PlayGamesPlatform.InitializeInstance(builder.EnableSavedGames().Build());
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate();

			IsActivated = true;
		}
	}

	public void authenticate()
	{
		log_status("Authenticating...\n" +
		           " IsActivated: " + IsActivated + "\n" +
		           "IsAuthenticated: " + IsAuthenticated);

		// Skipped while signed in or while any request is outstanding, so repeated calls start
		// only one sign-in.
		if (!IsAuthenticated && !IsTransactionPending)
		{
			if (!IsActivated)
			{
				activate();
			}
			
			IsTransactionPending = true;

			Social.Active.localUser.Authenticate(on_social_authenticated);
		}
	}

	/// <summary>
	/// Feeds on_saved_game_data_read from a local file after a one-second delay, always reporting
	/// success.
	/// </summary>
	private void editor_load_cloud_save()
	{
		IsTransactionPending = true;

		GameHelper.wait_to_call(MonoBehaviourSingleton<Main>.Instance, () =>
		{
			byte[] data  = SaveStateExporter.load_bytes_from_file(CLOUD_SAVE_FILE_NAME);
			
			on_saved_game_data_read(SavedGameRequestStatus.Success, data);
		},
		1f);
	}

	/// <summary>
	/// Messages reach listeners only in debug builds with BroadcastLogEvents on and a subscriber
	/// present.
	/// </summary>
	private void log_status(string message)
	{
		if (Debug.isDebugBuild && BroadcastLogEvents && _on_log_event != null)
		{
			_on_log_event(message);
		}
	}

	/// <summary>
	/// Stores the opened metadata even when the open failed; the next save then sees whether it is
	/// open.
	/// </summary>
	private void on_save_game_open_and_holding(SavedGameRequestStatus status, ISavedGameMetadata meta_data)
	{
		log_status("on_save_game_open_and_holding\n" + 
		           "status: " + status.ToString() + "\n" +
				   to_string(meta_data));
		
		IsTransactionPending = false;

		_current_meta_data   = meta_data;
	}

	private void on_save_game_state_finished_listener(byte[] serialized_data)
	{
		log_status("on_save_game_state_finished_listener\n" +
		           "IsUpdatingPermitted: " + IsUpdatingPermitted + "\n" +
		           "IsTransactionPending: " + IsTransactionPending + "\n" +
		           to_string(serialized_data));

		// A save is sent only after a successful read set IsUpdatingPermitted and while no request
		// is outstanding; otherwise it is not sent.
		if (serialized_data != null && IsAuthenticated && IsUpdatingPermitted && !IsTransactionPending)
		{
			log_status("CurrentMetaData:\n" + to_string(_current_meta_data));

			// Without open metadata this save only starts an open; its data is not committed, and
			// the next save commits once the file is held.
			if (_current_meta_data == null || !_current_meta_data.IsOpen)
			{
				open_and_hold_saved_game();
			}
			else
			{
				DataSentLength  = serialized_data == null ? 0 : serialized_data.Length;

				TimeSpan     time_played  = TimeSpan.FromSeconds(Main.PlayTimeSeconds);
				string       description  = "Saved at " + DateTime.Now;
	
				SavedGameMetadataUpdate.Builder builder  = new SavedGameMetadataUpdate.Builder().
						WithUpdatedPlayedTime(time_played).
						WithUpdatedDescription(description);
	
				IsTransactionPending = true;
	
				PlayGamesPlatform.Instance.SavedGame.CommitUpdate(_current_meta_data, builder.Build(), serialized_data, on_saved_game_written);
			}
		}
	}

	/// <summary>
	/// Called by the platform after ReadBinaryData, or by editor_load_cloud_save; it loads the
	/// data, then keeps it or returns to the earlier state.
	/// </summary>
	public void on_saved_game_data_read(SavedGameRequestStatus status, byte[] serialized_data)
	{ 
		bool was_successful = status == SavedGameRequestStatus.Success;

		log_status("on_saved_game_data_read\n" +
		           "status: " + status.ToString() + "\n" +
		           to_string(serialized_data));
		
		IsTransactionPending    = false;
		// Writing is allowed only after a successful read, so a failed read never lets local data
		// overwrite the cloud file.
		IsUpdatingPermitted     = was_successful && !Application.isEditor;

		DataLoadedLength        = serialized_data == null ? 0 : serialized_data.Length;

		
		if 	(was_successful && serialized_data != null && serialized_data.Length != 0)
		{
			IsLoadingFile                         = true;

			// Level and XP progress are captured before loading, since load_game_state replaces
			// the state they are read from.
			int    current_level                  = MonoBehaviourSingleton<Player>.Instance.Level;

			float  current_xp_progress            = MonoBehaviourSingleton<Player>.Instance.get_progress_from_xp
			(
					MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount
					(
							PlayerResourceType.XP
							)
					);

			bool   invalid_data                   = false;

			SaveSystem.load_game_state(serialized_data);

			if (Main.SaveSystemDataAppVersion > AppInfo.Instance.Version)
			{
				log_status("SaveSystemDataAppVersion " + Main.SaveSystemDataAppVersion.ToString("0.0") + 
				           " is greater than \nAppInfo.Instance.Version " + AppInfo.Instance.Version.ToString("0.0"));
				invalid_data = true;
			}

			int  new_data_level  = MonoBehaviourSingleton<Player>.Instance.Level;

			// Ensure the user isn't getting further behind. 
			if (new_data_level < current_level)
			{
				log_status("loaded_level " + new_data_level.ToString("N0") + 
				           " is less than current_level " + current_level.ToString("N0"));

				invalid_data  = true;
			}
			// If the player is on the same level, check that loaded xp is not equal to or greater than the current xp.
			// If it is, assume the data is invalid and load the local data instead.
			else if (new_data_level == current_level)
			{
				float  new_data_xp_progress = MonoBehaviourSingleton<Player>.Instance.get_progress_from_xp
				(
						MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount
						(
								PlayerResourceType.XP
								)
						);

				// Example: current level 5 with progress 0.4; loaded level 5 with 0.4 is rejected,
				// with 0.6 kept; loaded level 4 is rejected, level 6 kept whatever its progress.
				if (new_data_xp_progress <= current_xp_progress)
				{
					log_status("loaded_xp_progress " + new_data_xp_progress.ToString("0.0") + " <= " +
					           "current_xp_progress " + current_xp_progress.ToString("0.0"));
					invalid_data = true;
				}
			}

			if (invalid_data)
			{
				log_status("invalid_data detected. Reloading from local storage.");
				// Passing null makes SaveSystem load again; the log above describes this as
				// reloading from local storage.
				SaveSystem.load_game_state(null);
			}
			else if (MachineManager.CurrentMachine != null)
			{
				MonoBehaviourSingleton<Main>.Instance.setup_machine(MachineManager.CurrentMachine, true);
			}

			IsLoadingFile = false;
		}

		// Automatic sign-in stays on only while cloud reads succeed (set after the loads above,
		// which replace the state that holds it).
		AutomaticAuthentication = was_successful;
	}

	/// <summary>
	/// Second step of the read path: on success it keeps the request marked outstanding and reads
	/// the file's bytes.
	/// </summary>
	private void on_saved_game_opened(SavedGameRequestStatus status, ISavedGameMetadata meta_data)
	{
		log_status("on_saved_game_opened\n" +
		           "status: " + status.ToString() + "\n" +
		           to_string(meta_data));

		IsTransactionPending = false;
		_current_meta_data   = meta_data;

		if (status == SavedGameRequestStatus.Success)
		{
			IsTransactionPending = true;

			PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(meta_data, on_saved_game_data_read);
		}
	}

	/// <summary>
	/// Only an actual selection opens and reads that file; any other status, such as closing the
	/// dialog, does nothing.
	/// </summary>
	private void on_saved_game_selected(SelectUIStatus status, ISavedGameMetadata meta_data)
	{
		log_status("on_saved_game_selected\n" +
		           "status: " + status.ToString() + "\n" +
		           to_string(meta_data));

		if (status == SelectUIStatus.SavedGameSelected)
		{
			open_and_read_saved_game(meta_data.Filename);
		}
	}

	private void on_saved_game_written(SavedGameRequestStatus status, ISavedGameMetadata meta_data)
	{
		log_status("on_saved_game_written\n" +
		           "status: " + status.ToString() + "\n" +
		           to_string(meta_data));

		IsTransactionPending    = false;
		AutomaticAuthentication = status == SavedGameRequestStatus.Success;

		// The file is reopened after every commit, so the next save finds open metadata and can
		// commit directly. A failed commit brings no metadata: the cloud file is reopened.
		open_and_hold_saved_game(meta_data != null ? meta_data.Filename : CLOUD_SAVE_FILE_NAME);
	}

	public void on_setup()
	{
		log_status("Setting Up GPGS...\n" +
		           "AutomaticAuthentication: " + AutomaticAuthentication);

		if (AutomaticAuthentication)
		{
			authenticate();
		}
	}
	
	/// <summary>
	/// Clears the outstanding request before listeners run, so they can start new requests.
	/// </summary>
	private void on_social_authenticated(bool success)
	{
		log_status("Authentication: " + success);
		IsTransactionPending  = false;
		
		_editor_authenticated = Application.isEditor;
		
		// post_authentication is added for each result and removes itself when run, so it runs
		// once for each sign-in.
		_on_social_authenticated_event  += post_authentication;

		if (_on_social_authenticated_event != null)
		{
			_on_social_authenticated_event(success);
		}
	}

	/// <summary>
	/// Opens the file without reading it; the metadata is held for the next commit.
	/// </summary>
	private void open_and_hold_saved_game(string filename = CLOUD_SAVE_FILE_NAME)
	{
		log_status("open_and_hold_saved_game: " + filename);
		IsTransactionPending = true;

		// ReadCacheOrNetwork allows cached data, and conflicting versions are resolved by keeping
		// the one with the longest play time.
		PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(filename,
		                                                                         DataSource.ReadCacheOrNetwork,
		                                                                         ConflictResolutionStrategy.UseLongestPlaytime,
		                                                                         on_save_game_open_and_holding);
	}

	private void open_and_read_saved_game(string filename = CLOUD_SAVE_FILE_NAME)
	{
		log_status("open_and_read_saved_game: " + filename);
		IsTransactionPending = true;

		PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(filename,
		                                                                         DataSource.ReadCacheOrNetwork,
		                                                                         ConflictResolutionStrategy.UseLongestPlaytime,
		                                                                         on_saved_game_opened);
	}

	/// <summary>
	/// Reads the cloud save only on success; achievements set up only if the platform now reports a
	/// signed-in player.
	/// </summary>
	private void post_authentication(bool success)
	{
		_on_social_authenticated_event  -= post_authentication;
		
		if (success)
		{
			open_and_read_saved_game(CLOUD_SAVE_FILE_NAME);
		}

		if (IsAuthenticated)
		{
			Achievements.on_setup();
		}
	}
	
	public void show_select_saved_game_ui()
	{
		// Shows at most one save and offers delete but not create; a choice leads to
		// open_and_read_saved_game.
		PlayGamesPlatform.Instance.SavedGame.ShowSelectSavedGameUI(title: 					  	"Select Saved Game",
	                                                               maxDisplayedSavedGames: 		1,
	                                                               showCreateSaveUI: 			false,
	                                                               showDeleteSaveUI: 			true,
	                                                               callback: 					on_saved_game_selected);
	}
	
	public void sign_in()
	{
		// Writing stays off until the read started after sign-in succeeds.
		IsUpdatingPermitted = false;
		authenticate();
	}

	public void sign_out()
	{
		// Activates first so the platform instance exists before SignOut is called on it.
		if (!IsActivated)
		{
			activate();
		}
		
		PlayGamesPlatform.Instance.SignOut();

		// Clearing these stops automatic sign-in at the next on_setup and blocks further commits.
		AutomaticAuthentication = false;
		IsUpdatingPermitted     = false;
		_editor_authenticated   = false;
		
		if (_on_sign_out_event != null)
		{
			_on_sign_out_event();
		}
	}

	private static GooglePlayGamesProxy											_instance;

	/// <summary>
	/// Formats only presence and length for logs, never the contents.
	/// </summary>
	private string to_string(byte[] serialized_data)
	{
		return "data: " + (serialized_data == null ? "is null!" : "length: " + serialized_data.Length.ToString("N0"));
	}

	/// <summary>
	/// Play time is formatted by StringDefinitions.build_timer; a null value gives a fixed message.
	/// </summary>
	private string to_string(ISavedGameMetadata meta_data)
	{
		if (meta_data == null)
			return "meta_data is null!";

		return "IsOpen: " + meta_data.IsOpen + "\n" +
		       "Filename: " + meta_data.Filename + "\n" +
		       "TotalTimePlayed: " + StringDefinitions.build_timer(meta_data.TotalTimePlayed);
	}
	#endregion
}
