using UnityEngine;

/// <summary>
/// One touch of a frame as InputManager publishes it, with what the highest-depth camera's ray hit.
/// </summary>
public class TouchResult
{
	public int TouchIndex { get; set; }
	public TouchPhase Phase { get; set; }
	public Vector2 ScreenTouchPosition { get; set; }
	public Camera RaycastCamera { get; set; }
	public Vector3 RaycastIntersectionPosition { get; set; }
	public GameObject TouchedObject { get; set; }
}
