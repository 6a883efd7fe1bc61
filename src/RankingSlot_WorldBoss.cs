/*
 * Fills one world-boss damage row with rank, name, level and damage value, and colours the current
 * player's row green.
 */
using UnityEngine;
using UnityEngine.UI;
using Module_Lib.Define;

public class RankingSlot_WorldBoss : MonoBehaviour
{
    public Text text_index;
    public Text text_name;
    public Text text_lv;
    public Text text_damage;

    public void Init(int index, Ranking_WorldBoss data)
    {
        text_index.text = index.ToString();
        text_name.text = data.Name;
        text_lv.text = data.Lv.ToString();
        text_damage.text = data.Value.ToString();

        if (data.Owner == GameData_Player.Instance.Player.Id)
        {
            text_index.color = text_name.color = text_lv.color = text_damage.color = Color.green;
        }
        else
        {
            // Both branches set the colours, so a row re-initialised for another player's entry
            // goes back to white.
            text_index.color = text_name.color = text_lv.color = text_damage.color = Color.white;
        }
    }

    /// <summary>
    /// Clear blanks the four texts but leaves their colours as they were.
    /// </summary>
    public void Clear()
    {
        text_index.text = string.Empty;
        text_name.text = string.Empty;
        text_lv.text = string.Empty;
        text_damage.text = string.Empty;
    }
}
