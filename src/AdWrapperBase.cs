using System.Collections;

/// <summary>
/// Base of the ad partners' adapters, which AdWrapperManager creates, starts with its callback
/// handler's name and shuts down.
/// </summary>
public abstract class AdWrapperBase
{
	public abstract void initialize(string callback_handler);

	public abstract void create_platform_banner(Hashtable value_table);

	public abstract void create_platform_interstitial(Hashtable value_table);

	public virtual void create_platform_incentivized(Hashtable value_table)
	{
	}

	public abstract void enable_test_mode();

	public abstract string get_identity();

	public abstract void shutdown();
}
