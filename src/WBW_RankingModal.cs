/*
 * Shows a paged world boss damage ranking for one difficulty, ten entries per page, along with the
 * local player's own rank, level and damage. Show picks the difficulty, resets to the first page,
 * and then either sends a ranking request or redraws at once from data GameData_Ranking already
 * holds. A successful reply arrives through the command callback registered in OnEnable, which
 * redraws. The page buttons change the page and redraw. Each difficulty keeps its own 30-second
 * expiry and the monster race it was last fetched for, so reopening within that window for the
 * same race makes no request.
 */
using Module_Lib;
using Module_Lib.Define;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WBW_RankingModal : ModalPanelBase {
    public List<RankingSlot_WorldBoss> slotList;
    public Text text_page;
    public Text text_title;
    public Button btn_left;
    public Button btn_right;
    public Text text_index;
    public Text text_name;
    public Text text_lv;
    public Text text_damage;

    /// <summary>
    /// Difficulty last passed to Show; UpdateUI reads the ranking list for this type.
    /// </summary>
    private WorldBossType type;
    private List<Ranking_WorldBoss> rankingList = new List<Ranking_WorldBoss>();
    /// <summary>
    /// Local-clock expiry times, one per difficulty in the order of Show's switch. Their default of
    /// DateTime.MinValue makes the first Show for each difficulty always send a request.
    /// </summary>
    private DateTime requestTime1;
    private DateTime requestTime2;
    private DateTime requestTime3;
    private DateTime requestTime4;
    /// <summary>
    /// Monster race last requested per difficulty; a different race forces a new request even
    /// before the expiry.
    /// </summary>
    private int monsterRace_1;
    private int monsterRace_2;
    private int monsterRace_3;
    private int monsterRace_4;

    /// <summary>
    /// Zero-based page index: page p shows ranks p*10+1 through p*10+10.
    /// </summary>
    private int page;

    void OnEnable() {
        CmdEvent.Add(Command.C_Ranking_Get_WorldBoss, CmdCall_Ranking_Get_WorldBoss);
    }

    void OnDisable() {
        CmdEvent.Remove(Command.C_Ranking_Get_WorldBoss, CmdCall_Ranking_Get_WorldBoss);

        // Emptying the slots here means a later opening that waits on a request does not show the
        // previous list until the reply redraws.
        ClearAllSlot();
    }

    public void Show(WorldBossType type, int monsterRace) {
        Show();

        this.type = type;
        page = 0;

        DateTime now = System.DateTime.Now;
        switch (type) {
            case WorldBossType.Simple:
                text_title.text = "世界Boss伤害排名 (初级)";
                // Example: opened at 12:00:00 for race 5, the expiry becomes 12:00:30. Reopening
                // at 12:00:20 for race 5 redraws from held data. Reopening for race 6, or at
                // 12:00:30 or later, requests again.
                if (monsterRace_1 != monsterRace || now >= requestTime1)    // 缓存时间为30秒
                {
                    monsterRace_1 = monsterRace;
                    requestTime1 = now.AddSeconds(30);
                    Cmd_Ranking.Get_WorldBoss(type);
                }
                else {
                    UpdateUI();
                }
                break;
            case WorldBossType.Common:
                text_title.text = "世界Boss伤害排名 (中级)";
                if (monsterRace_2 != monsterRace || now >= requestTime2)    // 缓存时间为30秒
                {
                    monsterRace_2 = monsterRace;
                    requestTime2 = now.AddSeconds(30);
                    Cmd_Ranking.Get_WorldBoss(type);
                }
                else {
                    UpdateUI();
                }
                break;
            case WorldBossType.Hard:
                text_title.text = "世界Boss伤害排名 (高级)";
                if (monsterRace_3 != monsterRace || now >= requestTime3)    // 缓存时间为30秒
                {
                    monsterRace_3 = monsterRace;
                    requestTime3 = now.AddSeconds(30);
                    Cmd_Ranking.Get_WorldBoss(type);
                }
                else {
                    UpdateUI();
                }
                break;
            case WorldBossType.Difficult:
                text_title.text = "世界Boss伤害排名 (地狱)";
                if (monsterRace_4 != monsterRace || now >= requestTime4)    // 缓存时间为30秒
                {
                    monsterRace_4 = monsterRace;
                    requestTime4 = now.AddSeconds(30);
                    Cmd_Ranking.Get_WorldBoss(type);
                }
                else {
                    UpdateUI();
                }
                break;
        }
    }

    private void ClearAllSlot() {
        for (int i = 0; i < slotList.Count; i++) {
            slotList[i].Clear();
        }
    }

    private void UpdateUI() {
        ClearAllSlot();

        rankingList = GameData_Ranking.Instance.GetRankingList_WorldBoss(type);
        int s = 0;
        // Fills at most ten slots starting at rank page*10, and a short last page stops at the
        // list end with the remaining slots left cleared. slotList must hold at least ten slots.
        for (int i = page * 10; i < page * 10 + 10; i++) {
            if (i >= rankingList.Count) break;
            slotList[s].Init(i + 1, rankingList[i]);
            s++;
        }

        // Integer division gives the page count. With 25 entries it is 24/10+1 = 3 pages. With an
        // empty list it is -1/10+1 = 1, because C# truncates toward zero, so the label reads 1/1.
        text_page.text = (page + 1) + "/" + ((rankingList.Count - 1) / 10 + 1);

        Player player = GameData_Player.Instance.Player;
        // The rank is the player's position in the whole list, not in the current page; when the
        // player is absent, the unranked label is shown.
        int index = rankingList.FindIndex(x => x.Owner == player.Id);
        text_index.text = index >= 0 ? (index + 1).ToString() : "未入榜";
        text_name.text = player.Name;
        text_lv.text = player.Lv.ToString();

        Ranking_WorldBoss ranking = rankingList.Find(x => x.Owner == player.Id);
        // A player with no entry shows 0 damage.
        text_damage.text = ranking != null ? ranking.Value.ToString() : "0";

        // The last page index is (Count-1)/10, so with 25 entries the right button disables on
        // page 2. These interactable flags are the only bound that keeps page in range.
        btn_left.interactable = page > 0;
        btn_right.interactable = page < (rankingList.Count - 1) / 10;
    }

    public void OnLeftPageButton() {
        AudioMgr.Instance.PlaySE(SE.Button2);
        page--;
        UpdateUI();
    }

    public void OnRightPageButton() {
        AudioMgr.Instance.PlaySE(SE.Button2);
        page++;
        UpdateUI();
    }

    public void OnCloseButton() {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    // ===================================== Command Callback =====================================

    private void CmdCall_Ranking_Get_WorldBoss(ExitGames.Client.Photon.OperationResponse operationResponse) {
        ReturnCode rc = (ReturnCode)operationResponse.ReturnCode;
        // Only a successful reply redraws; any other return code leaves the slots unchanged.
        switch (rc) {
            case ReturnCode.OK:
                UpdateUI();
                break;
            default:
                break;
        }
    }
}
