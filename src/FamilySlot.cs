/*
 * One row in the family list. Init shows the family's name, level and member count against the
 * maximum for its level, and disables the apply button for families the player has already applied
 * to. The apply button sends an apply request unless the family is full.
 */
using Module_Lib;
using Photon;
using UnityEngine;
using UnityEngine.UI;

public class FamilySlot : MonoBehaviour
{
    /// <summary>
    /// Stored by Init; OnApplyButton reads its Id, level and member count.
    /// </summary>
    private Define.Family family;

    //UI
    public Text text_name;
    public Text text_lv;
    public Text text_count;

    public Text text_btn_apply;
    public Button btn_apply;

    //初始化
    public void Init(Define.Family family)
    {
        this.family = family;

        text_name.text = family.Name;

        text_lv.text = family.Lv + "级";
        // The maximum comes from the family's level, so 8 members in a family whose level allows
        // 20 shows "8/20".
        text_count.text = family.MemberCount + "/" + LocalData_Family.Instance.GetMaxMemberCount(family.Lv);

        var applyFamilyIdList = GameData_Family.Instance.GetApplyFamilyIdList();
        // A family whose ID is in the pending-application list gets a disabled button labelled
        // "已申请", so the same family cannot be applied to twice from this row.
        if (applyFamilyIdList.Contains(family.Id))
        {
            text_btn_apply.text = "已申请";
            btn_apply.interactable = false;
        }
        else
        {
            text_btn_apply.text = "申请";
            btn_apply.interactable = true;
        }
    }

    /// <summary>
    /// 申请按钮被点击
    /// </summary>
    public void OnApplyButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        //判断是否已经满了
        if (family.MemberCount >= LocalData_Family.Instance.GetMaxMemberCount(family.Lv))
        {
            Prompt.Instance.ShowMessage("该家族成员已满");
            return;
        }

        // Reached only when MemberCount is below the level's maximum. With the 8/20 example the
        // request is sent; at 20/20 the check above stops it.
        Cmd_Family.Apply(family.Id);
    }
}
