/*
 * Building unlocked at level 10 that opens the magic-array window and marks a red point when
 * enough MP has accumulated. On enable it subscribes to the MP recovery and injection command
 * responses, each of which recomputes the red point from current game data. OnDisable calls base
 * first and then removes both handlers.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;

public class House_102 : HouseBase
{
    public RedPoint redPoint;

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

        CmdEvent.Add(Command.MagicHouse_RecoveryMP, CmdCall_MagicHouse_RecoveryMP);
        CmdEvent.Add(Command.MagicHouse_InjectionMP, CmdCall_MagicHouse_InjectionMP);

        // Computed on enable as well, so the point is correct before any command response arrives.
        UpdateRedPoint();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        CmdEvent.Remove(Command.MagicHouse_RecoveryMP, CmdCall_MagicHouse_RecoveryMP);
        CmdEvent.Remove(Command.MagicHouse_InjectionMP, CmdCall_MagicHouse_InjectionMP);
    }

    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.magicArrayWindow.Show();
    }

    private void UpdateRedPoint()
    {
        bool show = false;

        MagicArray magicArray = GameData_MagicHouse.Instance.MagicArray;

        // The level check mirrors UnlockLv so a locked building shows no point; at level 12, MP
        // 9999 hides it and MP 10000 shows it.
        if (GameData_Player.Instance.Player.Lv >= 10
            && magicArray.MP >= 10000)
        {
            show = true;
        }

        if (show)
        {
            redPoint.Show();
        }
        else
        {
            redPoint.Hide();
        }
    }

    private void CmdCall_MagicHouse_RecoveryMP(OperationResponse operationResponse)
    {
        UpdateRedPoint();
    }

    private void CmdCall_MagicHouse_InjectionMP(OperationResponse operationResponse)
    {
        UpdateRedPoint();
    }
}
