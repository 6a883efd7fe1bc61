/*
 * Lets the player look up another player by numeric ID, then send that player a friend request or
 * add them to the blacklist. Each button handler checks what it can on the client and then sends a
 * request through Cmd_Friends. The reply comes back through the CmdEvent callbacks, which are
 * registered only while the frame is enabled. A successful query stores its result in
 * simplePlayer, and both the add-friend and blacklist buttons act on that stored player.
 * UpdateInfoFrame shows the info panel when a player is stored and hides it when none is.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using System.Collections.Generic;
using UnityEngine;
using Module_Lib.Simple;
using UnityEngine.UI;

public class FW_AddFriendsFrame : FrameBase 
{
    //UI
    public InputField input_id;
    /// <summary>
    /// Panel with the queried player's details, made visible only by UpdateInfoFrame when
    /// simplePlayer is set.
    /// </summary>
    public GameObject infoFrame;
    public Image image_head;
    public Text text_name;
    public Text text_lv;
    public Text text_battlePower;
    public Text text_familyName;

    //数据
    private Simple_Player simplePlayer;

    #region 重写方法
    /// <summary>
    /// The three reply handlers are registered only while the frame is active, so replies that
    /// arrive while it is closed do not touch its UI.
    /// </summary>
    private void OnEnable()
    {
        CmdEvent.Add(Command.Query, CmdCall_Query);
        CmdEvent.Add(Command.ApplyFriends, CmdCall_ApplyFriends);
        CmdEvent.Add(Command.AddFriendsBlacklist, CmdCall_AddFriendsBlacklist);
    }
    private void OnDisable()
    {
        // Forgetting the queried player and hiding the panel means the frame opens blank next
        // time, not showing an old result.
        simplePlayer = null;
        infoFrame.SetActive(false);

        CmdEvent.Remove(Command.Query, CmdCall_Query);
        CmdEvent.Remove(Command.ApplyFriends, CmdCall_ApplyFriends);
        CmdEvent.Remove(Command.AddFriendsBlacklist, CmdCall_AddFriendsBlacklist);
    }
    /// <summary>
    /// 显示窗口
    /// </summary>
    public void Show()
    {
        // Passing true makes FrameBase fade the frame in over its fade time, with input disabled
        // until the fade completes.
        base.Show(true);
    }
    /// <summary>
    /// 隐藏窗口
    /// </summary>
    public void Hide()
    {
        base.Hide(true);
    }
    #endregion

    #region 按钮回调
    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);

        Hide();
    }

    public void OnQueryButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        //检查是否输入
        if(input_id.text == string.Empty)
        {
            Prompt.Instance.ShowMessage("输入要查找的玩家ID");
            return;
        }

        long id = long.Parse(input_id.text);

        // A query for the player's own ID is stopped here, before any request is sent.
        if(id == GameData_Player.Instance.Player.Id)
        {
            Prompt.Instance.ShowMessage("不能输入自己的ID");
            return;
        }

        // The reply is handled by CmdCall_Query through the Command.Query registration.
        Cmd_Friends.Query(id);
    }
    public void OnAddFriendsButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        // Targets the player stored by the last successful query; the reply goes to
        // CmdCall_ApplyFriends.
        Cmd_Friends.ApplyFriends(simplePlayer.Id);
    }
    public void OnAddBlacklistButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        // The blacklist cap of 30 is checked locally first. A server reply of FriendsMaxLimit is
        // still handled in CmdCall_AddFriendsBlacklist.
        var container = GameData_Friends.Instance.GetFriendsContainer();
        //黑名单已满，不能继续添加
        if(container.BlacklistCount >= 30)
        {
            Prompt.Instance.ShowMessage("黑名单数量已满，不能继续添加了");
            return;
        }
        // A non-null lookup means the queried player is already blacklisted, so no request is
        // sent.
        if(GameData_Friends.Instance.GetFriendsBlacklist(simplePlayer.Id) != null)
        {
            Prompt.Instance.ShowMessage("已经在你的黑名单中了");
            return;
        }

        Cmd_Friends.AddBlacklist(simplePlayer.Id);
    }
    #endregion

    #region 输入回调
    /// <summary>
    /// ID输入框值发生改变时
    /// </summary>
    public void OnInputChange(string content)
    {
        //过滤减号开头
        if(input_id.text == "-" || input_id.text == string.Empty)
        {
            // A lone "-" or empty text is reset and the method returns early, before parsing.
            // Typing "-" therefore leaves an empty field.
            input_id.text = string.Empty;
            return;
        }

        long id;
        // Text that is no whole number (a non-digit, or too long for a long) or is negative empties
        // the field, so only IDs of zero or more reach the query.
        if(!long.TryParse(content, out id) || id < 0)
        {
            input_id.text = string.Empty;;
        }
    }
    #endregion

    #region 命令回调
    /// <summary>
    /// Only NoExistPlayer and Success change state. Any other code leaves the previous result and
    /// panel as they were.
    /// </summary>
    private void CmdCall_Query(OperationResponse operationResponse)
    {
        var returnCode = (ReturnCode)operationResponse.ReturnCode;
        switch(returnCode)
        {
            case ReturnCode.NoExistPlayer:
                Prompt.Instance.ShowMessage("没有找到角色信息");
                simplePlayer = null;
                UpdateInfoFrame();
                break;
            case ReturnCode.Success:
                // The player data is read from the reply parameters under the
                // ParameterCode.SimplePlayer key.
                simplePlayer = 
                    CmdTools.GetParameters<Simple_Player>(operationResponse.Parameters, ParameterCode.SimplePlayer);
                UpdateInfoFrame();
                break;
        }
    }
    /// <summary>
    /// The frame starts closing before the result message is shown. Return codes not listed below
    /// show no message.
    /// </summary>
    private void CmdCall_ApplyFriends(OperationResponse operationResponse)
    {
        //先关闭，再显示装得像点
        Hide();

        switch ((ReturnCode)operationResponse.ReturnCode)
        {
            case ReturnCode.Success:
                Prompt.Instance.ShowMessage("成功向对方申请好友请求");
                break;
            case ReturnCode.NotAllowShieldFriends:
                Prompt.Instance.ShowMessage("不能加自己为好友");
                break;
            case ReturnCode.FriendsMaxLimit:
                Prompt.Instance.ShowMessage("你的好友数量已达到上限");
                break;
            case ReturnCode.NotAllowApplyBlacklist:
                Prompt.Instance.ShowMessage("对方在你的黑名单中，不能添加为好友");
                break;
            case ReturnCode.RefuseApplyFriends:
                Prompt.Instance.ShowMessage("对方拒绝添加你为好友");
                break;
            case ReturnCode.FriendsApplyRepeat:
                Prompt.Instance.ShowMessage("你已经在对方的申请列表中了");
                break;
            case ReturnCode.FriendsAlreadyExist:
                Prompt.Instance.ShowMessage("对方已经在你的好友列表中了");
                break;
        }
    }
    /// <summary>
    /// The frame closes for every reply. Codes not listed below close it without a message.
    /// </summary>
    private void CmdCall_AddFriendsBlacklist(OperationResponse operationResponse)
    {
        //关闭界面
        Hide();

        switch ((ReturnCode)operationResponse.ReturnCode)
        {
            case ReturnCode.Success:
                Prompt.Instance.ShowMessage("添加成功");
                break;
            case ReturnCode.NotAllowShieldFriends:
                Prompt.Instance.ShowMessage("不能把自己添加进黑名单");
                break;
            case ReturnCode.FriendsMaxLimit:
                Prompt.Instance.ShowMessage("黑名单数量达到上限");
                break;
            case ReturnCode.NoExistPlayer:
                Prompt.Instance.ShowMessage("目标不存在");
                break;
            case ReturnCode.FriendsApplyRepeat:
                Prompt.Instance.ShowMessage("对方已经在你的黑名单中了");
                break;
        }
    }
    #endregion

    #region 界面更新
    /// <summary>
    /// 更新查询玩家的信息
    /// </summary>
    private void UpdateInfoFrame()
    {
        // A null player, after a failed query or before any query, hides the panel and skips all
        // field updates.
        if(simplePlayer != null)
        {
            infoFrame.SetActive(true);

            // The sprite path is built from the skin number, so Skin 3 loads "MinHead/MinHead_3"
            // from Resources. If no sprite has that path, Resources.Load returns null and the
            // image is left without a sprite.
            image_head.sprite = Resources.Load<Sprite>("MinHead/MinHead_" + simplePlayer.Skin);
            text_name.text = simplePlayer.Name;
            // Level 15 displays as "15级".
            text_lv.text = simplePlayer.Lv + "级";
            text_battlePower.text = simplePlayer.BattlePower.ToString();
            text_familyName.text = simplePlayer.FamilyName;
        }
        else
        {
            infoFrame.SetActive(false);
        }
    }
    #endregion
}
