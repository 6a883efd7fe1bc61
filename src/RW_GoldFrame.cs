/*
 * Shows the players' gold leaderboard and lets the player apply to join it. The Get and Join
 * handlers exist only while the frame is enabled. OnEnable requests a new list when more than 30
 * seconds have passed since the last request, and otherwise redraws the list cached in
 * GameData_Ranking. The footer shows the player's own rank, name and gold.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;

public class RW_GoldFrame : FrameBase
{
    public GameObject slotPrefab;
    public RectTransform container;
    public Text text_index;
    public Text text_name;
    public GoldFrame goldFrame;

    /// <summary>
    /// This starts at the DateTime default, so the first enable always fetches.
    /// </summary>
    private DateTime lastGetDataTime;
    private List<RankingSlot_Gold> slotList = new List<RankingSlot_Gold>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.Join_Ranking_PlayerGold, Cmd_Join_Gold);
        CmdEvent.Add(Command.Get_Ranking_PlayerGold, Cmd_Get_Gold);

        DateTime now = DateTime.Now;
        // Example: 20 seconds after the last request the cache is reused; at 45 seconds a new
        // request goes out and the timestamp resets.
        if ((now - lastGetDataTime).TotalSeconds > 30)
        {
            lastGetDataTime = now;
            Cmd_Ranking.Get_Gold();
        }
        else
        {
            UpdateUI();
        }
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Join_Ranking_PlayerGold, Cmd_Join_Gold);
        CmdEvent.Remove(Command.Get_Ranking_PlayerGold, Cmd_Get_Gold);
    }

    //-------------------------------------------------------------

    void UpdateUI()
    {
        // Old rows are destroyed and the list is cleared before rebuilding, so no row outlives a
        // refresh.
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();

        List<Ranking_Gold> rankingList = GameData_Ranking.Instance.GetRankingList_Gold();
        for (int i = 0; i < rankingList.Count; i++)
        {
            RankingSlot_Gold slot = Instantiate(slotPrefab, container).GetComponent<RankingSlot_Gold>();
            slot.Init(i + 1, rankingList[i]);
            slotList.Add(slot);
        }
        // Each row takes 42 units of height, so 8 entries make the container 336 tall.
        container.sizeDelta = new Vector2(0, 42 * rankingList.Count);

        Player player = GameData_Player.Instance.Player;
        // An index of -1 means the player owns no entry, so the not-ranked label is shown;
        // otherwise the rank is the index plus 1.
        int index = rankingList.FindIndex(x => x.Owner == player.Id);
        text_index.text = index >= 0 ? (index + 1).ToString() : "未入榜";
        text_name.text = player.Name;
        // Gold goes through a GoldFrame with the same arguments each RankingSlot_Gold row uses.
        goldFrame.SetValue(player.Gold, false, 0.3f);
    }

    //-------------------------------------------------------------

    public void OnApplyButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        Cmd_Ranking.Join_Gold();
    }

    //-------------------------------------------------------------	

    void Cmd_Get_Gold(OperationResponse operationResponse)
    {
        // The frame redraws on any return code, using the cached list.
        UpdateUI();
    }

    void Cmd_Join_Gold(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;

        switch (returnCode)
        {
            case ReturnCode.Success:
                {
                    List<Ranking_Gold> rankingList = GameData_Ranking.Instance.GetRankingList_Gold();
                    Player player = GameData_Player.Instance.Player;
                    int index = rankingList.FindIndex(x => x.Owner == player.Id);
                    Prompt.Instance.ShowMessage($"申请成功，当前处于排行榜第<color=#0f0>{index + 1}</color>名");
                    UpdateUI();
                }
                break;
            // The known rejection codes show specific messages; the default branch covers every
            // other failure.
            case ReturnCode.WithoutChange:
                Prompt.Instance.ShowMessage("你的金钱数量没有超过上一次的数值");
                break;
            case ReturnCode.UnsatisfiedCondition:
                Prompt.Instance.ShowMessage("你的金钱数量不满足进入排行榜的条件");
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }
    }
}
