/*
 * Lists family chat messages and sends new ones. Enabling subscribes to the family chat event and
 * builds the slots, each event rebuilds the whole list from GameData_Family, and disabling
 * unsubscribes and destroys the slots. Sending first checks family membership and the message
 * rules, then issues the chat command.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Whole;
using UnityEngine;
using UnityEngine.UI;

public class CW_FamilyChatFrame : FrameBase
{
    public GameObject slotPrefab;
    public RectTransform container;
    public InputField input_content;// 聊天内容

    /// <summary>
    /// Holds the slots UpdateUI created, so ClearAllSlot can destroy them and repeated rebuilds
    /// don't stack duplicates.
    /// </summary>
    List<FamilyChatSlot> slotList = new List<FamilyChatSlot>();

    void OnEnable()
    {
        Event.Add(EventCode.FamilyChat, EventCall_FamilyChat);
        UpdateUI();
    }

    void OnDisable()
    {
        Event.Remove(EventCode.FamilyChat, EventCall_FamilyChat);
        ClearAllSlot();
    }

    void UpdateUI()
    {
        ClearAllSlot();

        List<FamilyChat> familyChatList = GameData_Family.Instance.GetFamilyChatList();
        for (int i = 0; i < familyChatList.Count; i++)
        {
            FamilyChatSlot slot = Instantiate(slotPrefab, container).GetComponent<FamilyChatSlot>();
            slot.Init(familyChatList[i]);
            slotList.Add(slot);
        }
        // Each message adds 94 to the container's vertical size, so 3 messages give 282.
        container.sizeDelta = new Vector2(0, familyChatList.Count * 94);
    }

    void ClearAllSlot()
    {
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();
    }

    public void OnSendButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        if (GameData_Family.Instance.GetFamily() == null)
        {
            Prompt.Instance.ShowMessage("你已不在家族中，请先加入家族");
            return;
        }

        // Family messages go through the world-chat check, so they share its length and character
        // rules.
        switch (Whole_World.CheckWorldChat(input_content.text))
        {
            case ReturnCode.WorldChat_LenFail:
                Prompt.Instance.ShowMessage("消息长度需要在1~30个字符间");
                break;
            case ReturnCode.WorldChat_NoCode:
                Prompt.Instance.ShowMessage("消息内容含有特殊字符");
                break;
            default:
                Cmd_Family.FamilyChat(input_content.text);
                // The input is cleared only once the command is issued, so a rejected message
                // stays in the box for editing.
                input_content.text = string.Empty;
                break;
        }
    }

    void EventCall_FamilyChat(EventData eventData)
    {
        UpdateUI();
    }
}
