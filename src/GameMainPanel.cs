/*
 * Runs the main in-game hub panel. It shows the player's head, gold, gems and level, the next
 * online reward with its countdown, an ad button, and seven red-dot badges, and its buttons open
 * other windows. While enabled it subscribes to server push events through Event and to command
 * responses through CmdEvent. Each handler re-runs only the refresh method for the badge or area
 * its data affects. All displayed values are read from the GameData_* singletons, so the panel
 * itself keeps only tween handles and an ad-check timer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Whole;

/// <summary>
/// The public UI references are dereferenced without null checks by the refresh methods, so all of
/// them must be assigned before the first OnEnable.
/// </summary>
public class GameMainPanel : PanelBase
{
    public GameObject commonPanel;

    public Image image_head;
    public GoldFrame goldFrame;
    public Text text_gem;
    public Text text_lv;

    public ItemSlot onlineRewardSlot;
    public CountDownCtl onlineRewardDownCount;
    public GameObject playAdsBtn;

    public Transform topFrame;
    public CanvasGroup cg_topFrame;
    public Image openTopFrameButton;
    /// <summary>
    /// Index 0 is shown after the top frame collapses and index 1 after it expands, so the list
    /// needs at least two sprites.
    /// </summary>
    public List<Sprite> buttonSpriteList;

    /// <summary>
    /// Both tweens are kept so that the next toggle click can kill them before it starts the
    /// opposite animation.
    /// </summary>
    public Tweener tw_open;
    public Tweener tw_openCG;

    public GameObject rankingIcon;

    public RedPoint redPoint_Chat;
    public RedPoint redPoint_Friends;
    public RedPoint redPoint_Task;
    public RedPoint redPoint_WroldBoss;
    public RedPoint redPoint_Family;
    public RedPoint redPoint_Sign;
    public RedPoint redPoint_Mail;

    /// <summary>
    /// Awake runs once, before the first OnEnable, so commonPanel starts hidden no matter how the
    /// scene saved it.
    /// </summary>
    private void Awake()
    {
        commonPanel.SetActive(false);
    }

    /// <summary>
    /// Handlers are registered first and every area is then refreshed from current data, because
    /// events that arrived while the panel was disabled were never delivered to it.
    /// </summary>
    private void OnEnable()
    {
        Event.Add(EventCode.角色属性改变, EventCall_AddPlayerProperty);
        Event.Add(EventCode.好友属性改变, EventCall_AddPlayerProperty);
        Event.Add(EventCode.好友申请_推送, EventCall_FriendsApply);
        Event.Add(EventCode.FriendsRemoveApply, EventCall_FriendsApply);
        Event.Add(EventCode.添加好友_推送, EventCall_FriendsApply);
        Event.Add(EventCode.好友聊天, EventCall_FriendsChat);

        Event.Add(EventCode.任务改变, EventCall_UpdateTask);

        Event.Add(EventCode.公会_加入申请, EventCall_FamilyAddApply);
        Event.Add(EventCode.公会_撤销申请, EventCall_FamilyRemoveApply);
        Event.Add(EventCode.公会_解散, EventCall_Family_Dissolution);
        Event.Add(EventCode.公会_除名, EventCall_Family_Expel);

        Event.Add(EventCode.升级, EventCall_UpLv);

        Event.Add(EventCode.邮件_接受, EventCall_Mail_Add);

        CmdEvent.Add(Command.阅读好友消息, CmdCall_ReadFriendsDialogue);
        CmdEvent.Add(Command.删除好友消息, CmdCall_RemoveFriendsDialogue);
        CmdEvent.Add(Command.七日签到, CmdCall_DaySign);
        CmdEvent.Add(Command.领取在线奖励, CmdCall_ClaimOnlineReward);
        CmdEvent.Add(Command.广告, CmdCall_PlayAds);

        CmdEvent.Add(Command.邮件_阅读, CmdCall_Mail_Read);
        CmdEvent.Add(Command.邮件_删除, CmdCall_Mail_Remove);

        CmdEvent.Add(Command.竞技场_世界BOSS战斗, CmdCall_PVE_WorldBattle);

        // Passing no argument leaves isRoll false, so gold and gems snap to their values instead
        // of rolling up from old numbers.
        UpdateUI();

        UpdateRedPoint_Friends();
        UpdateRedPoint_Chat();
        UpdateRedPoint_Task();
        UpdateRedPoint_WorldBoss();
        UpdateRedPoint_Family();
        UpdateRedPoint_Sign();
        UpdateRedPoint_Mail();

        TriggerGuide();
    }

    /// <summary>
    /// Each Add in OnEnable has a matching Remove here. Keep the two lists in step when subscribing
    /// to something new; otherwise a hidden panel keeps refreshing, or re-enabling registers the
    /// handler a second time.
    /// </summary>
    private void OnDisable()
    {
        Event.Remove(EventCode.角色属性改变, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.好友属性改变, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.好友申请_推送, EventCall_FriendsApply);
        Event.Remove(EventCode.FriendsRemoveApply, EventCall_FriendsApply);
        Event.Remove(EventCode.添加好友_推送, EventCall_FriendsApply);
        Event.Remove(EventCode.好友聊天, EventCall_FriendsChat);

        Event.Remove(EventCode.任务改变, EventCall_UpdateTask);

        Event.Remove(EventCode.公会_加入申请, EventCall_FamilyAddApply);
        Event.Remove(EventCode.公会_撤销申请, EventCall_FamilyRemoveApply);
        Event.Remove(EventCode.公会_解散, EventCall_Family_Dissolution);
        Event.Remove(EventCode.公会_除名, EventCall_Family_Expel);

        Event.Remove(EventCode.升级, EventCall_UpLv);

        Event.Remove(EventCode.邮件_接受, EventCall_Mail_Add);

        CmdEvent.Remove(Command.阅读好友消息, CmdCall_ReadFriendsDialogue);
        CmdEvent.Remove(Command.删除好友消息, CmdCall_RemoveFriendsDialogue);
        CmdEvent.Remove(Command.七日签到, CmdCall_DaySign);
        CmdEvent.Remove(Command.领取在线奖励, CmdCall_ClaimOnlineReward);
        CmdEvent.Remove(Command.广告, CmdCall_PlayAds);

        CmdEvent.Remove(Command.邮件_阅读, CmdCall_Mail_Read);
        CmdEvent.Remove(Command.邮件_删除, CmdCall_Mail_Remove);

        CmdEvent.Remove(Command.竞技场_世界BOSS战斗, CmdCall_PVE_WorldBattle);
    }

    /// <summary>
    /// Starting at the 3-second threshold makes the first Update check the ad button at once
    /// instead of waiting three seconds.
    /// </summary>
    private float adsCheckTimeCount = 3.0f;
    /// <summary>
    /// Ad readiness can change without any event arriving, so visibility is polled instead. With a
    /// deltaTime of about 0.016 seconds, the check runs roughly once every 188 frames.
    /// </summary>
    private void Update()
    {
        adsCheckTimeCount += Time.deltaTime;

        if (adsCheckTimeCount >= 3.0f)
        {
            adsCheckTimeCount = 0;

            ActivityPlayerWholeData activityPlayerWholeData = GameData_Activity.Instance.ActivityPlayerWholeData;

            // The button needs both conditions. With DayAdsCount at 5 it stays hidden even when an
            // ad is ready.
            playAdsBtn.SetActive(activityPlayerWholeData.DayAdsCount < 5 && AdsMgr.Instance.IsReady());
        }
    }

    /// <summary>
    /// Each check reads Contains at the moment it runs, so the chain walks the level ladder in
    /// order. With UpLv_10 and UpLv_20 recorded and UpLv_30 not, the first two checks fail and
    /// UpLv_30 is shown. No player level is tested here.
    /// </summary>
    private void TriggerGuide()
    {
        Guide guide = GameData_Guide.Instance.Guide;
        if (!guide.Contains(GuideType.UpLv_10))
        {
            GuideMgr.Instance.Show(GuideType.UpLv_10);
        }
        if (guide.Contains(GuideType.UpLv_10) && !guide.Contains(GuideType.UpLv_20))
        {
            GuideMgr.Instance.Show(GuideType.UpLv_20);
        }
        if (guide.Contains(GuideType.UpLv_20) && !guide.Contains(GuideType.UpLv_30))
        {
            GuideMgr.Instance.Show(GuideType.UpLv_30);
        }
        if (guide.Contains(GuideType.UpLv_30) && !guide.Contains(GuideType.UpLv_40))
        {
            GuideMgr.Instance.Show(GuideType.UpLv_40);
        }
        if (guide.Contains(GuideType.UpLv_40) && !guide.Contains(GuideType.UpLv_50))
        {
            GuideMgr.Instance.Show(GuideType.UpLv_50);
        }
        if (guide.Contains(GuideType.UpLv_50) && !guide.Contains(GuideType.UpLv_60))
        {
            GuideMgr.Instance.Show(GuideType.UpLv_60);
        }
        if (guide.Contains(GuideType.UpLv_60) && !guide.Contains(GuideType.UpLv_70))
        {
            GuideMgr.Instance.Show(GuideType.UpLv_70);
        }

    }

    #region UpdateUI
    /// <summary>
    /// isRoll true animates gold through goldFrame.SetValue and gems through NumRoll_Division.
    /// Property-change events pass true, while OnEnable passes false so values are set directly.
    /// </summary>
    private void UpdateUI(bool isRoll = false)
    {
        Player player = GameData_Player.Instance.Player;

        // Resources.Load returns null when no sprite exists at the built path, which leaves the
        // head image without a sprite.
        image_head.sprite = Resources.Load<Sprite>("MinHead/MinHead_" + player.Skin);

        goldFrame.SetValue(player.Gold, isRoll);
        if (isRoll)
        {
            UIMgr.NumRoll_Division(text_gem, player.Gem);
        }
        else
        {
            text_gem.text = Logic_Item.Instance.ConverGem(player.Gem);
        }

        text_lv.text = "Lv." + player.Lv;

        // The ranking icon appears from level 15. EventCall_UpLv repeats this rule, so change both
        // together.
        rankingIcon.SetActive(player.Lv >= 15);

        UpdateUI_OnlineReward();

        ActivityPlayerWholeData activityPlayerWholeData = GameData_Activity.Instance.ActivityPlayerWholeData;

        playAdsBtn.SetActive(activityPlayerWholeData.DayAdsCount < 5 && AdsMgr.Instance.IsReady());
    }

    /// <summary>
    /// OnlineRewardCount selects the next reward from Whole_Activity. A null result means there is
    /// none left, so the slot and the countdown are hidden. Otherwise an Item is built from the
    /// pair's key as id and value as count, passed through CreateItem, and shown. The countdown
    /// runs to NextOnlineRewardTime, and its completion callback swaps the countdown text for a
    /// fixed label.
    /// </summary>
    private void UpdateUI_OnlineReward()
    {
        ActivityPlayerWholeData activityPlayerWholeData = GameData_Activity.Instance.ActivityPlayerWholeData;

        KeyValue keyValue = Whole_Activity.GetOnlineRewardItem(activityPlayerWholeData.OnlineRewardCount);

        if (keyValue != null)
        {
            Item itemBase = new Item
            {
                ItemId = keyValue.key,
                Count = keyValue.value
            };

            Item item = Logic_Item.Instance.CreateItem(itemBase);

            onlineRewardSlot.Init(item, SelectOnlineRewardSlotCall);

            onlineRewardSlot.gameObject.SetActive(true);

            onlineRewardDownCount.Show(activityPlayerWholeData.NextOnlineRewardTime, () =>
            {
                onlineRewardDownCount.text_ui.text = "可领取";
            });
        }
        else
        {
            onlineRewardSlot.gameObject.SetActive(false);
            onlineRewardDownCount.Hide();
        }
    }

    /// <summary>
    /// Once server time reaches NextOnlineRewardTime, the claim is sent only if
    /// CheckKnapsackSurplust passes. If the bag check fails, this method does nothing further.
    /// Before that time, a click only shows the item's tooltip.
    /// </summary>
    private void SelectOnlineRewardSlotCall(ItemSlot slot)
    {
        ActivityPlayerWholeData activityPlayerWholeData = GameData_Activity.Instance.ActivityPlayerWholeData;

        DateTime serverTime = TimeMgr.Instance.ServerTime;

        if (serverTime >= activityPlayerWholeData.NextOnlineRewardTime)
        {
            if (GameData_Knapsack.Instance.CheckKnapsackSurplust())
            {
                Cmd_Activity.ClaimOnlineReward();
            }
        }
        else
        {
            UIMgr.Instance.modal_ItemTips.Show(onlineRewardSlot.itemBase, Modal_ItemTips.TipsOperate.None);
        }
    }

    /// <summary>
    /// The dialog shows today's watched count. Readiness is checked again inside the confirm
    /// callback because the ad can stop being ready while the dialog is open. The PlayAds command
    /// is sent before the ad is shown.
    /// </summary>
    public void OnPlayAdsButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        ActivityPlayerWholeData activityPlayerWholeData = GameData_Activity.Instance.ActivityPlayerWholeData;

        UIMgr.Instance.modal_Yes.Show("观看广告可获得<color=#0f0>20钻石</color>的奖励。\n今日已观看<color=#0f0>" + activityPlayerWholeData.DayAdsCount + "</color>次，每日最多可观看<color=#0f0>5</color>次。\n是否要观看广告？",
            () =>
        {
            if (AdsMgr.Instance.IsReady())
            {
                Cmd_Activity.PlayAds();
                AdsMgr.Instance.Show();
            }
            else
            {
                Prompt.Instance.ShowMessage("广告未加载完毕，暂时无法观看");
            }
        });
    }
    #endregion

    #region RedPoint Update
    /// <summary>
    /// The loop stops at the first dialogue with unread messages. An empty dictionary leaves the
    /// badge hidden.
    /// </summary>
    private void UpdateRedPoint_Chat()
    {
        bool active = false;

        Dictionary<long, FriendsDialogue> friendsDialogueDict = GameData_Friends.Instance.GetFriendsDialogueDict();
        foreach (KeyValuePair<long, FriendsDialogue> kv in friendsDialogueDict)
        {
            if (kv.Value.Unread > 0)
            {
                active = true;
                break;
            }
        }

        if (active)
        {
            redPoint_Chat.Show();
        }
        else
        {
            redPoint_Chat.Hide();
        }
    }

    /// <summary>
    /// The badge stays lit while any friend request is pending.
    /// </summary>
    private void UpdateRedPoint_Friends()
    {
        if (GameData_Friends.Instance.GetFriendsApplyList().Count > 0)
        {
            redPoint_Friends.Show();
        }
        else
        {
            redPoint_Friends.Hide();
        }
    }

    /// <summary>
    /// Only daily-type tasks are scanned. One task in the CanHandIn state is enough to light the
    /// badge.
    /// </summary>
    private void UpdateRedPoint_Task()
    {
        bool isDaily = false;
        List<Task> taskList = GameData_Task.Instance.GetTaskList(TaskType.日常);
        for (int i = 0; i < taskList.Count; i++)
        {
            if (taskList[i].State == TaskState.CanHandIn)
            {
                isDaily = true;
                break;
            }
        }

        if (isDaily)
        {
            redPoint_Task.Show();
        }
        else
        {
            redPoint_Task.Hide();
        }
    }

    /// <summary>
    /// The badge needs level 30 and a server time past NextBattleTime. It is recomputed only on
    /// enable and after a world boss battle response, so a NextBattleTime that passes while the
    /// panel stays open does not light it until one of those calls.
    /// </summary>
    private void UpdateRedPoint_WorldBoss()
    {
        bool active = false;
        if (GameData_Player.Instance.Player.Lv >= 30)
        {
            DateTime serverTime = TimeMgr.Instance.ServerTime;
            if (serverTime >= GameData_PVE.Instance.WorldBossPlayerData.NextBattleTime)
            {
                active = true;
            }
        }

        if (active)
        {
            redPoint_WroldBoss.Show();
        }
        else
        {
            redPoint_WroldBoss.Hide();
        }
    }

    /// <summary>
    /// The badge lights only for a member whose Position compares at or above 副会长 in the enum
    /// order, and only while the apply dictionary is non-empty. Without a family it stays hidden.
    /// </summary>
    private void UpdateRedPoint_Family()
    {
        bool active = false;

        Family family = GameData_Family.Instance.GetFamily();

        if (family != null)
        {
            FamilyMember familyMember = GameData_Family.Instance.GetSelfFamilyMember();
            if (familyMember.Position >= FamilyMemberPosition.副会长 && GameData_Family.Instance.GetFamilyApplyDict().Count > 0)
            {
                active = true;
            }
        }

        if (active)
        {
            redPoint_Family.Show();
        }
        else
        {
            redPoint_Family.Hide();
        }
    }

    /// <summary>
    /// The badge is lit whenever Tools.DifferDay between the server time and the last sign time is
    /// positive.
    /// </summary>
    private void UpdateRedPoint_Sign()
    {
        bool active = false;

        DaySign daySign = GameData_Activity.Instance.DaySign;

        if (Tools.DifferDay(TimeMgr.Instance.ServerTime, daySign.LastTime) > 0)
        {
            active = true;
        }

        if (active)
        {
            redPoint_Sign.Show();
        }
        else
        {
            redPoint_Sign.Hide();
        }
    }

    /// <summary>
    /// Only System-type mail is scanned. The loop stops at the first unread one.
    /// </summary>
    private void UpdateRedPoint_Mail()
    {
        bool active = false;

        List<Mail> mailList = GameData_Mail.Instance.GetMailList(MailType.System);
        for (int i = 0; i < mailList.Count; i++)
        {
            if (mailList[i].State == MailState.Unread)
            {
                active = true;
                break;
            }
        }

        if (active)
        {
            redPoint_Mail.Show();
        }
        else
        {
            redPoint_Mail.Hide();
        }
    }
    #endregion

    #region CmdCall
    /// <summary>
    /// The chat badge is recomputed whatever the response code, since the local dialogue data is
    /// what decides it.
    /// </summary>
    private void CmdCall_ReadFriendsDialogue(OperationResponse operationResponse)
    {
        UpdateRedPoint_Chat();
    }

    private void CmdCall_RemoveFriendsDialogue(OperationResponse operationResponse)
    {
        UpdateRedPoint_Chat();
    }

    private void CmdCall_DaySign(OperationResponse operationResponse)
    {
        UpdateRedPoint_Sign();
    }

    /// <summary>
    /// The reward area is refreshed before the code is checked, so the slot reflects the current
    /// data on failure too. Any failure code is reported through a prompt.
    /// </summary>
    private void CmdCall_ClaimOnlineReward(OperationResponse operationResponse)
    {
        UpdateUI_OnlineReward();

        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;

        if (returnCode != ReturnCode.Success)
        {
            Prompt.Instance.ShowReturnCode(returnCode);
        }
    }

    /// <summary>
    /// The button is hidden once five ads are counted. Readiness is not consulted here, and the
    /// Update poll reconciles it within three seconds.
    /// </summary>
    private void CmdCall_PlayAds(OperationResponse operationResponse)
    {
        ActivityPlayerWholeData activityPlayerWholeData = GameData_Activity.Instance.ActivityPlayerWholeData;

        playAdsBtn.SetActive(activityPlayerWholeData.DayAdsCount < 5);
    }

    /// <summary>
    /// Mail removal and mail reading refresh the mail badge only when the response is a success.
    /// </summary>
    private void CmdCall_Mail_Remove(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (short)ReturnCode.Success)
        {
            UpdateRedPoint_Mail();
        }
    }

    private void CmdCall_Mail_Read(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (short)ReturnCode.Success)
        {
            UpdateRedPoint_Mail();
        }
    }

    private void CmdCall_PVE_WorldBattle(OperationResponse operationResponse)
    {
        UpdateRedPoint_WorldBoss();
    }
    #endregion

    #region EventCall
    /// <summary>
    /// Both player and friend property events refresh the whole top bar with the rolling animation.
    /// </summary>
    private void EventCall_AddPlayerProperty(EventData evnetData)
    {
        UpdateUI(true);
    }

    /// <summary>
    /// A level change refreshes only the level text and the level-15 ranking icon. The world boss
    /// badge and the guides are not re-evaluated here.
    /// </summary>
    private void EventCall_UpLv(EventData evnetData)
    {
        Player player = GameData_Player.Instance.Player;

        text_lv.text = "Lv." + player.Lv;

        rankingIcon.SetActive(player.Lv >= 15);
    }

    private void EventCall_FriendsApply(EventData eventData)
    {
        UpdateRedPoint_Friends();
    }

    private void EventCall_FriendsChat(EventData eventData)
    {
        UpdateRedPoint_Chat();
    }

    private void EventCall_UpdateTask(EventData eventData)
    {
        UpdateRedPoint_Task();
    }

    /// <summary>
    /// All four family events recompute the same badge, since each one can change membership,
    /// position or pending applications.
    /// </summary>
    private void EventCall_FamilyAddApply(EventData eventData)
    {
        UpdateRedPoint_Family();
    }

    private void EventCall_FamilyRemoveApply(EventData eventData)
    {
        UpdateRedPoint_Family();
    }

    private void EventCall_Family_Dissolution(EventData eventData)
    {
        UpdateRedPoint_Family();
    }

    private void EventCall_Family_Expel(EventData eventData)
    {
        UpdateRedPoint_Family();
    }

    private void EventCall_Mail_Add(EventData eventData)
    {
        UpdateRedPoint_Mail();
    }
    #endregion

    #region Button
    public void OnChatButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.chatWindow.Show();
    }

    public void OnPlayerButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.playerWindow.Show();
    }

    public void OnItemButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.knapsackWindow.Show();
    }

    public void OnPetButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.petWindow.Show();
    }

    public void OnFriendsButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.friendsWindow.Show();
    }

    /// <summary>
    /// A player without a family gets the recommendation window instead of the family window.
    /// </summary>
    public void OnFamilyButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        if (GameData_Family.Instance.GetFamily() == null)
        {
            UIMgr.Instance.familyRecommendWindow.Show();
        }
        else
        {
            UIMgr.Instance.familyWindow.Show();
        }
    }

    public void OnTaskButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.taskWindow.Show();
    }


    /// <summary>
    /// These unopened features only show a prompt.
    /// </summary>
    public void OnAchievementButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        Prompt.Instance.ShowMessage("<color=#0f0>成就</color> 功能暂未开放");
    }

    public void OnSetButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.setWindow.Show();
    }

    public void OnSignButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.signWindow.Show();
    }

    public void OnActivityButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        Prompt.Instance.ShowMessage("<color=#0f0>活动</color> 功能暂未开放");
    }

    public void OnRankingButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.rankingWindow.Show();
    }

    public void OnVipButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        Prompt.Instance.ShowMessage("<color=#0f0>特权</color> 功能暂未开放");
    }

    public void OnMailButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.mailWindow.Show();
    }

    public void OnPetBookButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.petBookWindow.Show();
    }

    /// <summary>
    /// Kill(true) completes a running tween, so the scale lands exactly on 0 or 1 before the
    /// comparison below. Without that step, a click mid-animation could read a value such as 0.4
    /// and always expand the frame. The scale tween runs for 0.5 seconds and the fade for 0.35
    /// seconds.
    /// </summary>
    public void OnOpenTopFrameButton()
    {
        AudioMgr.Instance.PlaySE(SE.Tab);

        if (tw_open != null)
        {
            tw_open.Kill(true);
        }
        if (tw_openCG != null)
        {
            tw_openCG.Kill(true);
        }
        if (topFrame.localScale.y == 1)
        {
            tw_open = topFrame.DOScaleY(0.0f, 0.5f);
            tw_openCG = cg_topFrame.DOFade(0.0f, 0.35f);
            openTopFrameButton.sprite = buttonSpriteList[0];
        }
        else
        {
            tw_open = topFrame.DOScaleY(1.0f, 0.5f);
            tw_openCG = cg_topFrame.DOFade(1.0f, 0.35f);
            openTopFrameButton.sprite = buttonSpriteList[1];
        }
    }
    #endregion

    public void OnRechargeButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.rechargeWindow.Show();
    }

    public void OnWorldBossButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.worldBossWindow.Show();
    }
}
