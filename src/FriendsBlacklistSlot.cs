/*
 * Shows one blacklist row. Init displays the entry's head and name and keeps the entry, so the
 * remove button can send RemoveBlacklist for its TargetId; FW_BlacklistFrame handles the reply.
 */
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class FriendsBlacklistSlot : MonoBehaviour
{
    private FriendsBlacklist friendsBlacklist;

    public Image image_head;

    public Text text_name;

    public void Init(FriendsBlacklist friendsBlacklist)
    {
        this.friendsBlacklist = friendsBlacklist;

        // 显示图片
        image_head.sprite = Resources.Load<Sprite>("MinHead/MinHead_" + friendsBlacklist.Skin);

        // 显示名字
        text_name.text = friendsBlacklist.Name;
    }


    public void OnRemoveButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        Cmd_Friends.RemoveBlacklist(friendsBlacklist.TargetId);
    }
}
