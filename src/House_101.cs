/*
 * Building that never unlocks (UnlockLv -1); its handler plays a sound and shows a not-open
 * message.
 */
using UnityEngine;

public class House_101 : HouseBase
{
    protected override short UnlockLv
    {
        get
        {
            return -1;
        }
    }

    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        Prompt.Instance.ShowMessage("<color=#0f0>竞技场</color> 功能暂未开放");
    }
}
