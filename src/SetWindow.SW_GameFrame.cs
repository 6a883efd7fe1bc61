using UnityEngine;
using UnityEngine.SceneManagement;
using Module_Lib.Define;

public class SW_GameFrame : FrameBase
{
    public SW_SetLanguageModal setLanguageModal;
    public SW_ModifyPwdModal modifyPwdModal;

    public void OnLanguageButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        setLanguageModal.Show();
    }

    public void OnEditPasswordButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        modifyPwdModal.Show();
    }

    /// <summary>
    /// Disconnect first so the reloaded main scene starts without the old connection; the game data
    /// and handlers are cleared as Modal_Disconnect does, so the next account starts empty.
    /// </summary>
    public void OnSwitchUserButton()
    {
        PhotonEngine.Instance.Disconnect(true);
        GameMgr.Instance.ClearGameData();
        SceneManager.LoadScene("Main");
    }

    public void OnQuitButton()
    {
        Application.Quit();
    }
}
