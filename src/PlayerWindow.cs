/*
 * Builds the player profile window. PW_PlayerFrame shows identity, battle power, stamina bars,
 * attributes, play time and experience, and redraws all of it whenever a player property event or
 * a level-up arrives while it is active. PlayerWindow fades and slides in the large head portrait
 * on enable, and switches between the profile frame and the talent frame through toggles. The
 * level-up button checks experience and the level cap locally before sending the request; the
 * Player_UpLv event that follows plays the effect and reports the level to the ranking.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using DG.Tweening;
using Module_Lib.Whole;

public class PW_PlayerFrame : MonoBehaviour
{
    public Text text_id;
    public Text text_name;
    public Text text_lv;
    public Text text_job;
    public Text text_spouse;
    public Text text_family;
    public Text text_battlePower;

    public Slider slider_phy;
    public Text text_phy;
    public Slider slider_Vitality;
    public Text text_Vitality;
    public Text text_Inte;
    public Text text_Machop;
    public Text text_Charm;
    public Text text_GameTime;

    public Slider slider_exp;
    public Text text_exp;

    /// <summary>
    /// Slider tweens are kept so that each UpdateUI can kill a running animation before starting a
    /// new one.
    /// </summary>
    private Tweener tw_phy;
    private Tweener tw_vitality;
    private Tweener tw_exp;

    private void OnEnable()
    {
        // Every property event leads to the same full redraw; the listeners exist only while the
        // frame is active, and the UpdateUI call at the end fills the frame immediately.
        Event.Add(EventCode.Player_AddLv, EventCall_AddPlayerProperty);
        Event.Add(EventCode.Player_AddPhy, EventCall_AddPlayerProperty);
        Event.Add(EventCode.Player_AddMaxPhy, EventCall_AddPlayerProperty);
        Event.Add(EventCode.Player_AddVitatlity, EventCall_AddPlayerProperty);
        Event.Add(EventCode.Player_AddMaxVitality, EventCall_AddPlayerProperty);
        Event.Add(EventCode.Player_AddCharm, EventCall_AddPlayerProperty);
        Event.Add(EventCode.Player_AddSkin, EventCall_AddPlayerProperty);
        Event.Add(EventCode.Player_AddInte, EventCall_AddPlayerProperty);
        Event.Add(EventCode.Player_AddMachop, EventCall_AddPlayerProperty);
        Event.Add(EventCode.Player_AddExp, EventCall_AddPlayerProperty);
        Event.Add(EventCode.Player_AddHead, EventCall_AddPlayerProperty);
        Event.Add(EventCode.Player_UpLv, EventCall_UpLv);
        
        UpdateUI();
    }

    private void OnDisable()
    {
        Event.Remove(EventCode.Player_AddLv, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.Player_AddPhy, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.Player_AddMaxPhy, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.Player_AddVitatlity, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.Player_AddMaxVitality, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.Player_AddCharm, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.Player_AddSkin, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.Player_AddInte, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.Player_AddMachop, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.Player_AddExp, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.Player_AddHead, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.Player_UpLv, EventCall_UpLv);
    }

    private void UpdateUI()
    {
        // Killing first stops a quick second refresh from leaving two tweens driving the same
        // slider.
        tw_phy.Kill();
        tw_vitality.Kill();
        tw_exp.Kill();

        var player = GameData_Player.Instance.Player;
        var maxLvExp = LocalData_Player.Instance.GetPlayerUpLvExp(player.Lv);

        text_id.text = player.Id.ToString();
        text_name.text = player.Name;
        text_lv.text = player.Lv.ToString();
        text_job.text = LocalData_Player.Instance.GetJobName(player.Job);
        text_spouse.text = player.SpouseName;
        text_family.text = player.FamilyName;

        // Battle power is computed from the whole pet list rather than read from a stored player
        // value.
        var battlePower = Whole_Player.GetBattlePower(GameData_Pet.Instance.GetPetList());
        text_battlePower.text = battlePower.ToString();

        // From level 15 on, a battle power above the last recorded one is stored and sent to the
        // ranking, so only new highs are sent.
        if (player.Lv >= 15)
        {
            if (battlePower > GameData_Ranking.Instance.LastBattlePower)
            {
                GameData_Ranking.Instance.LastBattlePower = battlePower;
                Cmd_Ranking.Join_PlayerBattlePower(battlePower);
            }
        }

        // The bar animates over half a second to the ratio; 30 of 120 phy gives 0.25. The float
        // cast keeps integer division from turning that into 0.
        tw_phy = slider_phy.DOValue((float)player.Phy / player.GetMaxPhy(), 0.5f);
        text_phy.text = player.Phy + "/" + player.GetMaxPhy();

        tw_vitality = slider_Vitality.DOValue((float)player.Vitality / player.GetMaxVitality(), 0.5f);
        text_Vitality.text = player.Vitality + "/" + player.GetMaxVitality();

        text_Inte.text = player.Inte.ToString();
        text_Machop.text = player.Machop.ToString();
        text_Charm.text = player.Charm.ToString();

        text_GameTime.text = Tools.SecondToString(GameData_Player.Instance.PlayerRecord.TotalGameTime, (int)Tools.SecondFormat.HourMinute);

        // The experience ratio uses the requirement for the player's current level.
        tw_exp = slider_exp.DOValue((float)player.Exp / maxLvExp, 0.5f);
        text_exp.text = player.Exp + "/" + maxLvExp;
    }

    #region 方法

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    #endregion

    #region 按钮事件

    /// <summary>
    /// Checks happen locally in order: too little experience is reported first, then the level 150
    /// cap; Cmd_Player.UpLv is sent only when both checks pass.
    /// </summary>
    public void OnUpLvButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        var player = GameData_Player.Instance.Player;
        var maxExp = LocalData_Player.Instance.GetPlayerUpLvExp(player.Lv);

        if (player.Exp < maxExp)
        {
            Prompt.Instance.ShowMessage("角色经验不足");
            return;
        }

        if (player.Lv >= 150)
        {
            Prompt.Instance.ShowMessage("角色等级已达到最高等级");
            return;
        }

        Cmd_Player.UpLv();
    }

    #endregion

    #region 事件监听

    private void EventCall_AddPlayerProperty(ExitGames.Client.Photon.EventData eventData)
    {
        UpdateUI();
    }

    private void EventCall_UpLv(ExitGames.Client.Photon.EventData eventData)
    {
        // Plays the effect at the screen centre, redraws the frame, then reports the player level
        // to the ranking.
        var pos = new Vector3(Screen.width / 2, Screen.height / 2);
        EffectMgr.Instance.CreateTextEffect(TextEffectType.UpLv,  pos);
        UpdateUI();
        Cmd_Ranking.Join_PlayerLv();
    }

    #endregion
}

public class PW_PlayerTalentFrame : FrameBase
{

}

public class PlayerTalentSlot : MonoBehaviour
{
    #region 方法

    public void Init()
    {

    }

    #endregion

    #region 按钮事件

    /// <summary>
    /// Plays the button sound and nothing else.
    /// </summary>
    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
    }

    #endregion
}

public class PlayerWindow : WindowBase
{
    public PW_PlayerFrame playerFrame;
    public PW_PlayerTalentFrame playerTalentFrame;

    public Image image_maxHead;

    /// <summary>
    /// Tweens started in OnEnable; OnDisable kills and clears them, so reopening the window does
    /// not stack animations.
    /// </summary>
    private List<Tweener> twList = new List<Tweener>();

    private void OnEnable()
    {
        // Chooses the portrait by skin number from Resources; skin 2 loads MaxHead/MaxHead_2.
        image_maxHead.sprite = Resources.Load<Sprite>("MaxHead/MaxHead_" + GameData_Player.Instance.Player.Skin);
        image_maxHead.gameObject.SetActive(true);

        // Native size is applied before positioning, because the start offset reads sizeDelta.x.
        image_maxHead.SetNativeSize();

        // The portrait starts transparent and shifted right by its own width, then fades to white
        // and slides to x = 0 over one second.
        image_maxHead.color = Color.clear;
        var rect = image_maxHead.rectTransform;
        rect.anchoredPosition = new Vector2(rect.sizeDelta.x, 0);

        twList.Add(image_maxHead.DOColor(Color.white, 1));

        twList.Add(rect.DOAnchorPosX(0, 1));
    }

    private void OnDisable()
    {
        image_maxHead.gameObject.SetActive(false);
        for(int i = 0; i < twList.Count; i++)
        {
            twList[i].Kill();
        }
        twList.Clear();
    }

    #region 按钮事件

    public void OnPlayerToggle(bool isOn)
    {
        // Acts only when the toggle turns on and the frame is not shown, so repeated toggle events
        // do not replay the sound.
        if ( isOn && !playerFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Button2);
            HideAllFrame();
            playerFrame.Show();
        }
    }

    public void OnTalentToggle(bool isOn)
    {
        // Same guard as OnPlayerToggle, applied to the talent frame.
        if (isOn && !playerTalentFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Button2);
            HideAllFrame();
            playerTalentFrame.Show(false);
        }
    }

    private void HideAllFrame()
    {
        playerFrame.Hide();
        playerTalentFrame.Hide(false);
    }

    public void OnCloseButton()
    {
        // Plays the close sound, then hides through the base window.
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    #endregion
}
