/*
 * Shows one friend row. Init displays the head, name, level, love and an online-state text, and
 * keeps the Friends entry so that a click opens the friend options modal for it.
 */
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

// 好友列表单元
public class FriendsSlot : MonoBehaviour
{
    private Friends friends;

    public Image image_head;

    public Text text_name;

    public Text text_lv;

    public Text text_love;

    public Text text_OfflineTime;

    // 初始化
    public void Init(Friends friends)
    {
        this.friends = friends;

        // 显示图片
        image_head.sprite = Resources.Load<Sprite>("MinHead/MinHead_" + friends.Skin);

        // 显示名字
        text_name.text = friends.Name;
        text_lv.text = friends.Lv + "级";
        text_love.text = friends.Love.ToString();
        // The state text is built from both timestamps through Logic_Whole, not from OfflineTime
        // alone.
        text_OfflineTime.text = Logic_Whole.Instance.GetPlayerOnlineState(friends.OnlineTime, friends.OfflineTime);
    }

    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // 显示好友选项
        UIMgr.Instance.modal_FriendsOperate.Show(friends);
    }
}
