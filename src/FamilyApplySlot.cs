/*
 * One row in the family application list. Init stores the FamilyApply and fills in the head image,
 * name, level and battle power. The accept and refuse buttons send Cmd_Family requests keyed by
 * the stored apply.TargetId.
 */
using Module_Lib;
using UnityEngine;
using UnityEngine.UI;

public class FamilyApplySlot : MonoBehaviour
{
    /// <summary>
    /// 头像
    /// </summary>
    public Image image_head;
    /// <summary>
    /// 玩家名称
    /// </summary>
    public Text text_name;
    /// <summary>
    /// 等级
    /// </summary>
    public Text text_lv;
    /// <summary>
    /// 战力
    /// </summary>
    public Text text_battlePower;

    private Define.FamilyApply apply;


    public void Init(Define.FamilyApply apply)
    {
        this.apply = apply;
        
        // The head sprite is loaded from Resources by the applicant's skin value.
        image_head.sprite = Resources.Load<Sprite>("MinHead/MinHead_" + apply.Skin);
        text_name.text = apply.Name;
        text_lv.text = apply.Lv + "级";
        text_battlePower.text = apply.BattlePower.ToString();
    }

    #region 按钮

    public void OnAcceptButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        Define.Family family = GameData_Family.Instance.GetFamily();

        // Acceptance is refused locally when the family is at its level cap, the same cap
        // FW_FamilyFrame displays; for example, 20 members against a cap of 20 is blocked.
        if (family.MemberCount >= LocalData_Family.Instance.GetMaxMemberCount(family.Lv))
        {
            Prompt.Instance.ShowMessage("家族成员已满，不能继续添加成员了");
            return;
        }
        
        Cmd_Family.AcceptApply(apply.TargetId);
    }

    public void OnRefuseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        // Refusing has no local check and goes straight to the server.
        Cmd_Family.RefuseApply(apply.TargetId);
    }
    
    #endregion
}
