/*
 * Declares a parameterless generic delegate returning T, and an interface for objects that receive
 * named custom events.
 */
using UnityEngine;
using System;


internal delegate T Func<T>();

public interface ICustomEventReceiver
{
	void CheckForIllegalCustomEvents();
	void ReceiveEvent(string customEventName);
	bool SubscribesToEvent(string customEventName);
	void RegisterReceiver();
	void UnregisterReceiver();
}
