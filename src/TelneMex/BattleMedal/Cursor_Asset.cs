/*
 * Cursor texture settings: the image, a cursor mode that defaults to Auto, and a hotspot that
 * defaults to zero.
 */
using UnityEngine;

namespace TelneMex.BattleMedal {
    public class Cursor_Asset : ScriptableObject {
        public Texture2D cursor;
        public CursorMode cursorMode = CursorMode.Auto;
        public Vector2 hotSpot = Vector2.zero;
    }
}
