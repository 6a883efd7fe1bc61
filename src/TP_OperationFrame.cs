/*
 * Title-screen frame for choosing a server and connecting. The chosen server sits in
 * curSelectServerSlot, filled from the saved server id or from the selection frame. Enter checks
 * for maintenance, shows the connecting dialog and connects, and the Connect or ConnectFail game
 * event finishes the attempt. On success the server id is saved and the client version is
 * requested; a matching version moves on to the login panel, and any other version disconnects and
 * shows the download frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class TP_OperationFrame : FrameBase
{
    public ServerSlot curSelectServerSlot;

    public Text text_version;

    private void Awake()
    {
        AudioMgr.Instance.PlayBGM(BGM.Title);
        // The same version string is compared with the server's in CmdCall_GetVersion.
        text_version.text = "客户端版本号：1.2.9";
    }

    public void Show()
    {
        Show(true);
        UpdateUI(null);
    }

    public void Hide()
    {
        Hide(true);
    }

    private void OnEnable()
    {
        CmdEvent.Add(Command.GetVersion, CmdCall_GetVersion);

        GameEvent.Add(GameEventCode.Connect, ConnectCall);
        GameEvent.Add(GameEventCode.ConnectFail, ConnectFailCall);

        // The notice pops up only when its content differs from the saved copy, which is then
        // updated and saved.
        if (GameData_Whole.Instance.GetNotice() != UserDataMgr.data.notice)
        {
            UIMgr.Instance.modal_Notice.Show();
            UserDataMgr.data.notice = GameData_Whole.Instance.GetNotice();
            UserDataMgr.Save();
        }
    }

    void OnDisable()
    {
        CmdEvent.Remove(Command.GetVersion, CmdCall_GetVersion);

        GameEvent.Remove(GameEventCode.Connect, ConnectCall);
        GameEvent.Remove(GameEventCode.ConnectFail, ConnectFailCall);
    }

    /// <summary>
    /// A null argument selects the saved server if it is still in the list, else the list's last
    /// entry; with an empty list the slot stays cleared and hidden.
    /// </summary>
    public void UpdateUI(ServerInfo serverInfo)
    {
        curSelectServerSlot.Clear();

        if (serverInfo == null)
        {
            List<ServerInfo> serverList = GameData_Whole.Instance.GetServerInfoList();

            // 从服务器列表里查找在线信息
            ServerInfo info = serverList.Find(x => x.Id == UserDataMgr.data.server);
            if (info != null)
            {
                curSelectServerSlot.Init(info, SelectSlotCall);
            }
            // 获取列表中的最后一个服务器信息
            else if (serverList.Count > 0)
            {
                curSelectServerSlot.Init(serverList[serverList.Count - 1], SelectSlotCall);
            }
        }
        else
        {
            curSelectServerSlot.Init(serverInfo, SelectSlotCall);
        }
    }

    /// <summary>
    /// Clicking the selected server opens the selection frame, which calls UpdateUI back with the
    /// chosen server.
    /// </summary>
    void SelectSlotCall(ServerInfo serverInfo)
    {
        UIMgr.Instance.titlePanel.selectServerFrame.Show();
    }

    public void OnIntoButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        if (curSelectServerSlot.serverInfo.StateType == ServerStateType.Maintenanced)
        {
            Prompt.Instance.ShowMessage("当前服务器处于维护状态，请稍后再进入");
            return;
        }

        // The connecting dialog stays up until IConnectCall hides it on the Connect or ConnectFail
        // event.
        UIMgr.Instance.modal_Connect.Show();
        PhotonEngine.Instance.Connect(curSelectServerSlot.serverInfo.Address);
    }

    public void OnNoticeButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.modal_Notice.Show();
    }

    public void OnQuitButton()
    {
        Application.Quit();
    }

    void ConnectCall(object data)
    {
        StartCoroutine(IConnectCall(true));
    }

    void ConnectFailCall(object data)
    {
        StartCoroutine(IConnectCall(false));
    }

    IEnumerator IConnectCall(bool isSuccess)
    {
        yield return new WaitForSeconds(0.1f);

        UIMgr.Instance.modal_Connect.Hide();

        if (isSuccess)
        {
            // The id saved here is what UpdateUI and the selection frame's recent tab look up next
            // time.
            UserDataMgr.data.server = curSelectServerSlot.serverInfo.Id;
            UserDataMgr.Save();//连接成功，缓存当前连接的服务器信息

            Cmd_Whole.GetVersion();// 玩家在切换账号时可能会遇到版本更新
        }
        else
        {
            Prompt.Instance.ShowMessage("连接服务器失败！");
            AudioMgr.Instance.PlaySE(SE.Error);
        }
    }

    void CmdCall_GetVersion(OperationResponse operationResponse)
    {
        string version = CmdTools.GetParameters<string>(operationResponse.Parameters, ParameterCode.Version, false);

        // 版本正确
        if ("1.2.9" == version)
        {
            UIMgr.Instance.ToPanel(UIMgr.Instance.titlePanel, UIMgr.Instance.loginPanel);
            Prompt.Instance.ShowMessage("连接服务器成功");
        }
        // 版本错误
        else
        {
            // On any other version the connection is dropped and this frame is replaced by the
            // download frame.
            PhotonEngine.Instance.Disconnect(true);
            UIMgr.Instance.titlePanel.downloadFrame.Show();
            Hide();
        }
    }
}
