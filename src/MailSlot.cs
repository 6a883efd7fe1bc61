/*
 * Fills one row of the mail list with the mail's type and read state, its title, and an attachment
 * icon. On click, it marks an unread mail as read, tells the server, and opens the detail frame
 * for that mail.
 */
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class MailSlot : MonoBehaviour
{
    public Text text_type;

    public Text text_title;

    public Image image_itemIcon;

    private Mail mail;

    public void Init(Mail mail)
    {
        this.mail = mail;
        text_type.text = LocalData_Mail.Instance.GetMailTypeDesc(mail.Type) + "   " + LocalData_Mail.Instance.GetMailStateDesc(mail.State);

        if (mail.SubType == MailSubType.None)
        {
            // The title is wrapped in 《》. Mails with a SubType use the local description title
            // instead of the mail's own text.
            text_title.text = "《" + mail.Title + "》";
        }
        else
        {
            string title;
            string content;
            LocalData_Mail.Instance.GetMailSubTypeDesc(mail.SubType, out title, out content);
            text_title.text = "《" + title + "》";
        }
        // The icon appears only when the mail carries attachment data. Its sprite then follows the
        // claimed or unclaimed state.
        image_itemIcon.gameObject.SetActive(mail.ItemArr != string.Empty);

        if (mail.ItemState == MailItemState.Unreceive)
        {
            image_itemIcon.sprite = UIMgr.Instance.mailWindow.mailItemIcon_Unreceive;
        }
        else if (mail.ItemState == MailItemState.Received)
        {
            image_itemIcon.sprite = UIMgr.Instance.mailWindow.mailItemIcon_Receive;
        }
    }

    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        if (mail.State == MailState.Unread)
        {
            // UpdateUI destroys and rebuilds every slot, including this one. Unity delays Destroy
            // until the end of the frame, so the rest of this method still runs and opens the
            // frame with the same mail.
            mail.State = MailState.Read;
            UIMgr.Instance.mailWindow.UpdateUI();
            Cmd_Mail.Read(mail.Id, mail.Type);
        }
        UIMgr.Instance.mailWindow.mailInfoFrame.Show(mail);
    }
}
