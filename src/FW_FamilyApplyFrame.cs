/*
 * Lists the pending join applications held in GameData_Family, with one slot per entry. The list
 * is rebuilt on enable and after accept or refuse responses. This class only handles those
 * responses; it sends no requests itself. A stale application or a player who already has a family
 * also triggers a rebuild, while a permission failure only shows a prompt.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

public class FW_FamilyApplyFrame : FrameBase
{
    public GameObject slotPrefab;
    public RectTransform slotContainer;
    private List<FamilyApplySlot> slotList = new List<FamilyApplySlot>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.Family_AcceptApply, CmdCall_AcceptApply);
        CmdEvent.Add(Command.Family_RefuseApply, CmdCall_RefuseApply);

        UpdateUI();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Family_AcceptApply, CmdCall_AcceptApply);
        CmdEvent.Remove(Command.Family_RefuseApply, CmdCall_RefuseApply);
    }

    /// <summary>
    /// Because this uses new rather than override, a call through a FrameBase reference runs the
    /// base Show, not this version that passes true.
    /// </summary>
    public new void Show()
    {
        base.Show(true);
    }

    public new void Hide()
    {
        base.Hide(true);
    }

    /// <summary>
    /// UI刷新
    /// </summary>
    private void UpdateUI()
    {
        // 清空所有slot
        for (int i = 0; i < slotList.Count; i++)
        {
            // Old slots are destroyed before the dictionary is read again, so removed applications
            // drop out of the list.
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();

        // 生成新的slot
        Dictionary<long, FamilyApply> familyApplyDict = GameData_Family.Instance.GetFamilyApplyDict();
        foreach (var familyApply in familyApplyDict)
        {
            FamilyApplySlot slot = Instantiate(slotPrefab, slotContainer).GetComponent<FamilyApplySlot>();
            slot.Init(familyApply.Value);
            slotList.Add(slot);
        }
        // Each row is 113 high plus 5 padding, e.g. 3 applications give 113 * 3 + 5 = 344.
        slotContainer.sizeDelta = new Vector2(0, 113 * familyApplyDict.Count + 5);
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnCloseButton()
    {
        // 音效
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    #region 命令回调
    /// <summary>
    /// 接受加入申请命令回调
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_AcceptApply(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        switch (returnCode)
        {
            case ReturnCode.Success:
                UpdateUI();
                break;
            // A permission failure leaves the list unchanged, since the application still exists.
            case ReturnCode.FamilyHonorIllegal:
                Prompt.Instance.ShowMessage("只有族长和副族长才有权限添加成员");
                break;
            case ReturnCode.PlayerAlreadyInFamily:
                Prompt.Instance.ShowMessage("玩家已经有家族了");
                UpdateUI();
                break;
            case ReturnCode.FamilyApplyIllegal:
                Prompt.Instance.ShowMessage("该申请信息已经不存在");
                UpdateUI();
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }
    }

    /// <summary>
    /// 拒绝加入申请命令回调
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_RefuseApply(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        switch (returnCode)
        {
            case ReturnCode.Success:
                UpdateUI();
                Prompt.Instance.ShowMessage("拒绝了该申请请求");
                break;
            case ReturnCode.FamilyHonorIllegal:
                Prompt.Instance.ShowMessage("只有族长和副族长才有权限进行操作");
                break;
            case ReturnCode.FamilyApplyIllegal:
                Prompt.Instance.ShowMessage("该申请信息已经不存在");
                UpdateUI();
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }
    }
    #endregion
}
