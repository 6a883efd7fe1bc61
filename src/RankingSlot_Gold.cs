/*
 * Fills one gold ranking row, passing the amount to a GoldFrame, and colours the rank, name and
 * gold green when the row's owner is the current player.
 */
using UnityEngine;
using UnityEngine.UI;
using Module_Lib.Define;

public class RankingSlot_Gold : MonoBehaviour
{
    public Text text_index;
    public Text text_name;
    public GoldFrame goldFrame;

    public void Init(int index, Ranking_Gold data)
    {
        text_index.text = index.ToString();
        text_name.text = data.Name;
        goldFrame.SetValue(data.Value, false, 0.3f);

        if (data.Owner == GameData_Player.Instance.Player.Id)
        {
            text_index.color = Color.green;
            text_name.color = Color.green;
            goldFrame.SetColor(Color.green);
        }
    }
}
