/*
 * Lists the mails of one type as slots, with unread mails first and newer mails first within each
 * state. The title shows the count out of 20. The list is rebuilt from GameData_Mail on enable,
 * after a slot marks a mail read, and after a successful claim or delete. Those last two replies
 * are also handled by MW_MailInfoFrame for the detail view.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MailWindow : WindowBase
{
    public Text text_title;

    public GameObject slotPrefab;
    public RectTransform container;


    public Sprite mailItemIcon_Unreceive;
    public Sprite mailItemIcon_Receive;

    public MW_MailInfoFrame mailInfoFrame;

    private List<MailSlot> slotList = new List<MailSlot>();

    /// <summary>
    /// Stays System throughout, since nothing shown changes it.
    /// </summary>
    private MailType mailType = MailType.System;

    private void OnEnable()
    {
        CmdEvent.Add(Command.Mail_ReceiveItem, CmdCall_ReceiveItem);
        CmdEvent.Add(Command.Mail_Remove, CmdCall_Remove);
        UpdateUI();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Mail_ReceiveItem, CmdCall_ReceiveItem);
        CmdEvent.Remove(Command.Mail_Remove, CmdCall_Remove);
        ClearAllSlot();
    }

    public void UpdateUI()
    {
        ClearAllSlot();
        // LINQ's OrderBy is a stable sort, so the final order is by State, and mails with the same
        // State keep the newest-first order from the first sort.
        List<Mail> mailList = GameData_Mail.Instance.GetMailList(mailType).OrderByDescending(x => x.SendTime).OrderBy(x => x.State).ToList();
        for (int i = 0; i < mailList.Count; i++)
        {
            MailSlot slot = Instantiate(slotPrefab, container).GetComponent<MailSlot>();
            slot.Init(mailList[i]);
            slotList.Add(slot);
        }
        // Each row takes 86 plus 10 of padding. For example, 5 mails give a height of 440.
        container.sizeDelta = new Vector2(0, mailList.Count * 86 + 10);
        text_title.text = "邮件 <color=#0f0>(" + mailList.Count + "/" + 20 + ")</color>";
    }

    private void ClearAllSlot()
    {
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    private void CmdCall_ReceiveItem(OperationResponse operationResponse)
    {
        // Only a successful reply rebuilds the list, so the slot icon and state follow the claimed
        // attachment.
        if (operationResponse.ReturnCode == (short)ReturnCode.CODE_1)
        {
            UpdateUI();
        }
    }

    private void CmdCall_Remove(OperationResponse operationResponse)
    {
        // Only a successful reply rebuilds the list, so the deleted mail's slot disappears.
        if (operationResponse.ReturnCode == (short)ReturnCode.CODE_1)
        {
            UpdateUI();
        }
    }
}
