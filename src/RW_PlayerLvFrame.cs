/*
 * Shows the player-level leaderboard and lets the player apply to join it. OnEnable registers the
 * Get and Join handlers and requests a new list only when the last request is more than 30 seconds
 * old; otherwise it redraws the cached list from GameData_Ranking. The footer shows the player's
 * rank, name, level and family name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;

public class RW_PlayerLvFrame : FrameBase
{
    public GameObject slotPrefab;
    public RectTransform container;
    public Text text_index;
    public Text text_name;
    public Text text_lv;
    public Text text_familyName;

    private DateTime lastGetDataTime;
    private List<RankingSlot_PlayerLv> slotList = new List<RankingSlot_PlayerLv>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.Join_Ranking_PlayerLv, Cmd_Join_PlayerLv);
        CmdEvent.Add(Command.Get_Ranking_PlayerLv, Cmd_Get_PlayerLv);

        DateTime now = DateTime.Now;
        // lastGetDataTime begins at the DateTime default, so the first enable requests; reopening
        // within 30 seconds reuses the cache.
        if ((now - lastGetDataTime).TotalSeconds > 30)
        {
            lastGetDataTime = now;
            Cmd_Ranking.Get_PlayerLv();
        }
        else
        {
            UpdateUI();
        }
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Join_Ranking_PlayerLv, Cmd_Join_PlayerLv);
        CmdEvent.Remove(Command.Get_Ranking_PlayerLv, Cmd_Get_PlayerLv);
    }

    //-------------------------------------------------------------

    void UpdateUI()
    {
        // Old rows are destroyed before rebuilding so they never stack.
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();

        List<Ranking_PlayerLv> rankingList = GameData_Ranking.Instance.GetRankingList_PlayerLv();
        for (int i = 0; i < rankingList.Count; i++)
        {
            RankingSlot_PlayerLv slot = Instantiate(slotPrefab, container).GetComponent<RankingSlot_PlayerLv>();
            slot.Init(i + 1, rankingList[i]);
            slotList.Add(slot);
        }
        // With 42 units per row, 10 entries give a 420-tall container.
        container.sizeDelta = new Vector2(0, 42 * rankingList.Count);

        Player player = GameData_Player.Instance.Player;
        // A result of -1 shows the not-ranked label, and index 0 shows rank 1.
        int index = rankingList.FindIndex(x => x.Owner == player.Id);
        text_index.text = index >= 0 ? (index + 1).ToString() : "未入榜";
        text_name.text = player.Name;
        // The level comes from the player record, not from the ranking entry.
        text_lv.text = player.Lv.ToString();
        text_familyName.text = player.FamilyName;
    }

    //-------------------------------------------------------------

    public void OnApplyButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        Cmd_Ranking.Join_PlayerLv();
    }

    //-------------------------------------------------------------	

    void Cmd_Get_PlayerLv(OperationResponse operationResponse)
    {
        // No return-code check is made; the handler simply redraws from the cache.
        UpdateUI();
    }

    void Cmd_Join_PlayerLv(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;

        // Failures leave the frame as it is and show no prompt.
        if (returnCode == ReturnCode.Success)
        {
            UpdateUI();
        }
    }
}
