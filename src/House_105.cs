/*
 * Building unlocked at level 10 that opens the wish window and marks a red point while a free wish
 * is available. It refreshes the point on enable and on each wish-info or vow command response,
 * comparing server time with the next free times. OnDisable removes both handlers after base
 * unsubscribes.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System;

public class House_105 : HouseBase
{
    public RedPoint redPoint_Wish;

    protected override short UnlockLv
    {
        get
        {
            return 10;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        CmdEvent.Add(Command.Wish_GetInfo, CmdCall_Wish_GetInfo);
        CmdEvent.Add(Command.Vow, CmdCall_Vow);

        UpdateRedPoint();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        CmdEvent.Remove(Command.Wish_GetInfo, CmdCall_Wish_GetInfo);
        CmdEvent.Remove(Command.Vow, CmdCall_Vow);
    }

    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.wishWindow.Show();
    }

    private void UpdateRedPoint()
    {
        bool show = false;
        
        // Below level 10 no point shows, matching the lock, and the wish data is not read.
        if (GameData_Player.Instance.Player.Lv < 10)
        {
            show = false;
        }
        else
        {
            DateTime now = TimeMgr.Instance.ServerTime;
            Wish wish = GameData_Wish.Instance.GetWish();
            // Either free slot being due is enough: if the ordinary time has passed the point
            // shows even when the senior time is still ahead, and vice versa.
            if (now >= wish.NextFreeOrdinaryTime)
            {
                show = true;
            }
            else if (now >= wish.NextFreeSeniorTime)
            {
                show = true;
            }
        }

        if (show)
        {
            redPoint_Wish.Show();
        }
        else
        {
            redPoint_Wish.Hide();
        }
    }

    private void CmdCall_Wish_GetInfo(OperationResponse operationResponse)
    {
        UpdateRedPoint();
    }

    private void CmdCall_Vow(OperationResponse operationResponse)
    {
        UpdateRedPoint();
    }
}
