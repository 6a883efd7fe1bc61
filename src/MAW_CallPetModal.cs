/*
 * Lets the player summon an egg of one pet department. Show stores the department and sets the
 * title and the bottle colour, which is copied from the magic array window. OnCallPetButton checks
 * for a free egg slot before sending the CallPet command. On a successful response, the returned
 * item becomes a local item, and CallPetAnimation shakes and drains the bottle, then replaces it
 * with the egg's slot and swaps the call button for confirm. OnDisable undoes all of this, so each
 * opening starts from the full bottle.
 */
using DG.Tweening;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MAW_CallPetModal : ModalPanelBase
{
    /// <summary>
    /// Set by Show before UpdateUI reads it, and passed with the CallPet command.
    /// </summary>
    private PetDepartment department;

    public Text text_title;
    public GameObject bottleGo;
    public Image bottleFull;
    public Button btn_Close;
    public Button btn_CallPet;
    public Button btn_Confirm;
    public ItemSlot itemSlot;

    private void OnEnable()
    {
        CmdEvent.Add(Command.CallPet, CmdCall_CallPet);
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.CallPet, CmdCall_CallPet);

        btn_Confirm.gameObject.SetActive(false);
        btn_CallPet.gameObject.SetActive(true);
        itemSlot.Clear();
        itemSlot.gameObject.SetActive(false);
        bottleGo.SetActive(true);
        // Restores the bottle fill that the animation scaled to zero on Y.
        bottleFull.rectTransform.localScale = Vector2.one;
    }

    //显示弹窗
    public void Show(PetDepartment department)
    {
        base.Show();
        this.department = department;
        UpdateUI();
    }

    private void UpdateUI()
    {
        string department_text = LocalData_Pet.Instance.GetPetDepartmentDesc(department);
        text_title.text = "召唤" + department_text + "系精灵蛋";
        bottleFull.color = UIMgr.Instance.magicArrayWindow.bottleFull.color;
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    public void OnCallPetButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        // At least one free egg slot is needed; zero or fewer free slots stop the request with a
        // prompt.
        if (GameData_Knapsack.Instance.GetEggKnapsackSurplusCount() <= 0)
        {
            Prompt.Instance.ShowMessage("你的精灵蛋背包已满，至少需要1个空位");
            return;
        }

        Cmd_MagicHouse.CallPet(department);
    }

    // 召唤精灵蛋的动画
    IEnumerator CallPetAnimation(Item item_egg)
    {
        // Both buttons are disabled for the whole animation so the modal can't be closed and a
        // second call can't be sent mid-sequence.
        btn_Close.interactable = false;
        btn_CallPet.interactable = false;

        //底下开始抖动
        bottleGo.GetComponent<RectTransform>().DOShakePosition(3, 5, 50, 180, false);
        // The fill drains over 2.5 seconds, matching the wait below; the 3-second shake runs half
        // a second past it.
        bottleFull.rectTransform.DOScaleY(0, 2.5f).SetEase(Ease.Linear);
        yield return new WaitForSeconds(2.5f);

        Vector3 pos = bottleFull.transform.position;
        // The effect spawns 50 units above the bottle fill's position.
        pos.y = pos.y + 50;
        EffectMgr.Instance.CreateEffect(EffectType.Evolution, pos, null);

        bottleGo.SetActive(false);
        itemSlot.gameObject.SetActive(true);
        itemSlot.Init(item_egg, SelectItemSlotCall);
        btn_CallPet.gameObject.SetActive(false);
        btn_Confirm.gameObject.SetActive(true);

        // Interactable is restored even on the now hidden call button, so the button works once
        // OnDisable shows it again.
        btn_CallPet.interactable = true;
        btn_Close.interactable = true;

        Prompt.Instance.ShowMessage("恭喜你召唤出了 <color=#0f0>" + item_egg.Name + "</color>");
    }

    private void SelectItemSlotCall(ItemSlot slot)
    {
        UIMgr.Instance.modal_ItemTips.Show(slot.itemBase, Modal_ItemTips.TipsOperate.None);
    }

    #region 命令回应

    //召唤宠物
    private void CmdCall_CallPet(OperationResponse operationResponse)
    {
        ReturnCode resultCode = (ReturnCode)operationResponse.ReturnCode;
        if (resultCode == ReturnCode.Success)
        {
            Item itemEgg = CmdTools.GetParameters<Item>(operationResponse.Parameters, ParameterCode.Item);

            //服务器发来的是精灵蛋道具的数据，要创建一个本地的道具
            Item itemEggLocal = Logic_Item.Instance.CreateItem(itemEgg);
            StartCoroutine(CallPetAnimation(itemEggLocal));
        }
        else
        {
            Prompt.Instance.ShowReturnCode(resultCode);
        }
    }
    #endregion
}
