// Stand-in for NGUI's UITweener: once played it waits its delay, runs from its beginning to its end over
// duration seconds of frames (engine time), then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;

	private bool m_forward = true;
	private float m_time;

	public void ResetToBeginning()
	{
		m_time = 0f;
		sample(0f);
	}

	public void PlayForward()
	{
		play(true);
	}

	public void PlayReverse()
	{
		play(false);
	}

	private void play(bool forward)
	{
		m_forward = forward;
		enabled = true;
	}

	void Update()
	{
		m_time += Time.deltaTime;
		if(m_time < delay)
			return;

		float progress = duration > 0f ? Mathf.Clamp((m_time - delay) / duration, 0f, 1f) : 1f;
		sample(progress);
		if(progress >= 1f)
			enabled = false;
	}

	private void sample(float progress)
	{
		OnUpdate(m_forward ? progress : 1f - progress);
	}

	protected abstract void OnUpdate(float factor);
}
