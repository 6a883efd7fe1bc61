/*
 * Friend action popup. Show stores the chosen friend and fills in head, name, level and
 * friendliness. Chat, blacklist and remove act on that friend, the last two through child confirm
 * frames. While enabled it listens for remove, blacklist and dialogue-create replies and closes
 * itself on each, so a confirm frame's result closes this popup too. Hide clears the stored
 * friend.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Modal_FriendsOperate : ModalPanelBase
{
	public MFO_RemoveConfirmFrame removeConfirmFrame;

	public MFO_AddBlacklistConfirmFrame addBlacklistConfirmFrame;

	private Friends friends;

	public Image image_head;

	public Text text_name;

	public Text text_lv;

	public Text text_love;

	private void OnEnable()
	{
		CmdEvent.Add(Command.Friends_Remove, CmdCall_RemoveFriends);
		CmdEvent.Add(Command.Friends_AddBlacklist, CmdCall_AddBlacklist);
		CmdEvent.Add(Command.FriendsDialogue_Create, CmdCall_CreateFriendsDialogue);
	}

	private void OnDisable()
	{
		CmdEvent.Remove(Command.Friends_Remove, CmdCall_RemoveFriends);
		CmdEvent.Remove(Command.Friends_AddBlacklist, CmdCall_AddBlacklist);
		CmdEvent.Remove(Command.FriendsDialogue_Create, CmdCall_CreateFriendsDialogue);
	}

	public void Show(Friends friends)
	{
		Show();
		this.friends = friends;
		// The head sprite is loaded from Resources by the friend's skin number under MinHead.
		image_head.sprite = Resources.Load<Sprite>("MinHead/MinHead_" + friends.Skin);
		text_name.text = friends.Name;
		text_lv.text = friends.Lv + "级";
		text_love.text = friends.Love.ToString();
	}

	public override float Hide()
	{
		friends = null;
		return base.Hide();
	}

	public void OnCloseButton()
	{
		AudioMgr.Instance.PlaySE(SE.Close);
		Hide();
	}

	public void OnChatButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);
		// An existing dialogue opens directly. Otherwise a new one is requested only while fewer
		// than 15 dialogues exist; past that, the chat window opens with id 0 and a
		// too-many-dialogues message.
		FriendsDialogue friendsDialogue = GameData_Friends.Instance.GetFriendsDialogue(friends.TargetId);
		if (friendsDialogue != null)
		{
			UIMgr.Instance.chatWindow.GotoFriendsChat(friends.TargetId);
			Hide();
			UIMgr.Instance.friendsWindow.Hide();
		}
		else if (GameData_Friends.Instance.GetFriendsDialogueDict().Count < 15)
		{
			Cmd_Friends.CreateFriendsDialogue(friends.TargetId);
		}
		else
		{
			UIMgr.Instance.chatWindow.GotoFriendsChat(0L);
			Hide();
			UIMgr.Instance.friendsWindow.Hide();
			Prompt.Instance.ShowMessage("当前对话的好友数量过多，请先关闭一些");
		}
	}

	/// <summary>
	/// See, PK and report only play a click sound.
	/// </summary>
	public void OnSeeButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);
	}

	public void OnPKButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);
	}

	public void OnReportButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);
	}

	public void OnBlacklistButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);
		addBlacklistConfirmFrame.Show(friends);
	}

	public void OnRemoveButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);
		removeConfirmFrame.Show(friends);
	}

	/// <summary>
	/// These handlers close the popup on any return code, success or not.
	/// </summary>
	private void CmdCall_RemoveFriends(OperationResponse operationResponse)
	{
		Hide();
	}

	private void CmdCall_AddBlacklist(OperationResponse operationResponse)
	{
		Hide();
	}

	private void CmdCall_CreateFriendsDialogue(OperationResponse operationResponse)
	{
		// The target id is read before Hide clears the friend, and the chat opens regardless of
		// the return code.
		UIMgr.Instance.chatWindow.GotoFriendsChat(friends.TargetId);
		Hide();
		UIMgr.Instance.friendsWindow.Hide();
	}
}
