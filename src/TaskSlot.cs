/*
 * A task list entry. Init stores the task and a click callback, draws the task, and hides the slot
 * and returns false when the player's level is too low for it. UpdateUI redraws the icon, name,
 * stars, red point, complete mask and progress bar from the task. While the slot is selected, the
 * mask_Select overlay pulses. OnButton passes the slot to the callback unless the slot is already
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Module_Lib.Simple;
using Module_Lib.Define;

public class TaskSlot : MonoBehaviour
{
    public Task task;
    public Image image_icon;
    public Text text_name;
    public List<Image> starList;
    public List<Sprite> starSpriteList;
    public GameObject mask_Complete;
    public RedPoint redPoint;
    public CanvasGroup mask_Select;
    public Slider slider_Progress;


    private float timeCount = 1f;

    /// <summary>
    /// 是否显示，满足显示条件。
    /// </summary>
    public bool Init(Task task, System.Action<TaskSlot> e)
    {
        this.task = task;
        this.e = e;
        // The UI is drawn before the level check, so a hidden slot still holds this task's data.
        UpdateUI();

        Player player = GameData_Player.Instance.Player;
        switch (task.TargetType)
        {
            case TaskTargetType.BaoShi_HiddenBox://开启隐藏宝藏。
                // Hidden-box tasks need player level 10; ZhuanSheng tasks with Target1 13 need
                // level 30.
                if (player.Lv < 10)
                {//隐藏宝藏任务，要求人物10级。
                    gameObject.SetActive(false);
                    return false;
                }
                break;
            case TaskTargetType.ZhuanSheng://渡劫;
                if (task.Target1 == 13 && player.Lv < 30)
                {
                    gameObject.SetActive(false);
                    return false;
                }
                break;
        }
        
        return true;
    }





    public void UpdateUI()
    {
        image_icon.sprite = Resources.Load<Sprite>("Task/Task_" + task.Icon);
        text_name.text = task.Name;

        // All stars are reset to sprite 0, then the first task.Star are set to sprite 1. With Star
        // 3 of 5, three are lit, so Star must not exceed starList.Count.
        for (int i = 0; i < starList.Count; i++)
        {
            starList[i].sprite = starSpriteList[0];
        }
        for (int i = 0; i < task.Star; i++)
        {
            starList[i].sprite = starSpriteList[1];
        }

        if (task.State == TaskState.Accepted)
        {
            redPoint.Show();
        }
        else
        {
            redPoint.Hide();
        }

        mask_Complete.SetActive(task.State == TaskState.Complete);

        if (task.State == TaskState.Complete)
        {
            slider_Progress.gameObject.SetActive(false);
        }
        else
        {
            // The bar shows FinishCount / NeedCount, for example 2 of 5 as 0.4.
            slider_Progress.value = (float)task.FinishCount / (float)task.NeedCount;
        }
        
    }

    void Update()
    {
        // Doubling the time makes the selection pulse repeat every π/2 seconds.
        timeCount += Time.deltaTime*2;

        mask_Select.alpha = Mathf.Abs(Mathf.Sin(timeCount));
    }

    private System.Action<TaskSlot> e;

    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // Clicking an already selected slot plays the sound but does not call the callback again.
        if (mask_Select.gameObject.activeSelf)
        {
            return;
        }

        // Resetting to 1 restarts the pulse at about 0.84 alpha.
        timeCount = 1;
        if (e != null)
        {
            e(this);
        }
    }

    public void Select()
    {
        mask_Select.gameObject.SetActive(true);
    }

    public void SelectCancel()
    {
        mask_Select.gameObject.SetActive(false);
    }

}
