/*
 * Pushes EnterCursor with the cursor chosen in the inspector when the pointer enters this UI
 * element, and ExitCursor when it leaves, so the cursor manager can swap cursors on hover.
 */
using ManagerActorFramework;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TelneMex.BattleMedal
{
    public class CursorActor : Actor<CursorManager>, IPointerEnterHandler, IPointerExitHandler
    {
        [Header("Which Cursor?")]
        public Cursors SelectedCursor;

        public void OnPointerEnter(PointerEventData eventData)
        {
            Push(ManagerEvents.EnterCursor, SelectedCursor);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Push(ManagerEvents.ExitCursor);
        }
    }
}
