using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TelneMex.BattleMedal.Utilities
{
    /// <summary>
    /// Press and release callbacks for a held button, and whether it is held now.
    /// </summary>
    public class ButtonHelper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Action OnDown;
        public Action OnUp;

        public bool Pressed { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            Pressed = true;
            if (OnDown != null) { OnDown(); }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Pressed = false;
            if (OnUp != null) { OnUp(); }
        }
    }
}
