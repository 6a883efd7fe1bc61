/*
 * Modal that acts on one family member. Show stores the member and sets which buttons are usable
 * from the viewer's own family position. Each button re-checks its permission, then sends a family
 * or friend request naming the member's PlayerId. Each reply handler reports the result and closes
 * the modal.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Photon;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FW_MemberOperateModal : ModalPanelBase
{
    /// <summary>
    /// Set by Show and cleared by Hide. The success messages read its Name and Position, so those
    /// handlers read it before calling Hide.
    /// </summary>
    private Define.FamilyMember familyMember;

    //UI
    public Text text_name;
    public Text text_lv;
    public Text text_battlePower;
    public Image image_head;

    /// <summary>
    /// The interactable states of these buttons are recomputed on every Show.
    /// </summary>
    public Button btn_UpPosition;
    public Button btn_DownPosition;
    public Button btn_AddFriends;
    public Button btn_Expel;

    #region 重写方法
    /// <summary>
    /// Reply handlers are registered only while the modal is enabled.
    /// </summary>
    private void OnEnable()
    {
        CmdEvent.Add(Command.UpPosition, CmdCall_UpPosition);
        CmdEvent.Add(Command.DownPosition, CmdCall_DownPosition);
        CmdEvent.Add(Command.ApplyFriends, CmdCall_ApplyFriends);
        CmdEvent.Add(Command.ExpelPosition, CmdCall_ExpelPosition);
    }
    private void OnDisable()
    {
        CmdEvent.Remove(Command.UpPosition, CmdCall_UpPosition);
        CmdEvent.Remove(Command.DownPosition, CmdCall_DownPosition);
        CmdEvent.Remove(Command.ApplyFriends, CmdCall_ApplyFriends);
        CmdEvent.Remove(Command.ExpelPosition, CmdCall_ExpelPosition);
    }

    /// <summary>
    /// The permission checks compare positions with &lt; and &gt;, so a higher FamilyPosition value
    /// is treated as a higher rank.
    /// </summary>
    public void Show(Define.FamilyMember familyMember)
    {
        base.Show();

        this.familyMember = familyMember;

        var selfMember = GameData_Family.Instance.GetSelfFamilyMember();
        // Only the clan leader can promote or demote.
        btn_UpPosition.interactable = selfMember.Position == Define.FamilyPosition.CLAN_LEADER;
        btn_DownPosition.interactable = selfMember.Position == Define.FamilyPosition.CLAN_LEADER;
        // Expelling needs at least administrator rank and a rank strictly above the target. For
        // example, an administrator viewing another administrator gets a disabled button because
        // the positions are equal.
        btn_Expel.interactable = selfMember.Position >= Define.FamilyPosition.ADMINISTRATOR
            && selfMember.Position > familyMember.Position;

        text_name.text = familyMember.Name;
        text_lv.text = familyMember.Lv + "级";
        text_battlePower.text = familyMember.BattlePower.ToString();
        image_head.sprite = Resources.Load<Sprite>("MinHead/MinHead_" + familyMember.Skin);
    }
    /// <summary>
    /// Clearing the member on every close, including after each reply, keeps a later Show from
    /// acting on a stale member.
    /// </summary>
    public override float Hide()
    {
        familyMember = null;

        return base.Hide();
    }
    #endregion

    #region 按钮回调
    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);

        Hide();
    }
    public void OnUpPositionButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // The leader check is repeated on click, even though Show already disabled the button for
        // non-leaders.
        var selfMember = GameData_Family.Instance.GetSelfFamilyMember();
        //只有族长能修改职位
        if (selfMember.Position != Define.FamilyPosition.CLAN_LEADER)
        {
            Prompt.Instance.ShowMessage("只有族长才有权限进行职位更改");
            return;
        }

        Cmd_Family.UpPosition(familyMember.PlayerId);
    }
    public void OnDownPositionButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        var selfMember = GameData_Family.Instance.GetSelfFamilyMember();
        //只有族长能修改职位
        if (selfMember.Position != Define.FamilyPosition.CLAN_LEADER)
        {
            Prompt.Instance.ShowMessage("只有族长才有权限进行职位更改");
            return;
        }

        Cmd_Family.DownPosition(familyMember.PlayerId);
    }
    public void OnApplyFriendsButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        Cmd_Friends.ApplyFriends(familyMember.PlayerId);
    }
    public void OnExpelButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        var selfMember = GameData_Family.Instance.GetSelfFamilyMember();
        // These are the same two rules used for btn_Expel in Show, checked one at a time so each
        // failure gets its own message.
        if(selfMember.Position < Define.FamilyPosition.ADMINISTRATOR)
        {
            Prompt.Instance.ShowMessage("只有管理员以上的职位才能逐出成员");
            return;
        }
        if (selfMember.Position <= familyMember.Position)
        {
            Prompt.Instance.ShowMessage("只能逐出职位比你低的成员");
            return;
        }

        Cmd_Family.Expel(familyMember.PlayerId);
    }
    #endregion

    #region 命令回调
    private void CmdCall_UpPosition(OperationResponse operationResponse)
    {
        var returnCode = (ReturnCode)operationResponse.ReturnCode;

        switch (returnCode)
        {
            case ReturnCode.Success:
                // The message names the position held in familyMember. This must run before Hide
                // at the end, which clears familyMember.
                var positionStr = LocalData_Family.Instance.GetPositionDesc(familyMember.Position);
                Prompt.Instance.ShowMessage("将 <color=#0f0>" + familyMember.Name + "</color> 职位提升到 <color=#0f0>" + positionStr + "</color>");
                break;
            case ReturnCode.FamilyNoMember:
                Prompt.Instance.ShowMessage("该玩家不在家族中");
                break;
            // For a promotion, FriendsMaxLimit is shown as the member already being at the highest
            // position that can be granted.
            case ReturnCode.FriendsMaxLimit:
                Prompt.Instance.ShowMessage("已经达到可提升的最高职位了");
                break;
            // Codes without a specific message fall back to Prompt's generic return-code display.
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }

        // Hide comes after the switch because the success message still reads familyMember.
        Hide();
    }
    private void CmdCall_DownPosition(OperationResponse operationResponse)
    {
        var returnCode = (ReturnCode)operationResponse.ReturnCode;

        switch (returnCode)
        {
            case ReturnCode.Success:
                // Reads familyMember before Hide clears it below.
                var positionStr = LocalData_Family.Instance.GetPositionDesc(familyMember.Position);
                Prompt.Instance.ShowMessage("将 <color=#0f0>" + familyMember.Name + "</color> 职位降低到 <color=#0f0>" + positionStr + "</color>");
                break;
            case ReturnCode.FamilyNoMember:
                Prompt.Instance.ShowMessage("该玩家不在家族中");
                break;
            case ReturnCode.AllReadyLowermost:
                Prompt.Instance.ShowMessage("已经不能再降低职位了");
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }

        Hide();
    }
    /// <summary>
    /// The modal closes first, then the message is shown. Codes not listed below show nothing.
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
    /// The success message reads the member's name, so Hide is called only after the switch.
    /// </summary>
    private void CmdCall_ExpelPosition(OperationResponse operationResponse)
    {
        var returnCode = (ReturnCode)operationResponse.ReturnCode;

        switch (returnCode)
        {
            case ReturnCode.Success:
                Prompt.Instance.ShowMessage("将 <color=#0f0>" + familyMember.Name + "</color> 逐出了家族");
                break;
            case ReturnCode.FamilyNoMember:
                Prompt.Instance.ShowMessage("该玩家不在家族中");
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }

        Hide();
    }   
    #endregion
}
