/*
 * Confirm frame for removing a friend. Show keeps the friend and fills the warning text, confirm
 * sends the removal for its target id, and the server reply closes the frame. The friend reference
 * is cleared on disable, so it holds a value only between Show and close.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MFO_RemoveConfirmFrame : FrameBase
{
	private Friends friends;

	public Text text_info;

	private void OnEnable()
	{
		CmdEvent.Add(Command.Friends_Remove, CmdCall_RemoveFriends);
	}

	private void OnDisable()
	{
		friends = null;
		CmdEvent.Remove(Command.Friends_Remove, CmdCall_RemoveFriends);
	}

	public void Show(Friends friends)
	{
		Show(false);
		this.friends = friends;
		text_info.text = "删除好友后将清空与该好友的友好度\n是否要删除好友 <color=#ff0>" + friends.Name + "</color> ？";
	}

	public void OnConfirmButton()
	{
		AudioMgr.Instance.PlaySE(SE.Close);
		// The friend must have been set by Show before this button is pressed.
		Cmd_Friends.RemoveFriends(friends.TargetId);
	}

	public void OnCancelButton()
	{
		AudioMgr.Instance.PlaySE(SE.Close);
		Hide(false);
	}

	private void CmdCall_RemoveFriends(OperationResponse operationResponse)
	{
		// The frame closes on any reply, but only Success shows the removed message.
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			Prompt.Instance.ShowMessage("删除好友 <color=#ff0>" + friends.Name + "</color>");
		}
		Hide(false);
	}
}
