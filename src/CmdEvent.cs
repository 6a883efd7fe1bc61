/*
 * Static registry that routes server operation responses to handlers by Command. Add chains a
 * handler onto the command's multicast delegate, Remove unchains it, Tigger invokes whatever is
 * chained, and Clear drops every registration.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Module_Lib;
using ExitGames.Client.Photon;

public static class CmdEvent {

    private static Dictionary<Command, Action<OperationResponse>> cmdEvent = new Dictionary<Command, Action<OperationResponse>>();

    public static void Add(Command command, Action<OperationResponse> e)
    {
        if (!cmdEvent.ContainsKey(command))
        {
            // The null placeholder lets += build the delegate. Adding the same handler twice makes
            // it run twice per Tigger.
            cmdEvent.Add(command, null);
        }
        cmdEvent[command] += e;
    }

    public static void Remove(Command command, Action<OperationResponse> e)
    {
        if (cmdEvent.ContainsKey(command))
        {
            cmdEvent[command] -= e;
        }
    }

    public static void Tigger(Command command, OperationResponse operationResponse)
    {
        if (cmdEvent.ContainsKey(command))
        {
            Action<OperationResponse> action = cmdEvent[command];
            if (action != null) { action(operationResponse); }
        }
    }

    public static void Clear()
    {
        cmdEvent.Clear();
    }

}
