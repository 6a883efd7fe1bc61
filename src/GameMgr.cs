/*
 * Drives the client's startup and session lifecycle. Awake loads user data and starts the server
 * clock. Load rebuilds in-memory game data on every call, but loads local table data only once per
 * process. RequestBaseData sends the server requests whose responses fill that data, and
 * RequestBaseDataEnd brings the logic online and swaps to the start panel behind a fade.
 * ClearGameData first notifies listeners and then empties all three event registries.
 */
using UnityEngine;
using Module_Lib;

public class GameMgr : MonoBehaviour {
    static GameMgr _instance = null;
    public static GameMgr Instance {
        get {
            if (_instance == null) {
                _instance = GameObject.Find("Mgrs/GameMgr").GetComponent<GameMgr>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Static, so it outlives logout and login cycles within one process.
    /// </summary>
    static bool isInitLocalData = false;

    void Awake() {
        // User data is loaded before anything reads settings from it, such as the language choice
        // used by TextLanguage.
        UserDataMgr.Load();
        TimeMgr.Instance.Init();
    }

    void OnApplicationQuit() {
        TimeMgr.Instance.Destroy();
    }

    //游戏加载，不随游戏登陆和注销重复加载。
    public void Load() {
        // InitGameData runs every time, including TDMgr.Init, so the handlers that ClearGameData
        // wiped are registered again.
        InitGameData();
        if (!isInitLocalData) {
            InitLocalData();
        }
    }

    //清空游戏内存数据，退出游戏键。
    public void ClearGameData() {
        // The notice must go out before the registries are emptied; if the order were reversed,
        // listeners such as TimeMgr would never hear it.
        GameEvent.Tigger(GameEventCode.ClearGameData,null);
        CmdEvent.Clear();
        Event.Clear();
        GameEvent.Clear();
    }

    //缓存游戏数据，连接服务器时，会读取使用。
    public void RequestBaseData() {
        // Each call only sends a request; the data arrives later through CmdEvent handlers, so
        // this method returns before anything is cached and does not wait for the replies.
        Cmd_Whole.GetServerTime();
        Cmd_World.GetWorldCache();
        Cmd_Knapsack.RequestItemList();
        Cmd_Player.GetPlayerRecord();
        Cmd_Pet.RequestPetList();
        Cmd_Pet.GetBook();
        Cmd_Task.GetData();
        Cmd_Friends.GetFriendsList();
        Cmd_Friends.GetApplyList();
        Cmd_Friends.GetBlacklistList();
        Cmd_Friends.GetFriendsDialogue();
        Cmd_Wish.GetInfo();
        Cmd_Family.GetData();
        Cmd_Family.GetPlayerWholeData();
        Cmd_Family.GetMemberList();
        Cmd_Family.GetApplyList();
        Cmd_Family.GetFamilyCache();
        Cmd_Vip.GetData();
        Cmd_Mail.GetData();
        Cmd_Activity.GetData_DaySign();
        Cmd_Activity.GetData_ActivityPlayerWholeData();
        Cmd_MagicHouse.GetMagicArrayData();
        Cmd_Guide.GetData();
        Cmd_PVE.WorldBoss_GetPlayerData();
    }
    
    public void RequestBaseDataEnd(PanelBase startPanel) {
        // The logic comes online before the fade starts, so it is ready before the start panel is
        // swapped in.
        InitLogic();

        // With Fade's defaults, the panel swap and the music start about 0.7s in (0.5s fade-in
        // plus 0.2s wait), while the mask fully covers the screen.
        UIMgr.Instance.Fade(null,() => {
            UIMgr.Instance.ToPanel(startPanel, UIMgr.Instance.gameMainPanel, false);
            AudioMgr.Instance.PlayBGM(BGM.MainScreen);
        }, null);
    }

    //加载游戏数据，缓存游戏数据，仅初始化内存。
    void InitGameData() {
        GameData_Activity.Instance.Init();
        GameData_Whole.Instance.Init();
        GameData_Player.Instance.Init();
        GameData_World.Instance.Init();
        GameData_Knapsack.Instance.Init();
        GameData_Pet.Instance.Init();
        GameData_Task.Instance.Init();
        GameData_Friends.Instance.Init();
        GameData_Wish.Instance.Init();
        GameData_Ranking.Instance.Init();
        GameData_Family.Instance.Init();
        GameData_Vip.Instance.Init();
        GameData_Mail.Instance.Init();
        GameData_Shop.Instance.Init();
        GameData_MagicHouse.Instance.Init();
        GameData_PVE.Instance.Init();
        GameData_Guide.Instance.Init();
        TDMgr.Instance.Init();
    }

    //加载本地数据，保存在内存里，程序运行其间不再加载变化。
    void InitLocalData() {
        // The flag is set before the inits, so if one of them throws, the next Load still does not
        // retry.
        isInitLocalData = true;

        LocalData_Activity.Instance.Init();
        LocalData_Player.Instance.Init();
        LocalData_PVE.Instance.Init();
        LocalData_Item.Instance.Init();
        LocalData_Pet.Instance.Init();
        LocalData_PetSkill.Instance.Init();
        LocalData_Monster.Instance.Init(); 
        LocalData_Shop.Instance.Init();
        LocalData_Task.Instance.Init();
        LocalData_Family.Instance.Init();
        LocalData_Vip.Instance.Init();
        LocalData_Mail.Instance.Init();
    }

    //需要在游戏数据缓存好之后需要加载的方法。
    void InitLogic() {
        Logic_Whole.Instance.PlayerOnline();
        Logic_Item.Instance.PlayerOnline();
        Logic_Knapsack.Instance.PlayerOnline();
        Logic_Pet.Instance.PlayerOnline();
        Logic_PetSkill.Instance.PlayerOnline();
        Logic_PetEquip.Instance.PlayerOnline();
        Logic_Player.Instance.PlayerOnline();
    }
}
