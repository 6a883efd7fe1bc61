/*
 * Shows the player's VIP level and progress toward the next level, and forwards gem purchase
 * buttons to the server. The BuyGem response handler and the Vip_AddExp event handler are
 * registered while the window is enabled and removed when it is disabled. UpdateUI runs on enable
 * and again on each Vip_AddExp event, so the bar follows experience gained while the window is
 * open. CmdCall_BuyGem only shows a prompt and does not refresh the display itself.
 */
using UnityEngine;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine.UI;
using DG.Tweening;
using ExitGames.Client.Photon;

public class RechargeWindow : WindowBase
{
    public Text text_vipLv;
    public Text text_vipExp;
    public Slider slider_exp;
    public Text text_prompt;
    Tweener tw;

    void OnEnable()
    {
        CmdEvent.Add(Command.BuyGem, CmdCall_BuyGem);
        Event.Add(EventCode.Vip_AddExp, EventCall_Vip_AddExp);
        UpdateUI();
    }

    void OnDisable()
    {
        CmdEvent.Remove(Command.BuyGem, CmdCall_BuyGem);
        Event.Remove(EventCode.Vip_AddExp, EventCall_Vip_AddExp);
    }

    void UpdateUI()
    {
        Vip vip = GameData_Vip.Instance.GetVip();
        VipProperty vipProperty = LocalData_Vip.Instance.GetVipProperty(vip.Lv);

        text_vipLv.text = "VIP " + vip.Lv;

        // An upExp of 0 marks the top level, so the bar is set full and only the raw exp is shown.
        if (vipProperty.upExp == 0)
        {
            text_vipExp.text = vip.Exp.ToString();

            if (tw != null)
            {
                tw.Kill();
            }
            slider_exp.value = 1;
            text_prompt.text = "VIP等级已达到上限";
        }
        else
        {
            text_vipExp.text = vip.Exp + "/" + vipProperty.upExp;

            // Any running tween is killed before a new one starts, so two animations never drive
            // slider_exp at once.
            if (tw != null)
            {
                tw.Kill();
            }

            // Example: Exp 300 with upExp 1000 animates the bar to 0.3 over half a second, and the
            // prompt asks for 700 more gems. The float cast keeps 300/1000 from truncating to 0.
            tw = slider_exp.DOValue((float)vip.Exp / vipProperty.upExp, 0.5f);

            text_prompt.text = "再购买 <color=#00DCFFFF>" + (vipProperty.upExp - vip.Exp) + "</color> 个钻石\n就可以升级到 <color=#0f0>VIP" + (vip.Lv + 1) + "</color>";
        }
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();

    }

    public void OnBuyGemButton(int count)
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        Cmd_Recharge.BuyGem(count);
    }

    void CmdCall_BuyGem(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Success)
        {
            int gemCount = CmdTools.GetParameters<int>(operationResponse.Parameters,ParameterCode.GemCount);
            Prompt.Instance.ShowMessage("充值成功，获得 <color=#0f0>" + gemCount + "</color> 钻石");
        }
        else
        {
            // Every non-success return code gets this same message.
            Prompt.Instance.ShowMessage("该功能未开放");
        }

    }

    void EventCall_Vip_AddExp(EventData eventData)
    {
        UpdateUI();
    }

}
