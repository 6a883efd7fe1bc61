/*
 * Lists pending friend requests as slots and reports why an accept request failed. OnEnable
 * subscribes to the accept command reply and to the apply add and remove events, then builds the
 * list from GameData_Friends. OnDisable unsubscribes and destroys the slots, so no slot objects
 * stay alive while the frame is off. Each add or remove event rebuilds the whole list rather than
 * patching one slot. Accept and refuse requests are sent from the slots themselves, and this frame
 * only reacts to the results.
 */
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class FW_ApplyFrame : FrameBase
{
    public GameObject friendsApplySlotPrefab;

    public RectTransform slotContainer;

    private List<FriendsApplySlot> slotList = new List<FriendsApplySlot>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.FriendsAcceptApply, CmdCall_AcceptApply);
        Event.Add(EventCode.FriendsAddApply, EventCall_AddApply);
        Event.Add(EventCode.FriendsRemoveApply, EventCall_RemoveApply);
        UpdateUI();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.FriendsAcceptApply, CmdCall_AcceptApply);
        Event.Remove(EventCode.FriendsAddApply, EventCall_AddApply);
        Event.Remove(EventCode.FriendsRemoveApply, EventCall_RemoveApply);
        // 清空列表
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();
    }

    public void Show()
    {
        base.Show(true);
    }

    public void Hide()
    {
        base.Hide(true);
    }

    // 更新界面
    private void UpdateUI()
    {
        // 清空列表
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();
        
        // The list is rebuilt from scratch on every call, so its order and contents match what
        // GameData_Friends holds at that moment.
        List<FriendsApply> applyList = GameData_Friends.Instance.GetFriendsApplyList();
        for (int i = 0; i < applyList.Count; i++)
        {
            FriendsApplySlot slot = Instantiate(friendsApplySlotPrefab, slotContainer).GetComponent<FriendsApplySlot>();
            slot.Init(applyList[i]);
            slotList.Add(slot);
        }

        // Height is 113 per request plus 5, so three requests give 3 * 113 + 5 = 344, and an empty
        // list leaves a height of 5.
        slotContainer.sizeDelta = new Vector2(0, 113 * applyList.Count + 5);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }


    private void CmdCall_AcceptApply(OperationResponse operationResponse)
    {
        // Only failure codes show a message. Succeed falls to default and changes nothing here;
        // the list is refreshed only when an apply add or remove event arrives.
        switch ((ReturnCode)operationResponse.ReturnCode)
        {
            case ReturnCode.NotExistFriendsApply:
                Prompt.Instance.ShowMessage("不存在该好友申请");
                break;
            case ReturnCode.AlreadyInFriendsList:
                Prompt.Instance.ShowMessage("对方已经在你的好友列表中了");
                break;
            case ReturnCode.FriendsContainerFull_Source:
                Prompt.Instance.ShowMessage("好友已满，不能再添加了");
                break;
            case ReturnCode.FriendsContainerFull_Target:
                Prompt.Instance.ShowMessage("对方好友已满，不能添加");
                break;
            case ReturnCode.InBlacklist_Source:
                Prompt.Instance.ShowMessage("对方在你的黑名单中，不能添加好友");
                break;
            case ReturnCode.InBlacklist_Target:
                Prompt.Instance.ShowMessage("对方拒绝添加你为好友");
                break;

            default:

                break;
        }
    }

    private void EventCall_AddApply(EventData eventData)
    {
        UpdateUI();
    }

    private void EventCall_RemoveApply(EventData eventData)
    {
        UpdateUI();
    }
}
