/*
 * Shows one conversation in the friends chat list. Init displays the partner's name and shows the
 * red point when the dialogue has unread messages. Turning the toggle on hides the red point and
 * makes this slot the current one in the chat frame. The close button only sends a remove request
 * for the target id.
 */
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 好友对话单元（带 Toggle），选中后在聊天框架中显示该对话
/// </summary>
public class FriendsDialogueSlot : MonoBehaviour
{
    public FriendsDialogue friendsDialogue;

    public Text text_name;
    public RedPoint redPoint;   // 未读消息

    public void Init(FriendsDialogue friendsDialogue)
    {
        this.friendsDialogue = friendsDialogue;
        text_name.text = friendsDialogue.Name;

        if (friendsDialogue.Unread > 0)
        {
            redPoint.Show();
        }
        else
        {
            redPoint.Hide();
        }
    }

    // 已读
    public void Read()
    {
        // This only hides the red point; the Unread count on friendsDialogue is left unchanged.
        redPoint.Hide();
    }

    public void OnToggle(bool isOn)
    {
        if (isOn)
        {
            Read();
            UIMgr.Instance.chatWindow.friendsChatFrame.SetCurFriendsDialogueSlot(this);
        }
    }

    // 关闭对话
    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Cmd_Friends.RemoveFriendsDialogue(friendsDialogue.TargetId);
    }
}
