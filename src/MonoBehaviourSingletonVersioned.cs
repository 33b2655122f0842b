/// <summary>
/// Extends the singleton with a saved version number for each system, stored at SystemSaveKey +
/// "::SystemVersion". load compares the stored number with SystemVersion to set
/// SystemVersionChanged and SystemVersionPrevious. If nothing is stored and this is not the first
/// session, load marks SystemVersioningIsNew instead. save writes the current SystemVersion, so a
/// later load sees no change.
/// </summary>
public abstract class MonoBehaviourSingletonVersioned<T> : MonoBehaviourSingleton<T> where T : class
{
    protected abstract string SystemSaveKey { get; }

    public abstract int SystemVersion { get; }

    protected bool SystemVersionChanged { get; private set; }

    protected bool SystemVersioningIsNew { get; private set; }

    protected int SystemVersionPrevious { get; private set; }

    private string SystemVersionSaveKey
    {
        get
        {
            return SystemSaveKey + "::SystemVersion";
        }
    }

    public virtual void load()
    {
        if (SaveSystem.has_key(SystemVersionSaveKey, SaveKeyType.Other))
        {
            // Example: a stored 2 with SystemVersion 3 sets Previous to 2 and Changed to true.
            // When no key exists, Previous stays 0.
            SystemVersionPrevious = SaveSystem.get_int(SystemVersionSaveKey, SystemVersion);
            if (SystemVersionPrevious != SystemVersion)
            {
                SystemVersionChanged = true;
            }
        }
        else if (!Main.IsFirstSession)
        {
            // This class never sets either flag back to false.
            SystemVersioningIsNew = true;
        }
    }

    public virtual void save()
    {
        SaveSystem.set_int(SystemVersionSaveKey, SystemVersion);
    }
}
