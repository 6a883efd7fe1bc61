/*
 * Shows one mail in a detail frame: its title, body, send time and a row of attachment slots. It
 * also lets the player claim the attachments or delete the mail. Show fills the frame. The buttons
 * send Cmd_Mail requests. The replies come back through CmdEvent handlers, which stay registered
 * only while the frame is enabled. OnDisable destroys the slots it created, so each Show starts
 * from an empty row. MailWindow listens to the same two commands and refreshes its list on its
 * own.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MW_MailInfoFrame : FrameBase
{
    /// <summary>
    /// The mail currently shown. The button handlers read its Id, Type and ItemState. It is null
    /// between OnDisable and the next Show.
    /// </summary>
    private Mail mail;

    public GameObject itemSlotPrefab;

    public Text text_title;
    public Text text_content;
    public Text text_time;

    public RectTransform rect_content;
    public RectTransform rect_itemContent;

    public Button btn_ReceiveItem;
    public Text text_ReceiveItem;

    /// <summary>
    /// Holds the slots that Show instantiated, so OnDisable can destroy exactly those and clear the
    /// row.
    /// </summary>
    private List<ItemSlot> itemSlotList = new List<ItemSlot>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.Mail_ReceiveItem, CmdCall_ReceiveItem);
        CmdEvent.Add(Command.Mail_Remove, CmdCall_Remove);
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Mail_ReceiveItem, CmdCall_ReceiveItem);
        CmdEvent.Remove(Command.Mail_Remove, CmdCall_Remove);
        // Clearing the mail and destroying the slots here means a later Show never adds to a
        // previous mail's attachments.
        mail = null;
        for (int i = 0; i < itemSlotList.Count; i++)
        {
            Destroy(itemSlotList[i].gameObject);
        }
        itemSlotList.Clear();
        rect_itemContent.sizeDelta = Vector2.zero;
    }

    public void Show(Mail mail)
    {
        Show(true);

        this.mail = mail;

        // Mails with a SubType take their title and body from local descriptions instead of the
        // text the mail carries.
        if (mail.SubType == MailSubType.None)
        {
            text_title.text = mail.Title;
            text_content.text = mail.Content;
        }
        else
        {
            string title;
            string content;
            LocalData_Mail.Instance.GetMailSubTypeDesc(mail.SubType, out title, out content);
            text_title.text = title;
            text_content.text = content;
        }
        text_time.text = "邮件发送时间 <color=#0f0>" + mail.SendTime.ToString("yyyy-MM-dd HH:mm:ss") + "</color>";
        // SetRectContentSize runs 0.1 s from now instead of at once, so it reads the body text's
        // height as it stands after that delay.
        Invoke("SetRectContentSize", 0.1f);

        // Each parsed pair becomes one slot, with the key as the item id and the value as its
        // count. With an empty list the claim button is hidden and no slots are made.
        List<KeyValue> list = KeyValue.ToList(mail.ItemArr);
        if (list.Count > 0)
        {
            btn_ReceiveItem.gameObject.SetActive(true);
            for (int i = 0; i < list.Count; i++)
            {
                Item itemSlotData = Logic_Item.Instance.CreateItem(new Item { ItemId = list[i].key, Count = list[i].value });
                ItemSlot itemSlot = Instantiate(itemSlotPrefab, rect_itemContent).GetComponent<ItemSlot>();
                itemSlot.Init(itemSlotData, SelectItemCall);
                itemSlotList.Add(itemSlot);
            }
        }
        else
        {
            btn_ReceiveItem.gameObject.SetActive(false);
        }

        // If ItemState is neither of these two values, the button keeps whatever interactable
        // state and label it last had.
        if (mail.ItemState == MailItemState.Unreceive)
        {
            btn_ReceiveItem.interactable = true;
            text_ReceiveItem.text = "领取附件";
        }
        else if (mail.ItemState == MailItemState.Received)
        {
            btn_ReceiveItem.interactable = false;
            text_ReceiveItem.text = "已领取";
        }
        // The row width grows 74 per slot plus 13. For example, 3 attachments give 3*74+13 = 235,
        // and none gives 13.
        rect_itemContent.sizeDelta = new Vector2(list.Count * 74 + 13, 0);
    }

    public void Hide()
    {
        base.Hide(true);
    }

    private void SetRectContentSize()
    {
        // The scroll content is sized to the body text's height plus 4.
        rect_content.sizeDelta = new Vector2(0, text_content.rectTransform.sizeDelta.y + 4);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    private void SelectItemCall(ItemSlot slot)
    {
        UIMgr.Instance.modal_ItemTips.Show(slot.itemBase, Modal_ItemTips.TipsOperate.None);
    }

    public void OnReceiveItemButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        // Nothing is sent when the knapsack check fails. On success, the outcome arrives in
        // CmdCall_ReceiveItem.
        if (!GameData_Knapsack.Instance.CheckKnapsackSurplust()) return;
        Cmd_Mail.ReceiveItem(mail.Id, mail.Type);
    }

    public void OnRemoveButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        // Deleting is refused while the attachments are still unclaimed. Only a successful
        // CmdCall_Remove reply closes the frame.
        if (mail.ItemState == MailItemState.Unreceive)
        {
            Prompt.Instance.ShowMessage("请先领取附件");
            return;
        }
        Cmd_Mail.Remove(mail.Id, mail.Type);
    }

    /// <summary>
    /// On success the frame closes. Any other code is shown to the player through Prompt.
    /// </summary>
    private void CmdCall_Remove(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        switch (returnCode)
        {
            case ReturnCode.CODE_1:
                Prompt.Instance.ShowMessage("删除成功");
                AudioMgr.Instance.PlaySE(SE.Close);
                Hide();
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }
    }

    private void CmdCall_ReceiveItem(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        switch (returnCode)
        {
            case ReturnCode.CODE_1:
                Prompt.Instance.ShowMessage("领取成功");
                // Only the button is changed here. The mail's ItemState is not touched in this
                // handler.
                btn_ReceiveItem.interactable = false;
                text_ReceiveItem.text = "已领取";
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }
    }
}
