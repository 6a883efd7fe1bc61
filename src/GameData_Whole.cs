/*
 * Holds global, non-player data: the notice text, the server list and the Android download URL.
 * Outside code fills these through the setters, and the getters return them. On ClearGameData only
 * the server list is emptied; the notice and URL are kept.
 */
using Module_Lib.Define;
using System.Collections.Generic;

public class GameData_Whole : GameDataBase
{
    private static GameData_Whole _instance;

    /// <summary>
    /// 公告
    /// </summary>
    private string notice = string.Empty;
    /// <summary>
    /// 服务器信息列表
    /// </summary>
    private List<ServerInfo> serverInfoList = new List<ServerInfo>();
    /// <summary>
    /// 安卓下载链接
    /// </summary>
    private string downloadURL_Android = string.Empty;

    public static GameData_Whole Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData_Whole();
            }
            return _instance;
        }
    }

    public override void Init()
    {
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);
    }

    public void SetNotice(string content)
    {
        notice = content;
    }

    public void SetServerInfoList(List<ServerInfo> list)
    {
        // Stores the caller's list reference as is, so ClearData later empties that same list
        // object.
        serverInfoList = list;
    }

    public void SetDownloadURL(string content)
    {
        // Only the first line of the content is kept: "a\nb" gives "a", and content with no
        // newline is kept whole.
        string[] data = content.Split('\n');
        downloadURL_Android = data[0];
    }

    public string GetNotice()
    {
        return notice;
    }

    public List<ServerInfo> GetServerInfoList()
    {
        return serverInfoList;
    }

    public string GetDownloadURL_Android()
    {
        return downloadURL_Android;
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    protected override void ClearData(object data)
    {
        // The notice and download URL are deliberately untouched here and keep their values.
        serverInfoList.Clear();
    }
}
