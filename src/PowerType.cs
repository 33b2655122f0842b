/// <summary>
/// Power kinds. Invalid is the zero default, and the others run from 1 to 5.
/// </summary>
public enum PowerType
{
    Invalid,
    AcquisitionRandom,
    Tornado,
    ExplosiveGrabs,
    SpawnUncommonLoot,
    LightningStorm
}
