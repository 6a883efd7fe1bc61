/*
 * Fills one battle-power ranking row with rank, name, power and family name.
 */
using UnityEngine;
using UnityEngine.UI;
using Module_Lib.Define;

public class RankingSlot_PlayerBattlePower : MonoBehaviour
{
    public Text text_index;
    public Text text_name;
    public Text text_powerBattle;
    public Text text_familyName;

    public void Init(int index, Ranking_PlayerBattlePower data)
    {
        text_index.text = index.ToString();
        text_name.text = data.Name;
        text_powerBattle.text = data.Value.ToString();
        text_familyName.text = data.FamilyName;

        // Colours are only ever set to green here, so rows owned by other players keep the
        // prefab's colours.
        if (data.Owner == GameData_Player.Instance.Player.Id)
        {
            text_index.color = Color.green;
            text_name.color = Color.green;
            text_powerBattle.color = Color.green;
            text_familyName.color = Color.green;
        }
    }
}
