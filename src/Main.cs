using System;
using UnityEngine;

/// <summary>
/// The start: loads the saved state, sets up and loads every system, starts the services and the
/// current machine, and saves everything on pause and quit.
/// </summary>
public class Main : MonoBehaviourSingleton<Main>
{
	private const string PLAY_TIME_SAVE_KEY = "Main::PlayTimeSeconds";
	private const string APP_VERSION_SAVE_KEY = "Main::AppVersion";

	private MachineLogic m_machine_logic;

	public static event Action on_login_event;

	public static bool IsFirstSession { get; private set; }

	public static float PlayTimeSeconds { get; private set; }

	public static float SaveSystemDataAppVersion { get; private set; }

	public MachineLogic MachineLogic
	{
		get { return m_machine_logic; }
	}

	private void Awake()
	{
		MonoBehaviourSingleton<Main>.Instance = this;
	}

	private void Start()
	{
		SaveSystem.reset();
		IsFirstSession = !SaveSystem.LocalFileExists;
		SessionManager.initialize();
		SessionManager.OnApplicationResumeEvent -= on_application_resume_listener;
		SessionManager.OnApplicationResumeEvent += on_application_resume_listener;

		MonoBehaviourSingleton<Player>.Instance?.on_setup();
		MonoBehaviourSingleton<PrizeLineManager>.Instance?.on_setup();
		MonoBehaviourSingleton<PrizeManager>.Instance?.on_setup();
		MonoBehaviourSingleton<CapsuleManager>.Instance?.on_setup();
		MonoBehaviourSingleton<MissionManager>.Instance?.on_setup();
		MonoBehaviourSingleton<LoginRewardManager>.Instance?.on_setup();
		MonoBehaviourSingleton<IAPManager>.Instance?.on_setup();
		load_systems();

		NetworkTime.initialize();
		Metrics.initialize();
		GooglePlayGamesProxy.Instance.on_setup();
		AppsFlyer.initialize(DeviceUtilities.get_vendor_id());
		MonoBehaviourSingleton<AdWrapperManager>.Instance?.on_setup();
		setup_machine(MachineManager.CurrentMachine, false);
		raise_login_event();
	}

	private void Update()
	{
		PlayTimeSeconds += Time.deltaTime;
	}

	/// <summary>
	/// Reads every system from the save state; also run when SaveSystem loads another state.
	/// </summary>
	public void load_systems()
	{
		PlayTimeSeconds = SaveSystem.get_float(PLAY_TIME_SAVE_KEY, 0f);
		SaveSystemDataAppVersion = SaveSystem.get_float(APP_VERSION_SAVE_KEY, 0f);
		MonoBehaviourSingleton<PlayerResourceManager>.Instance?.load();
		MonoBehaviourSingleton<Player>.Instance?.load();
		MonoBehaviourSingleton<PrizeLineManager>.Instance?.load();
		MonoBehaviourSingleton<PrizeManager>.Instance?.load();
		MonoBehaviourSingleton<MachineManager>.Instance?.load();
		MonoBehaviourSingleton<BoostManager>.Instance?.load();
		MonoBehaviourSingleton<ClawInventory>.Instance?.load();
		MonoBehaviourSingleton<MissionManager>.Instance?.load();
		MonoBehaviourSingleton<LoginRewardManager>.Instance?.load();
		MonoBehaviourSingleton<IAPManager>.Instance?.load();
	}

	/// <summary>
	/// Has every system write its state, then writes the state to disk (which raises
	/// SaveSystem.on_save_game_state_finished_event).
	/// </summary>
	public void save_game()
	{
		save_systems();
		SaveSystem.save_game_state();
	}

	/// <summary>
	/// Has every system write its state into SaveSystem.
	/// </summary>
	public void save_systems()
	{
		SaveSystem.set_float(PLAY_TIME_SAVE_KEY, PlayTimeSeconds);
		SaveSystem.set_float(APP_VERSION_SAVE_KEY, AppInfo.Instance.Version);
		MonoBehaviourSingleton<PlayerResourceManager>.Instance?.save();
		MonoBehaviourSingleton<PrizeLineManager>.Instance?.save();
		MonoBehaviourSingleton<PrizeManager>.Instance?.save();
		MonoBehaviourSingleton<MachineManager>.Instance?.save();
		MonoBehaviourSingleton<BoostManager>.Instance?.save();
		MonoBehaviourSingleton<ClawInventory>.Instance?.save();
		MonoBehaviourSingleton<MissionManager>.Instance?.save();
		MonoBehaviourSingleton<LoginRewardManager>.Instance?.save();
		MonoBehaviourSingleton<IAPManager>.Instance?.save();
		if (m_machine_logic != null)
		{
			MonoBehaviourSingleton<WorldObjectFactory>.Instance?.save_current_objects();
		}
	}

	/// <summary>
	/// Makes machine the current one: the old machine's objects are saved and removed, its logic
	/// destroyed, and the new machine's logic and saved objects set up. force repeats this for the
	/// machine already current (after another state was loaded).
	/// </summary>
	public void setup_machine(Machine machine, bool force)
	{
		if (machine == null || (!force && m_machine_logic != null && m_machine_logic.MachineReference == machine))
		{
			return;
		}
		WorldObjectFactory factory = MonoBehaviourSingleton<WorldObjectFactory>.Instance;
		if (m_machine_logic != null)
		{
			if (!force)
			{
				factory.save_current_objects();
			}
			factory.clear_objects();
			Destroy(m_machine_logic.gameObject);
		}
		MachineManager.CurrentMachine = machine;
		m_machine_logic = machine.get_machine_logic();
		machine.check_default_save_data();
		factory.setup_machine(machine, m_machine_logic);
	}

	private void raise_login_event()
	{
		if (on_login_event != null)
		{
			on_login_event();
		}
	}

	private void on_application_resume_listener(bool new_session)
	{
		if (new_session)
		{
			raise_login_event();
		}
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			save_game();
		}
	}

	private void OnApplicationQuit()
	{
		save_game();
	}

	private void OnDestroy()
	{
		SessionManager.OnApplicationResumeEvent -= on_application_resume_listener;
	}
}
