/// <summary>
/// Two yes-or-no checks an objective answers about a given loot.
/// </summary>
public interface ILootObjective
{
    bool is_final_loot(LootBase loot_base);
    bool is_target(LootBase loot_base);
}
