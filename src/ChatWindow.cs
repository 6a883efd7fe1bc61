/*
 * Switches the chat window between a friends frame and a family frame. The two Goto methods open
 * the window, turn on the matching toggle, hide one frame and show the other. GotoFriendsChat then
 * selects the dialogue for the given target.
 */
using UnityEngine.UI;

/// <summary>
/// 聊天窗口：好友密聊与家族聊天两个框架
/// </summary>
public class ChatWindow : WindowBase
{
    public CW_FriendsChatFrame friendsChatFrame;
    public CW_FamilyChatFrame familyChatFrame;

    public Toggle toggle_friends;
    public Toggle toggle_family;

    /// <summary>
    /// 打开好友密聊并选中与该好友的对话；没有该对话（如 0）时不选中
    /// </summary>
    public void GotoFriendsChat(long targetId)
    {
        Show();
        toggle_friends.isOn = true;
        familyChatFrame.Hide(false);
        friendsChatFrame.Show(false);
        friendsChatFrame.GotoDialogueSlot(targetId);
    }

    /// <summary>
    /// 打开家族聊天
    /// </summary>
    public void GotoFamilyChat()
    {
        Show();
        toggle_family.isOn = true;
        friendsChatFrame.Hide(false);
        familyChatFrame.Show(false);
    }

    #region 切换框架
    public void OnFriendsToggle(bool isOn)
    {
        // The activeSelf check means a toggle turned on while its frame is already shown plays no
        // tab sound and leaves both frames unchanged.
        if (isOn && !friendsChatFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            familyChatFrame.Hide(false);
            friendsChatFrame.Show(false);
        }
    }

    public void OnFamilyToggle(bool isOn)
    {
        if (isOn && !familyChatFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            friendsChatFrame.Hide(false);
            familyChatFrame.Show(false);
        }
    }
    #endregion

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }
}
