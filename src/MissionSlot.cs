/*
 * Serializable slot that pairs an unlock level with the mission it holds and a viewed flag.
 * IsUnlocked compares the unlock level against the player's current level each time it is read.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MissionSlot
{
    [SerializeField]
    private int m_unlock_level;

    public bool IsUnlocked
    {
        get
        {
            return MonoBehaviourSingleton<Player>.Instance.Level >= UnlockLevel;
        }
    }

    public Mission Mission
    {
        get
        {
            return m_mission;
        }
        set
        {
            m_mission = value;
            // Any assignment, null included, clears Viewed. Code that restores Viewed, as
            // MissionManager.load does, must therefore set Mission first.
            Viewed = false;
        }
    }

    public int UnlockLevel
    {
        get
        {
            return m_unlock_level;
        }
    }

    public bool Viewed { get; set; }

    private Mission m_mission;
}
