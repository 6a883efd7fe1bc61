/*
 * Fills one player-level ranking row with rank, name, level and family name.
 */
using UnityEngine;
using UnityEngine.UI;
using Module_Lib.Define;

public class RankingSlot_PlayerLv : MonoBehaviour
{
    public Text text_index;
    public Text text_name;
    public Text text_lv;
    public Text text_familyName;

    public void Init(int index, Ranking_PlayerLv data)
    {
        text_index.text = index.ToString();
        text_name.text = data.Name;
        text_lv.text = data.Value.ToString();
        text_familyName.text = data.FamilyName;

        // Only the current player's row is recoloured; the other rows keep their prefab colours.
        if (data.Owner == GameData_Player.Instance.Player.Id)
        {
            text_index.color = Color.green;
            text_name.color = Color.green;
            text_lv.color = Color.green;
            text_familyName.color = Color.green;
        }
    }
}
