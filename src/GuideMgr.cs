/*
 * Maps each guide type to its guide UI, assigned in the inspector, and shows the one that is asked
 * for while guiding is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideMgr : MonoBehaviour {
    static GuideMgr _instance;
    public static GuideMgr Instance {
        get {
            if (_instance == null) {
                _instance = GameObject.Find("Canvas/GuideMgr").GetComponent<GuideMgr>();
            }
            return _instance;
        }
    }

    public GuideUI_SelectPet guideUI_SelectPet;
    public GuideUI_OnlineReward guideUI_OnlineReward;
    public GuideUI_UseItem guideUI_UseItem;
    public GuideUI_MarketBuy guideUI_MarketBuy;
    public GuideUI_PlayerUpLv guideUI_PlayerUpLv;
    public GuideUI_PetUpLv guideUI_PetUpLv;
    public GuideUI_ExploreBattle guideUI_ExploreBattle;
    public GuideUI_ExploreBattleEnd guideUI_ExploreBattleEnd;

    /// <summary>
    /// Filled once in Awake, so Show works only after Awake has run.
    /// </summary>
    Dictionary<Define.GuideType, GuideUIBase> guideBase = new Dictionary<Define.GuideType, GuideUIBase>();

    /// <summary>
    /// Public switch; setting it false makes Show do nothing for every guide type.
    /// </summary>
    public bool isGuide = true;

    void Awake() {
        // Each entry stores whatever is assigned in the inspector. A field left empty is stored as
        // null and throws on Show, and a type not added here makes the dictionary lookup throw
        // KeyNotFoundException.
        guideBase.Add(Define.GuideType.SelectPet, guideUI_SelectPet);
        guideBase.Add(Define.GuideType.GetOnlineReward, guideUI_OnlineReward);
        guideBase.Add(Define.GuideType.UseItem, guideUI_UseItem);
        guideBase.Add(Define.GuideType.MarketBuy, guideUI_MarketBuy);
        guideBase.Add(Define.GuideType.PlayerUpLv, guideUI_PlayerUpLv);
        guideBase.Add(Define.GuideType.PetUpLv, guideUI_PetUpLv);
        guideBase.Add(Define.GuideType.ExploreBattle, guideUI_ExploreBattle);
        guideBase.Add(Define.GuideType.ExploreBattleEnd, guideUI_ExploreBattleEnd);
    }

    public void Show(Define.GuideType guideType) {
        if (isGuide) {
            guideBase[guideType].Show();
        }
    }
}
