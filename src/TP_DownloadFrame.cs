/*
 * Shown when the server reports a different client version; it offers to open the Android download
 * link in the browser, to quit, or to read the notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class TP_DownloadFrame : FrameBase
{
    public Text text_content;

    public GameObject btn_download;

    public void Show()
    {
        Show(true);
    }

    public void Hide()
    {
        Hide(true);
    }

    public void OnDownloadButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        Application.OpenURL(GameData_Whole.Instance.GetDownloadURL_Android());
        // The button is hidden after one press and the text tells the user to follow progress in
        // the browser.
        btn_download.SetActive(false);
        text_content.text = "正在下载新的客户端...\n请前往浏览器查看下载进度。";
    }

    public void OnQuitButton()
    {
        Application.Quit();
    }

    public void OnNoticeButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.modal_Notice.Show();
    }
}
