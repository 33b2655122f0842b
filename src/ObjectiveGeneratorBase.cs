using System;
using UnityEngine;

/// <summary>
/// Makes one kind of objective. After a mission with its objective completes it rests for
/// m_cooldown_hours (LastCompleteDate is saved under its id).
/// </summary>
[Serializable]
public abstract class ObjectiveGeneratorBase
{
	[SerializeField] protected string m_unique_id;
	[SerializeField] protected PlayerResourceChangeData m_base_skip_cost;
	[SerializeField] protected float m_cooldown_hours;

	public abstract ObjectiveBase generate();

	public abstract Type ObjectiveType { get; }

	public virtual bool IsGeneratorActive
	{
		get { return true; }
	}

	public string UniqueID
	{
		get { return m_unique_id; }
	}

	public DateTime LastCompleteDate
	{
		get { return SaveSystem.get_date("ObjectiveGenerator[" + m_unique_id + "]::CompleteDate", DateTime.MinValue); }
		set { SaveSystem.set_date("ObjectiveGenerator[" + m_unique_id + "]::CompleteDate", value); }
	}

	public bool IsOffCooldown
	{
		get { return LastCompleteDate == DateTime.MinValue || NetworkTime.ProjectedDate >= LastCompleteDate.AddHours(m_cooldown_hours); }
	}
}
