/*
 * Stores account-wide settings (username, password, language, server, notice and volumes) in
 * PlayerPrefs under one fixed key as compressed JSON. Load falls back to a new UserData, whose
 * volumes default to 1.
 */
using UnityEngine;
using Module_Lib;

public static class UserDataMgr {

    public static UserData data;
    private const string key = "userdata";

    public static void Save()
    {
        string value = Tools.Compress(Tools.ToJson(data));
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static void Load()
    {
        // Unlike PlayerDataMgr.Load, data is not reset first, so if parsing fails any object
        // already in data is kept.
        if (PlayerPrefs.HasKey(key))
        {
            try
            {
                data = Tools.ToObject<UserData>(Tools.Decompress(PlayerPrefs.GetString(key)));
            }
            catch
            {/*数据存储出错, 如Decompress解压错误会导致报错*/}
        }
        if(data == null)
        {
            data = new UserData();
        }
    }

    public static void Clear()
    {
        // Removes only the stored entry; the in-memory data object is left as it is.
        PlayerPrefs.DeleteKey(key);
    }

    public class UserData
    {
        /// <summary>
        /// 账户
        /// </summary>
        public string username;
        /// <summary>
        /// 密码
        /// </summary>
        public string password;
        /// <summary>
        /// 语言
        /// </summary>
        public GameLanguage language;
        /// <summary>
        /// 大区
        /// </summary>
        public int server;
        /// <summary>
        /// 公告版本号
        /// </summary>
        public string notice;
        /// <summary>
        /// SE音量
        /// </summary>
        public float volume_se = 1;
        /// <summary>
        /// BGM音量
        /// </summary>
        public float volume_bgm = 1;
    }
}
