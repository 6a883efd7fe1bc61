/*
 * One reward cell in the daily sign-in grid. Init takes the reward from the first entry of itemArr
 * and sets the frame, icon and count. It marks the cell as received when the sign-in count is past
 * the cell's day within a 30-day cycle. SignWindow turns on the pulsing activeMask for the cell
 * that can be claimed, and OnButton either signs in for that cell or shows the item tip.
 */
using UnityEngine;
using UnityEngine.UI;
using Module_Lib.Define;

public class SignSlot : MonoBehaviour
{
    public RedPoint redPoint;
    public CanvasGroup activeMask;
    public GameObject receiveMask;
    public Image image_frame;
    public Image image_icon;
    public Text text_count;
    public Text text_lv;
    public Button btn;

    float time;

    Item item;

    public void Init(DaySignProperty daySignProperty)
    {
        var list = KeyValue.ToList(daySignProperty.itemArr);

        item = Logic_Item.Instance.CreateItem(new Item() { ItemId = list[0].key, Count = list[0].value });

        image_frame.sprite = Resources.Load<Sprite>("UI/ItemSlotFrame/ItemSlotFrame_" + item.Quality);
        if (item.Type == MainType.Pet)
        {
            image_icon.sprite = Resources.Load<Sprite>("Pet/" + item.Icon + "/M48_101");
        }
        else
        {
            image_icon.sprite = Resources.Load<Sprite>("Item/Item_" + item.Icon);
        }

        text_count.text = item.Count > 1 ? Logic_Item.Instance.ConverCount(item.Count) : string.Empty;

        DaySign daySign = GameData_Activity.Instance.DaySign;

        // Days and day are both taken modulo 30. With 35 days signed, 35 % 30 = 5, so the cell for
        // day 3 is received and disabled, while day 5 stays clickable.
        if(daySign.Days % 30 > daySignProperty.day % 30)
        {
            receiveMask.SetActive(true);
            btn.interactable = false;
        }
        else
        {
            receiveMask.SetActive(false);
            btn.interactable = true;
        }
    }

    void Update()
    {
        time += Time.deltaTime;
        // The alpha pulses between 0 and 1 and peaks every π seconds.
        activeMask.alpha = Mathf.Abs(Mathf.Sin(time));
    }

    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        if (activeMask.gameObject.activeSelf)
        {
            if(!GameData_Knapsack.Instance.CheckKnapsackSurplust())
            {
                return;
            }
            Cmd_Activity.DaySign();
        }
        else
        {
            UIMgr.Instance.modal_ItemTips.Show(item, Modal_ItemTips.TipsOperate.None);
        }
    }
}
