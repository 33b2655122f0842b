/*
 * Forwards activate to a serialized capsule-resource spawn action. Awake applies the action's
 * mission source type when it implements IMissionSource.
 */
using UnityEngine;

public class MissionGenerationActionSpawnCapsuleResource : MissionGenerationActionBase
{
    [SerializeField]
    private GameActionSpawnCapsuleResource m_action;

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
