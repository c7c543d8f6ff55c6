/*
 * Passes each EventSystem drag callback to a matching delegate that other code assigns; an
 * unassigned delegate makes that event a no-op.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

// ui拖拽事件转发 (XTouch 用)
public class XIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IDropHandler, IEndDragHandler
{
	public Action<PointerEventData> DragBegin;
	public Action<PointerEventData> Drag;
	public Action<PointerEventData> Drop;
	public Action<PointerEventData> DragEnd;

	/// <summary>
	/// Begin, drag and end go to the object the drag started on.
	/// </summary>
	public void OnBeginDrag(PointerEventData eventData)
	{
		DragBegin?.Invoke(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		Drag?.Invoke(eventData);
	}

	// 别的物体拖到本物体上松开
	public void OnDrop(PointerEventData eventData)
	{
		Drop?.Invoke(eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		DragEnd?.Invoke(eventData);
	}
}
