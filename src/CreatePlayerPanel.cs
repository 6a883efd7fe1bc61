/*
 * Drives the character-creation screen: one toggle and one large portrait for each character, plus
 * a name-entry flow that asks the server to create the player. Selecting a character fades out the
 * previous portrait and its name, sex and description frames, then slides in the new portrait and
 * chains the name, sex and select-button reveals through tween callbacks. The tween handles are
 * shared, so each new selection, and disabling the panel, first completes and kills them. Server
 * replies arrive through CmdEvent handlers that are registered only while the panel is enabled.
 */
using DG.Tweening;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Whole;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreatePlayerPanel : PanelBase
{
    public List<CPP_PlayerSlot> playerSlotList;

    public List<RectTransform> maxHeadList;

    public CanvasGroup cg_name;
    public CanvasGroup cg_sex;

    public Text text_info;

    public GameObject button_select;

    private Tweener tw_MaxHeadHide;
    private Tweener tw_HideNameFrame;
    private Tweener tw_HideSexFrame;
    private Tweener tw_NewHeadShow;
    private Tweener tw_NewHeadMove;
    private Tweener tw_ShowNameFrame;
    private Tweener tw_ShowSexFrame;
    private Tweener tw_DoText;
    private Tweener tw_HideText;

    /// <summary>
    /// -1 means no character is shown, so HidePlayer has nothing to fade.
    /// </summary>
    public int curPlayerIndex = -1;

    private void OnEnable()
    {
        CmdEvent.Add(Command.User_CreatePlayer, CmdCall_User_CreatePlayer);
        CmdEvent.Add(Command.RequestBaseDataEnd, CmdCall_RequestBaseDataEnd);

        // Toggles are reset before character 0 is selected, so only slot 0 ends up on.
        SetSlotIsOnFalse();

        SetCurPlayer(0);
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.User_CreatePlayer, CmdCall_User_CreatePlayer);
        CmdEvent.Remove(Command.RequestBaseDataEnd, CmdCall_RequestBaseDataEnd);

        ClearAllTweener();

        cg_name.alpha = 0f;
        cg_sex.alpha = 0f;

        button_select.SetActive(false);
        text_info.text = string.Empty;

        // Reset so that the SetCurPlayer in the next OnEnable has no previous portrait to hide.
        curPlayerIndex = -1;
        foreach (var item in maxHeadList)
        {
            item.gameObject.SetActive(false);
        }
    }

    #region 登录
    private void SetSlotIsOnFalse()
    {
        foreach (var item in playerSlotList)
        {
            item.gameObject.SetActive(false);
        }

        foreach (var item in playerSlotList)
        {
            item.GetComponent<Toggle>().isOn = false;
        }

        foreach (var item in playerSlotList)
        {
            item.gameObject.SetActive(true);
        }
    }
    #endregion

    #region 角色
    // 设置角色
    public void SetCurPlayer(int index)
    {
        // Kill(true) completes each tween, so pending OnComplete callbacks run before new tweens
        // replace the handles. HidePlayer must run before curPlayerIndex changes because it reads
        // the old index.
        ClearAllTweener();

        HidePlayer(curPlayerIndex);
        ShowPlayer(index);
        curPlayerIndex = index;

        // This is set after curPlayerIndex, so if the toggle change reaches
        // CPP_PlayerSlot.OnToggle the indices already match and the character is not selected
        // again.
        playerSlotList[index].GetComponent<Toggle>().isOn = true;
    }

    // 清除所有tweener
    private void ClearAllTweener()
    {
        tw_MaxHeadHide.Kill(true);
        tw_HideNameFrame.Kill(true);
        tw_HideSexFrame.Kill(true);
        tw_NewHeadShow.Kill(true);
        tw_NewHeadMove.Kill(true);
        tw_ShowNameFrame.Kill(true);
        tw_ShowSexFrame.Kill(true);
        tw_DoText.Kill(true);
        tw_HideText.Kill(true);
    }

    // 隐藏角色
    private void HidePlayer(int index)
    {
        if (curPlayerIndex != -1)
        {
            var curRect = maxHeadList[curPlayerIndex];
            tw_MaxHeadHide = curRect.GetComponent<CanvasGroup>().DOFade(0, 0.3f).OnComplete(() =>
            {
                curRect.gameObject.SetActive(false);
            });

            tw_HideNameFrame = cg_name.DOFade(0, 0.3f);
            tw_HideSexFrame = cg_sex.DOFade(0, 0.3f);
            tw_HideText = text_info.DOFade(0, 0.3f).OnComplete(() =>
            {
                text_info.color = Color.white;
                text_info.text = string.Empty;
            });

            button_select.SetActive(false);
        }
    }

    // 播放角色
    private void ShowPlayer(int index)
    {
        var newRect = maxHeadList[index];
        newRect.gameObject.SetActive(true);
        // The portrait starts one width to the right and slides to x 0 while fading in over 0.5 s.
        newRect.anchoredPosition = new Vector2(newRect.sizeDelta.x, 0);
        tw_NewHeadShow = newRect.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        tw_NewHeadMove = newRect.DOAnchorPosX(0, 0.5f).OnComplete(() =>
        {
            tw_ShowNameFrame = cg_name.DOFade(1, 0.3f).OnComplete(() =>
            {
                //名字栏结束之后
                //性别栏
                tw_ShowSexFrame = cg_sex.DOFade(1, 0.3f).OnComplete(() =>
                {
                    //性别栏结束之后播放按钮和信息
                    button_select.SetActive(true);
                });
            });


            // The name, sex and description are filled in once the slide ends; the description
            // types at 40 characters per second, so 120 characters take 3 s.
            LocalData_Player.Instance.GetCharacterInfo(index, out string name, out string sex, out string text);
            cg_name.transform.Find("Text").GetComponent<Text>().text = name;
            cg_sex.transform.Find("Text").GetComponent<Text>().text = "性别：" + sex;
            UIMgr.DoText(text_info, text);
            tw_DoText = text_info.DOText(text, text.Length / 40f);
        });
    }

    //获取当前角色
    public int GetCurPlayer()
    {
        return curPlayerIndex;
    }
    #endregion

    #region 输入名字
    public void OnSelectButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        // Input is capped at 6 characters, and InputNameCall receives the entered name.
        UIMgr.Instance.modal_Input.Show("请输入角色名字（2~6个字符）", InputNameCall, 6);
    }

    public void InputNameCall(string name)
    {
        // An invalid name plays an error, shows a prompt and reopens the same input, so the
        // request is sent only once a name passes the check.
        if (Whole_Player.PlayerName(name) != ReturnCode.Correct)
        {
            AudioMgr.Instance.PlaySE(SE.Error);

            Prompt.Instance.ShowMessage("输入的角色名长度需要在2~6个字符之间");
            UIMgr.Instance.modal_Input.Show("请输入角色名字（2~6个字符）", InputNameCall, 6);
        }
        else
            Cmd_User.CreatePlayer(curPlayerIndex, name);
    }
    #endregion

    private void CmdCall_User_CreatePlayer(OperationResponse operationResponse)
    {
        // Return codes other than these two are ignored.
        switch ((ReturnCode)operationResponse.ReturnCode)
        {
            case ReturnCode.Correct:
                AudioMgr.Instance.PlaySE(SE.Success);

                // After creation the client joins, requests base data and then asks for the end
                // marker; that reply reaches CmdCall_RequestBaseDataEnd, which hands the panel to
                // GameMgr.
                Cmd_User.JoinGame();
                GameMgr.Instance.RequestBaseData();
                Cmd_User.RequestBaseDataEnd();
                break;
            case ReturnCode.NameRepeat:
                AudioMgr.Instance.PlaySE(SE.Error);

                Prompt.Instance.ShowMessage("该角色名已被占用了！");
                break;
        }
    }

    private void CmdCall_RequestBaseDataEnd(OperationResponse operationResponse)
    {
        GameMgr.Instance.RequestBaseDataEnd(this);
    }
}
