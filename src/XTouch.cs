/*
 * Central input layer over UGUI events, colliders and raw mouse or touch polling. The registration
 * helpers wrap each handler with a ban check at event time and, for clicks, a shared click
 * notification. Shared static state holds the global ban flag together with the EventSystem it
 * disabled, one optional per-object ban checker, one click listener, and the last mouse position
 * TouchBegin uses to turn mouse motion into deltas. Every polling helper reads only the first
 * touch or the left mouse button. TouchBegin merges all touches or the mouse into down, move and
 * up callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class XTouch
{
	public enum KeyType
	{
		KeyDown = 0,
		KeyMove = 1,
		KeyUp = 2,
	}

	/// <summary>
	/// Used only by the mouse path of TouchBegin to track whether the button is held and where the
	/// pointer was on the last frame.
	/// </summary>
	private static bool is_mouse_down;
	private static float Mouse_X, Mouse_Y;

	/// <summary>
	/// Each call adds another listener, so registering twice runs the action twice. The ban is
	/// checked on every click, not at registration.
	/// </summary>
	public static void OnClick( Button btn, UnityAction action )
	{
		btn.onClick.AddListener( () =>
		{
			if ( GetIsBan( btn.gameObject ) )
				return;
			action?.Invoke();
			// The click notification fires after the action, and only when the click was not
			// banned.
			clickNotifyCb?.Invoke( btn.gameObject );
		} );
	}

	public static void OnClick( Image img, Action<PointerEventData> action )
	{
		// GetIPoint reuses one XIPoint per object, so several registrations stack handlers on the
		// same component.
		XIPoint i_point = GetIPoint( img );
		i_point.PointClick += e =>
		{
			if ( GetIsBan( img.gameObject ) )
				return;
			action?.Invoke( e );
			clickNotifyCb?.Invoke( img.gameObject );
		};
	}

	/// <summary>
	/// This and the other GameObject overloads do nothing when the object has no Image.
	/// </summary>
	public static void OnClick( GameObject go, Action<PointerEventData> action )
	{
		Image img = go.GetComponent<Image>();
		if ( img != null )
			OnClick( img, action );
	}

	public static void OnClick( Collider collider, Action action )
	{
		// The component is fetched or added on first use, so later click registrations share it.
		XIPointForCollider comp = collider.gameObject.GetComponent<XIPointForCollider>();
		if ( comp == null )
			comp = collider.gameObject.AddComponent<XIPointForCollider>();
		comp.OnClick += () =>
		{
			if ( GetIsBan( collider.gameObject ) )
				return;
			action?.Invoke();
			clickNotifyCb?.Invoke( collider.gameObject );
		};
	}


	public static void onValueChanged( Toggle toggle, UnityAction<bool> action )
	{
		toggle.onValueChanged.AddListener( isOn =>
		{
			if ( GetIsBan( toggle.gameObject ) )
				return;
			action?.Invoke( isOn );
			// The click notification fires only when the toggle turns on, not when it turns off.
			if ( isOn )
				clickNotifyCb?.Invoke( toggle.gameObject );
		} );
	}

	/// <summary>
	/// Button press and release go through EventTrigger entries rather than onClick.
	/// </summary>
	public static void OnDown( Button btn, UnityAction<BaseEventData> action )
	{
		ButtonAddEvent( btn, EventTriggerType.PointerDown, e =>
		{
			if ( GetIsBan( btn.gameObject ) )
				return;
			action?.Invoke( e );
		} );
	}

	public static void OnDown( Image img, Action<PointerEventData> action )
	{
		XIPoint i_point = GetIPoint( img );
		i_point.PointDown += e =>
		{
			if ( GetIsBan( img.gameObject ) )
				return;
			action?.Invoke( e );
		};
	}

	public static void OnDown( GameObject go, Action<PointerEventData> action )
	{
		Image img = go.GetComponent<Image>();
		if ( img != null )
			OnDown( img, action );
	}


	public static void OnUp( Button btn, UnityAction<BaseEventData> action )
	{
		ButtonAddEvent( btn, EventTriggerType.PointerUp, e =>
		{
			if ( GetIsBan( btn.gameObject ) )
				return;
			action?.Invoke( e );
		} );
	}

	public static void OnUp( Image img, Action<PointerEventData> action )
	{
		XIPoint i_point = GetIPoint( img );
		i_point.PointUp += e =>
		{
			if ( GetIsBan( img.gameObject ) )
				return;
			action?.Invoke( e );
		};
	}

	public static void OnUp( GameObject go, Action<PointerEventData> action )
	{
		Image img = go.GetComponent<Image>();
		if ( img != null )
			OnUp( img, action );
	}

	public static void OnEnter( Image img, Action<PointerEventData> action )
	{
		XIPoint i_point = GetIPoint( img );
		i_point.PointEnter += e =>
		{
			if ( GetIsBan( img.gameObject ) )
				return;
			action?.Invoke( e );
		};
	}

	public static void OnEnter( GameObject go, Action<PointerEventData> action )
	{
		Image img = go.GetComponent<Image>();
		if ( img != null )
			OnEnter( img, action );
	}

	public static void OnExit( Image img, Action<PointerEventData> action )
	{
		XIPoint i_point = GetIPoint( img );
		i_point.PointExit += e =>
		{
			if ( GetIsBan( img.gameObject ) )
				return;
			action?.Invoke( e );
		};
	}

	public static void OnExit( GameObject go, Action<PointerEventData> action )
	{
		Image img = go.GetComponent<Image>();
		if ( img != null )
			OnExit( img, action );
	}


	public static void OnDragBegin( Image img, Action<PointerEventData> action )
	{
		XIDrag i_drag = GetIDrag( img );
		i_drag.DragBegin += e =>
		{
			if ( GetIsBan( img.gameObject ) )
				return;
			action?.Invoke( e );
		};
	}

	public static void OnDragBegin( GameObject go, Action<PointerEventData> action )
	{
		Image img = go.GetComponent<Image>();
		if ( img != null )
			OnDragBegin( img, action );
	}

	public static void OnDrag( Image img, Action<PointerEventData> action )
	{
		XIDrag i_drag = GetIDrag( img );
		i_drag.Drag += e =>
		{
			if ( GetIsBan( img.gameObject ) )
				return;
			action?.Invoke( e );
		};
	}

	public static void OnDrag( GameObject go, Action<PointerEventData> action )
	{
		Image img = go.GetComponent<Image>();
		if ( img != null )
			OnDrag( img, action );
	}

	public static void OnDrop( Image img, Action<PointerEventData> action )
	{
		XIDrag i_drag = GetIDrag( img );
		i_drag.Drop += e =>
		{
			if ( GetIsBan( img.gameObject ) )
				return;
			action?.Invoke( e );
		};
	}

	public static void OnDrop( GameObject go, Action<PointerEventData> action )
	{
		Image img = go.GetComponent<Image>();
		if ( img != null )
			OnDrop( img, action );
	}

	public static void OnDragEnd( Image img, Action<PointerEventData> action )
	{
		XIDrag i_drag = GetIDrag( img );
		i_drag.DragEnd += e =>
		{
			if ( GetIsBan( img.gameObject ) )
				return;
			action?.Invoke( e );
		};
	}

	public static void OnDragEnd( GameObject go, Action<PointerEventData> action )
	{
		Image img = go.GetComponent<Image>();
		if ( img != null )
			OnDragEnd( img, action );
	}


	private static XIPoint GetIPoint( Image img )
	{
		var i_point = img.gameObject.GetComponent<XIPoint>();
		if ( i_point == null )
			i_point = img.gameObject.AddComponent<XIPoint>();
		return i_point;
	}

	private static XIDrag GetIDrag( Image img )
	{
		var i_drag = img.gameObject.GetComponent<XIDrag>();
		if ( i_drag == null )
			i_drag = img.gameObject.AddComponent<XIDrag>();
		return i_drag;
	}

	private static void ButtonAddEvent( Button btn, EventTriggerType eventID, UnityAction<BaseEventData> func )
	{
		// Reuses an existing EventTrigger, but each call appends a new entry even for an event
		// type already present.
		var trigger = btn.gameObject.GetComponent<EventTrigger>();
		if ( trigger == null )
			trigger = btn.gameObject.AddComponent<EventTrigger>();
		var entry = new EventTrigger.Entry();
		entry.eventID = eventID;
		entry.callback = new EventTrigger.TriggerEvent();
		entry.callback.AddListener( func );
		trigger.triggers.Add( entry );
	}

	public static bool GetMouseButtonDown()
	{
		// Returns false whenever input is banned or the pointer is over UI. Because GetIsBan gets
		// no object here, any registered ban checker also makes this return false.
		if ( GetIsBan() )
			return false;
		if ( IsPointerOverGameObject() )
			return false;

		bool byMouse = Input.GetMouseButtonDown( 0 );
		bool byTouch = Input.touchCount >= 1 && Input.GetTouch( 0 ).phase == TouchPhase.Began;
		return byMouse || byTouch;
	}

	/// <summary>
	/// Checks only the global flag, skips the UI and ban-checker tests, and reports the same press
	/// edge as GetMouseButtonDown.
	/// </summary>
	public static bool GetMouseButtonAny()
	{
		if ( isBan )
			return false;

		bool byMouse = Input.GetMouseButtonDown( 0 );
		bool byTouch = Input.touchCount >= 1 && Input.GetTouch( 0 ).phase == TouchPhase.Began;
		return byMouse || byTouch;
	}

	public static bool GetMouseButtonUp()
	{
		// Unlike press and hold, release is reported even when the pointer is over UI.
		if ( GetIsBan() )
			return false;
		bool byMouse = Input.GetMouseButtonUp( 0 );
		bool byTouch = Input.touchCount >= 1 && Input.GetTouch( 0 ).phase == TouchPhase.Ended;
		return byMouse || byTouch;
	}

	public static bool GetMouseButton()
	{
		if ( GetIsBan() )
			return false;
		if ( IsPointerOverGameObject() )
			return false;
		bool byMouse = Input.GetMouseButton( 0 );
		// Counts a first touch as held while it is Moved or Stationary.
		bool byTouch = Input.touchCount >= 1 && ( Input.GetTouch( 0 ).phase == TouchPhase.Moved || Input.GetTouch( 0 ).phase == TouchPhase.Stationary );
		return byMouse || byTouch;
	}

	public static Vector3 GetMousePosition()
	{
		return Input.mousePosition;
	}

	public static bool IsMousePositionCollider( Collider collider )
	{
		if ( collider == null )
			return false;
		// Casts from Camera.main through the mouse position up to 1000 units and checks every hit,
		// so a collider behind another still matches.
		var ray = Camera.main.ScreenPointToRay( Input.mousePosition );
		var results = Physics.RaycastAll( ray, 1000 );
		foreach ( var item in results )
		{
			if ( item.collider == collider )
				return true;
		}

		return false;
	}

	public static void TouchBegin( Action<float, float, KeyType> cb )
	{
		// Uses the whole screen as the accepted area for presses.
		TouchBegin( cb, new Rect( 0, 0, Screen.width, Screen.height ) );
	}

	/// <summary>
	/// Call once per frame. Touches take priority, and each touch reports its absolute position on
	/// Began and Ended and its frame delta on Moved. The mouse is used only when no touch exists.
	/// </summary>
	public static void TouchBegin( Action<float, float, KeyType> cb, Rect rect )
	{
		if ( Input.touchCount > 0 )
		{
			for ( int i = 0; i < Input.touchCount; i++ )
			{
				var touch = Input.GetTouch( i );
				if ( touch.phase == TouchPhase.Began )
				{
					// Only Began passes the fingerId, because only KeyDown events are tested
					// against UI in OnTouchBegin.
					OnTouchBegin( touch.position.x, touch.position.y, KeyType.KeyDown, cb, rect, touch.fingerId );
				}
				else if ( touch.phase == TouchPhase.Ended )
				{
					OnTouchBegin( touch.position.x, touch.position.y, KeyType.KeyUp, cb, rect );
				}
				else if ( touch.phase == TouchPhase.Moved )
				{
					OnTouchBegin( touch.deltaPosition.x, touch.deltaPosition.y, KeyType.KeyMove, cb, rect );
				}
			}
		}
		else
		{
			if ( Input.GetMouseButtonDown( 0 ) )
			{
				is_mouse_down = true;
				Mouse_X = Input.mousePosition.x;
				Mouse_Y = Input.mousePosition.y;
				OnTouchBegin( Input.mousePosition.x, Input.mousePosition.y, KeyType.KeyDown, cb, rect );
			}
			else if ( Input.GetMouseButtonUp( 0 ) )
			{
				is_mouse_down = false;
				OnTouchBegin( Input.mousePosition.x, Input.mousePosition.y, KeyType.KeyUp, cb, rect );
			}
			else if ( is_mouse_down )
			{
				// Reports motion since the last frame, e.g. moving from (100,200) to (103,198)
				// gives (3,-2). Frames with no motion send nothing.
				float offX = Input.mousePosition.x - Mouse_X;
				float offY = Input.mousePosition.y - Mouse_Y;
				Mouse_X = Input.mousePosition.x;
				Mouse_Y = Input.mousePosition.y;
				if ( offX != 0 || offY != 0 )
					OnTouchBegin( offX, offY, KeyType.KeyMove, cb, rect );
			}
		}
	}

	private static void OnTouchBegin( float x, float y, KeyType key_type, Action<float, float, KeyType> cb,
		Rect rect, int fingerId = -1 )
	{
		// Only presses are filtered by UI and by the rect, so moves and releases still arrive for
		// a press that was rejected.
		if ( key_type == KeyType.KeyDown )
		{
			if ( IsPointerOverGameObject( fingerId ) )
				return;
			if ( x < rect.xMin || x > rect.xMax || y < rect.yMin || y > rect.yMax )
				return;
		}

		cb?.Invoke( x, y, key_type );
	}

	static bool IsPointerOverGameObject()
	{
		EventSystem eventSystem = GetEventSystem();
		// Without a usable EventSystem the pointer counts as over UI, which blocks press and hold
		// polling.
		if ( eventSystem == null )
			return true;

		// On mobile with touches, any finger over UI counts. Otherwise the mouse pointer is
		// tested.
		if ( Application.isMobilePlatform && Input.touchCount > 0 )
		{
			for ( int i = 0; i < Input.touchCount; i++ )
			{
				int fingerId = Input.GetTouch( i ).fingerId;
				if ( eventSystem.IsPointerOverGameObject( fingerId ) )
					return true;
			}
			return false;
		}
		else
		{
			return eventSystem.IsPointerOverGameObject();
		}
	}

	static bool IsPointerOverGameObject( int fingerId )
	{
		EventSystem eventSystem = GetEventSystem();
		if ( eventSystem == null )
			return true;

		// A negative fingerId, the default from mouse and non-Began calls, means the mouse
		// pointer.
		if ( fingerId < 0 )
			return eventSystem.IsPointerOverGameObject();
		else
			return eventSystem.IsPointerOverGameObject( fingerId );
	}

	static bool IsPointerOverGameObject( Vector2 mousePosition )
	{
		EventSystem eventSystem = GetEventSystem();
		if ( eventSystem == null )
			return true;

		List<RaycastResult> results = new List<RaycastResult>();
		PointerEventData eventData = new PointerEventData( EventSystem.current );
		eventData.position = mousePosition;
		// Raycasts UI at the given position and counts only hits on objects that have a
		// RectTransform.
		eventSystem.RaycastAll( eventData, results );
		foreach ( var item in results )
		{
			if ( item.gameObject.GetComponent<RectTransform>() )
				return true;
		}

		return false;
	}

	private static EventSystem GetEventSystem()
	{
		var cur = EventSystem.current;
		// Treats a missing, disabled or inactive EventSystem the same, as none.
		if ( cur == null || cur.enabled == false || cur.gameObject == null || cur.gameObject.activeInHierarchy == false )
			return null;
		return cur;
	}

	private static bool isBan;
	private static EventSystem banEventSystem;

	public static void BanTouch( bool is_ban = true )
	{
		// Repeating the current state does nothing, so the remembered EventSystem is not
		// overwritten.
		if ( isBan == is_ban )
			return;
		isBan = is_ban;
		if ( isBan )
		{
			EventSystem eventSystem = EventSystem.current;
			if ( eventSystem != null )
			{
				// The disabled EventSystem is remembered so that unbanning re-enables that same
				// one. If none existed when banning, there is nothing to restore.
				banEventSystem = eventSystem;
				banEventSystem.enabled = false;
			}
		}
		else
		{
			if ( banEventSystem != null )
			{
				banEventSystem.enabled = true;
				banEventSystem = null;
			}
		}
	}

	public delegate bool checkBanDele( GameObject go );

	/// <summary>
	/// The global ban wins first. With a checker registered, a null object counts as banned, and
	/// otherwise the checker's true means banned.
	/// </summary>
	private static bool GetIsBan( GameObject go = null )
	{
		if ( isBan )
			return true;
		if ( checkBanCb != null )
		{
			if ( go == null )
				return true;

			return checkBanCb( go );
		}

		return false;
	}

	/// <summary>
	/// Single slot: registering replaces any earlier checker, and unregistering clears it only if
	/// the same delegate is passed.
	/// </summary>
	private static checkBanDele checkBanCb = null;
	public static void RegCheckBan( checkBanDele cb ) { checkBanCb = cb; }
	public static void UnRegCheckBan( checkBanDele cb ) { if ( checkBanCb == cb ) checkBanCb = null; }


	/// <summary>
	/// Same single-slot rule as the ban checker, for click notifications.
	/// </summary>
	private static Action<GameObject> clickNotifyCb = null;
	public static void RegClickNotify( Action<GameObject> cb ) { clickNotifyCb = cb; }
	public static void UnRegClickNotify( Action<GameObject> cb ) { if ( clickNotifyCb == cb ) clickNotifyCb = null; }
}
