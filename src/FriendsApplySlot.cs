/*
 * Shows one row of the request list. Init fills the head image, name, level and battle power from
 * a FriendsApply and keeps it for the two buttons, which send accept or refuse for its TargetId.
 */
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class FriendsApplySlot : MonoBehaviour
{
    private FriendsApply apply;

    public Image image_head;

    public Text text_name;

    public Text text_lv;

    public Text text_battlePower;

    // 初始化
    public void Init(FriendsApply apply)
    {
        this.apply = apply;

        // 显示图片
        image_head.sprite = Resources.Load<Sprite>("MinHead/MinHead_" + apply.Skin);

        // 显示名字
        text_name.text = apply.Name;
        text_lv.text = apply.Lv + "级";
        text_battlePower.text = apply.BattlePower.ToString();
    }

    // 接受按钮事件
    public void OnAcceptButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        FriendsContainer friendsContainer = GameData_Friends.Instance.GetFriendsContainer();

        // The capacity check runs locally before sending, so a full list, for example Count 50
        // with MaxCount 50, never sends an accept. Refuse has no such check.
        if (friendsContainer.Count >= friendsContainer.MaxCount)
        {
            Prompt.Instance.ShowMessage("你的好友已满，不能继续添加了");
            return;
        }

        Cmd_Friends.AcceptApply(apply.TargetId);
    }

    // 拒绝按钮事件
    public void OnRefuseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        Cmd_Friends.RefuseApply(apply.TargetId);
    }
}
