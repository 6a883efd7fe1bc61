/*
 * Building unlocked at level 30 whose button plays a sound and opens the pub window.
 */
using UnityEngine;

public class House_108 : HouseBase
{
    protected override short UnlockLv
    {
        get
        {
            return 30;
        }
    }

    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.pubHouseWindow.Show();
    }
}
