/*
 * Client-side event bus keyed by game event code, carrying an untyped payload. It works the same
 * way as the server event table: one multicast delegate per code, registration order kept, and
 * duplicates run once per registration.
 */
using UnityEngine;
using System.Collections.Generic;
using Module_Lib;
using ExitGames.Client.Photon;
using System;

public static class GameEvent {
    static Dictionary<GameEventCode, Action<object>> gameEvent = new Dictionary<GameEventCode, Action<object>>();

    public static void Add(GameEventCode code, Action<object> e) {
        if (!gameEvent.ContainsKey(code)) {
            gameEvent.Add(code, null);
        }
        gameEvent[code] += e;
    }

    public static void Remove(GameEventCode code, Action<object> e) {
        if (gameEvent.ContainsKey(code)) {
            gameEvent[code] -= e;
        }
    }

    /// <summary>
    /// The payload defaults to null, so handlers must not assume data is present.
    /// </summary>
    public static void Tigger(GameEventCode code, object data = null) {
        if (gameEvent.ContainsKey(code)) {
            // Dispatch uses this snapshot, so a handler that removes itself or others does not
            // change the current dispatch.
            Action<object> e = gameEvent[code];
            if (e != null) {
                e(data);
            }
        }
    }

    public static void Clear() {
        // Wipes every subscription, including those of components that expect to keep theirs until
        // they are disabled.
        gameEvent.Clear();
    }
}
