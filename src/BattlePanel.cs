/*
 * Plays back a finished battle result as an animated UI sequence. Loading shows the load frame and
 * saves the music that is playing. PlayBattle builds one pet slot for each friendly and enemy pet,
 * keyed by pet Id, then starts LoadingEnd, which completes the load bar and starts PlayRound.
 * PlayRound shows each round number, then runs that round's operations one at a time through
 * PlayOperate, which looks up the acting slot and spawns floating texts and effects. Waits and
 * tweens are divided by playSpeed, and Hide destroys the slots and restores the saved music.
 */
using DG.Tweening;
using Module_Lib.Define;
using Module_Lib.Simple;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattlePanel : PanelBase
{
    public CanvasGroup loadFrame;

    public Slider slider_load;
    public Text text_load;

    public Image battleBG;

    public Image setSpeedButtonImage;
    public List<Sprite> setSpeedButtonSpriteList;

    public Text text_round;

    public GameObject battlePetSlotPrefab;
    public GameObject hutTextPrefab;

    public Transform friendsPetContainer;
    public Transform enemyPetContainer;
    public Transform effectContainer;

    /// <summary>
    /// Holds the slots of both sides keyed by pet Id. Dictionary.Add throws if two pets share an
    /// Id, and PlayOperate throws if an operation names an Id that is not here. Hide empties it so
    /// the next battle can reuse the Ids.
    /// </summary>
    private Dictionary<long, BattlePetSlot> battlePetSlotDict = new Dictionary<long, BattlePetSlot>();

    private BattleResult result;
    private BGM oldBGMIndex;
    /// <summary>
    /// The round and operation handles are kept so OnPassButton can stop whatever is running.
    /// </summary>
    private Coroutine playRound;
    private Coroutine playOperate;

    /// <summary>
    /// Resting anchored position of the round label, captured in Awake; PlayRound and OnPassButton
    /// move the label back to it.
    /// </summary>
    private Vector2 text_round_pos;

    /// <summary>
    /// OnSetSpeedButton switches this between 1 and 2. Each wait and tween divides its duration by
    /// the value current when it is created, so a change applies from the next step.
    /// </summary>
    [HideInInspector] public float playSpeed = 1f;

    /// <summary>
    /// Copy music that was playing when Loading ran. BGM.None means there was none, and Hide
    /// restarts it only otherwise.
    /// </summary>
    private BGM copyBGM;

    private void Awake()
    {
        text_round_pos = text_round.rectTransform.anchoredPosition;
    }

    // 加载战斗
    public void Loading()
    {
        Show(true);

        loadFrame.alpha = 1f;
        loadFrame.transform.localScale = Vector3.one;
        loadFrame.gameObject.SetActive(true);

        slider_load.value = 0;
        text_load.text = "0%";

        // Both tracks are saved before the music is silenced, so Hide can restore them.
        copyBGM = AudioMgr.Instance.ThisCopyBGM;
        if (copyBGM != BGM.None)
            AudioMgr.Instance.StopCopyBGM();

        oldBGMIndex = AudioMgr.Instance.ThisBGM;
        AudioMgr.Instance.PlayBGM(BGM.None);
    }

    // 加载完毕后开始战斗
    private IEnumerator LoadingEnd()
    {
        UIMgr.NumRoll(text_load, 0, 100, 0.3f, "%");
        slider_load.DOValue(1, 0.3f).SetEase(Ease.Linear);
        // Waits for the 0.3 s bar fill before fading the frame.
        yield return new WaitForSeconds(0.3f);

        loadFrame.DOFade(0, 0.3f).SetEase(Ease.InCubic);
        // Rounds start while the frame is still fading; the frame is switched off a second later.
        playRound = StartCoroutine(PlayRound());

        yield return new WaitForSeconds(1f);
        loadFrame.gameObject.SetActive(false);
    }

    // 播放战斗
    public void PlayBattle(BattleResult result)
    {
        this.result = result;

        // 加载背景图
        this.battleBG.sprite = Resources.Load<Sprite>("BattleBG/BattleBG_" + result.bg);

        // 加载精灵
        for (int i = 0; i < result.friendsPetList.Count; ++i)
        {
            Simple_Pet simplePet = result.friendsPetList[i];
            string name = LocalData_Pet.Instance.GetPetName(simplePet.Race, simplePet.Phases);
            var slot = Instantiate(battlePetSlotPrefab, friendsPetContainer).GetComponent<BattlePetSlot>();
            slot.Init(simplePet, name);
            battlePetSlotDict.Add(simplePet.Id, slot);
        }

        for (int i = 0; i < result.enemyPetList.Count; ++i)
        {
            Simple_Pet simplePet = result.enemyPetList[i];
            string name = string.Empty;
            // PvE and boss battles name enemies from the monster table.
            if (result.battleType == BattleType.PvE || result.battleType == BattleType.Boss)
            {
                // The monster id is the pet Id cast to int, then divided by 100 with integer
                // division; for example, Id 12345 gives monster 123.
                name = LocalData_Monster.Instance.GetMonster((int)simplePet.Id / 100).Name;
            }
            else
            {
                name = LocalData_Pet.Instance.GetPetName(simplePet.Race, simplePet.Phases);
            }
            var slot = Instantiate(battlePetSlotPrefab, enemyPetContainer).GetComponent<BattlePetSlot>();
            slot.Init(simplePet, name);
            battlePetSlotDict.Add(simplePet.Id, slot);
        }

        // 加载完成拉
        StartCoroutine(LoadingEnd());
    }

    public void Hide()
    {
        Hide(true);

        // With the handles dropped, a later OnPassButton has nothing to stop.
        result = null;
        playRound = null;
        playOperate = null;

        foreach (var item in battlePetSlotDict)
        {
            Destroy(item.Value.gameObject);
        }
        battlePetSlotDict.Clear();

        AudioMgr.Instance.PlayBGM(oldBGMIndex);
        if (copyBGM != BGM.None)
            AudioMgr.Instance.PlayCopyBGM(copyBGM);
    }

    // 播放回合
    private IEnumerator PlayRound()
    {
        AudioMgr.Instance.PlayBGM((BGM)result.bgm);

        for (int i = 0; i < result.roundList.Count; ++i)
        {
            text_round.text = (i + 1).ToString();
            Color textColor = text_round.color;
            textColor.a = 0f;
            text_round.color = textColor;
            // Each round the label restarts at screen centre at zero alpha, then shrinks from font
            // size 350 to 30 while fading in; at speed 2 both tweens take 0.75 s.
            text_round.transform.position = new Vector3(Screen.width / 2, Screen.height / 2);
            text_round.DOFade(1f, 1.5f / playSpeed).SetEase(Ease.InCubic);
            DOTween.To(x => text_round.fontSize = (int)x, 350, 30f, 1.5f / playSpeed).SetEase(Ease.InCubic);

            // After 1.3 s at speed 1 the label flies back to its resting position over 1 s, so a
            // round intro lasts 2.3 s at speed 1 and 1.15 s at speed 2.
            yield return new WaitForSeconds(1.3f / playSpeed);
            text_round.rectTransform.DOAnchorPos(text_round_pos, 1f / playSpeed).SetEase(Ease.InOutQuint);
            yield return new WaitForSeconds(1f / playSpeed);

            BattleRound round = result.roundList[i];
            for (int j = 0; j < round.operateList.Count; ++j)
            {
                BattleRoundOperate operate = round.operateList[j];

                // Yielding the stored Coroutine runs operations strictly in order, and the handle
                // stays available to OnPassButton.
                this.playOperate = StartCoroutine(PlayOperate(operate));
                yield return playOperate;
            }
        }

        // The music stops and the result modal opens only after the last round; OnPassButton does
        // the same early.
        AudioMgr.Instance.PlayBGM(BGM.None);
        UIMgr.Instance.modal_BattleResult.Show(result);
    }

    // 播放每一步的操作
    private IEnumerator PlayOperate(BattleRoundOperate operate)
    {
        // Throws if the operation names a pet Id with no slot.
        var slot = this.battlePetSlotDict[operate.id];
        switch (operate.type)
        {
            // 主动技能
            case BattleOperateType.UseActive:
                int skillId = operate.key;
                CreateHutText(slot.transform.position, LocalData_PetSkill.Instance.GetActiveSkill(skillId).Name, HutType.UseActiveSkill);
                AudioMgr.Instance.PlaySE(SE.Battle_Action);
                // 播放精灵移动
                yield return StartCoroutine(slot.PlayAnimation_ActiveSkill());
                break;
            // 伤害
            case BattleOperateType.Damage:
                int damageSkillId = operate.key;
                int damage = operate.value;
                // Any nonzero value2 counts as a critical hit.
                bool isCrit = operate.value2 == 0 ? false : true;
                PetActiveSkill skill = LocalData_PetSkill.Instance.GetActiveSkill(damageSkillId);

                if (isCrit)
                    CreateHutText(slot.transform.position, "暴击 " + damage + " 点伤害！", HutType.DamageCtit);
                else
                    CreateHutText(slot.transform.position, damage.ToString(), HutType.Damage);
                // The damage animation is not awaited; the step waits a fixed 0.5 s at speed 1, or
                // 0.25 s at speed 2.
                StartCoroutine(slot.PlayAnimation_Damage(damage));
                yield return new WaitForSeconds(0.5f / playSpeed);
                break;
            //普通攻击
            case BattleOperateType.Normal:
                break;
            //被动效果
            case BattleOperateType.Passive:
                // Only the two revenge results show anything; other passive keys just get the
                // closing pause.
                switch ((PassiveResultType)operate.key)
                {
                    // 复仇掉血
                    case PassiveResultType.Revenge:
                    case PassiveResultType.FRevenge:
                        int value = operate.value;
                        CreateHutText(slot.transform.position, "受到 " + value + " 点复仇伤害!", HutType.Damage);
                        StartCoroutine(slot.PlayAnimation_Damage(value));
                        break;
                }
                break;
            // 增加buff
            case BattleOperateType.AddBuff:
                int addBuffId = operate.key;
                slot.AddBuff(addBuffId);

                string buffMsg = string.Empty;
                // Buff ids other than these four leave the message empty, but a text object is
                // still created.
                switch ((Buff)addBuffId)
                {
                    case Buff.Vertigo:
                        buffMsg = "眩晕了";
                        break;
                    case Buff.Sleep:
                        buffMsg = "睡着了";
                        break;
                    case Buff.Pithy:
                        buffMsg = "麻痹了";
                        break;
                    case Buff.Poisoning:
                        buffMsg = "中毒了";
                        break;
                }

                CreateHutText(slot.transform.position, buffMsg, HutType.Prompt);
                break;
            // 移除buff
            case BattleOperateType.RemoveBuff:
                int removeBuffId = operate.key;
                slot.RemoveBuff(removeBuffId);

                string removeBuffMsg = string.Empty;
                switch ((Buff)removeBuffId)
                {
                    case Buff.Vertigo:
                        removeBuffMsg = "眩晕解除了";
                        break;
                    case Buff.Sleep:
                        removeBuffMsg = "清醒了";
                        break;
                    case Buff.Pithy:
                        removeBuffMsg = "麻痹解除了";
                        break;
                    case Buff.Poisoning:
                        removeBuffMsg = "中毒消失了";
                        break;
                }

                CreateHutText(slot.transform.position, removeBuffMsg, HutType.Prompt);
                break;
            // Miss
            case BattleOperateType.Dodge:
                int dodgeSkillId = operate.key;
                PetActiveSkill dodgeSkill = LocalData_PetSkill.Instance.GetActiveSkill(dodgeSkillId);

                var ctl = Instantiate(Resources.Load<GameObject>("Prefab/Effect/Effect_" + dodgeSkill.EffectId), effectContainer).GetComponent<EffectCtl>();
                ctl.transform.position = slot.transform.position;
                // Waits for the whole effect, frame count times frame interval; for example, 10
                // frames at 0.05 s take 0.5 s, or 0.25 s at speed 2.
                yield return new WaitForSeconds(ctl.spriteList.Count * ctl.interval / playSpeed);
                CreateHutText(slot.transform.position, "Miss", HutType.Dodge);

                AudioMgr.Instance.PlaySE(SE.Battle_Miss);
                break;
            // 死亡
            case BattleOperateType.Die:
                // The death animation runs without being awaited.
                StartCoroutine(slot.PlayAnimation_Die());
                break;
            // 增加ap
            case BattleOperateType.AddAP:
                short ap = (short)operate.value;
                slot.AddAP(ap);
                // yield break skips the closing pause, so an AP change takes no playback time.
                yield break;
        }
        // Every case except AddAP ends with this pause: 0.2 s at speed 1, 0.1 s at speed 2.
        yield return new WaitForSeconds(0.2f / playSpeed);
    }

    private void CreateHutText(Vector3 pos, string text, HutType type)
    {
        var tran = Instantiate(hutTextPrefab, effectContainer).transform;
        tran.position = pos;
        // The floating text gets the current speed, so its own animation scales with playback.
        tran.GetComponent<HutText>().Play(text, type, playSpeed);
    }

    public void OnSetSpeedButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // Switches between speeds 1 and 2, with sprite 0 for normal and sprite 1 for double speed;
        // any other value is left unchanged.
        if (playSpeed == 1f)
        {
            playSpeed = 2f;
            setSpeedButtonImage.sprite = setSpeedButtonSpriteList[1];
        }
        else if (playSpeed == 2f)
        {
            playSpeed = 1f;
            setSpeedButtonImage.sprite = setSpeedButtonSpriteList[0];
        }
    }

    public void OnPassButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // Below level 30 the player only gets a prompt, and the battle keeps playing.
        if (GameData_Player.Instance.Player.Lv < 30)
        {
            Prompt.Instance.ShowMessage("达到<color=#0f0>30级</color>以上的玩家才可以使用跳过战斗按钮哦！");
            return;
        }

        // Stopping both coroutines ends further operations. The label is then snapped back to its
        // resting position and scale, because the round intro may have been cut off mid-move.
        if (playRound != null)
            StopCoroutine(playRound);
        if (playOperate != null)
            StopCoroutine(playOperate);

        text_round.rectTransform.anchoredPosition = text_round_pos;
        text_round.transform.localScale = Vector2.one;

        AudioMgr.Instance.PlayBGM(BGM.None);

        UIMgr.Instance.modal_BattleResult.Show(this.result);
    }
}
