/*
 * Fills one leaderboard row with the order, nickname and score text, and applies the given color
 * only to the nickname label.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardPlayer_Item : MonoBehaviour 
{
    // Components
    public Text Order_Txt;
    public Text Nickname_Txt;
    public Text Score_Txt;

    public void InitItem(string order, string nickname, string score, Color color)
    {
        Order_Txt.text = order;
        Nickname_Txt.text = nickname;
        Score_Txt.text = score;
        Nickname_Txt.color = color;
    }
}
