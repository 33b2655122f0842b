/*
 * Base for scene components that run a single mission-generation action when activate is called.
 */
using UnityEngine;

public abstract class MissionGenerationActionBase : MonoBehaviour
{
    public abstract void activate();
}
