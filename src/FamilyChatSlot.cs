/*
 * Fills one family chat row with the sender's name and the message text.
 */
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

// 家族聊天记录单元
public class FamilyChatSlot : MonoBehaviour
{
    public Text text_name;
    public Text text_content;

    public void Init(FamilyChat familyChat)
    {
        text_name.text = familyChat.SendName;
        text_content.text = familyChat.Content;
    }
}
