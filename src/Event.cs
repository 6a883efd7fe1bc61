using UnityEngine;
using Module_Lib;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using System;

/// <summary>
/// Static bus for server-pushed events, with one multicast delegate per event code.
/// </summary>
public class Event {
    static Dictionary<EventCode, Action<EventData>> cmdEvent = new Dictionary<EventCode, Action<EventData>>();

    public static void Add(EventCode eventCode, Action<EventData> e) {
        if (!cmdEvent.ContainsKey(eventCode)) {
            // A null entry is inserted first so that += has a key to combine onto.
            cmdEvent.Add(eventCode, null);
        }
        cmdEvent[eventCode] += e;
    }

    public static void Remove(EventCode eventCode, Action<EventData> e) {
        if (cmdEvent.ContainsKey(eventCode)) {
            // Removing a handler never deletes the key, so a code whose handlers are all gone
            // stays with a null delegate.
            cmdEvent[eventCode] -= e;
        }
    }

    public static void Tigger(EventCode eventCode, EventData eventData) {
        if (cmdEvent.ContainsKey(eventCode)) {
            Action<EventData> e = cmdEvent[eventCode];
            // A code with no handlers is skipped without error.
            if (e != null) {
                e(eventData);
            }
        }
    }

    public static void Clear() {
        cmdEvent.Clear();
    }
}
