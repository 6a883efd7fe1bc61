/*
 * Runs the main friends window: it lists friends, shows a red point while requests are pending,
 * and opens the add, request and blacklist frames. OnEnable subscribes to the update reply and to
 * friend events. It then either asks the server for fresh data or, within 60 seconds of the last
 * request, rebuilds at once from the cached GameData_Friends. Friend add, remove, online and
 * offline events rebuild the whole list, while request events only refresh the red point.
 * OnDisable unsubscribes and destroys the slots.
 */
using System;
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 好友窗口
/// </summary>
public class FriendsWindow : WindowBase
{
    /// <summary>
    /// 好友单元预制体
    /// </summary>
    public GameObject friendsSlotPrefab;
    /// <summary>
    /// 单元容器
    /// </summary>
    public RectTransform slotContainer;

    /// <summary>
    /// 添加好友框架
    /// </summary>
    public FW_AddFriendsFrame addFriendsFrame;
    /// <summary>
    /// 好友申请框架
    /// </summary>
    public FW_ApplyFrame applyFrame;
    /// <summary>
    /// 好友黑名单框架
    /// </summary>
    public FW_BlacklistFrame blacklistFrame;

    /// <summary>
    /// 标题
    /// </summary>
    public Text text_title;

    // 缓存
    private List<FriendsSlot> slotList = new List<FriendsSlot>();

    /// <summary>
    /// Holds the time of the last update request sent from OnEnable. It starts as
    /// default(DateTime), the earliest DateTime value, so the first enable compares against that.
    /// </summary>
    private DateTime lastRequestTime;

    public RedPoint redPoint_Apply;

    private void OnEnable()
    {
        CmdEvent.Add(Command.FriendsUpdate, CmdCall_Update);
        Event.Add(EventCode.FriendsAddFriends, EventCall_AddFriends);
        Event.Add(EventCode.FriendsRemoveFriends, EventCall_RemoveFriends);
        Event.Add(EventCode.FriendsAddApply, EventCall_FriendsApply);
        Event.Add(EventCode.FriendsRemoveApply, EventCall_FriendsApply);
        Event.Add(EventCode.FriendsOnline, EventCall_Online);
        Event.Add(EventCode.FriendsOffline, EventCall_Offline);

        // 60秒请求好友数据
        DateTime now = DateTime.Now;
        // When a request is sent, the list is built only later in CmdCall_Update on Succeed,
        // because OnDisable already destroyed the old slots.
        if (Tools.DifferSecond(lastRequestTime, now) >= 60)
        {
            lastRequestTime = now;
            Cmd_Friends.Update();
        }
        // 不足60秒直接更新界面
        else
        {
            UpdateUI();
        }

        // Runs on both paths, so the red point reflects the cached requests even while an update
        // request is pending.
        UpdateRedPoint();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.FriendsUpdate, CmdCall_Update);
        Event.Remove(EventCode.FriendsAddFriends, EventCall_AddFriends);
        Event.Remove(EventCode.FriendsRemoveFriends, EventCall_RemoveFriends);
        Event.Remove(EventCode.FriendsAddApply, EventCall_FriendsApply);
        Event.Remove(EventCode.FriendsRemoveApply, EventCall_FriendsApply);
        Event.Remove(EventCode.FriendsOnline, EventCall_Online);
        Event.Remove(EventCode.FriendsOffline, EventCall_Offline);

        // 清空列表
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();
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

        // 实例化好友容器中的所有好友
        List<Friends> friendsList = GameData_Friends.Instance.GetFriendsList();
        for (int i = 0; i < friendsList.Count; i++)
        {
            FriendsSlot slot = Instantiate(friendsSlotPrefab, slotContainer).GetComponent<FriendsSlot>();
            slot.Init(friendsList[i]);
            slotList.Add(slot);
        }

        // 更新标题
        FriendsContainer friendsContainer = GameData_Friends.Instance.GetFriendsContainer();
        // The title shows the count over MaxCount in green, for example 12 friends of 50 give
        // "(12/50)".
        text_title.text = "好友列表 <color=#0f0>(" + friendsContainer.Count + "/" + friendsContainer.MaxCount + ")</color>";
    }

    private void UpdateRedPoint()
    {
        // 更新好友申请红点
        if (GameData_Friends.Instance.GetFriendsApplyList().Count > 0)
        {
            redPoint_Apply.Show();
        }
        else
        {
            redPoint_Apply.Hide();
        }
    }

    #region 按钮
    // 关闭按钮事件
    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    // 添加按钮
    public void OnAddButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        addFriendsFrame.Show();
    }

    // 申请按钮
    public void OnApplyButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        applyFrame.Show();
    }

    // 黑名单按钮
    public void OnBlacklistButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        blacklistFrame.Show();
    } 
    #endregion

    private void CmdCall_Update(OperationResponse operationResponse)
    {
        // A failed update leaves the list as it was.
        if (operationResponse.ReturnCode == (short)ReturnCode.Succeed)
        {
            UpdateUI();
        }
    }

    #region 事件
    private void EventCall_AddFriends(EventData eventData)
    {
        UpdateUI();
    }

    private void EventCall_RemoveFriends(EventData eventData)
    {
        UpdateUI();
    }

    /// <summary>
    /// Shared by the request add and remove events. Both only toggle the red point, because the
    /// request list itself is drawn by FW_ApplyFrame.
    /// </summary>
    private void EventCall_FriendsApply(EventData eventData)
    {
        UpdateRedPoint();
    }

    private void EventCall_Online(EventData eventData)
    {
        UpdateUI();
    }

    private void EventCall_Offline(EventData eventData)
    {
        UpdateUI();
    }
    #endregion
}
