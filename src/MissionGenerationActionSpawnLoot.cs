/*
 * Forwards activate to a serialized loot spawn action. Awake applies its mission source type if
 * the action is an IMissionSource.
 */
using UnityEngine;

public class MissionGenerationActionSpawnLoot : MissionGenerationActionBase
{
    [SerializeField]
    private GameActionSpawnLoot m_action;

    public override void activate()
    {
        m_action.activate();
    }

    private void Awake()
    {
        if (m_action is IMissionSource)
        {
            (m_action as IMissionSource).apply_mission_source_type();
        }
    }
}
