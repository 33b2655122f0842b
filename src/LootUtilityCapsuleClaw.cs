/// <summary>
/// Returns the base utility, blockers included, with no change.
/// </summary>
public class LootUtilityCapsuleClaw : LootUtility
{
	public override float Value
	{
		get
		{
			return base.Value;
		}
	}
}
