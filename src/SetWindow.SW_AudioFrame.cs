/*
 * Edits the sound-effect and music volumes, which are kept in UserDataMgr.data as fractions and
 * shown as percentages. Slider changes apply to AudioMgr at once, but the data is saved only when
 * the frame is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SW_AudioFrame : FrameBase
{
    public Slider slider_se;
    public Text text_se;
    public Slider slider_bgm;
    public Text text_bgm;

    void OnEnable()
    {
        UpdateUI();
    }

    void OnDisable()
    {
        UserDataMgr.Save();
    }

    void UpdateUI()
    {
        slider_se.value = UserDataMgr.data.volume_se;
        // The "0%" format multiplies by 100 and rounds, so 0.456 shows as 46%.
        text_se.text = UserDataMgr.data.volume_se.ToString("0%");
        slider_bgm.value = UserDataMgr.data.volume_bgm;
        text_bgm.text = UserDataMgr.data.volume_bgm.ToString("0%");
    }

    public void SliderSEChange(float value)
    {
        UserDataMgr.data.volume_se = value;
        AudioMgr.Instance.VolumeSEME = value;
        text_se.text = value.ToString("0%");
    }

    public void SliderBGMChange(float value)
    {
        UserDataMgr.data.volume_bgm = value;
        AudioMgr.Instance.VolumeBGM = value;
        text_bgm.text = value.ToString("0%");
    }
}
