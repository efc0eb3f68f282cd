/*
 * Static event hub keyed by SlotEvents: AddListener chains handlers onto one delegate per event,
 * RemoveListener unchains them, and Invoke calls that chain with an optional data object. Every
 * caller shares this one dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GlobalObserver
{
    public delegate void EventData(System.Object data);
    private static Dictionary<SlotEvents, EventData> eventsList = new Dictionary<SlotEvents, EventData>();

    public static void AddListener(SlotEvents eventName, EventData handler)
    {
        if (eventsList.ContainsKey(eventName))
            eventsList[eventName] += handler;
        else
        {
            // Each new chain starts from one shared no-op delegate, so an event whose real
            // handlers were all removed still has a non-null entry that Invoke can call.
            if (emptyHandler == null)
            {
                emptyHandler = (data) => { };
            }
            EventData handlers = emptyHandler;
            handlers += handler;
            eventsList.Add(eventName, handlers);
        }
    }

    static EventData emptyHandler;

    public static void RemoveListener(SlotEvents eventName, EventData handler)
    {
        if (eventsList.ContainsKey(eventName))
            eventsList[eventName] -= handler;
    }

    public static void Invoke(SlotEvents eventName, System.Object data = null)
    {
        if (eventsList.ContainsKey(eventName))
        {
            eventsList[eventName](data);
        }
    }
}
