/*
 * Holds the title screen's frames and HTTP host settings; isLocalServer makes TP_LoadFrame use
 * localHttpServerAddress instead of httpServerAddress.
 */
using UnityEngine;

public class TitlePanel : PanelBase
{
    public bool isLocalServer = false; // 连接本地LS服务器，默认连接preview外网服务器上的LS服务器
    public TP_LoadFrame loadFrame;          // 加载面板
    public TP_OperationFrame operationFrame;// 服务器操作面板
    public TP_SelectServerFrame selectServerFrame;// 选择服务器面板
    public TP_DownloadFrame downloadFrame;  // 下载新客户端面板

    public string httpServerAddress = "203.0.113.10";       // 连接外网Nginx服务器
    public string localHttpServerAddress = "192.168.31.230";// 连接本地Nginx服务器
}
