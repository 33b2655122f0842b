/*
 * Lays out rows in an NGUI grid column and animates them. A row's index sets its local y to minus
 * index times the grid's cell height. Horizontal tweens slide a row between left, center and right
 * offsets of one cell width. Rows find one another through the grid's children, so an up or down
 * shift passes through neighbouring rows by index. A row being brought in claims the lowest index
 * not held by an active sibling, and IsShifting lets callers wait until every assigned tween has
 * stopped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WidgetShifting : MonoBehaviour
{
	[SerializeField] UIGrid m_grid;
	[SerializeField] Transform m_transform;
	
	[SerializeField] TweenPosition m_tween_horizontal_ctl;
	[SerializeField] TweenPosition m_tween_horizontal_ctr;
	[SerializeField] TweenPosition m_tween_horizontal_ltc;
	[SerializeField] TweenPosition m_tween_horizontal_ltr;
	[SerializeField] TweenPosition m_tween_horizontal_rtc;
	[SerializeField] TweenPosition m_tween_horizontal_rtl;

	[SerializeField] TweenPosition m_tween_vertical_down;
	[SerializeField] TweenPosition m_tween_vertical_up;

	private List<WidgetShifting> m_siblings = null;
	private int m_index = -1;

					public int Index
					{
						get{return m_index;}
						// Writing Index also snaps the row into place: index 2 with cellHeight 80
						// puts it at local y -160, and x is kept.
						set{m_index = value; m_transform.localPosition = new Vector3(m_transform.localPosition.x, m_grid.cellHeight * m_index * -1f);}
					}

				public bool IsShifting
				{
					// An enabled tween counts as still running, and an inactive row never counts
					// as shifting.
					get{return gameObject.activeSelf && ((m_tween_horizontal_ctl != null && m_tween_horizontal_ctl.enabled) || (m_tween_horizontal_ctr != null && m_tween_horizontal_ctr.enabled) || (m_tween_horizontal_ltc != null && m_tween_horizontal_ltc.enabled) || (m_tween_horizontal_ltr != null && m_tween_horizontal_ltr.enabled) || (m_tween_horizontal_rtc != null && m_tween_horizontal_rtc.enabled) || (m_tween_horizontal_rtl != null && m_tween_horizontal_rtl.enabled) || (m_tween_vertical_down != null && m_tween_vertical_down.enabled) || (m_tween_vertical_up != null && m_tween_vertical_up.enabled));}
				}

			public List<WidgetShifting> Siblings
			{
				get
				{
					// The list is built once from the grid's children, leaving out this row, and
					// then cached, so rows added to the grid later are not picked up.
					if(m_siblings == null)
					{
						m_siblings = new List<WidgetShifting>();
						foreach(Transform child in m_grid.transform)
						{
							if(child != m_transform)
								m_siblings.Add(child.GetComponent<WidgetShifting>());
						}						
					}	
					
					return m_siblings;
				}
			}

		private void assign_available_index()
		{
			// This writes m_index directly, so the row is not moved here; shift_horizontal places
			// y itself. Siblings are walked in index order, and each active one that holds the
			// current candidate bumps it by one: active indices 0, 1 and 3 give 2.
			m_index = 0;
			Siblings.Sort((x, y) => {return x.Index.CompareTo(y.Index);});
			foreach(WidgetShifting widget in Siblings)
			{
				if(widget.gameObject.activeSelf)
				{
					if(m_index == widget.Index)
						++m_index;
				}
			}	
		}

		private bool is_index_available(int index)
		{
			if(index < 0)
				return false;

			foreach(WidgetShifting widget in m_siblings)
				if(widget.Index == index)
					return false;
		
			return true;
		}
	public enum Position
	{
		Center = 0,
		Left = -1,
		Right = 1
	}

	public float shift_horizontal(Position start, Position end, float delay = 0f)
	{
		float y = m_transform.localPosition.y;
		
		if(m_tween_vertical_up != null)
		{
			assign_available_index();
			y = (float)Index * m_grid.cellHeight * -1f;
		}
		
		TweenPosition tween = null;
		
		if(start == Position.Center)
			tween = end == Position.Left ? m_tween_horizontal_ctl : m_tween_horizontal_ctr;
		
		else if(start == Position.Left)
			tween =  end == Position.Center ? m_tween_horizontal_ltc : m_tween_horizontal_ltr;
		
		else
			tween =  end == Position.Center ? m_tween_horizontal_rtc : m_tween_horizontal_rtl;

		// The row is activated even when no tween matches, and it then reports a zero duration.
		NGUITools.SetActive(gameObject, true);		
			
		if(tween == null)
			return 0f;

		tween.delay = delay;
		// Position values double as multipliers: going from Left to Center with cellWidth 200
		// tweens x from -200 to 0.
		tween.from = new Vector3(m_grid.cellWidth * (int)start, y);
		tween.to = new Vector3(m_grid.cellWidth * (int)end, y);
		tween.ResetToBeginning();
		tween.PlayForward();
		
		// The total includes the delay, so a caller can wait out the whole slide.
		return tween.duration + tween.delay;
	}
	
	public void shift_vertical(bool up)
	{
		// Neighbours are shifted before this row changes its index, so each lookup sees the
		// indices from before the move. Shifting up walks down the column through the rows below
		// this one. A row at index 0 never moves, but it still passes the shift on.
		WidgetShifting sibling = get_sibling(up);
			
		if(sibling != null)
			sibling.shift_vertical(up);

		if(Index == 0)
			return;

		m_index += up ? -1 : 1;
		
		TweenPosition tween = up ? m_tween_vertical_up : m_tween_vertical_down;		
		
		tween.from = new Vector3(m_transform.localPosition.x, m_transform.localPosition.y);		
		tween.to = new Vector3(m_transform.localPosition.x, (float)m_index * m_grid.cellHeight * -1f);
		tween.ResetToBeginning();
		tween.PlayForward();
	}
	
	private int sort_function(Transform x, Transform y)
	{
		// Higher rows (larger y) come first, and ties are broken by GameObject name.
		int result = y.localPosition.y.CompareTo(x.localPosition.y);
		
		if(result == 0)
			return x.gameObject.name.CompareTo(y.gameObject.name);
		
		return result;
	}
	
	public WidgetShifting get_sibling(bool below)
	{
		// A larger index means lower on screen, so below looks for index + 1.
		foreach(WidgetShifting widget in Siblings)
			if(widget.Index == m_index + (below ? 1 : -1))
				return widget;
		
		return null;
	}
}
