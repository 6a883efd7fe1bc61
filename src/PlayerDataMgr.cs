/*
 * Saves and loads per-player local data in PlayerPrefs as compressed JSON keyed by the current
 * player's Id, so both calls need GameData_Player.Instance.Player to be set.
 */
using UnityEngine;
using Module_Lib.Define;

public static class PlayerDataMgr {

    public static PlayerData data;

    public static void Save()
    {
        string key = GameData_Player.Instance.Player.Id.ToString();
        string value = Module_Lib.Tools.Compress(Module_Lib.Tools.ToJson(data));
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static void Load()
    {
        string key = GameData_Player.Instance.Player.Id.ToString();
        // Reset first so that a missing key or an unreadable save gives a fresh PlayerData instead
        // of leaving the previous player's data in place.
        data = null;
        if (PlayerPrefs.HasKey(key))
        {
            try
            {
                data = Module_Lib.Tools.ToObject<PlayerData>(Module_Lib.Tools.Decompress(PlayerPrefs.GetString(key)));
            }
            catch
            {/*数据存储出错, 如Decompress解压错误会导致报错*/}
        }
        if (data == null)
        {
            data = new PlayerData();
        }
    }

    public class PlayerData {
    }
}
