/*
 * Shows the world boss for the chosen difficulty: its model, level range, HP bar and respawn
 * countdown, and whether the player may battle now. Enabling registers two reply handlers and
 * requests boss data, and a successful reply calls UpdateUI, which reads GameData_PVE for the
 * difficulty held in worldBossType. The battle button opens the team picker, whose callback sends
 * a battle request along with fresh data and ranking requests. The battle reply shows the damage
 * modal, plays the battle and redraws. The difficulty toggles change worldBossType and redraw, and
 * the ranking and reward modals open for that same difficulty.
 */
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldBossWindow : WindowBase
{
    public MapPetSlot mapPetSlot;
    public Text text_name;
    public Text text_limitLv;
    public Text text_ranking;
    public Slider slider_hp;
    public GameObject dieMask;
    public CountDownCtl countDown;
    public Button btn_Battle;
    public GameObject text_battle;
    public CountDownCtl battleCountDown;
    public Text text_damage;
    public GameObject damageModal;
    public WBW_RankingModal rankingModal;
    public WBW_RewardModal rewardModal;

    /// <summary>
    /// Not used by any member of this class.
    /// </summary>
    private static Action fb;
    /// <summary>
    /// Difficulty on display; only the toggles change it, and every request and lookup uses it.
    /// </summary>
    private WorldBossType worldBossType = WorldBossType.Simple;
    /// <summary>
    /// Display template reused for the model; UpdateUI copies in only the current boss's race.
    /// </summary>
    private Pet monster = new Pet()
    {
        Phases = 1,
        Evaluate = PetEvaluate.Normal,
    };


    void OnEnable()
    {
        CmdEvent.Add(Command.C_PVE_WorldBoss_GetWorldBossData, CmdCall_GetWorldBossData);
        CmdEvent.Add(Command.C_PVE_WorldBoss_Battle, CmdCall_WorldBoss_Battle);

        Cmd_PVE.WorldBoss_GetWorldBossData();
    }

    void OnDisable()
    {
        CmdEvent.Remove(Command.C_PVE_WorldBoss_GetWorldBossData, CmdCall_GetWorldBossData);
        CmdEvent.Remove(Command.C_PVE_WorldBoss_Battle, CmdCall_WorldBoss_Battle);

        // Resets the model to transparent for the next opening.
        mapPetSlot.cg.alpha = 0;
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    private void UpdateUI(bool isAnimation = true)
    {
        WorldBossPlayerData _worldBossPlayerData = GameData_PVE.Instance.WorldBossPlayerData;
        WorldBossData _worldBossData = GameData_PVE.Instance.WorldBossData;
        Player _player = GameData_Player.Instance.Player;
        Pet _monster = null;
        WorldBossProperty _worldBossProperty = null;

        DateTime nowTime = TimeMgr.Instance.ServerTime;
        DateTime nextMonsterTime = DateTime.MinValue;
        long hp = 0;

        // Each difficulty reads its own numbered fields, 1 to 4, from the boss data and its own
        // property entry from local data.
        switch (worldBossType)
        {
            case WorldBossType.Simple:
                _monster = LocalData_Monster.Instance.GetMonster(_worldBossData.MonsterId_1);
                _worldBossProperty = LocalData_PVE.Instance.GetWorldBossProperty(WorldBossType.Simple);
                nextMonsterTime = _worldBossData.NextBattleTime_1;
                hp = _worldBossData.MonsterHP_1;
                break;
            case WorldBossType.Common:
                _monster = LocalData_Monster.Instance.GetMonster(_worldBossData.MonsterId_2);
                _worldBossProperty = LocalData_PVE.Instance.GetWorldBossProperty(WorldBossType.Common);
                nextMonsterTime = _worldBossData.NextBattleTime_2;
                hp = _worldBossData.MonsterHP_2;
                break;
            case WorldBossType.Hard:
                _monster = LocalData_Monster.Instance.GetMonster(_worldBossData.MonsterId_3);
                _worldBossProperty = LocalData_PVE.Instance.GetWorldBossProperty(WorldBossType.Hard);
                nextMonsterTime = _worldBossData.NextBattleTime_3;
                hp = _worldBossData.MonsterHP_3;
                break;
            case WorldBossType.Difficult:
                _monster = LocalData_Monster.Instance.GetMonster(_worldBossData.MonsterId_4);
                _worldBossProperty = LocalData_PVE.Instance.GetWorldBossProperty(WorldBossType.Difficult);
                nextMonsterTime = _worldBossData.NextBattleTime_4;
                hp = _worldBossData.MonsterHP_4;
                break;
        }

        monster.Race = _monster.Race;
        mapPetSlot.Init(monster, true);

        text_limitLv.text = "挑战所需等级：<color=#0f0>" + _worldBossProperty.LimitLv_Lower + "~" + _worldBossProperty.LimitLv_Up + "级</color>";

        // The boss stays dead until nextMonsterTime: the mask shows, the HP bar is empty and the
        // model is hidden. The countdown runs to one second past that time and then requests fresh
        // boss data, whose reply redraws.
        if (nowTime < nextMonsterTime)
        {
            dieMask.SetActive(true);
            countDown.Show(nextMonsterTime.AddSeconds(1), delegate ()
            {
                Cmd_PVE.WorldBoss_GetWorldBossData();
            });
            slider_hp.value = 0;

            mapPetSlot.gameObject.SetActive(false);
        }
        else
        {
            dieMask.SetActive(false);
            countDown.Hide();
            // Example: 2500 HP left of 10000 max gives a bar value of 0.25.
            slider_hp.value = (float)hp / _monster.At_MaxHP;

            // Only a call with isAnimation true resets the model to transparent. The cooldown
            // callback passes false, so a visible model stays as it is.
            if (isAnimation)
                mapPetSlot.cg.alpha = 0;

            mapPetSlot.gameObject.SetActive(true);
        }

        text_name.text = _monster.Name + " <size=20><color=#ff0>(Lv." + _monster.Lv + ")</color></size>";

        // Battle availability is checked in order: player cooldown, then dead boss, then level
        // outside the allowed range, otherwise enabled. Only the cooldown case hides the battle
        // label, showing the countdown instead.
        if (nowTime < _worldBossPlayerData.NextBattleTime)
        {
            btn_Battle.interactable = false;
            text_battle.SetActive(false);
            battleCountDown.Show(_worldBossPlayerData.NextBattleTime, delegate ()
            {
                // When the player's cooldown ends, this redraws without resetting the model and
                // re-evaluates the remaining conditions.
                UpdateUI(false);
            });
        }
        else if (nowTime < nextMonsterTime)
        {
            btn_Battle.interactable = false;
            text_battle.SetActive(true);
            battleCountDown.Hide();
        }
        else if (_player.Lv < _worldBossProperty.LimitLv_Lower || _player.Lv > _worldBossProperty.LimitLv_Up)
        {
            btn_Battle.interactable = false;
            text_battle.SetActive(true);
            battleCountDown.Hide();
        }
        else
        {
            btn_Battle.interactable = true;
            text_battle.SetActive(true);
            battleCountDown.Hide();
        }
    }

    public void OnBattleButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        if (!GameData_Knapsack.Instance.CheckKnapsackSurplust()) return;
        UIMgr.Instance.modal_GotoWar.Show(GotoWarCall);
    }

    private void GotoWarCall(List<long> petIdList)
    {
        // Sends three requests in a row; the battle and data replies reach the handlers registered
        // in OnEnable.
        Cmd_PVE.WorldBoss_Battle(worldBossType, petIdList);
        Cmd_PVE.WorldBoss_GetWorldBossData();
        Cmd_Ranking.Get_WorldBoss(worldBossType);
    }

    public void OnCloseDamageModalButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        damageModal.SetActive(false);
    }

    public void OnRankingButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        print(mapPetSlot.Pet);
        // The race of the displayed model, together with the difficulty, decides whether the
        // ranking modal reuses its held data or requests again.
        rankingModal.Show(worldBossType, mapPetSlot.Pet.Race);
    }

    public void OnRewardButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        rewardModal.Show(worldBossType);
    }

    // ================ Toggle ================

    public void OnDifficulty1Toggle(bool isOn)
    {
        // Ignores a toggle turning off and a repeat of the current difficulty, so one switch plays
        // one sound and redraws once.
        if (isOn && worldBossType != WorldBossType.Simple)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            worldBossType = WorldBossType.Simple;
            UpdateUI();
        }
    }

    public void OnDifficulty2Toggle(bool isOn)
    {
        if (isOn && worldBossType != WorldBossType.Common)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            worldBossType = WorldBossType.Common;
            UpdateUI();
        }
    }

    public void OnDifficulty3Toggle(bool isOn)
    {
        if (isOn && worldBossType != WorldBossType.Hard)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            worldBossType = WorldBossType.Hard;
            UpdateUI();
        }
    }

    public void OnDifficulty4Toggle(bool isOn)
    {
        if (isOn && worldBossType != WorldBossType.Difficult)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            worldBossType = WorldBossType.Difficult;
            UpdateUI();
        }
    }

    // ================ Command Callback ================

    /// <summary>
    /// [OperationResponse] 获取世界Boss数据
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_GetWorldBossData(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        ReturnCode rc = (ReturnCode)operationResponse.ReturnCode;
        switch (rc)
        {
            case ReturnCode.OK:
                UpdateUI();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// [OperationResponse] 发起一次对世界Boss的挑战
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_WorldBoss_Battle(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        ReturnCode rc = (ReturnCode)operationResponse.ReturnCode;
        switch (rc)
        {
            case ReturnCode.OK:
                // The battle result and damage are read from the reply, and the damage modal is
                // shown before the battle panel loads and plays.
                BattleResult battleResult = CmdTools.GetParameters<BattleResult>(operationResponse.Parameters, ParameterCode.BattleResult, true);
                long damage = CmdTools.GetParameters<long>(operationResponse.Parameters, ParameterCode.GetMoney, false);

                damageModal.SetActive(true);
                text_damage.text = "本次一共造成了<color=#0f0><size=24>" + damage + "</size></color>点伤害！";

                UIMgr.Instance.battlePanel.Loading();
                UIMgr.Instance.battlePanel.PlayBattle(battleResult);
                UpdateUI();
                break;
            // A missing boss gets its own message; every other code goes to the generic
            // return-code prompt.
            case ReturnCode.WorldBoss_NoMonster:
                Prompt.Instance.ShowMessage("当前没有Boss可以挑战");
                break;
            default:
                Prompt.Instance.ShowReturnCode(rc);
                break;
        }
    }

}
