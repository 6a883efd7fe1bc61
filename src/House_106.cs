/*
 * Building unlocked from level 1 whose button plays a sound and opens the pet window.
 */
using UnityEngine;

public class House_106 : HouseBase
{
    protected override short UnlockLv
    {
        get
        {
            return 1;
        }
    }

    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.petHouseWindow.Show();
    }
}
