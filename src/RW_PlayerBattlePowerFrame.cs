/*
 * Shows the battle-power leaderboard and submits the player's own power to it. List fetching
 * follows a 30-second cache: OnEnable requests only when the last request is older than that, and
 * otherwise redraws from GameData_Ranking. Battle power is computed on the client from the pet
 * list and sent with each join. UpdateUI also submits it automatically whenever it exceeds the
 * last value recorded in GameData_Ranking.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Whole;

public class RW_PlayerBattlePowerFrame : FrameBase
{
    public GameObject slotPrefab;
    public RectTransform container;
    public Text text_index;
    public Text text_name;
    public Text text_battlePower;
    public Text text_familyName;

    private DateTime lastGetDataTime;
    private List<RankingSlot_PlayerBattlePower> slotList = new List<RankingSlot_PlayerBattlePower>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.Join_Ranking_PlayerBattlePower, Cmd_Join_PlayerBattlePower);
        CmdEvent.Add(Command.Get_Ranking_PlayerBattlePower, Cmd_Get_PlayerBattlePower);

        DateTime now = DateTime.Now;
        // On the first enable, lastGetDataTime is still the DateTime default, so a request is
        // always sent.
        if ((now - lastGetDataTime).TotalSeconds > 30)
        {
            lastGetDataTime = now;
            Cmd_Ranking.Get_PlayerBattlePower();
        }
        else
        {
            UpdateUI();
        }
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Join_Ranking_PlayerBattlePower, Cmd_Join_PlayerBattlePower);
        CmdEvent.Remove(Command.Get_Ranking_PlayerBattlePower, Cmd_Get_PlayerBattlePower);
    }

    //-------------------------------------------------------------

    void UpdateUI()
    {
        // Previous rows are destroyed before the rebuild so rows never duplicate.
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();

        List<Ranking_PlayerBattlePower> rankingList = GameData_Ranking.Instance.GetRankingList_PlayerBattlePower();
        for (int i = 0; i < rankingList.Count; i++)
        {
            RankingSlot_PlayerBattlePower slot = Instantiate(slotPrefab, container).GetComponent<RankingSlot_PlayerBattlePower>();
            slot.Init(i + 1, rankingList[i]);
            slotList.Add(slot);
        }
        // The height is 42 per row, so 5 rows give 210.
        container.sizeDelta = new Vector2(0, 42 * rankingList.Count);

        Player player = GameData_Player.Instance.Player;
        // When the player owns no entry, -1 selects the not-ranked label.
        int index = rankingList.FindIndex(x => x.Owner == player.Id);
        text_index.text = index >= 0 ? (index + 1).ToString() : "未入榜";
        text_name.text = player.Name;
        // The power is calculated locally from the current pets rather than read from a ranking
        // entry.
        int battlePower = Whole_Player.GetBattlePower(GameData_Pet.Instance.GetPetList());
        text_battlePower.text = battlePower.ToString();
        text_familyName.text = player.FamilyName;
        // LastBattlePower is raised before the join is sent, so when the success response calls
        // UpdateUI again the value is no longer greater and no second join follows. Example: last
        // 900, now 1000 joins once; the next pass tests 1000 > 1000 and sends nothing.
        if (battlePower > GameData_Ranking.Instance.LastBattlePower)
        {
            GameData_Ranking.Instance.LastBattlePower = battlePower;
            Cmd_Ranking.Join_PlayerBattlePower(battlePower);
        }
    }

    //-------------------------------------------------------------

    public void OnApplyButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // The button sends the current power even when it does not exceed LastBattlePower, and it
        // leaves LastBattlePower unchanged.
        int battlePower = Whole_Player.GetBattlePower(GameData_Pet.Instance.GetPetList());
        Cmd_Ranking.Join_PlayerBattlePower(battlePower);
    }

    //-------------------------------------------------------------	

    void Cmd_Get_PlayerBattlePower(OperationResponse operationResponse)
    {
        UpdateUI();
    }

    void Cmd_Join_PlayerBattlePower(OperationResponse operationResponse)
    {
        // Only success redraws; any other code is dropped with no prompt.
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;

        if (returnCode == ReturnCode.Success)
        {
            UpdateUI();
        }
    }
}
