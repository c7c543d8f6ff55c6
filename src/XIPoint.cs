/*
 * Relays five EventSystem pointer callbacks to their own delegates, so handlers can be attached
 * from code; events with no delegate set are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

// ui点击事件转发 (XTouch 用), 需要物体上有可接收射线的 Graphic
public class XIPoint : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	public Action<PointerEventData> PointClick;
	public Action<PointerEventData> PointDown;
	public Action<PointerEventData> PointUp;
	public Action<PointerEventData> PointEnter;
	public Action<PointerEventData> PointExit;

	public void OnPointerClick(PointerEventData eventData)
	{
		PointClick?.Invoke(eventData);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		PointDown?.Invoke(eventData);
	}

	/// <summary>
	/// Up goes to the object that got the down, even when the pointer has moved off it.
	/// </summary>
	public void OnPointerUp(PointerEventData eventData)
	{
		PointUp?.Invoke(eventData);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		PointEnter?.Invoke(eventData);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		PointExit?.Invoke(eventData);
	}
}
