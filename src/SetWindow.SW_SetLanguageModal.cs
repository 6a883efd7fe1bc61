/*
 * Modal that switches the game language between Chinese and English and stores the choice in
 * UserDataMgr.data. On enable it turns on the toggle for the saved language. When a toggle turns
 * on for a different language, that language is saved at once and GameEventCode.SetLanguage is
 * raised with no payload.
 */
using UnityEngine;
using UnityEngine.UI;

public class SW_SetLanguageModal : ModalPanelBase
{
    public Text text_prompt;
    public Toggle toggle_chinese;
    public Toggle toggle_english;

    void OnEnable()
    {
        if(UserDataMgr.data.language == GameLanguage.Chinese)
        {
            toggle_chinese.isOn = true;
        }
        else if(UserDataMgr.data.language == GameLanguage.English)
        {
            toggle_english.isOn = true;
        }
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    public void OnChineseToggle(bool isOn)
    {
        // Turning on the toggle of the language already saved does nothing, so a save or event
        // happens only on a real change.
        if (isOn && UserDataMgr.data.language != GameLanguage.Chinese)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            UserDataMgr.data.language = GameLanguage.Chinese;
            UserDataMgr.Save();
            GameEvent.Tigger(GameEventCode.SetLanguage, null);
        }
    }

    public void OnEnglishToggle(bool isOn)
    {
        if (isOn && UserDataMgr.data.language != GameLanguage.English)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            UserDataMgr.data.language = GameLanguage.English;
            UserDataMgr.Save();
            GameEvent.Tigger(GameEventCode.SetLanguage, null);
        }
    }
}
