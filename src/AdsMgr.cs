/*
 * Wraps Unity Ads behind a scene singleton. Show plays an ad using one shared ShowOptions whose
 * result callback is attached in Awake, and IsReady reports whether an ad can be shown.
 * HandleShowResult turns the outcome into prompt messages, and a finished ad shows a 20-gem reward
 * message.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsMgr : MonoBehaviour
{
    private static AdsMgr _instance;
    public static AdsMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("Mgrs/AdsMgr").GetComponent<AdsMgr>();
            }
            return _instance;
        }
    }

    private ShowOptions options = new ShowOptions();

    void Awake()
    {
        options.resultCallback = HandleShowResult;
    }

    public void Show()
    {
        // Relies on Awake having run first, since that is where the shared options get their
        // result callback.
        Advertisement.Show(options);
    }

    public bool IsReady()
    {
        return Advertisement.IsReady();
    }

    static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Prompt.Instance.ShowMessage("观看广告结束，奖励<color=#0f0>" + 20 + "</color>钻石");
                Prompt.Instance.ShowGetGemMessage(20);
                break;
            case ShowResult.Skipped:
                Prompt.Instance.ShowMessage("广告中断");
                break;
            case ShowResult.Failed:
                Prompt.Instance.ShowMessage("观看广告失败");
                break;
        }
    }
}
