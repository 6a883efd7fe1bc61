/*
 * One row in the member list. Init stores the member, fills in the position description, name,
 * level, contribution and online state, and colors the texts by who the member is and what rank
 * they hold. OnButton opens the family window's member-operation modal for the stored member.
 */
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class FamilyMemberSlot : MonoBehaviour
{
    private Define.FamilyMember familyMember;
    public Text text_Position;
    public Text text_Name;
    public Text text_Lv;
    public Text text_Contribution;
    public Text text_OfflineTime;

    public void Init(Define.FamilyMember familyMember)
    {
        this.familyMember = familyMember;

        text_Position.text = LocalData_Family.Instance.GetPositionDesc(familyMember.Position);
        text_Name.text = familyMember.Name;
        text_Lv.text = familyMember.Lv.ToString();
        text_Contribution.text = familyMember.Contribution.ToString();
        // The online-state text comes from Logic_Whole, based on both the online and offline
        // times.
        text_OfflineTime.text = Logic_Whole.Instance.GetPlayerOnlineState(familyMember.OnlineTime, familyMember.OfflineTime);

        // The player's own row is green and every other row is white; both branches set the colors
        // explicitly.
        if (familyMember.PlayerId == GameData_Player.Instance.Player.Id)
        {
            text_Name.color = Color.green;
            text_Lv.color = Color.green;
            text_Contribution.color = Color.green;
        }
        else
        {
            text_Name.color = Color.white;
            text_Lv.color = Color.white;
            text_Contribution.color = Color.white;
        }
        
        // ViceChief and higher ranks, by enum order, show their position in green; lower ranks
        // show it in gold (1, 0.85, 0).
        if (familyMember.Position >= FamilyPosition.ViceChief)
        {
            text_Position.color = Color.green;
        }
        else
        {
            text_Position.color = new Color(1f, 0.85f, 0f);
        }
    }

    #region 按钮

    /// <summary>
    /// FW_MemberFrame makes the player's own row non-interactable, so this opens the modal only for
    /// other members.
    /// </summary>
    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        UIMgr.Instance.familyWindow.memberOperateModal.Show(familyMember);
    }
    #endregion
}
