/*
 * Building unlocked at level 0, so any non-negative level opens it; its button opens the explore
 * window.
 */
using UnityEngine;

public class House_110 : HouseBase
{
    protected override short UnlockLv
    {
        get
        {
            return 0;
        }
    }

    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.exploreWindow.Show();
    }
}
