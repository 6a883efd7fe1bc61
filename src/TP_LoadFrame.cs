/*
 * Runs the title screen's loading sequence each time it is enabled: it shows a partial progress
 * value, initialises GameMgr, then downloads the server list, the notice and the download link in
 * that order from the title panel's HTTP host. A failed download shows the disconnect dialog and
 * stops the sequence with the frame still shown. After all three succeed, progress goes to 100%,
 * the frame fades, and the operation frame takes over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class TP_LoadFrame : FrameBase
{
    public Slider slider_progress;

    public Text text_progress;

    public void Show()
    {
        Show(true);
    }

    public void Hide()
    {
        Hide(true);
    }

    void OnEnable()
    {
        StartCoroutine(IELoad());
    }

    IEnumerator IELoad()
    {
        Show();// 显示本面板，防止其他面板被意外显示到打断加载进度

        float time = 0.01f;
        // A random starting value between 30% and 60%; for example, 0.45 shows 45%.
        float value = UnityEngine.Random.Range(0.3f, 0.6f);

        slider_progress.DOValue(value, time).SetEase(Ease.Linear);
        UIMgr.NumRoll(text_progress, 0, (int)(value * 100), time, "%");

        yield return new WaitForSeconds(time);

        // 初始化
        GameMgr.Instance.Load();

        // 向服务器请求信息
        string httpServerAddress = UIMgr.Instance.titlePanel.httpServerAddress;
        // isLocalServer switches all three requests to the local host address.
        if (UIMgr.Instance.titlePanel.isLocalServer)
        {
            httpServerAddress = UIMgr.Instance.titlePanel.localHttpServerAddress;
        }

        // 服务器列表
        {
            using WWW www = new WWW("http://" + httpServerAddress + "/TrainerStory/ServerList.txt");
            yield return www;

            if (www.error != null)
            {
                UIMgr.Instance.modal_Disconnect.Show("请检查网络是否已经连接。");
                yield break;
            }

            // The trimmed text is parsed as a ServerInfo list, which TP_OperationFrame and
            // TP_SelectServerFrame read later.
            List<ServerInfo> list = Tools.ToObject<List<ServerInfo>>(www.text.Trim());
            GameData_Whole.Instance.SetServerInfoList(list);
        }

        // 公告
        {
            using WWW www = new WWW("http://" + httpServerAddress + "/TrainerStory/Notice.txt");
            yield return www;

            if (www.error != null)
            {
                UIMgr.Instance.modal_Disconnect.Show("请检查网络是否已经连接。");
                yield break;
            }

            // TP_OperationFrame's OnEnable compares this notice with the saved copy to decide
            // whether to pop it up.
            GameData_Whole.Instance.SetNotice(www.text.Trim());
        }

        // 下载链接
        {
            using WWW www = new WWW("http://" + httpServerAddress + "/TrainerStory/DownloadURL.txt");
            yield return www;

            if (www.error != null)
            {
                UIMgr.Instance.modal_Disconnect.Show("请检查网络是否已经连接。");
                yield break;
            }

            GameData_Whole.Instance.SetDownloadURL(www.text.Trim());
        }

        slider_progress.DOValue(1, 0.01f).SetEase(Ease.Linear);
        UIMgr.NumRoll(text_progress, 0, 100, 0.01f, "%");

        yield return new WaitForSeconds(0.01f);
        // Fades the canvas group out over 0.2 s before handing over to the operation frame.
        cg.DOFade(0, 0.2f);

        yield return new WaitForSeconds(0.2f);
        UIMgr.Instance.titlePanel.operationFrame.Show();
        Hide();
    }
}
