/*
 * Shows a confirm dialog with the sale's gold total and runs the caller's callback on confirm.
 * OnDisable drops the callback and resets the gold display to zero, so a reopened dialog starts
 * from zero.
 */
using System;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 确认出售道具窗口
/// </summary>
public class KW_ConfirmSellModal : ModalPanelBase
{
    /// <summary>
    /// 金币框架
    /// </summary>
    public GoldFrame goldFrame;

    private Action e_confirm;

    private void OnDisable()
    {
        e_confirm = null;
        goldFrame.SetValue(0, false, 0.3f);
    }

    public void Show(long gold, long gem, Action e_confirm)
    {
        base.Show();

        this.e_confirm = e_confirm;
        goldFrame.SetValue(gold, false, 0.3f);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    public void OnConfirmButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        // The callback runs before Hide, because OnDisable clears e_confirm.
        e_confirm.Invoke();
        Hide();
    }
}
