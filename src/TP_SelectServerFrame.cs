/*
 * Server picker with a recent tab and area tabs of up to 50 servers each. Slots are created on
 * demand and kept in slotList for reuse; each redraw hides them all and re-inits only those it
 * needs. The tab handlers pass the tab's start value (0 for recent, or 1, 51, 101, 151 or 201 for
 * areas), and choosing a slot hides the frame and hands the server to the operation frame.
 */
using System;
using System.Collections.Generic;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class TP_SelectServerFrame : FrameBase
{
    public GameObject slotPrefab;

    public RectTransform container;

    public List<Toggle> toggleList;

    private List<ServerSlot> slotList = new List<ServerSlot>();// 用于复用已创建的服务器槽

    /// <summary>
    /// Start value of the tab last drawn by a toggle; -1 means none, so the first toggle event
    /// always redraws.
    /// </summary>
    private int checkIndex = -1;

    void Awake()
    {
        // Draws the recent tab and enables as many area toggles as the server list needs.
        UpdateUI_ServerSlot(0);
        UpdateUI_AreaToggle();
    }

    /// <summary>
    /// index == 0 时为最近服务器列表， > 0 时为区服列表
    /// </summary>
    /// <param name="index"></param>
    void UpdateUI_ServerSlot(int index)
    {
        // 隐藏所有已创建的服务器槽
        for (int i = 0; i < slotList.Count; i++)
        {
            slotList[i].gameObject.SetActive(false);
        }

        List<ServerInfo> serverInfoList = GameData_Whole.Instance.GetServerInfoList();

        // 显示最近服务器列表
        if (index == 0)
        {            
            // 从服务器列表里查找最近服务器的在线信息
            ServerInfo info = serverInfoList.Find(x => x.Id == UserDataMgr.data.server);
            if (info != null)
            {
                // The recent tab reuses slot 0 and leaves the rest hidden; if the saved server is
                // no longer in the list, no slot is shown.
                if (slotList.Count == 0)
                {
                    ServerSlot slot = Instantiate(slotPrefab, container).GetComponent<ServerSlot>();
                    slot.Init(info, SelectSlotCall);
                    slotList.Add(slot);
                }
                else
                {
                    ServerSlot slot = slotList[0];
                    slot.Init(info, SelectSlotCall);
                }
            }

            container.sizeDelta = new Vector2(0, 88);
        }
        else if (serverInfoList.Count > 0)
        {
            // serverIndex counts the slots used on this tab, while the list index runs from
            // index-1 for at most 50 entries; for example, start 51 covers servers 50 to 99.
            int serverIndex = 0;
            // index：0 1 51 101 151 201
            // index为区起始值大于1时，0索引位置是收藏的最近服务器按钮
            for (int i = index - 1; i < index - 1 + 50; i++)
            {                
                // 超出服务器列表长度
                if (i >= serverInfoList.Count)
                    break;

                // serverIndex超出已创建的服务器槽，创建新服务器槽
                if (serverIndex >= slotList.Count)
                {
                    ServerSlot slot = Instantiate(slotPrefab, container).GetComponent<ServerSlot>();
                    slot.Init(serverInfoList[i], SelectSlotCall);
                    slotList.Add(slot);
                }
                // serverIndex未超出已创建的服务器槽，复用
                else
                {
                    ServerSlot slot = slotList[serverIndex];
                    slot.Init(serverInfoList[i], SelectSlotCall);
                }
                serverIndex += 1;
            }

            // Size is 80 per slot plus 8, so 50 slots give 4008; an empty range leaves the size
            // unchanged.
            if (serverIndex > 0)
                container.sizeDelta = new Vector2(0, serverIndex * 80 + 8);
        }
    }

    /// <summary>
    /// Callback given to every slot: it closes the picker and makes the chosen server current on
    /// the operation frame.
    /// </summary>
    void SelectSlotCall(ServerInfo serverInfo)
    {
        Hide();
        UIMgr.Instance.titlePanel.operationFrame.UpdateUI(serverInfo);
    }

    void UpdateUI_AreaToggle()
    {
        for (int i = 0; i < toggleList.Count; i++)
        {
            toggleList[i].gameObject.SetActive(false);
        }

        // For example, 120 servers give (120-1)/50 + 2 = 4 toggles: the recent tab plus areas
        // starting at 1, 51 and 101. With no servers every toggle stays hidden.
        int serverCount = GameData_Whole.Instance.GetServerInfoList().Count;
        if (serverCount > 0)
        {
            // (serverList.Count - 1) / 50 为area数量，需要补1位最近服务器按钮
            for (int i = 0; i < (serverCount - 1) / 50 + 2; i++)
            {
                toggleList[i].gameObject.SetActive(true);
            }
        }
    }

    public void Show()
    {
        Show(true);
    }

    public void Hide()
    {
        Hide(true);
    }

    // 最近list设置为0，区list设置为，最近 1、区1  51、区2 101、区3 151、区4 201
    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    public void OnLatelyToggle(bool isOn)
    {
        // The isOn check ignores the event from a toggle being switched off, and the index check
        // skips redrawing the tab already shown; the area handlers below follow the same pattern.
        if (isOn && checkIndex != 0)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            checkIndex = 0;
            UpdateUI_ServerSlot(checkIndex);
        }
    }

    public void OnArea1Toggle(bool isOn)
    {
        if (isOn && checkIndex != 1)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            checkIndex = 1;
            UpdateUI_ServerSlot(checkIndex);
        }
    }

    public void OnArea51Toggle(bool isOn)
    {
        if (isOn && checkIndex != 51)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            checkIndex = 51;
            UpdateUI_ServerSlot(checkIndex);
        }
    }

    public void OnArea101Toggle(bool isOn)
    {
        if (isOn && checkIndex != 101)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            checkIndex = 101;
            UpdateUI_ServerSlot(checkIndex);
        }
    }

    public void OnArea151Toggle(bool isOn)
    {
        if (isOn && checkIndex != 151)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            checkIndex = 151;
            UpdateUI_ServerSlot(checkIndex);
        }
    }

    public void OnArea201Toggle(bool isOn)
    {
        if (isOn && checkIndex != 201)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            checkIndex = 201;
            UpdateUI_ServerSlot(checkIndex);
        }
    }
}
