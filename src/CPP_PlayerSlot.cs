/*
 * Passes a character toggle that is switched on to the create-player panel, but only when its
 * index is not already the current one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CPP_PlayerSlot : MonoBehaviour
{
    public int index;
    
    public void OnToggle(bool isOn)
    {
        if (UIMgr.Instance.createPlayerPanel.GetCurPlayer() != index && isOn)
        {
            AudioMgr.Instance.PlaySE(SE.Button2);
            UIMgr.Instance.createPlayerPanel.SetCurPlayer(index);
        }
    }
}
