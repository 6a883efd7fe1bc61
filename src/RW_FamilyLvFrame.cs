/*
 * Shows the family-level leaderboard and lets the player's family apply to join it. On enable it
 * registers the two ranking handlers, then either requests a fresh list or, within 30 seconds of
 * the last request, rebuilds from the list cached in GameData_Ranking. The Get response and a
 * successful Join both rebuild the rows through UpdateUI. The footer shows the player's own family
 * with its rank and level, or blanks when the player has no family.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;

public class RW_FamilyLvFrame : FrameBase
{
    public GameObject slotPrefab;
    public RectTransform container;
    public Text text_index;
    public Text text_name;
    public Text text_lv;

    /// <summary>
    /// This starts at the DateTime default, so the first OnEnable is always far past the 30-second
    /// window and sends a request.
    /// </summary>
    private DateTime lastGetDataTime;
    private List<RankingSlot_FamilyLv> slotList = new List<RankingSlot_FamilyLv>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.Join_Ranking_FamilyLv, Cmd_Join_FamilyLv);
        CmdEvent.Add(Command.Get_Ranking_FamilyLv, Cmd_Get_FamilyLv);

        DateTime now = DateTime.Now;
        // Example: reopening 12 seconds after a request gives 12, which is not over 30, so the
        // cached list is redrawn without a new request. At 31 seconds a request is sent and the
        // timestamp moves to now.
        if ((now - lastGetDataTime).TotalSeconds > 30)
        {
            lastGetDataTime = now;
            Cmd_Ranking.Get_FamilyLv();
        }
        else
        {
            UpdateUI();
        }
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Join_Ranking_FamilyLv, Cmd_Join_FamilyLv);
        CmdEvent.Remove(Command.Get_Ranking_FamilyLv, Cmd_Get_FamilyLv);
    }

    //-------------------------------------------------------------

    void UpdateUI()
    {
        // Rows from the previous build are destroyed first, so repeated refreshes do not stack
        // duplicate rows.
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();

        List<Ranking_FamilyLv> rankingList = GameData_Ranking.Instance.GetRankingList_FamilyLv();
        for (int i = 0; i < rankingList.Count; i++)
        {
            RankingSlot_FamilyLv slot = Instantiate(slotPrefab, container).GetComponent<RankingSlot_FamilyLv>();
            // Ranks passed to rows are 1-based, so list entry 0 shows as 1.
            slot.Init(i + 1, rankingList[i]);
            slotList.Add(slot);
        }
        // Container height grows by 42 per row (15 entries give 630) so the scroll area fits the
        // list; the width delta stays 0.
        container.sizeDelta = new Vector2(0, 42 * rankingList.Count);

        Family family = GameData_Family.Instance.GetFamily();
        if (family == null)
        {
            text_index.text = string.Empty;
            text_name.text = string.Empty;
            text_lv.text = string.Empty;
        }
        else
        {
            // FindIndex returns -1 when no entry is owned by the family's id, and that shows the
            // not-ranked label instead of a number.
            int index = rankingList.FindIndex(x => x.Owner == family.Id);
            text_index.text = index >= 0 ? (index + 1).ToString() : "未入榜";
            text_name.text = family.Name;
            text_lv.text = family.Lv.ToString();
        }
    }

    //-------------------------------------------------------------

    public void OnApplyButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        Cmd_Ranking.Join_FamilyLv();
    }

    //-------------------------------------------------------------	

    void Cmd_Get_FamilyLv(OperationResponse operationResponse)
    {
        // The return code is not checked; the frame redraws from whatever list GameData_Ranking
        // currently holds.
        UpdateUI();
    }

    void Cmd_Join_FamilyLv(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;

        switch (returnCode)
        {
            case ReturnCode.Success:
                {
                    // The rank in the success message is read from the cached list before the rows
                    // are rebuilt.
                    List<Ranking_FamilyLv> rankingList = GameData_Ranking.Instance.GetRankingList_FamilyLv();
                    Family family = GameData_Family.Instance.GetFamily();
                    int index = rankingList.FindIndex(x => x.Owner == family.Id);
                    Prompt.Instance.ShowMessage($"申请成功，当前处于排行榜第<color=#0f0>{index + 1}</color>名");
                    UpdateUI();
                }
                break;
            // The two expected rejections get their own messages; any other failure code falls
            // through to the generic prompt.
            case ReturnCode.WithoutChange:
                Prompt.Instance.ShowMessage("你的家族等级没有超过上一次的等级");
                break;
            case ReturnCode.UnsatisfiedCondition:
                Prompt.Instance.ShowMessage("你的家族等级不满足进入排行榜的条件");
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }
    }
}
