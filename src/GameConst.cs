/*
 * Declares shared game constants as enums: event codes, background music, sound effect and
 * music-effect cue IDs, language, floating-hint kinds, text animation effects, gender and visual
 * effect kinds.
 */
using UnityEngine;

#region 事件ID

/// <summary>
/// No explicit values are given, so members number 0 to 4 in declaration order, and inserting one
/// shifts every later value.
/// </summary>
public enum GameEventCode
{
    Connect,                //連線
    ConnectFail,            //連線失敗
    Disconnect,             //釋放連線
    SetLanguage,            //設定語系
    ClearGameData,          //刪除遊戲資料
}
#endregion

#region 指定BGM
/// <summary>指定BGM類型</summary>
public enum BGM
{
    /// <summary>
    /// Zero is the default of an unset field, so an unassigned BGM reads as None.
    /// </summary>
    None = 0,
    Title = 10000,
    MainScreen = 20000,
    Battle = 20100,
}
#endregion

#region 指定SE
/// <summary>指定SE類型</summary>
public enum SE
{
    None = 0,

    #region 系統音效(10000~19999)
    Button = 10000,
    Button2 = 10001,
    /// <summary>
    /// IDs within a range leave gaps, such as Button2 at 10001 and Close at 10010.
    /// </summary>
    Close = 10010,
    Tab = 10020,
    Key = 10021,
    Error = 10100,
    Success = 10101,
    Effect_1001 = 10201,
    Effect_2006 = 10202,
    Gold = 10300,
    Up = 10310,
    Exp = 10320,
    Gem = 10330,
    Item = 10340,
    #endregion

    #region 戰鬥音效(20000~29999)
    Battle_Miss = 20000,
    Battle_Die = 20010,
    Battle_Damage = 20020,
    Battle_Action = 20030,
    #endregion

}
#endregion
#region 指定ME
/// <summary>指定ME類型</summary>
public enum ME
{
    None = 0,
    Win = 10000,
    Fail = 10001,
    Evolution = 10010,
}
#endregion

/// <summary>
/// 語系
/// </summary>
public enum GameLanguage
{
    /// <summary>
    /// Chinese is 0 and so is the default language.
    /// </summary>
    Chinese,
    English,
}

/// <summary>
/// 提示角色資訊: 1傷害量. 2傷害暴擊. 3回復量. 4迴避 5酵素開啟
/// </summary>
public enum HutType
{
    /// <summary>
    /// Values 1 to 5 match the numbering in the summary, and Prompt takes 0, which the summary
    /// leaves out.
    /// </summary>
    Prompt = 0,
    Damage = 1,
    DamageCtit = 2,
    Cure = 3,
    Dodge = 4,
    UseActiveSkill = 5,
}

/// <summary>
/// 文字動畫效果
/// </summary>
public enum TextEffectType
{
    None = 0,                   //沒有特效
    UpLv = 1,                   //升等
    CompleteTasks = 2,          //完成任務
    StrengthenSuccess = 3,      //強化成功
    InjectionMP = 4,            //注射
}

/// <summary>
/// 性別
/// </summary>
public enum Gender
{
    /// <summary>
    /// UNKNOW is 0, so an unset Gender reads as UNKNOW.
    /// </summary>
    UNKNOW,
    MALE,
    FEMALE
}

/// <summary>
/// 特效類型
/// </summary>
public enum EffectType
{
    None = 0,
    /// <summary>
    /// Values fall into a 1000s block of Magic and Flower and a 2000s block from Up to Light.
    /// </summary>
    Magic = 1000,
    Flower = 1001,
    Up = 2000,
    Evolution = 2001,
    Fireworks = 2002,
    Twinkle = 2003,
    Up2 = 2004,
    Flower2 = 2005,
    Light = 2006,

}
