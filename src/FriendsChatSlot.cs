/*
 * Fills one friends chat row with the sender's name and the message text.
 */
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

// 好友聊天记录单元
public class FriendsChatSlot : MonoBehaviour
{
    public Text text_name;
    public Text text_content;

    public void Init(FriendsChat friendsChat)
    {
        text_name.text = friendsChat.SendName;
        text_content.text = friendsChat.Content;
    }
}
