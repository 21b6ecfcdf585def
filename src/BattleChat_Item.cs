/*
 * Shows one chat message by writing it into a Text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleChat_Item : MonoBehaviour 
{
    public Text ChatMessage_Txt;

    public void InitItem(string chatMessage)
    {
        ChatMessage_Txt.text = chatMessage;
    }
}
