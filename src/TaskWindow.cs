/*
 * Lists daily, weekly or monthly tasks and shows the details and rewards of the selected one. A
 * period toggle loads its list from GameData_Task and calls UpdateUI. UpdateUI sorts the list by
 * state, creates a slot per task and selects the first visible one. Selecting a slot fills the
 * info panel through ShowTaskInfo and stores that task for OnReceiveButton. Show forces the daily
 * tab, and Hide destroys the slots and forgets the list and selection before fading out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;
using UnityEngine.UI;
using DG.Tweening;

public class TaskWindow : WindowBase
{
    public Toggle toggle;
    public GameObject taskSlotPrefab;
    public GameObject itemSlotPrefab;
    public RectTransform taskContainer;
    public GameObject infoFrame;
    public Text text_info;
    public Text text_targetInfo;
    public RectTransform rewardContainer;
    public Slider slider_progress;
    public Text text_progress;
    public GameObject button_receive;
    public GameObject receiceIcon;
    public Text text_exp;
    public GoldFrame goldFrame;

    /// <summary>
    /// The task whose details are shown. OnReceiveButton and CmdCall_Receice both read it, so
    /// ShowTaskInfo must set it first.
    /// </summary>
    Task task;

    List<ItemSlot> rewardList = new List<ItemSlot>();
    List<Task> taskList = new List<Task>();
    List<TaskSlot> taskSlotList = new List<TaskSlot>();

    void OnEnable()
    {
        CmdEvent.Add(Command.TaskReceive, CmdCall_Receice);
    }

    void OnDisable()
    {
        CmdEvent.Remove(Command.TaskReceive, CmdCall_Receice);
    }

    public override void Show()
    {
        base.Show();

        // Setting isOn raises the toggle's value-changed event only when the value changes, so
        // when the toggle is already on the daily list is loaded directly.
        if (toggle.isOn)
        {
            OnDayToggle(true);
        }
        else
        {
            toggle.isOn = true;
        }
    }

    public override void Hide()
    {
        ClearSlot();
        taskList = new List<Task>();
        HideTaskInfo();
        task = null;
        base.Hide();
    }

    public void UpdateUI()
    {
        ClearSlot();
        infoFrame.SetActive(false);
        // OrderBy is a stable sort on the State enum's value, so tasks keep their relative order
        // within each state.
        taskList = taskList.OrderBy(x => x.State).ToList();

        int visibleCount = 0;
        int firstVisibleIndex = -1;
        for (int i = 0; i < taskList.Count; i++)
        {
            TaskSlot taskSlot = Instantiate(taskSlotPrefab, taskContainer).GetComponent<TaskSlot>();
            // Init reports whether the slot is shown. Every slot is still added to taskSlotList,
            // so firstVisibleIndex points to the same task in taskList and taskSlotList.
            if (taskSlot.Init(taskList[i], SelectButtonCall))
            {
                if (firstVisibleIndex == -1)
                {
                    firstVisibleIndex = i;
                }
                visibleCount++;
            }
            taskSlotList.Add(taskSlot);
        }

        // Two slots per 100-unit row, plus 15. Five visible tasks give (4 / 2 + 1) * 100 + 15 =
        // 315, and zero give 115, because -1 / 2 truncates to 0.
        taskContainer.sizeDelta = new Vector2(0, ((visibleCount - 1) / 2 + 1) * 100 + 15);

        HideTaskInfo();

        if (taskSlotList.Count > 0 && firstVisibleIndex >= 0)
        {
            SelectButtonCall(taskSlotList[firstVisibleIndex]);
        }
    }

    void ShowTaskInfo(Task task)
    {
        infoFrame.SetActive(true);
        this.task = task;

        //奖励物品初始化
        for (int i = 0; i < rewardList.Count; i++)
        {
            Destroy(rewardList[i].gameObject);
        }
        rewardList.Clear();

        button_receive.SetActive(false);
        slider_progress.gameObject.SetActive(false);
        receiceIcon.SetActive(false);

        text_info.text = task.Info;
        text_targetInfo.text = task.TargetInfo;

        // Finish shows the receive button and Get shows the received icon. Any other state shows
        // progress: 3 of 10 done gives 0.3 and "3/10", and the float cast prevents integer
        // division.
        if (task.State == TaskState.Finish)
        {
            button_receive.SetActive(true);
        }
        else if (task.State == TaskState.Get)
        {
            receiceIcon.SetActive(true);
        }
        else
        {
            slider_progress.gameObject.SetActive(true);
            slider_progress.value = (float)task.FinishCount / task.NeedCount;
            text_progress.text = task.FinishCount + "/" + task.NeedCount;
        }

        var list = KeyValue.ToList(task.R_Item);
        for (int i = 0; i < list.Count; i++)
        {
            // Count is set on the object that Clone returns, not on the one that GetItem returns.
            Item item = LocalData_Item.Instance.GetItem(list[i].key).Clone();
            item.Count = list[i].value;

            ItemSlot itemSlot = Instantiate(itemSlotPrefab, rewardContainer).GetComponent<ItemSlot>();
            itemSlot.Init(item, SelectItemSlotCall);
            rewardList.Add(itemSlot);
        }

        // Each reward adds 70 to the row width, plus 20, so three rewards give 230.
        rewardContainer.sizeDelta = new Vector2(list.Count * 70 + 20, 0);


        text_exp.text = Logic_Item.Instance.ConverGem(task.R_Exp);
        goldFrame.SetValue(task.R_Gold, false, 0.3f);
    }

    void HideTaskInfo()
    {
        infoFrame.SetActive(false);
        for (int i = 0; i < rewardList.Count; i++)
        {
            Destroy(rewardList[i].gameObject);
        }
        rewardList.Clear();
    }

    void SelectItemSlotCall(ItemSlot itemSlot)
    {
        UIMgr.Instance.modal_ItemTips.Show(itemSlot.itemBase, Modal_ItemTips.TipsOperate.None);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    void ClearSlot()
    {
        for (int i = 0; i < taskSlotList.Count; i++)
        {
            Destroy(taskSlotList[i].gameObject);
        }
        taskSlotList.Clear();
    }

    void SelectButtonCall(TaskSlot slot)
    {
        // Every slot is deselected first, so the chosen slot is the only one left selected.
        for (int i = 0; i < taskSlotList.Count; i++)
        {
            taskSlotList[i].SelectCancel();
        }

        slot.Select();

        ShowTaskInfo(slot.task);
    }

    public void OnReceiveButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        // The knapsack check runs before the request, and nothing is sent if it fails.
        if(!GameData_Knapsack.Instance.CheckKnapsackSurplust())
        {
            return;
        }
        Cmd_Task.Receive(task.Type, task.Id);
    }

    public void OnDayToggle(bool on)
    {
        // Events with on set to false are ignored, so a period change reloads the list once.
        if (on)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            taskList = GameData_Task.Instance.GetTaskList(TaskType.Day);
            UpdateUI();
        }
    }

    public void OnWeekToggle(bool on)
    {
        if (on)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            taskList = GameData_Task.Instance.GetTaskList(TaskType.Week);
            UpdateUI();
        }
    }

    public void OnMonthToggle(bool on)
    {
        if (on)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            taskList = GameData_Task.Instance.GetTaskList(TaskType.Month);
            UpdateUI();
        }
    }

    void CmdCall_Receice(OperationResponse operationResponse)
    {
        // Non-success replies change nothing on screen.
        if (operationResponse.ReturnCode == (int)ReturnCode.Success)
        {
            // Redraws the panel for the same task and refreshes each slot, then shows the
            // completion text effect at the centre of the screen.
            ShowTaskInfo(task);
            for (int i = 0; i < taskSlotList.Count; i++)
            {
                taskSlotList[i].UpdateUI();
            }
            EffectMgr.Instance.CreateTextEffect(TextEffectType.CompleteTasks, new Vector3(Screen.width / 2, Screen.height / 2));
        }
    }
}
