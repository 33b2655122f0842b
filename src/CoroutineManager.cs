/*
 * Runs coroutines on pooled CoroutineComponent instances attached to one persistent GameObject, so
 * the object that asks for a coroutine does not host it. Each running coroutine is keyed by its
 * caller and name. start_coroutine takes a free component from the queue, adding a new one when
 * the queue is empty, records the key and passes the enumerator on. When that coroutine ends or is
 * stopped, the component calls on_coroutine_complete, which drops the key and puts the component
 * back in the queue. Instance finds, loads or creates the manager object on first use and keeps it
 * across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Coroutine manager. Handles coroutine calls to free up original object.
/// </summary>
public class CoroutineManager : MonoBehaviour
{
	// CoroutineInfoKey struct/class
	private struct CoroutineInfoKey
	{
		public CoroutineInfoKey( object owner, string coroutine_name )
		{
			m_owner = owner;
			m_coroutine_name = coroutine_name;
		}
		public object m_owner;
		public string m_coroutine_name;
	}

	private class CoroutineInfoKeyComparer : IEqualityComparer<CoroutineInfoKey>
	{
		#region IEqualityComparer<CoroutineInfoKey> Members

		/// <summary>
		/// Owners are compared by reference, because == on two values typed as object is reference
		/// equality, while names are compared by string value. Two separate new object() callers
		/// therefore never match.
		/// </summary>
		public bool Equals( CoroutineInfoKey key1, CoroutineInfoKey key2 )
		{
			return
				key1.m_owner == key2.m_owner &&
				key1.m_coroutine_name == key2.m_coroutine_name;
		}

		public int GetHashCode( CoroutineInfoKey key )
		{
			// Equal keys share an owner reference and an equal name, so they always give equal
			// hashes, which keeps this consistent with Equals.
			return ( key.m_owner.GetHashCode() ^ key.m_coroutine_name.GetHashCode() ).GetHashCode();
		}

		#endregion
	}

	public const	string									COROUTINE_MANAGER_ASSET_DIRECTORY	= "Assets/Resources";
	/// <summary>
	/// This is a compile-time concatenation that gives
	/// "Assets/Resources/GlobalCoroutineManager.prefab". A const may use COROUTINE_MANAGER_NAME
	/// even though that constant is declared below it.
	/// </summary>
	public const	string									COROUTINE_MANAGER_ASSET_PATH		= COROUTINE_MANAGER_ASSET_DIRECTORY + "/" + COROUTINE_MANAGER_NAME + ".prefab";
	public const	string									COROUTINE_MANAGER_NAME				= "GlobalCoroutineManager";
	public const	int										NUM_COROUTINE_SLOTS					= 40;

	private			Queue<CoroutineComponent>				m_available_coroutines;
	private	static	CoroutineManager						s_instance;
	private			Dictionary<CoroutineInfoKey, CoroutineComponent>	m_info_to_component		= new Dictionary<CoroutineInfoKey, CoroutineComponent>();

	private void Awake()
	{
		// Components already on the manager object, such as those saved in a prefab, seed the free
		// pool.
		m_available_coroutines = new Queue<CoroutineComponent>( GetComponents<CoroutineComponent>() );
	}

	private void log_error_internal( string message )
	{
	}

	public void on_coroutine_complete( CoroutineComponent component )
	{
		// The key is rebuilt from the component's CallingObject and CoroutineName. This only works
		// because CoroutineComponent calls this method before it clears those fields.
		if( m_info_to_component.Remove( new CoroutineInfoKey( component.CallingObject, component.CoroutineName ) ) == false )
		{
			// ERROR
			log_error_internal( "CoroutineComponent " + component.CoroutineName + " was not present in the dictionary upon removal" );
		}

		m_available_coroutines.Enqueue( component );
	}

	public bool start_coroutine( object calling_object, string coroutine_name, IEnumerator coroutine_return_value )
	{
		CoroutineInfoKey info = new CoroutineInfoKey( calling_object, coroutine_name );
		// Only one coroutine may run per caller and name pair. The same caller can still run
		// coroutines under other names.
		if( m_info_to_component.ContainsKey( info ) == true )
		{
			// ERROR, coroutine already running!
			log_error_internal( "start_coroutine was already running coroutine " + coroutine_name );
			return false;
		}

		if( m_available_coroutines.Count == 0 )
		{
			// The pool grows on demand. Components go back to the queue after use and are not
			// removed, so the pool keeps its peak size.
			m_available_coroutines.Enqueue( gameObject.AddComponent<CoroutineComponent>() );
		}
		CoroutineComponent cc = m_available_coroutines.Dequeue();
		m_info_to_component.Add( new CoroutineInfoKey( calling_object, coroutine_name ), cc );
		return cc.start_coroutine( calling_object, coroutine_name, coroutine_return_value );
	}

	public void stop_all_coroutines()
	{
		while( m_info_to_component.Count > 0 )
		{
			// The loop walks a copy because each stop_coroutine call ends in
			// on_coroutine_complete, which removes from m_info_to_component. Changing a Dictionary
			// while enumerating it throws InvalidOperationException. The outer while repeats until
			// the dictionary is empty.
			foreach( KeyValuePair<CoroutineInfoKey, CoroutineComponent> component_pair in new List<KeyValuePair<CoroutineInfoKey, CoroutineComponent>>( m_info_to_component ) )
			{
				component_pair.Value.stop_coroutine();
			}
		}
	}

	public void stop_coroutine( object calling_object, string coroutine_name )
	{
		CoroutineComponent component = null;
		// An unknown caller and name pair only reaches the logging call and returns without
		// stopping anything.
		if( m_info_to_component.TryGetValue( new CoroutineInfoKey( calling_object, coroutine_name ), out component ) == false )
		{
			log_error_internal( "Coroutine " + coroutine_name + " was not present in the dictionary when it was stopped" );
			return;
		}
		component.stop_coroutine();
	}

	// Properties
	public static CoroutineManager Instance
	{
		get
		{
			if( s_instance == null )
			{
				GameObject manager_object = GameObject.Find( COROUTINE_MANAGER_NAME );
				if( manager_object == null )
				{
					// Resources.Load takes a path relative to a Resources folder, so the bare name
					// finds the prefab. The rename removes the "(Clone)" suffix that Instantiate
					// adds, so later GameObject.Find calls match.
					manager_object = Instantiate( Resources.Load( COROUTINE_MANAGER_NAME ) ) as GameObject;
					manager_object.name = COROUTINE_MANAGER_NAME;
				}

				s_instance = manager_object.GetComponent<CoroutineManager>();
				if( s_instance == null )
				{
					s_instance = manager_object.AddComponent<CoroutineManager>();
				}
				// Without this, a scene change would destroy the manager and every pooled
				// component with it.
				DontDestroyOnLoad( manager_object );
			}

			return s_instance;
		}
	}
}
