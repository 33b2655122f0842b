/*
 * Singleton component that gathers the active touches each LateUpdate, plus an optional simulated
 * touch, into a list of TouchResult objects. Registered input layers can stop the pass; otherwise,
 * when subscribers exist, each touch is raycast through the cameras and the list is sent to
 * OnTouchResultEvent. The static members all go through Instance, which finds or creates the
 * object and keeps it across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviour {
	private const float RAY_CAST_DISTANCE       = 100f;
	
	private const string INPUT_MANAGER_NAME = "InputManager";
	
	private static InputManager s_instance = null;

	/// <summary>
	/// Subscribing through this static event creates the singleton if needed, so handlers attach to
	/// the instance that runs LateUpdate.
	/// </summary>
	public static event Action<List<TouchResult>> OnTouchResultEvent {
		add {
			InputManager.Instance.on_touch_result_event += value;
		}
		remove {
			InputManager.Instance.on_touch_result_event -= value;
		}
	}

	private event Action<List<TouchResult>> on_touch_result_event;
	private List<IInputLayer> m_input_layers = new List<IInputLayer>();
	
	public static void add_input_layer(IInputLayer layer) {
		// A layer already in the list is not added twice, so it is consulted at most once per
		// pass.
		if (!InputManager.Instance.m_input_layers.Contains(layer)) {
			InputManager.Instance.m_input_layers.Add(layer);
		}
	}
	
	public static bool contains_input_layer(IInputLayer layer) {
		return InputManager.Instance.m_input_layers.Contains(layer);
	}
	
	private int get_touch_count() {
		return Input.touchCount;
	}
	
	private TouchPhase get_touch_phase(int touch_index = 0) {
		return Input.GetTouch(touch_index).phase;
	}
	
	private Vector2 get_touch_position(int touch_index = 0) {
		return Input.GetTouch(touch_index).position;
	}
	
	private void LateUpdate() {
		this.process_input(null);
	}

	private void process_input(TouchResult simulated_touch) {
		int touch_count = this.get_touch_count();
		
		if (touch_count > 0 || simulated_touch != null) {
			List<TouchResult> current = new List<TouchResult>();

			int index;
			TouchResult result;
			for(index = 0; index < touch_count; ++index) {
				result = new TouchResult();
			
				result.TouchIndex 			  = index;
				result.Phase      			  = this.get_touch_phase(index);
				result.ScreenTouchPosition = this.get_touch_position(index);
			
				current.Add(result);	
			}
			
			if (simulated_touch != null) {
				// The simulated touch gets the index after the real ones; with two real touches it
				// becomes 2.
				simulated_touch.TouchIndex = touch_count;
				current.Add(simulated_touch);
			}

			// Layers run in the order they were added; one returning false ends the pass before
			// any raycast or event.
			foreach (var layer in this.m_input_layers) {
				if (!layer.should_continue_processing(current)) {
					return;
				}
			}
		
			if (this.on_touch_result_event != null) {
				foreach (var touch_result in current) {
					float depth = float.MinValue;
				
					foreach(var cam in Camera.allCameras) {
						RaycastHit hit;
					
						// A camera overwrites the result only if its ray hits within 100 units on
						// its culling mask and its depth beats the best hit so far. So the
						// highest-depth camera with a hit wins, and on equal depth the first one
						// found keeps it.
						if (cam.depth != depth && cam.depth > depth && Physics.Raycast(cam.ScreenPointToRay(touch_result.ScreenTouchPosition), out hit, InputManager.RAY_CAST_DISTANCE, cam.cullingMask)) {
							depth = cam.depth;
							
							touch_result.RaycastCamera              = cam;
							touch_result.RaycastIntersectionPosition = hit.point;
							touch_result.TouchedObject               = hit.collider.gameObject;
						}
					}
				}
			
				this.on_touch_result_event(current);
			}
		}
	}

	public static void remove_input_layer(IInputLayer layer) {
		InputManager.Instance.m_input_layers.Remove(layer);
	}

	/// <summary>
	/// Runs a full pass immediately, with this touch appended after any real touches; its index 0
	/// is replaced there.
	/// </summary>
	public static void simulate_touch(Vector2 position, TouchPhase phase) {
		TouchResult result = new TouchResult();
		
		result.ScreenTouchPosition = position;
		result.Phase               = phase;
		result.TouchIndex          = 0;
		
		InputManager.Instance.process_input(result);
	}

	/// <summary>
	/// Reuses a GameObject with the manager's name if one exists and adds the component only when
	/// it is missing.
	/// </summary>
	private static InputManager Instance {
		get {
			if (s_instance == null) {
				GameObject go = GameObject.Find(InputManager.INPUT_MANAGER_NAME);
				
				if (go == null) {
					go = new GameObject(InputManager.INPUT_MANAGER_NAME);
				}

				s_instance = go.GetComponent<InputManager>();
			
				if (s_instance == null) {
					s_instance = go.AddComponent<InputManager>();
				}
			
				GameObject.DontDestroyOnLoad(go);
			}
		
			return s_instance;
		}
	}
}
