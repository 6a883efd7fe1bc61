/*
 * Drives a window of three bounty slots backed by server data. Show requests the data, and the
 * GetData response rebuilds every WantedSlot plus an item counter; battle and reward responses
 * refresh the window again after showing their result. Command handlers exist only between
 * OnEnable and OnDisable, so responses that arrive while the window is inactive do not touch it.
 * While the window is enabled, background music is lowered and a countdown re-requests the data
 * each time it expires; both are undone in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;

public class PubHouseWindow : WindowBase
{
    public Modal_Help modal_Help;
    public CountDownCtl countDown;
    public Text text_itemCount;
    /// <summary>
    /// Each slot gets its list position as a byte, and WantedSlot's switch has cases for positions
    /// 0, 1 and 2 only.
    /// </summary>
    public List<WantedSlot> slotList;

    private void OnEnable()
    {
        CmdEvent.Add(Command.PVE_PubHouse_GetData, CmdCall_PubHouse_GetData);
        CmdEvent.Add(Command.PVE_PubHouse_Battle, CmdCall_PVE_PubHouse_Battle);
        CmdEvent.Add(Command.PVE_PubHouse_ReceiveReward, CmdCall_PVE_PubHouse_ReceiveReward);

        // Arming the countdown on enable ties it to the enabled period, and OnDisable hides it
        // again.
        ResetDownCount();

        ReduceBGMVolume();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.PVE_PubHouse_GetData, CmdCall_PubHouse_GetData);
        CmdEvent.Remove(Command.PVE_PubHouse_Battle, CmdCall_PVE_PubHouse_Battle);
        CmdEvent.Remove(Command.PVE_PubHouse_ReceiveReward, CmdCall_PVE_PubHouse_ReceiveReward);

        countDown.Hide();

        ResetBGMVolume();
    }

    public override void Show()
    {
        base.Show();

        Cmd_PVE.PubHouse_GetData();
    }

    //-------------------------------------------------------------

    void UpdateUI()
    {
        PubHouse pubHouse = GameData_PVE.Instance.PubHouse;
        // The reward table row is chosen by the player level held in the server data; UpdateUI is
        // called only from the three response handlers below.
        PubHouseProperty property = LocalData_PVE.Instance.GetPubHouseProperty(pubHouse.PlayerLv);

        for (byte i = 0; i < slotList.Count; i++)
        {
            slotList[i].Init(i, pubHouse, property);
        }

        // The counter shows how many of item 1900010 the knapsack holds, the same id
        // WantedSlot.OnBattleButton checks; a missing entry is shown as 0.
        Item item = GameData_Knapsack.Instance.GetItemByItemId(MainType.Item, 1900010);
        if (item == null)
        {
            text_itemCount.text = "0";
        }
        else
        {
            text_itemCount.text = item.Count.ToString();
        }
    }

    //-------------------------------------------------------------

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    public void OnHelpButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        modal_Help.Show();
    }

    //-------------------------------------------------------------

    void ResetDownCount()
    {
        // The deadline is one day after the date that Tools.GetTime_YMD derives from server time.
        // On expiry the callback refetches the data and calls ResetDownCount again, arming it for
        // the following day.
        countDown.Show(Tools.GetTime_YMD(TimeMgr.Instance.ServerTime).AddDays(1), () =>
        {
            // 100%获取第二天新数据
            Cmd_PVE.PubHouse_GetData();

            ResetDownCount();
        });
    }

    //-------------------------------------------------------------

    void CmdCall_PubHouse_GetData(OperationResponse operationResponse)
    {
        // On any code other than Success the old UI stays as it is, and no prompt is shown.
        if (operationResponse.ReturnCode == (short)ReturnCode.Success)
        {
            UpdateUI();
        }
    }

    void CmdCall_PVE_PubHouse_Battle(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;

        if (returnCode == ReturnCode.Success)
        {
            // The result goes to the shared battle panel for playback, and the slots are refreshed
            // so remaining HP and buttons follow the new data.
            BattleResult battleResult = CmdTools.GetParameters<BattleResult>(operationResponse.Parameters, ParameterCode.BattleResult, true);
            UIMgr.Instance.battlePanel.PlayBattle(battleResult);
            UpdateUI();
        }
        else
        {
            // Battle and reward failures go to the generic return-code prompt, unlike GetData
            // failures.
            Prompt.Instance.ShowReturnCode(returnCode);
        }
    }

    void CmdCall_PVE_PubHouse_ReceiveReward(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;

        if (returnCode == ReturnCode.Success)
        {
            // Success shows a fixed message and rebuilds the slots from the updated data.
            Prompt.Instance.ShowMessage("领取赏金");
            UpdateUI();
        }
        else
        {
            Prompt.Instance.ShowReturnCode(returnCode);
        }
    }
}
