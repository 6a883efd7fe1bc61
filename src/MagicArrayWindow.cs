/*
 * Runs the magic array screen, which tracks a shared MP pool and five department bottles. MP can
 * be injected into the selected department, and a pet can be called once that bottle is full. On
 * enable the window copies the server MP, draws it, and asks the server to recover MP. After that,
 * Update raises the displayed value by one each second, up to 30000. Injection and pet calls are
 * requests, and their replies refresh the view from GameData_MagicHouse. Update also spins the
 * circle and spawns a fading ring every 5 s.
 */
using DG.Tweening;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MagicArrayWindow : WindowBase
{
    public MAW_CallPetModal callPetModal;

    public Transform bottlePos;

    public Modal_Help modal_Help;

    public Transform effectContainer;
    public GameObject circlePrefab;

    public Transform circle;

    /// <summary>
    /// 海洋
    /// </summary>
    public Transform oceanPos;
    /// <summary>
    /// 陆地
    /// </summary>
    public Transform landPos;
    /// <summary>
    /// 森林
    /// </summary>
    public Transform forestPos;
    /// <summary>
    /// 光明
    /// </summary>
    public Transform lightPos;
    /// <summary>
    /// 黑暗
    /// </summary>
    public Transform darkPos;

    /// <summary>
    /// 魔力当前值
    /// </summary>
    public Text text_curMP;
    public Slider slider_curMP;
    /// <summary>
    /// 魔力瓶满
    /// </summary>
    public Image bottleFull;

    /// <summary>
    /// 选着注入的神殿
    /// </summary>
    public Text text_Department;
    /// <summary>
    /// 百分比
    /// </summary>
    public Text text_Percentage;

    /// <summary>
    /// The department that UpdateUI draws and OnBottleButton acts on. The toggles change it, and it
    /// starts at OCEAN.
    /// </summary>
    PetDepartment selectDepartment = PetDepartment.OCEAN;

    /// <summary>
    /// Starts at 0, so the first Update spawns a ring at once. After that, it counts down 5 s
    /// between rings.
    /// </summary>
    private float circleEffectTime;

    private string dialogueText;

    /// <summary>
    /// Local copy of the shared MP that ticks up client-side. Each successful RecoveryMP or
    /// InjectionMP reply overwrites it with the server value.
    /// </summary>
    private int curMP;

    /// <summary>
    /// Seconds built up toward the next one-point MP tick in Update.
    /// </summary>
    private float recoveryTime;
    private List<Tweener> twList = new List<Tweener>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.MagicHouse_RecoveryMP, CmdCall_RecoveryMP);
        CmdEvent.Add(Command.MagicHouse_InjectionMP, CmdCall_InjectionMP);
        CmdEvent.Add(Command.MagicHouse_CallPet, CmdCall_CallPet);

        // The cached server MP is shown at once, before the RecoveryMP reply replaces it.
        curMP = GameData_MagicHouse.Instance.MagicArray.MP;
        UpdateUI();

        Cmd_MagicHouse.RecoveryMP();
        recoveryTime = 0;

        ReduceBGMVolume();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.MagicHouse_RecoveryMP, CmdCall_RecoveryMP);
        CmdEvent.Remove(Command.MagicHouse_InjectionMP, CmdCall_InjectionMP);
        CmdEvent.Remove(Command.MagicHouse_CallPet, CmdCall_CallPet);

        foreach (Tweener i in twList)
        {
            i.Kill(true);
        }
        twList.Clear();
        ResetBGMVolume();
    }

    private void Update()
    {
        // A fixed 0.2 degrees per frame, so the spin speed follows the frame rate.
        circle.Rotate(Vector3.back * 0.2f);
        circleEffectTime -= Time.deltaTime;
        if (circleEffectTime <= 0f)
        {
            circleEffectTime = 5f;
            Image img = GameObject.Instantiate(circlePrefab, effectContainer).GetComponent<Image>();
            img.gameObject.SetActive(true);
            img.DOFade(0, 1f);
            // Each ring grows to 2.5x and fades out over 1 s, then destroys itself. Only one ring
            // exists at a time because they spawn 5 s apart.
            img.transform.DOScale(2.5f, 1f).OnComplete(() => { GameObject.Destroy(img.gameObject); });
        }

        recoveryTime += Time.deltaTime;
        if (recoveryTime >= 1)
        {
            recoveryTime = 0;
            // The displayed MP stops at 30000. For example, 29999 becomes 30000 after one tick and
            // then stays there.
            if (curMP < 30000)
            {
                curMP++;
            }
            text_curMP.text = curMP + "/" + 30000;
            slider_curMP.value = curMP / 30000f;
        }
    }

    private void UpdateUI()
    {
        MagicArray magicArray = GameData_MagicHouse.Instance.MagicArray;

        text_curMP.text = curMP + "/" + 30000;
        slider_curMP.value = curMP / 30000f;

        string name = LocalData_Pet.Instance.GetPetDepartmentDesc(selectDepartment);
        text_Department.text = name + "魔力";

        // Ocean, land and forest fill toward 10000, while light and dark fill toward 20000. For
        // example, a LightMP of 5000 gives 0.25, so the bottle image is scaled to a quarter
        // height.
        switch (selectDepartment)
        {
            case PetDepartment.OCEAN:
                float oceanFill = magicArray.OceanMP / 10000f;
                text_Percentage.text = Tools.FloatPercentage(oceanFill) + "%";
                bottleFull.rectTransform.localScale = new Vector2(1, oceanFill);
                // The chained assignment gives the bottle and the department label the same
                // colour.
                bottleFull.color = text_Department.color = new Color(0, 0.75f, 1);
                break;
            case PetDepartment.LAND:
                float landFill = magicArray.LandMP / 10000f;
                text_Percentage.text = Tools.FloatPercentage(landFill) + "%";
                bottleFull.rectTransform.localScale = new Vector2(1, landFill);
                bottleFull.color = text_Department.color = new Color(1, 0.5f, 0);
                break;
            case PetDepartment.FOREST:
                float forestFill = magicArray.ForestMP / 10000f;
                text_Percentage.text = Tools.FloatPercentage(forestFill) + "%";
                bottleFull.rectTransform.localScale = new Vector2(1, forestFill);
                bottleFull.color = text_Department.color = new Color(0, 1, 0);
                break;
            case PetDepartment.LIGHT:
                float lightFill = magicArray.LightMP / 20000f;
                text_Percentage.text = Tools.FloatPercentage(lightFill) + "%";
                bottleFull.rectTransform.localScale = new Vector2(1, lightFill);
                bottleFull.color = text_Department.color = new Color(1, 1, 0);
                break;
            case PetDepartment.DARK:
                float darkFill = magicArray.DarkMP / 20000f;
                text_Percentage.text = Tools.FloatPercentage(darkFill) + "%";
                bottleFull.rectTransform.localScale = new Vector2(1, darkFill);
                bottleFull.color = text_Department.color = new Color(0.5f, 0, 1);
                break;
        }
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    public void OnBottleButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        MagicArray magicArray = GameData_MagicHouse.Instance.MagicArray;
        // When the selected bottle is at its threshold, which matches the one UpdateUI uses as
        // full, the call-pet modal opens and no injection is sent.
        switch (selectDepartment)
        {
            case PetDepartment.OCEAN:
                if (magicArray.OceanMP >= 10000)
                {
                    callPetModal.Show(selectDepartment);
                    return;
                }
                break;
            case PetDepartment.LAND:
                if (magicArray.LandMP >= 10000)
                {
                    callPetModal.Show(selectDepartment);
                    return;
                }
                break;
            case PetDepartment.FOREST:
                if (magicArray.ForestMP >= 10000)
                {
                    callPetModal.Show(selectDepartment);
                    return;
                }
                break;
            case PetDepartment.LIGHT:
                if (magicArray.LightMP >= 20000)
                {
                    callPetModal.Show(selectDepartment);
                    return;
                }
                break;
            case PetDepartment.DARK:
                if (magicArray.DarkMP >= 20000)
                {
                    callPetModal.Show(selectDepartment);
                    return;
                }
                break;
        }

        // Injecting needs at least 1000 of the locally counted MP.
        if (curMP < 1000)
        {
            Prompt.Instance.ShowMessage("至少需要<color=#0f0>" + 1000 + "</color>点魔力才可注入");
            return;
        }
        // A RecoveryMP request goes out ahead of the injection. Each reply is handled by its own
        // CmdCall method.
        Cmd_MagicHouse.RecoveryMP();
        Cmd_MagicHouse.InjectionMP(selectDepartment);
    }

    public void OnHelpButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        modal_Help.Show();
    }

    private IEnumerator InjectionMPAnimation()
    {
        // Waiting zero seconds still pushes the text effect and refresh to a later frame.
        yield return new WaitForSeconds(0);
        // The text effect is placed at the centre of the screen.
        EffectMgr.Instance.CreateTextEffect(TextEffectType.InjectionMP, new Vector3(Screen.width / 2, Screen.height / 2));
        UpdateUI();
    }

    public void OnOceanToggle(bool isOn)
    {
        // Only the toggle turning on acts, so switching departments plays one sound and redraws
        // once.
        if (isOn)
        {
            AudioMgr.Instance.PlaySE(SE.Button2);
            selectDepartment = PetDepartment.OCEAN;
            UpdateUI();
        }
    }

    public void OnLandToggle(bool isOn)
    {
        if (isOn)
        {
            AudioMgr.Instance.PlaySE(SE.Button2);
            selectDepartment = PetDepartment.LAND;
            UpdateUI();
        }
    }

    public void OnForestToggle(bool isOn)
    {
        if (isOn)
        {
            AudioMgr.Instance.PlaySE(SE.Button2);
            selectDepartment = PetDepartment.FOREST;
            UpdateUI();
        }
    }

    public void OnLightToggle(bool isOn)
    {
        if (isOn)
        {
            AudioMgr.Instance.PlaySE(SE.Button2);
            selectDepartment = PetDepartment.LIGHT;
            UpdateUI();
        }
    }

    public void OnDarkToggle(bool isOn)
    {
        if (isOn)
        {
            AudioMgr.Instance.PlaySE(SE.Button2);
            selectDepartment = PetDepartment.DARK;
            UpdateUI();
        }
    }

    private void CmdCall_RecoveryMP(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        // Only success is handled. Other codes leave the displayed MP as it is and show no
        // message.
        switch (returnCode)
        {
            case ReturnCode.CODE_1:
                curMP = GameData_MagicHouse.Instance.MagicArray.MP;
                text_curMP.text = curMP + "/" + 30000;
                slider_curMP.value = curMP / 30000f;
                break;
        }
    }

    private void CmdCall_InjectionMP(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        switch (returnCode)
        {
            case ReturnCode.CODE_1:
                // The animation coroutine calls UpdateUI, which redraws the bottle from the new
                // department MP.
                curMP = GameData_MagicHouse.Instance.MagicArray.MP;
                StartCoroutine(InjectionMPAnimation());
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }
    }

    private void CmdCall_CallPet(OperationResponse operationResponse)
    {
        // Redraws whatever the return code is, so a failed call leaves the view unchanged but
        // refreshed.
        UpdateUI();
    }
}
