/*
 * Fills one family-level ranking row with rank, name and level, and colours it green when its
 * owner id matches the player's family; with no family, nothing is recoloured.
 */
using UnityEngine;
using UnityEngine.UI;
using Module_Lib.Define;

public class RankingSlot_FamilyLv : MonoBehaviour
{
    public Text text_index;
    public Text text_name;
    public Text text_lv;

    public void Init(int index, Ranking_FamilyLv data)
    {
        text_index.text = index.ToString();
        text_name.text = data.Name;
        text_lv.text = data.Value.ToString();

        Family family = GameData_Family.Instance.GetFamily();
        if (family != null && data.Owner == family.Id)
        {
            text_index.color = Color.green;
            text_name.color = Color.green;
            text_lv.color = Color.green;
        }
    }
}
