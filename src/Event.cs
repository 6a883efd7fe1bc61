/*
 * Routes server-pushed Photon events to handlers registered per event code. Each code keeps one
 * multicast delegate, so handlers run in the order they were added, and a handler added twice runs
 * twice.
 */
using UnityEngine;
using Module_Lib;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using System;

public class Event {
    static Dictionary<EventCode, Action<EventData>> serverEvent = new Dictionary<EventCode, Action<EventData>>();

    public static void Add(EventCode eventCode, Action<EventData> e) {
        if (!serverEvent.ContainsKey(eventCode)) {
            serverEvent.Add(eventCode, null);
        }
        // The null placeholder added above lets += start a new chain.
        serverEvent[eventCode] += e;
    }

    public static void Remove(EventCode eventCode, Action<EventData> e) {
        if (serverEvent.ContainsKey(eventCode)) {
            // Removing the last handler leaves the key with a null delegate, which Tigger skips.
            serverEvent[eventCode] -= e;
        }
    }

    public static void Tigger(EventCode eventCode, EventData eventData) {
        if (serverEvent.ContainsKey(eventCode)) {
            // Dispatch uses this local copy, so handlers added or removed while it runs take
            // effect only from the next trigger.
            Action<EventData> e = serverEvent[eventCode];
            if (e != null) {
                e(eventData);
            }
        }
    }

    public static void Clear() {
        // This also drops registrations made by long-lived managers, which must call Add again to
        // receive events.
        serverEvent.Clear();
    }
}
