/*
 * Daily sign-in window. UpdateUI rebuilds the slots from the sign-in data for the current count.
 * If the server date is at least one day after the last sign-in, it highlights the slot at index
 * Days % 30. Otherwise it starts a countdown to GetTime_YMD of the server time plus one day, and
 * that countdown reruns UpdateUI. A successful DaySign reply also reruns UpdateUI, and the slots
 * are destroyed on disable.
 */
using UnityEngine;
using Module_Lib.Define;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Module_Lib;

public class SignWindow : WindowBase
{
    public Text text_prompt;

    public GameObject signSlotPrefab;
    public Transform container;
    public CountDownCtl countDown;

    List<SignSlot> slotList = new List<SignSlot>();

    void OnEnable()
    {
        CmdEvent.Add(Command.DaySign, CmdCall_DaySign);
        UpdateUI();
    }

    void OnDisable()
    {
        CmdEvent.Remove(Command.DaySign, CmdCall_DaySign);
        ClearAllSlot();
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    void UpdateUI()
    {
        // UpdateUI also runs from the countdown and from the sign-in reply while slots already
        // exist, so without this clear the grid would grow on each refresh.
        ClearAllSlot();

        DaySign daySign = GameData_Activity.Instance.DaySign;

        text_prompt.text = "已累计签到 <color=#0f0>" + daySign.Days + "</color> 天";

        List<DaySignProperty> list = LocalData_Activity.Instance.GetDaySignPropertyDict(daySign.Days);

        for (int i = 0; i < list.Count; i++)
        {
            SignSlot slot = Instantiate(signSlotPrefab, container).GetComponent<SignSlot>();
            slot.Init(list[i]);
            slotList.Add(slot);
        }

        if (Tools.DifferDay(TimeMgr.Instance.ServerTime, daySign.LastTime) > 0)//可以签到
        {
            // With 32 days signed, 32 % 30 = 2 selects the third slot, so the highlighted position
            // starts over after every 30 days.
            slotList[daySign.Days % 30].activeMask.gameObject.SetActive(true);
            slotList[daySign.Days % 30].redPoint.Show();
            countDown.Hide();
        }
        else//不能签到
        {
            countDown.Show(Tools.GetTime_YMD(TimeMgr.Instance.ServerTime).AddDays(1), () =>
            {
                UpdateUI();
            });
        }
    }

    /// <summary>清空列表</summary>
    void ClearAllSlot()
    {
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();
    }

    void CmdCall_DaySign(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        switch (returnCode)
        {
            case Module_Lib.ReturnCode.Success:
                Prompt.Instance.ShowMessage("签到成功");
                UpdateUI();
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }
    }
}
