/*
 * Lists the family's recent activity records as a column of FamilyLatelySlot rows. Each call to
 * Show rebuilds the list: it destroys the rows from last time, creates one slot for each
 * FamilyLately on the cached family, and sizes the container to fit them.
 */
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class FW_LatelyFrame : FrameBase
{
    public GameObject slotPrefab;
    public RectTransform container;
    
    
    /// <summary>
    /// 已创建物体
    /// </summary>
    private List<FamilyLatelySlot> slotList = new List<FamilyLatelySlot>();

    
    public void Show()
    {
        base.Show(true);
        
        // Clearing first keeps repeated Show calls from piling up duplicate rows.
        ClearAllSlot();
        
        List<FamilyLately> familyLatelies = GameData_Family.Instance.GetFamily().GetLatelyList();

        for (int i = 0; i < familyLatelies.Count; i++)
        {
            GameObject slotGo = Instantiate(slotPrefab, container);
            FamilyLatelySlot slot = slotGo.GetComponent<FamilyLatelySlot>();
            slot.Init(familyLatelies[i]);
            slotList.Add(slot);
        }

        // The height is 64 per row plus 10; for example, 5 records give 330.
        container.sizeDelta = new Vector2(0, 64 * familyLatelies.Count + 10);
    }

    public void Hide()
    {
        base.Hide(true);
    }

    void ClearAllSlot()
    {
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        
        slotList.Clear();
    }
    
    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        
        Hide();
    }
}
