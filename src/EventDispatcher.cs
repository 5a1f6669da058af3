using System;
using System.Collections.Generic;

/// <summary>
/// Event dispatcher. Listeners of an event type run in the order they were added; a listener that
/// returns true stops the event there.
/// </summary>
public class EventDispatcher
{
	/// <summary>
	/// Listener priority.
	/// </summary>
	public enum Priority
	{
		DEFAULT
	}

	/// <summary>
	/// The listeners for each event type.
	/// </summary>
	private Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();

	public EventDispatcher()
	{
	}

	/// <summary>
	/// Adds a listener for events of type T.
	/// </summary>
	public void AddListener<T>(Func<T, bool> handler, Priority priority = Priority.DEFAULT) where T : BaseEvent
	{
		List<Delegate> handlers;
		if (!listeners.TryGetValue(typeof(T), out handlers))
		{
			handlers = new List<Delegate>();
			listeners[typeof(T)] = handlers;
		}
		handlers.Add(handler);
	}

	/// <summary>
	/// Removes a listener for events of type T.
	/// </summary>
	public void RemoveListener<T>(Func<T, bool> handler) where T : BaseEvent
	{
		List<Delegate> handlers;
		if (listeners.TryGetValue(typeof(T), out handlers))
		{
			handlers.Remove(handler);
		}
	}

	/// <summary>
	/// Dispatches the event to its listeners. Listeners removed while the event is dispatched are
	/// skipped, and listeners added meanwhile wait for the next event.
	/// </summary>
	public void DispatchEvent<T>(T evt) where T : BaseEvent
	{
		List<Delegate> handlers;
		if (!listeners.TryGetValue(typeof(T), out handlers))
		{
			return;
		}

		Delegate[] current = handlers.ToArray();
		for (int i = 0; i < current.Length; i++)
		{
			if (!handlers.Contains(current[i]))
			{
				continue;
			}
			if (((Func<T, bool>)current[i])(evt))
			{
				return;
			}
		}
	}
}
