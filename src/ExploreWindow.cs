/*
 * Shows PVE explore progress and idle rewards. On enable it registers handlers for the data,
 * battle and claim responses, then requests the data. Every response goes through SetExploreInfo
 * and then UpdateUI. SetExploreInfo stores the info, loads the per-second idle rates, refreshes
 * the red point and rebuilds the enemy slots. UpdateUI then redraws the text, the background and
 * the seven-stage map. Update adds the idle rates once per second, up to eight hours' worth, and
 * on disable the handlers are removed and the stored info and slots are cleared.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExploreWindow : WindowBase
{
    public GameObject mapPetSlotPrefab;
    public Transform mapPetSlotContainer;
    /// <summary>
    /// Instances are created from mapPetSlotPrefab in UpdateMapPetSlot and destroyed only through
    /// ClearMapPetSlot.
    /// </summary>
    private List<MapPetSlot> mapPetSlotList = new List<MapPetSlot>();

    public Image bg;

    public EW_ReceiveFrame receiveFrame;

    public Text text_Checkpoint;
    public Text text_NeedLv;
    public Text text_exp;
    public GoldFrame goldFrame;

    public RedPoint redPoint_CliamItem;

    public ExploreInfo ExploreInfo { get; set; }

    public EW_CheckpointInfoModal checkpointInfoModal;

    public List<ExploreIconSlot> exploreIconSlot;

    public List<Image> lineList_0;
    public List<Image> lineList_1;
    public List<Image> lineList_2;
    public List<Image> lineList_3;
    public List<Image> lineList_4;
    public List<Image> lineList_5;
    /// <summary>
    /// Built in Awake so that index i holds the connector lines after icon slot i; UpdateUI reads
    /// only indexes 0 to 5.
    /// </summary>
    private List<List<Image>> lineList;

    private void Awake()
    {
        lineList = new List<List<Image>>();
        lineList.Add(lineList_0);
        lineList.Add(lineList_1);
        lineList.Add(lineList_2);
        lineList.Add(lineList_3);
        lineList.Add(lineList_4);
        lineList.Add(lineList_5);
    }

    private void OnEnable()
    {
        // Handlers are registered before the request goes out, so the GetData response already has
        // a handler; OnDisable removes the same three.
        CmdEvent.Add(Command.PVE_Explore_GetData, CmdCall_PVE_Explore_GetData);
        CmdEvent.Add(Command.PVE_Explore_Battle, CmdCall_PVE_Explore_Battle);
        CmdEvent.Add(Command.PVE_Explore_ClaimRes, CmdCall_PVE_Explore_ClaimRes);

        // 发送请求
        Cmd_PVE.Explore_GetData();

        TriggerGuide();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.PVE_Explore_GetData, CmdCall_PVE_Explore_GetData);
        CmdEvent.Remove(Command.PVE_Explore_Battle, CmdCall_PVE_Explore_Battle);
        CmdEvent.Remove(Command.PVE_Explore_ClaimRes, CmdCall_PVE_Explore_ClaimRes);

        // With ExploreInfo null, Update stops accruing and the battle and claim buttons return
        // early until a new GetData response arrives.
        ExploreInfo = null;
        ClearMapPetSlot();
    }

    /// <summary>
    /// Per-second idle rates; SetExploreInfo changes them only when Checkpoint is non-zero, so at
    /// checkpoint 0 they keep any earlier value, or zero.
    /// </summary>
    private float idle_exp;
    private float idle_gold;
    private float idle_time_count;
    private void Update()
    {
        // One tick at most per frame; resetting to 0 instead of subtracting 1 drops the leftover
        // fraction of a second.
        idle_time_count += Time.deltaTime;
        if (idle_time_count >= 1)
        {
            idle_time_count = 0;
            if (ExploreInfo != null)
            {
                // 金币和经验计算
                ExploreInfo.WR_Exp += idle_exp;
                ExploreInfo.WR_Gold += idle_gold;

                // The cap is eight hours of accrual, e.g. idle_exp 2 gives 2 * 3600 * 8 = 57600.
                float maxExp = idle_exp * 3600 * 8;
                if (ExploreInfo.WR_Exp > maxExp)
                {
                    ExploreInfo.WR_Exp = maxExp;
                }
                float maxGold = idle_gold * 3600 * 8;
                if (ExploreInfo.WR_Gold > maxGold)
                {
                    ExploreInfo.WR_Gold = maxGold;
                }

                // UI刷新
                text_exp.text = ((int)ExploreInfo.WR_Exp).ToString();
                goldFrame.SetValue((int)ExploreInfo.WR_Gold);
            }
        }
    }

    /// <summary>
    /// 触发指引
    /// </summary>
    public void TriggerGuide()
    {
        Guide guide = GameData_Guide.Instance.Guide;
        // The enter-stage guide is shown only once the open-explore-panel guide is done and the
        // enter-stage guide is not yet done.
        if (guide.Contains(GuideType.打开探索面板) && !guide.Contains(GuideType.进入关卡))
        {
            GuideMgr.Instance.Show(GuideType.进入关卡);
        }
    }

    /// <summary>
    /// 设置关卡信息
    /// </summary>
    /// <param name="exploreInfo"></param>
    public void SetExploreInfo(ExploreInfo exploreInfo, bool updateMapPetSlot = true)
    {
        ExploreInfo = exploreInfo;

        // 计算放置收益
        if (exploreInfo.Checkpoint != 0)
        {
            Explore explore = LocalData_PVE.Instance.GetExplore(exploreInfo.Checkpoint);
            idle_exp = explore.Idle_Exp;
            idle_gold = explore.Idle_Gold;
        }

        UpdateRedPoint();
        if (updateMapPetSlot)
        {
            UpdateMapPetSlot();
        }
        // Restarting the timer makes the first accrual on the new server values come a full second
        // later.
        idle_time_count = 0;
    }

    /// <summary>
    /// UI刷新
    /// </summary>
    private void UpdateUI()
    {
        if (ExploreInfo != null)
        {
            // 更新大地图信息
            if (ExploreInfo.Checkpoint == 0)
            {
                text_Checkpoint.text = "未通过任何关卡";
            }
            else
            {
                Explore explore = LocalData_PVE.Instance.GetExplore(ExploreInfo.Checkpoint);
                text_Checkpoint.text = "已通过 <color=#0f0>关卡" + explore.Checkpoint + "</color>";
            }
            // The next stage is Checkpoint + 1; a null result means every stage is cleared.
            Explore explore_next = LocalData_PVE.Instance.GetExplore(ExploreInfo.Checkpoint + 1);
            int checkpoint_next = 0;
            if (explore_next == null)
            {
                // When every stage is cleared, using Checkpoint - 1 keeps the final stage in the
                // shown group, e.g. Checkpoint 14 gives 13, so serial is 8 and icons 8 to 14 are
                // shown instead of a group starting at 15.
                checkpoint_next = ExploreInfo.Checkpoint - 1;
                text_NeedLv.text = "<color=#0f0>当前已通过所有关卡</color>";
                bg.sprite = Resources.Load<Sprite>("BattleBG/BattleBG_14");
            }
            else
            {
                checkpoint_next = ExploreInfo.Checkpoint;
                text_NeedLv.text = "角色 <color=#0f0>" + explore_next.Lv + "级</color> 可挑战下一关卡";
                bg.sprite = Resources.Load<Sprite>("BattleBG/BattleBG_" + explore_next.BattleBG);
            }

            // 更新挂机面板信息
            text_exp.text = ((int)ExploreInfo.WR_Exp).ToString();
            goldFrame.SetValue((int)ExploreInfo.WR_Gold);

            // 更新大地图按钮
            for (int i = 0; i < exploreIconSlot.Count; i++)
            {
                // serial is the first stage of the group of seven that holds stage checkpoint_next
                // + 1, e.g. checkpoint_next 9 gives 9 / 7 * 7 + 1 = 8, so icons 8 to 14 are shown.
                int serial = checkpoint_next / 7 * 7 + 1;
                exploreIconSlot[i].Init((short)(serial + i));

                if (i < 6)
                {
                    if (serial + i < checkpoint_next + 1)
                    {
                        for (int j = 0; j < lineList[i].Count; j++)
                        {
                            lineList[i][j].color = Color.yellow;
                        }
                    }
                    else
                    {
                        for (int j = 0; j < lineList[i].Count; j++)
                        {
                            lineList[i][j].color = Color.black;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 清空地图宠物列表
    /// </summary>
    private void ClearMapPetSlot()
    {
        // 清空面板宠物列表
        for (int i = 0; i < mapPetSlotList.Count; ++i)
        {
            Destroy(mapPetSlotList[i].gameObject);
        }
        mapPetSlotList.Clear();
    }

    /// <summary>
    /// 更新宠物地图
    /// </summary>
    private void UpdateMapPetSlot()
    {
        if (ExploreInfo != null)
        {

            // Enemies belong to the next stage; when there is none, the existing slots are left as
            // they are, since clearing happens only inside this branch.
            Explore explore = LocalData_PVE.Instance.GetExplore(ExploreInfo.Checkpoint + 1);
            if (explore != null)
            {
                ClearMapPetSlot();

                // 生成新的宠物列表
                List<int> monsterList = Tools.ToObject<List<int>>(explore.MonsterArr);
                for (int i = 0; i < monsterList.Count; ++i)
                {
                    MapPetSlot mapPetSlot = Instantiate(mapPetSlotPrefab, mapPetSlotContainer).GetComponent<MapPetSlot>();
                    Pet pet = LocalData_Monster.Instance.GetMonster(monsterList[i]);
                    mapPetSlot.Init(pet, false);
                    mapPetSlotList.Add(mapPetSlot);
                }
            }
        }
    }

    /// <summary>
    /// 刷新红点
    /// </summary>
    private void UpdateRedPoint()
    {
        // Hiding first means the red point shows only while WR_Item is non-empty.
        redPoint_CliamItem.Hide();
        if (ExploreInfo != null)
        {
            // 待领取物品
            if (ExploreInfo.WR_Item != string.Empty)
            {
                redPoint_CliamItem.Show();
            }
        }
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

    /// <summary>
    /// 点击挑战按钮
    /// </summary>
    public void OnBattleButton()
    {
        // 音效
        AudioMgr.Instance.PlaySE(SE.Button);

        // Nothing is known of the stages until the first GetData response arrives.
        if (ExploreInfo == null)
        {
            return;
        }
        // The same next-stage lookup as UpdateUI; the level check below compares against that
        // stage's Lv.
        Explore explore = LocalData_PVE.Instance.GetExplore(ExploreInfo.Checkpoint + 1);
        if (explore == null)
        {
            Prompt.Instance.ShowMessage("没有可挑战的关卡了");
            return;
        }
        if (GameData_Player.Instance.Player.Lv < explore.Lv)
        {
            Prompt.Instance.ShowMessage("需要角色等级达到 <color=#0f0>" + explore.Lv + "级</color> 才可挑战");
            return;
        }
        // 检查背包额度
        if (GameData_Knapsack.Instance.CheckKnapsackSurplust() == false)
        {
            return;
        }

        // 选择出战宠物
        UIMgr.Instance.modal_GotoWar.Show(SelectBattlePetListCall);
    }

    /// <summary>
    /// 选择战斗宠物列表回调
    /// </summary>
    /// <param name="petIdList"></param>
    private void SelectBattlePetListCall(List<long> petIdList)
    {
        // 打开战斗面板
        UIMgr.Instance.battlePanel.Loading();

        // 发送请求
        Cmd_PVE.Explore_Battle(petIdList);
    }

    /// <summary>
    /// 领取资源按钮
    /// </summary>
    public void OnClaimResButton()
    {
        // 音效
        AudioMgr.Instance.PlaySE(SE.Button2);

        if (ExploreInfo == null)
        {
            return;
        }
        // A claim is refused only when both values are below 1, which matches the truncated
        // amounts shown as 0.
        if (ExploreInfo.WR_Exp < 1f && ExploreInfo.WR_Gold < 1)
        {
            Prompt.Instance.ShowMessage("没有可领取的资源");
            return;
        }

        // 发送请求
        Cmd_PVE.Explore_ClaimRes();
    }

    /// <summary>
    /// 点击战利品按钮
    /// </summary>
    public void OnSpoilsButton()
    {
        // 音效
        AudioMgr.Instance.PlaySE(SE.Button);

        receiveFrame.Show();
    }

    /// <summary>
    /// 点击关卡信息按钮
    /// </summary>
    public void OnExploreInfoButton()
    {
        // 音效
        AudioMgr.Instance.PlaySE(SE.Button);

        checkpointInfoModal.Show();
    }

    #region 命令回调
    /// <summary>
    /// 返回获取探索数据命令回调
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_PVE_Explore_GetData(OperationResponse operationResponse)
    {
        // 解析返回值
        ExploreInfo exploreInfo = CmdTools.GetParameters<ExploreInfo>(operationResponse.Parameters, ParameterCode.DataDict, false);

        // 保存数据
        SetExploreInfo(exploreInfo);

        // UI刷新
        UpdateUI();
    }

    /// <summary>
    /// 返回挑战命令回调
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_PVE_Explore_Battle(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (short)ReturnCode.Success)
        {
            // 解析返回值
            BattleResult battleResult = CmdTools.GetParameters<BattleResult>(operationResponse.Parameters, ParameterCode.DataDict, true);
            // The battle response carries the result under DataDict and the updated explore info
            // under DataList.
            ExploreInfo exploreInfo = CmdTools.GetParameters<ExploreInfo>(operationResponse.Parameters, ParameterCode.DataList, false);
            // 播放战报
            UIMgr.Instance.battlePanel.PlayBattle(battleResult);
            // 保存数据
            SetExploreInfo(exploreInfo);
            // UI刷新
            UpdateUI();
        }
    }

    /// <summary>
    /// 返回领取资源命令回调
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_PVE_Explore_ClaimRes(OperationResponse operationResponse)
    {
        // The claim path passes false to SetExploreInfo, so the enemy slots are kept rather than
        // rebuilt.
        if (operationResponse.ReturnCode == (short)ReturnCode.Success)
        {
            // 解析返回值
            ExploreInfo exploreInfo = CmdTools.GetParameters<ExploreInfo>(operationResponse.Parameters, ParameterCode.DataDict, false);
            // 保存数据
            SetExploreInfo(exploreInfo, false);
            // UI刷新
            UpdateUI();
        }
    }
    #endregion
}
