/*
 * Keeps the client's estimate of server time. A GetServerTime reply sets the value, and a worker
 * thread adds one second after each one-second sleep. Init registers the handlers and starts the
 * thread; Destroy, directly or through the ClearGameData notice, ends it.
 */
using UnityEngine;
using System.Threading;
using Module_Lib;
using System;
using ExitGames.Client.Photon;

public class TimeMgr {
    static TimeMgr _instance;
    public static TimeMgr Instance {
        get {
            if (_instance == null) {
                _instance = new TimeMgr();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Holds default(DateTime) until the first reply arrives, and still ticks forward from there.
    /// </summary>
    public DateTime ServerTime {
        get;
        private set;
    }

    public void Init() {
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);

        //获取服务器时间
        CmdEvent.Add(Module_Lib.Command.GetServerTime, CmdCall_GetServerTime);

        thread = new Thread(new ThreadStart(ThreadRun));
        thread.Start();//线程执行
    }

    Thread thread;

    //线程执行的代码
    void ThreadRun() {
        // The loop ends once the thread field no longer refers to this thread; that is how Destroy
        // stops it. The stop takes effect after the current sleep, up to about a second later.
        while (thread == Thread.CurrentThread) {
            Thread.Sleep(1000);
            // Each tick counts one second but takes slightly longer, so the estimate falls behind
            // until the next reply resets it.
            Update();
        }
    }

    public void Destroy() {
        if (thread != null) {
            thread = null;
        }
    }

    void Update() {
        // Written from the worker thread and from the server's reply, one at a time.
        lock (this) ServerTime = ServerTime.AddSeconds(1);
    }

    //获取服务器时间
    void CmdCall_GetServerTime(OperationResponse operationResponse) {
        lock (this) ServerTime = CmdTools.GetParameters<DateTime>(operationResponse.Parameters, ParameterCode.TimeDateTime);
    }

    void ClearData(object data) {
        Destroy();
    }
}
