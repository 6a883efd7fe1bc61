/*
 * Runs a periodic Cmd_Player.RecoveryPhy request while the player is online. PlayerOnline starts a
 * loop that sends it at once and then every 60 seconds. ClearData, hooked to the ClearGameData
 * game event, stops that loop.
 */
using UnityEngine;
using System.Collections;
using Module_Lib;

public class Logic_Player : LogicBase {
    
    private static Logic_Player _instance;
    private Coroutine coroutine;

    public static Logic_Player Instance {
        get {
            if(_instance == null) {
                _instance = GameObject.Find("Logic/Logic_Player").GetComponent<Logic_Player>();
            }
            return _instance;
        }
    }
    
    public override void PlayerOnline()
    {
        coroutine = StartCoroutine(IERecoveryPhy());
    }

    IEnumerator IERecoveryPhy()
    {
        while (true)
        {
            Cmd_Player.RecoveryPhy();
            yield return new WaitForSeconds(60);
        }
    }

    private void Awake()
    {
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);
    }

    void ClearData(object data)
    {
        // The handle is kept so the loop can be stopped, and it is nulled afterwards so a second
        // clear does nothing.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
    }

}
