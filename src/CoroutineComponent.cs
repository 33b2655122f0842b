using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*!
 @ingroup CoroutineManager
 @brief Container object for a group of active coroutines
 
 This object serves as the container object for the members of the @ref CoroutineManager.
 When a user starts a coroutine, the manager stores a reference to the object and
 tells that object to take over the coroutine.  The component waits for the coroutine to
 finish executing and it lets the manager know when it's ready to receive more coroutines.
 
 @note This is not a singleton and should never be instantiated directly.  This object is
 strictly to be used by the @ref CoroutineManager.

 @see CoroutineManager
 */
public class CoroutineComponent : MonoBehaviour
{
	private object m_calling_object;
	private string m_coroutine_name = string.Empty;
	private bool m_is_coroutine_running;

	/// <summary>
	/// Waits for the user coroutine to end, then returns this component to the manager's pool.
	/// </summary>
	private IEnumerator coroutine_wrapper( IEnumerator coroutine_result )
	{
		m_is_coroutine_running = true;
		yield return StartCoroutine( coroutine_result );
		stop_coroutine_internal();
	}

	public bool start_coroutine( object calling_object, string coroutine_name, IEnumerator coroutine_return_value )
	{
		// Name and caller are recorded even when a start is refused, so the manager can find this
		// component by them.
		m_calling_object = calling_object;
		m_coroutine_name = coroutine_name;

		// Don't start a new coroutine if we're already running one
		if( m_is_coroutine_running == true )
		{
			return false;
		}

		StartCoroutine( coroutine_wrapper( coroutine_return_value ) );
		return true;
	}

	public void stop_coroutine()
	{
		if( m_is_coroutine_running == true )
		{
			// Stopping ends the wrapper too, so stop_coroutine_internal is called here to still
			// hand the component back.
			StopAllCoroutines();
			stop_coroutine_internal();
		}
	}

	private void stop_coroutine_internal()
	{
		// The manager is told before the fields are cleared, because it looks the entry up by
		// CallingObject and CoroutineName.
		CoroutineManager.Instance.on_coroutine_complete( this );
		m_coroutine_name = string.Empty;
		m_calling_object = null;
		m_is_coroutine_running = false;
	}

	public object CallingObject { get { return m_calling_object; } }
	public string CoroutineName { get { return m_coroutine_name; } }
	public bool IsCoroutineRunning { get { return m_is_coroutine_running; } }
}
