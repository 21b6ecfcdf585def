using UnityEngine;
using UnityEngine.EventSystems;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// On-screen stick: Horizontal and Vertical run from -1 to 1, the pointer's offset from the
    /// stick's centre over its radius, while the stick is held.
    /// </summary>
    public class UiJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        [Header("Stick radius in screen pixels")]
        public float Radius = 100f;

        public bool isClicked { get; private set; }
        public float Horizontal { get; private set; }
        public float Vertical { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            isClicked = true;
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Horizontal = Mathf.Clamp((eventData.position.x - transform.position.x) / Radius, -1f, 1f);
            Vertical = Mathf.Clamp((eventData.position.y - transform.position.y) / Radius, -1f, 1f);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isClicked = false;
            Horizontal = 0;
            Vertical = 0;
        }
    }
}
