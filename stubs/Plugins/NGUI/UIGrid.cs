// Stand-in for NGUI's UIGrid: only the cell size that rows read to find their slots.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
}
