/*
 * Runs the wish draw screen: it shows coin counts and free-draw timers, sends single or ten-draw
 * requests, and plays the drawn items in a result frame. The button handlers check bag space and
 * coin counts, then call Cmd_Wish.Vow. The reply arrives in CmdCall_Vow, which stores the draw
 * type and count, switches from the vow frame to the result frame, starts the VowAnimation
 * coroutine and refreshes the counts. The result frame's repeat button reuses the stored type and
 * count. The coin checks parse the numbers UpdateUI wrote into the labels, so UpdateUI has to run
 * before any button is used.
 */
using DG.Tweening;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using Module_Lib.Whole;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WishWindow : WindowBase
{
    public Text text_ordinary_num;
    public Text text_senior_num;
    public Text text_btn_ordinary;
    public Text text_btn_senior;
    public ItemSlot itemSlotPrefab;
    public CanvasGroup vowFrame;
    public CanvasGroup resultFrame;
    public Transform itemSlotContainer;
    public CanvasGroup buttonGroup;
    public Text text_btn;
    public Image image_btn;
    public Text text_num;
    public CountDownCtl time_FreeOrdinary;
    public CountDownCtl time_FreeSenior;

    /// <summary>
    /// Type and count of the last successful draw as returned by the server; OnVowButton repeats
    /// with them.
    /// </summary>
    private WishType wishType;
    private byte count;
    /// <summary>
    /// Slots currently shown in the result frame. They are destroyed before a new reveal and when
    /// returning to the vow frame.
    /// </summary>
    private List<ItemSlot> itemSlotList = new List<ItemSlot>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.C_Wish_Vow, CmdCall_Vow);
        // Closing stops a running reveal, which would leave the buttons faded out and blocked.
        buttonGroup.alpha = 1;
        buttonGroup.blocksRaycasts = true;
        UpdateUI();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.C_Wish_Vow, CmdCall_Vow);
    }

    private void UpdateUI()
    {
        // Server time, not the local clock, decides whether a free draw is due.
        DateTime nowTime = TimeMgr.Instance.ServerTime;
        Wish wish = GameData_Wish.Instance.GetWish();
        Item ordinaryConsume = GameData_Knapsack.Instance.GetItemByItemId(MainType.Holding, Whole_Wish.OrdinaryConsumeItem.key);
        Item seniorConsume = GameData_Knapsack.Instance.GetItemByItemId(MainType.Holding, Whole_Wish.SeniorConsumeItem.key);

        text_ordinary_num.text = ordinaryConsume != null ? ordinaryConsume.Count.ToString() : "0";
        text_senior_num.text = seniorConsume != null ? seniorConsume.Count.ToString() : "0";

        if (wish != null)
        {
            // A hidden countdown object is what the single-draw handlers treat as free. This
            // branch hides it once the free time has passed, and the completion callback hides it
            // when the timer runs out.
            if (nowTime >= wish.NextFreeOrdinaryTime)
            {
                time_FreeOrdinary.Hide();
                text_btn_ordinary.text = "<color=#0f0>免费</color>";
            }
            else
            {
                text_btn_ordinary.text = "许愿";
                time_FreeOrdinary.Show(wish.NextFreeOrdinaryTime, delegate()
                {
                    text_btn_ordinary.text = "<color=#0f0>免费</color>";
                    time_FreeOrdinary.Hide();
                });
            }

            if (nowTime >= wish.NextFreeSeniorTime)
            {
                time_FreeSenior.Hide();
                text_btn_senior.text = "<color=#0f0>免费</color>";
            }
            else
            {
                text_btn_senior.text = "许愿";
                time_FreeSenior.Show(wish.NextFreeSeniorTime, delegate ()
                {
                    text_btn_senior.text = "<color=#0f0>免费</color>";
                    time_FreeSenior.Hide();
                });
            }
        }
    }

    /// <summary>
    /// The reveal fades out and locks the buttons, sets the repeat button to the stored count and
    /// cost item, and fades out the old slots. It then waits 0.3 s, replaces the old slots with
    /// hidden new ones, and shows one every 0.15 s with a sound and a twinkle effect before
    /// restoring the buttons. Ten items take about 0.3 + 10 × 0.15 + 0.3 = 2.1 s.
    /// </summary>
    private IEnumerator VowAnimation(List<Item> itemList)
    {
        buttonGroup.blocksRaycasts = false;
        buttonGroup.DOFade(0, 0.3f);
        // Any count other than 1 is labelled as a ten-draw.
        text_btn.text = count == 1 ? "许愿" : "许愿10次";
        text_num.text = count == 1 ? "1" : "10";

        if (wishType == WishType.Ordinary)
        {
            image_btn.sprite = Resources.Load<Sprite>("Item/Item_" + Whole_Wish.OrdinaryConsumeItem.key);
        }
        else if (wishType == WishType.Senior)
        {
            image_btn.sprite = Resources.Load<Sprite>("Item/Item_" + Whole_Wish.SeniorConsumeItem.key);
        }

        for (int n = 0; n < itemSlotList.Count; n++)
        {
            itemSlotList[n].cg.DOFade(0, 0.3f);
        }

        // Destruction waits for the 0.3 s fade, so the old slots visibly fade out first.
        yield return new WaitForSeconds(0.3f);

        for (int n = 0; n < itemSlotList.Count; n++)
        {
            Destroy(itemSlotList[n].gameObject);
        }
        itemSlotList.Clear();

        for (int n = 0; n < itemList.Count; n++)
        {
            Item item = Logic_Item.Instance.CreateItem(itemList[n]);

            ItemSlot itemSlot = Instantiate(itemSlotPrefab, itemSlotContainer).GetComponent<ItemSlot>();
            // New slots start invisible and unclickable; the loop below reveals them one at a
            // time.
            itemSlot.cg.alpha = 0;
            itemSlot.cg.blocksRaycasts = false;
            itemSlot.Init(item, ShowItemTips);
            itemSlotList.Add(itemSlot);
        }

        for (int n = 0; n < itemSlotList.Count; n++)
        {
            yield return new WaitForSeconds(0.15f);
            AudioMgr.Instance.PlaySE(SE.Success);
            itemSlotList[n].cg.DOFade(1, 0.15f);
            itemSlotList[n].cg.blocksRaycasts = true;

            EffectMgr.Instance.CreateEffect(EffectType.Twinkle, itemSlotList[n].transform.position);
        }

        buttonGroup.DOFade(1, 0.3f);
        yield return new WaitForSeconds(0.3f);
        // The buttons accept clicks only after their fade-in has finished.
        buttonGroup.blocksRaycasts = true;
    }

    private void ShowItemTips(ItemSlot slot)
    {
        UIMgr.Instance.modal_ItemTips.Show(slot.itemBase, Modal_ItemTips.TipsOperate.None);
    }

    /// <summary>
    /// Cross-fades two frames over 0.3 s, with both blocked from input during the fade. At the end
    /// the outgoing frame is deactivated and its raycast blocking restored, so it accepts input the
    /// next time it is shown.
    /// </summary>
    private void SwitchFrame(CanvasGroup frame, CanvasGroup toFrame)
    {
        frame.blocksRaycasts = false;
        frame.DOFade(0, 0.3f).OnComplete(delegate ()
        {
            frame.gameObject.SetActive(false);
            frame.blocksRaycasts = true;
        });

        toFrame.alpha = 0;
        toFrame.gameObject.SetActive(true);
        toFrame.blocksRaycasts = false;
        toFrame.DOFade(1, 0.3f).OnComplete(delegate ()
        {
            toFrame.blocksRaycasts = true;
        });
    }

    private void GotoVowFrame()
    {
        // Already on the vow frame, so there is nothing to clear or switch.
        if (vowFrame.gameObject.activeSelf)
            return;

        for (int n = 0; n < itemSlotList.Count; n++)
        {
            Destroy(itemSlotList[n].gameObject);
        }
        itemSlotList.Clear();

        SwitchFrame(resultFrame, vowFrame);
    }

    private void GotoResultFrame()
    {
        if (resultFrame.gameObject.activeSelf)
            return;

        SwitchFrame(vowFrame, resultFrame);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    public void OnOrdinaryButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        if (!GameData_Knapsack.Instance.CheckKnapsackSurplust()) return;
        // A draw is free only when UpdateUI or the countdown callback has hidden the timer, and a
        // free draw skips the coin check.
        bool isFree = !time_FreeOrdinary.gameObject.activeSelf;
        if (!isFree && int.Parse(text_ordinary_num.text) < 1)
        {
            Prompt.Instance.ShowMessage("许愿币数量不足");
            return;
        }
        Cmd_Wish.Vow(WishType.Ordinary, isFree, 1);
    }

    public void OnOrdinary10Button()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        if (!GameData_Knapsack.Instance.CheckKnapsackSurplust()) return;
        // Ten-draws are never sent as free and need at least ten coins in the label count.
        if (int.Parse(text_ordinary_num.text) < 10)
        {
            Prompt.Instance.ShowMessage("许愿币数量不足");
            return;
        }
        Cmd_Wish.Vow(WishType.Ordinary, false, 10);
    }

    public void OnSeniorButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        if (!GameData_Knapsack.Instance.CheckKnapsackSurplust()) return;
        bool isFree = !time_FreeSenior.gameObject.activeSelf;
        if (!isFree && int.Parse(text_senior_num.text) < 1)
        {
            Prompt.Instance.ShowMessage("高级许愿币数量不足");
            return;
        }
        Cmd_Wish.Vow(WishType.Senior, isFree, 1);
    }

    public void OnSenior10Button()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        if (!GameData_Knapsack.Instance.CheckKnapsackSurplust()) return;
        if (int.Parse(text_senior_num.text) < 10)
        {
            Prompt.Instance.ShowMessage("高级许愿币数量不足");
            return;
        }
        Cmd_Wish.Vow(WishType.Senior, false, 10);
    }

    public void OnConfirmButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        GotoVowFrame();
    }

    public void OnVowButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        if (!GameData_Knapsack.Instance.CheckKnapsackSurplust()) return;
        // The stored count is mapped to 1 or 10, matching the label VowAnimation set on this
        // button.
        int vowCount = count == 1 ? 1 : 10;
        if (wishType == WishType.Ordinary)
        {
            if (int.Parse(text_ordinary_num.text) < vowCount)
            {
                Prompt.Instance.ShowMessage("许愿币数量不足");
                return;
            }
        }
        else if (wishType == WishType.Senior)
        {
            if (int.Parse(text_senior_num.text) < vowCount)
            {
                Prompt.Instance.ShowMessage("高级许愿币数量不足");
                return;
            }
        }
        // Repeats are always sent as paid, even when a free draw is due.
        Cmd_Wish.Vow(wishType, false, (byte)vowCount);
    }

    private void CmdCall_Vow(OperationResponse operationResponse)
    {
        ReturnCode rc = (ReturnCode)operationResponse.ReturnCode;
        switch (rc)
        {
            case ReturnCode.OK:
                // Type and count are stored before the frame switch and the coroutine, so the
                // reveal and the repeat button reflect this draw.
                List<Simple_Item> itemList = CmdTools.GetParameters<List<Simple_Item>>(operationResponse.Parameters, ParameterCode.ItemList, false);
                wishType = CmdTools.GetParameters<WishType>(operationResponse.Parameters, ParameterCode.Type, false);
                count = CmdTools.GetParameters<byte>(operationResponse.Parameters, ParameterCode.ItemCount, false);

                GotoResultFrame();
                StartCoroutine(VowAnimation(Simple_Item.ToItemList(itemList)));
                // Refreshes coin counts and free timers from game data; non-OK codes change
                // nothing on screen.
                UpdateUI();
                break;
            default:
                break;
        }
    }
}
