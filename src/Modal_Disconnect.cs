/*
 * Disconnect popup that shows a message with an error sound; reset clears game data and reloads
 * the Main scene, and quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Modal_Disconnect : ModalPanelBase
{
	public Text text_info;

	public void Show(string info)
	{
		Show();
		AudioMgr.Instance.PlaySE(SE.Error);
		text_info.text = info;
	}

	public void OnResetButton()
	{
		GameMgr.Instance.ClearGameData();
		SceneManager.LoadScene("Main");
	}

	public void OnQuitButton()
	{
		Application.Quit();
	}
}
