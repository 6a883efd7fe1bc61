/*
 * Switches a UI Text between the Chinese text it holds at Awake and an English string set in the
 * inspector, following the user's saved language, and refreshes whenever SetLanguage is raised
 * while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLanguage : MonoBehaviour {
    Text ui;
    string chinese;
    public string english;
    public int englishSize = 0;

    void Awake() {
        ui = GetComponent<Text>();
        // Whatever text the component holds at Awake is treated as the Chinese version.
        chinese = ui.text;
    }

    void OnEnable() {
        GameEvent.Add(GameEventCode.SetLanguage, SetLanguageCall);
        // The handler is removed in OnDisable, so this refresh catches any language change made
        // while the object was disabled.
        UpdateUI();
    }

    void OnDisable() {
        GameEvent.Remove(GameEventCode.SetLanguage, SetLanguageCall);
    }

    void UpdateUI() {
        if (UserDataMgr.data.language == GameLanguage.Chinese) {
            ui.text = chinese;
        } else if (UserDataMgr.data.language == GameLanguage.English) {
            if (englishSize != 0) {
                // For example, englishSize 24 with english "Start" gives "<size=24>Start</size>",
                // which needs rich text enabled on the Text. A size of 0 keeps the component's own
                // size, and a language other than these two leaves the text as it is.
                ui.text = "<size=" + englishSize + ">" + english + "</size>";
            } else {
                ui.text = english;
            }
        }
    }

    void SetLanguageCall(object data) {
        UpdateUI();
    }
}
