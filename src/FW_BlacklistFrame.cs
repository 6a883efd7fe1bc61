/*
 * Shows the blacklist as slots with a count in the title, and refreshes the list after add or
 * remove replies. OnEnable subscribes to both command replies and builds the list. OnDisable only
 * unsubscribes, so the slots stay in place until the next UpdateUI destroys and recreates them.
 * Removal requests come from each FriendsBlacklistSlot, and their replies land here.
 */
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class FW_BlacklistFrame : FrameBase
{
    public GameObject friendsBlacklistSlotPrefab;

    public RectTransform slotContainer;

    public Text text_title;

    private List<FriendsBlacklistSlot> slotList = new List<FriendsBlacklistSlot>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.FriendsAddBlacklist, CmdCall_AddBlacklist);
        CmdEvent.Add(Command.FriendsRemoveBlacklist, CmdCall_RemoveBlacklist);

        UpdateUI();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.FriendsAddBlacklist, CmdCall_AddBlacklist);
        CmdEvent.Remove(Command.FriendsRemoveBlacklist, CmdCall_RemoveBlacklist);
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

        List<FriendsBlacklist> friendsBlacklistList = GameData_Friends.Instance.GetFriendsBlacklistList();
        for (int i = 0; i < friendsBlacklistList.Count; i++)
        {
            FriendsBlacklistSlot slot = Instantiate(friendsBlacklistSlotPrefab, slotContainer).GetComponent<FriendsBlacklistSlot>();
            slot.Init(friendsBlacklistList[i]);
            slotList.Add(slot);
        }

        FriendsContainer friendsContainer = GameData_Friends.Instance.GetFriendsContainer();
        // The count is shown against a fixed 30, so 4 entries read as "(4/30)" in green.
        text_title.text = "黑名单列表 <color=#0f0>(" + friendsContainer.BlacklistCount + "/" + 30 + ")</color>";
    }


    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    private void CmdCall_AddBlacklist(OperationResponse operationResponse)
    {
        // A failed add reply changes nothing; only Succeed rebuilds the list.
        if (operationResponse.ReturnCode == (short)ReturnCode.Succeed)
        {
            UpdateUI();
        }
    }

    private void CmdCall_RemoveBlacklist(OperationResponse operationResponse)
    {
        switch ((ReturnCode)operationResponse.ReturnCode)
        {
            case ReturnCode.Succeed:
                UpdateUI();
                Prompt.Instance.ShowMessage("移除成功");
                break;

            // A not-found reply also rebuilds the list, bringing it back in line with
            // GameData_Friends before the message shows.
            case ReturnCode.NotExistFriendsBlacklist:
                UpdateUI();
                Prompt.Instance.ShowMessage("目标不存在");
                break;

            default:

                break;
        }
    }
}
