/*
 * Confirm frame for blacklisting a friend. Show stores the target and fills the question text.
 * Confirm checks locally that the blacklist holds fewer than 30 entries and does not already
 * contain the target before sending the request. The server reply closes the frame and shows a
 * message for each known return code. The reply handler is registered only while the frame is
 * enabled.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MFO_AddBlacklistConfirmFrame : FrameBase
{
	private Friends friends;

	public Text text_title;

	private void OnEnable()
	{
		CmdEvent.Add(Command.Friends_AddBlacklist, CmdCall_AddBlacklist);
	}

	private void OnDisable()
	{
		CmdEvent.Remove(Command.Friends_AddBlacklist, CmdCall_AddBlacklist);
	}

	public void Show(Friends friends)
	{
		Show(false);
		this.friends = friends;
		text_title.text = "是否要将 <color=#ff0>" + friends.Name + "</color> 加入黑名单？";
	}

	public void OnConfirmButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);
		FriendsContainer friendsContainer = GameData_Friends.Instance.GetFriendsContainer();
		// With 30 or more entries the request is never sent and only a full-list message appears.
		if (friendsContainer.BlacklistCount >= 30)
		{
			Prompt.Instance.ShowMessage("黑名单数量已满，不能继续添加了");
		}
		else if (GameData_Friends.Instance.GetFriendsBlacklist(friends.TargetId) != null)
		{
			Prompt.Instance.ShowMessage("已经在你的黑名单中了");
		}
		else
		{
			Cmd_Friends.AddBlacklist(friends.TargetId);
		}
	}

	public void OnCancelButton()
	{
		AudioMgr.Instance.PlaySE(SE.Close);
		Hide(false);
	}

	private void CmdCall_AddBlacklist(OperationResponse operationResponse)
	{
		Hide(false);
		// A return code not listed here still closes the frame, but shows no message.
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
}
