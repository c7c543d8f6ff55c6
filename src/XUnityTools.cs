/*
 * An extension that adds a callback to an EventTrigger. Repeated calls for one event type add
 * listeners to the same Entry instead of creating new entries.
 */
using UnityEngine.EventSystems;

public static class XUnityTools
{
	/// <summary>
	/// 给 EventTrigger 添加回调事件
	/// </summary>
	public static void AddEventTriggerListener(this EventTrigger eventTrigger, EventTriggerType triggerType,UnityEngine.Events.UnityAction<BaseEventData> action){
		var entry = eventTrigger.triggers.Find((trigger) => trigger.eventID == triggerType);
		if (entry == null) {
			entry = new EventTrigger.Entry () { eventID = triggerType };
			eventTrigger.triggers.Add (entry);
		}
		entry.callback.AddListener(action);
	}
}
