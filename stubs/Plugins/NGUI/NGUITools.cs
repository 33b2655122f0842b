// Stand-in for NGUI's NGUITools: showing and hiding a widget's object.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if(go != null)
			go.SetActive(state);
	}

	public static void SetActive(Component component, bool state)
	{
		if(component != null)
			SetActive(component.gameObject, state);
	}
}
