/*
 * Owns the single Photon UDP peer and connects it to the game's event tables. Connect creates the
 * peer and starts a coroutine that calls peer.Service every 0.03 seconds; Photon dispatches the
 * listener callbacks below inside that call, on the main thread. Requests show a waiting modal
 * that the matching response hides. Responses go to CmdEvent by command and pushed events go to
 * Event by code. Status changes update isConnect and raise the connect, fail or disconnect notices
 * on GameEvent.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using Module_Lib;
using System.Collections.Generic;
using System;

public class PhotonEngine : MonoBehaviour, IPhotonPeerListener {
    static PhotonEngine _instance = null;
    public static PhotonEngine Instance {
        get {
            if (_instance == null) {
                _instance = GameObject.Find("Mgrs/PhotonEngine").GetComponent<PhotonEngine>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Static and shared; it becomes true only when the Connect status arrives, not when Connect is
    /// called.
    /// </summary>
    public static bool isConnect = false;
    public static PhotonPeer peer = null;
    Coroutine coroutine;

    public bool silenceDisconnect = false;
    /// <summary>
    /// Commands listed here skip the waiting modal both when sent and when answered; one list
    /// governs both sides, so the show and hide calls stay paired.
    /// </summary>
    public List<Command> notShowModalCommand = new List<Command>() {
        Command.Player_GetPlayerOtherPlayerData,
        Command.Pet_RequestPetList,
        Command.Pet_GetBook,
        Command.Equip_GetItemBonus
    };

    //连接服务器
    public void Connect(string address) {
        if (!isConnect) {
            peer = new PhotonPeer(this, ConnectionProtocol.Udp);
            peer.Connect(address, "TrainerStory");
            // Stops any pump left from an earlier peer before starting one for the new peer.
            StopCoroutine();
            coroutine = StartCoroutine(Service());
        }
    }
    
    //断开连接
    //silenceDisconnect是否静默断开，静默断开则没有任何表面，主动断开连接为-true,因主动连接导致的异常断开为false
    public void Disconnect(bool silenceDisconnect) {
        // Stored for UIMgr's disconnect handler, which uses it to decide whether to show the
        // notice; the value stays until the next call.
        this.silenceDisconnect = silenceDisconnect;
        if (peer != null) {
            peer.Disconnect();
        }
        isConnect = false;
        StopCoroutine();
    }

    IEnumerator Service() {
        while (true) {
            peer.Service();
            // Roughly 33 polls per second; without this loop nothing is sent or received, and no
            // callback runs.
            yield return new WaitForSeconds(0.03f);
        }
    }

    //客户端->服务器请求
    public void SendRequest(CommandHead head, Dictionary<byte, object> data) {
        // The command is read from the request data itself, so the modal check matches what
        // OnOperationResponse reads from the reply.
        Command c = CmdTools.GetCommand(data);
        if (!notShowModalCommand.Contains(c)) {
            UIMgr.Instance.modal_Request.Show();
        }
		// The final true asks Photon for reliable delivery.
		peer.OpCustom((byte)head, data, true);
	}

    //Debug信息回调
    public void DebugReturn(DebugLevel level, string message) {
    }

    //服务器->客户端消息回调
    public void OnEvent(EventData eventData) {
        EventCode eventCode = CmdTools.GetEventCode(eventData.Parameters);
        Event.Tigger(eventCode, eventData);
    }

    //服务器->客户端反馈回调
    public void OnOperationResponse(OperationResponse operationResponse) {
        Command command = CmdTools.GetCommand(operationResponse.Parameters);
        if (!notShowModalCommand.Contains(command)) {
            UIMgr.Instance.modal_Request.Hide();
        }
        CmdEvent.Tigger(command, operationResponse);
    }

    //服务器内部消息回调
    public void OnStatusChanged(StatusCode statusCode) {
        switch (statusCode) {
            //连接
            case StatusCode.Connect:
                isConnect = true;
                GameEvent.Tigger(GameEventCode.Connect);
                break;
            //断开
            case StatusCode.Disconnect:
                StopCoroutine();
                // The peer is dropped, so the next Connect builds a fresh one.
                peer = null;             
                 //如果是服务器的突然断开，不止断开网络连接 还要清空缓存到本地的所有游戏数据
                if (isConnect) {
                    isConnect = false;
                    GameEvent.Tigger(GameEventCode.Disconnect);
                    GameMgr.Instance.ClearGameData();
                }
                //连接本来就是断开的就是连接失败
                else {
                    StopCoroutine();
                    GameEvent.Tigger(GameEventCode.ConnectFail);
                }
                break;
        }
    }

    void StopCoroutine() {
        if (coroutine != null) {
            StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    void OnApplicationQuit() {
        if (peer != null) {
            peer.Disconnect();
        }
    }
}
