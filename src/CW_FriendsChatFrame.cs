/*
 * Shows private-chat conversations in one list and the selected conversation's messages in
 * another. Dialogue slots are keyed by target id and are rebuilt from GameData_Friends on enable,
 * when a chat or a new dialogue arrives, and when a read confirmation succeeds. A rebuild first
 * drops the current selection and then switches on the toggle of the slot whose dialogue data is
 * the same object as before. SetCurFriendsDialogueSlot, called with a chosen slot, enables the
 * input area and loads that conversation's messages, marking it read on the server when it had
 * unread messages.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Whole;
using UnityEngine;
using UnityEngine.UI;

public class CW_FriendsChatFrame : FrameBase
{
    public GameObject friendsChatSlotPrefab;
    public RectTransform friendsChatSlotContainer;

    public GameObject friendsDialogueSlotPrefab;
    public RectTransform friendsDialogueSlotContainer;

    public ToggleGroup toggleGroup;

    public CanvasGroup operateFrameCG;
    public InputField input_content;          // 聊天内容

    /// <summary>
    /// The selected dialogue slot; null means no conversation is open and the input area is dimmed
    /// and locked.
    /// </summary>
    FriendsDialogueSlot curFriendsDialogue;

    List<GameObject> friendsChatSlotList = new List<GameObject>();      // 聊天记录

    Dictionary<long, FriendsDialogueSlot> friendsDialogueSlotDict = new Dictionary<long, FriendsDialogueSlot>();  // 聊天对话

    void OnEnable()
    {
        UpdateUI_DialogueSlot();

        CmdEvent.Add(Command.RemoveFriendsDialogue, CmdCall_RemoveFriendsDialogue);
        CmdEvent.Add(Command.ReadFriendsDialogue, CmdCall_ReadFriendsDialogue);
        Event.Add(EventCode.FriendsChat, EventCall_FriendsChat);
        Event.Add(EventCode.CreateFriendsDialogue, EventCall_CreateFriendsDialogue);
    }

    void OnDisable()
    {
        CmdEvent.Remove(Command.RemoveFriendsDialogue, CmdCall_RemoveFriendsDialogue);
        CmdEvent.Remove(Command.ReadFriendsDialogue, CmdCall_ReadFriendsDialogue);
        Event.Remove(EventCode.FriendsChat, EventCall_FriendsChat);
        Event.Remove(EventCode.CreateFriendsDialogue, EventCall_CreateFriendsDialogue);
    }

    void UpdateUI_DialogueSlot()
    {
        // 临时保存
        FriendsDialogue friendsDialogue = curFriendsDialogue != null ? curFriendsDialogue.friendsDialogue : null;

        // 清空槽
        foreach (var item in friendsDialogueSlotDict)
        {
            Destroy(item.Value.gameObject);
        }

        friendsDialogueSlotDict.Clear();

        // HideFriendsChat also clears curFriendsDialogue, which is why its data object was saved
        // above; the destroyed slots can't be used to find the selection again.
        HideFriendsChat();

        // 重建
        Dictionary<long, FriendsDialogue> dict = GameData_Friends.Instance.GetFriendsDialogueDict();
        foreach (var item in dict)
        {
            FriendsDialogueSlot slot = Instantiate(friendsDialogueSlotPrefab, friendsDialogueSlotContainer).GetComponent<FriendsDialogueSlot>();
            friendsDialogueSlotDict.Add(item.Key, slot);
            slot.Init(item.Value);

            // Joining the shared group makes the dialogue toggles mutually exclusive.
            slot.GetComponent<Toggle>().group = toggleGroup;

            // 还原选中状态
            if (friendsDialogue != null && friendsDialogue == item.Value)
            {
                // The match is by reference to the saved FriendsDialogue, so the selection comes
                // back only if GameData returns the same instance after the refresh.
                slot.Read();
                slot.GetComponent<Toggle>().isOn = true;
            }
        }

        // Size is 12 plus 64 per dialogue, so 5 dialogues give 332.
        friendsDialogueSlotContainer.sizeDelta = new Vector2(0, 12 + 64 * dict.Count);
    }

    void UpdateUI_ChatSlot()
    {
        // Does nothing while no conversation is selected, so after a list rebuild the messages are
        // redrawn only if re-selection has set curFriendsDialogue again.
        if (curFriendsDialogue != null)
        {
            for (int i = 0; i < friendsChatSlotList.Count; i++)
            {
                Destroy(friendsChatSlotList[i].gameObject);
            }
            friendsChatSlotList.Clear();

            List<FriendsChat> friendsChatList = curFriendsDialogue.friendsDialogue.FriendsChatList;
            for (int i = 0; i < friendsChatList.Count; i++)
            {
                GameObject go = Instantiate(friendsChatSlotPrefab, friendsChatSlotContainer);
                friendsChatSlotList.Add(go);
                go.GetComponent<FriendsChatSlot>().Init(friendsChatList[i]);
            }
            // 80 per message, so 4 messages give 320.
            friendsChatSlotContainer.sizeDelta = new Vector2(0, friendsChatList.Count * 80);

            if(curFriendsDialogue.friendsDialogue.Unread > 0)
            {
                // Unread is zeroed locally before the command, so later redraws don't send it
                // again; the reply is handled by CmdCall_ReadFriendsDialogue.
                curFriendsDialogue.friendsDialogue.Unread = 0;
                Cmd_Friends.ReadFriendsDialogue(curFriendsDialogue.friendsDialogue.TargetId);
            }
        }
    }

    /// <summary>
    /// Opens the conversation with the given target by switching its toggle on; ids without a slot
    /// are ignored.
    /// </summary>
    public void GotoDialogueSlot(long targetId)
    {
        if (friendsDialogueSlotDict.ContainsKey(targetId))
        {
            friendsDialogueSlotDict[targetId].GetComponent<Toggle>().isOn = true;
        }
    }

    /// <summary>
    /// Takes the slot the user picked, enables the input area and rebuilds the message list for it.
    /// </summary>
    public void SetCurFriendsDialogueSlot(FriendsDialogueSlot friendsDialogueSlot)
    {
        curFriendsDialogue = friendsDialogueSlot;

        operateFrameCG.alpha = 1;
        operateFrameCG.interactable = true;
        UpdateUI_ChatSlot();
    }

    /// <summary>
    /// Clears the selection and the message slots, then dims and locks the input area.
    /// </summary>
    public void HideFriendsChat()
    {
        curFriendsDialogue = null;

        for (int i = 0; i < friendsChatSlotList.Count; i++)
        {
            Destroy(friendsChatSlotList[i].gameObject);
        }
        friendsChatSlotList.Clear();

        operateFrameCG.alpha = 0.5f;
        operateFrameCG.interactable = false;
    }

    public void OnSendButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // 密聊的是否是好友
        if (GameData_Friends.Instance.GetFriends(curFriendsDialogue.friendsDialogue.TargetId) == null)
        {
            Prompt.Instance.ShowMessage(string.Format("<color=#0f0>{0}</color> 不是你的好友，请先加对方为好友", curFriendsDialogue.friendsDialogue.Name));
            return;
        }

        switch (Whole_Friends.CheckFriendsChat(input_content.text))
        {
            case ReturnCode.FriendsChat_LenFail:
                Prompt.Instance.ShowMessage("消息长度需要在1~30个字符间");
                break;
            case ReturnCode.FriendsChat_NoCode:
                Prompt.Instance.ShowMessage("消息内容含有特殊字符");
                break;
            default:
                Cmd_Friends.FriendsChat(curFriendsDialogue.friendsDialogue.TargetId, input_content.text);
                input_content.text = string.Empty;
                break;
        }
    }

    void CmdCall_ReadFriendsDialogue(OperationResponse operationResponse)
    {
        // Only a successful read confirmation rebuilds the dialogue list, so the list reflects the
        // changed Unread count.
        if (operationResponse.ReturnCode != (short)ReturnCode.Right)
        {
            return;
        }

        UpdateUI_DialogueSlot();
    }

    void CmdCall_RemoveFriendsDialogue(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode != (short)ReturnCode.Right)
        {
            return;
        }

        // The removed conversation's target id comes back in the response parameters.
        long targetID = CmdTools.GetParameters<long>(operationResponse.Parameters, ParameterCode.FriendsTargetId, false);

        FriendsDialogueSlot dialogueSlot = friendsDialogueSlotDict[targetID];
        // If the removed conversation is the open one, its messages and input area are closed
        // before its slot is destroyed.
        if (dialogueSlot == curFriendsDialogue)
        {
            HideFriendsChat();
            curFriendsDialogue = null;
        }

        Destroy(dialogueSlot.gameObject);
        // Removing the key keeps the dictionary in step with the slots, since
        // UpdateUI_DialogueSlot destroys every value it holds.
        friendsDialogueSlotDict.Remove(targetID);
    }

    void EventCall_FriendsChat(EventData eventData)
    {
        // 更新密聊对话记录
        UpdateUI_DialogueSlot();

        // 更新密聊当前显示聊天记录
        UpdateUI_ChatSlot();
    }

    void EventCall_CreateFriendsDialogue(EventData eventData)
    {
        UpdateUI_DialogueSlot();
    }
}
