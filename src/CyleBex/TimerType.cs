/*
 * The two kinds of timer reported by a CyleBex timer's TimerType.
 */
namespace CyleBex
{
	public enum TimerType
	{
		Stopwatch,
		Network
	}
}
