/*
 * Formats one family activity record: the time as yyyy-MM-dd HH:mm:ss and a sentence chosen by the
 * record type.
 */
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class FamilyLatelySlot : MonoBehaviour
{
    public Text text_time;
    public Text text_content;


    public void Init(FamilyLately familyLately)
    {
        text_time.text = familyLately.time.ToString("yyyy-MM-dd HH:mm:ss");

        // The name field depends on the type: Create and Leave use operate, Join uses target, and
        // Kick uses both. A type not listed here leaves text_content unchanged.
        switch (familyLately.type)
        {
            case FamilyLatelyType.Create:
            {
                text_content.text = "<color=#0f0>" + familyLately.operate + "</color> 创建了家族";
                break;
            }
            case FamilyLatelyType.Join:
            {
                text_content.text = "<color=#0f0>" + familyLately.target + "</color> 加入了家族";
                break;
            }
            case FamilyLatelyType.Leave:
            {
                text_content.text = "<color=#0f0>" + familyLately.operate + "</color> 离开了家族";
                break;
            }
            case FamilyLatelyType.Kick:
            {
                text_content.text = "<color=#0f0>" + familyLately.operate + "</color> 将 <color=#0f0>" + familyLately.target + "</color> 逐出了家族";
                break;
            }
        }
    }
}
