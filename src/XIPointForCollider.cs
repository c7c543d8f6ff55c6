/*
 * Raises the argument-free OnClick when this collider is clicked, dropping the event data.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

// 3D碰撞体点击事件转发 (XTouch 用), 摄影机上要有 PhysicsRaycaster
public class XIPointForCollider : MonoBehaviour, IPointerClickHandler
{
	public Action OnClick;

	public void OnPointerClick(PointerEventData eventData)
	{
		OnClick?.Invoke();
	}
}
