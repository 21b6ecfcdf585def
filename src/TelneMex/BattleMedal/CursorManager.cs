/*
 * Switches the hardware cursor between four assets taken from AssetManager. Requests arrive
 * through OnPull, where EnterCursor carries a Cursors value and ExitCursor returns to normal. They
 * also arrive through GameSceneManager's ChangeCursor event while Listen_BattleScene(true) is in
 * effect. The four assets are copied lazily on the first SetCursor call and are not re-read after
 * that.
 */
using UnityEngine;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// Yönetilebilir bir mouse simgesine sahiptir.
    /// </summary>
    public class CursorManager : Manager<CursorManager>
    {
        private bool _isInit = false;
        private Cursor_Asset Cursor_normal;      
        private Cursor_Asset Cursor_clickable;        
        private Cursor_Asset Cursor_nonclickable;        
        private Cursor_Asset Cursor_crosshair;


        /// <summary>
        /// Returns true for every event; EnterCursor requires arguments[0] to be a Cursors value.
        /// </summary>
        public override bool OnPull(ManagerEvents managerEvent, object[] arguments)
        {
            if (managerEvent == ManagerEvents.EnterCursor)
            {
                ChangeCursor(arguments);
            }
            else if (managerEvent == ManagerEvents.ExitCursor)
            {
                ClearCursor();
            }
            return true;
        }

        #region Init & Listen

        private void InitCursors()
        {
            Cursor_normal = MonoBehaviorHelper<AssetManager>.Instance.Cursor_normal;
            Cursor_clickable = MonoBehaviorHelper<AssetManager>.Instance.Cursor_clickable;
            Cursor_nonclickable = MonoBehaviorHelper<AssetManager>.Instance.Cursor_nonclickable;
            Cursor_crosshair = MonoBehaviorHelper<AssetManager>.Instance.Cursor_crosshair;
            _isInit = true;
        }

        /// <summary>
        /// A true call must later be matched by a false call, which removes the same ChangeCursor
        /// method group.
        /// </summary>
        public void Listen_BattleScene(bool status)
        {
            if (status == true)
            {
                MonoBehaviorHelper<GameSceneManager>.Instance.Subscribe(ManagerEvents.ChangeCursor, ChangeCursor);
            }
            else
            {
                MonoBehaviorHelper<GameSceneManager>.Instance.Unsubscribe(ManagerEvents.ChangeCursor, ChangeCursor);
            }
        }

        #endregion


        /// <summary>
        /// Changes the cursor.
        /// </summary>
        private void ChangeCursor(object[] args)
        {
            // Throws InvalidCastException if args[0] is not a Cursors value.
            Cursors cursor = (Cursors)args[0];
            SetCursor(cursor);
        }

        #region Cursor Fonksiyonları

        /// <summary>
        /// Sets the given cursor.
        /// </summary>
        private void SetCursor(Cursors cursor)
        {
            // Loading here, not in Start, means the AssetManager instance is first read on the
            // first cursor change.
            if (!_isInit)
            {
                InitCursors();
            }

            switch (cursor)
            {
                case Cursors.Normal:
                    Cursor.SetCursor(Cursor_normal.cursor, Cursor_normal.hotSpot, Cursor_normal.cursorMode);
                    break;
                case Cursors.Clickable:
                    Cursor.SetCursor(Cursor_clickable.cursor, Cursor_clickable.hotSpot, Cursor_clickable.cursorMode);
                    break;
                case Cursors.Nonclickable:
                    Cursor.SetCursor(Cursor_nonclickable.cursor, Cursor_nonclickable.hotSpot, Cursor_nonclickable.cursorMode);
                    break;
                case Cursors.Crosshair:
                    Cursor.SetCursor(Cursor_crosshair.cursor, Cursor_crosshair.hotSpot, Cursor_crosshair.cursorMode);
                    break;
                // Any Cursors value without its own case shows the normal cursor.
                default:
                    Cursor.SetCursor(Cursor_normal.cursor, Cursor_normal.hotSpot, Cursor_normal.cursorMode);
                    break;
            }
        }

        /// <summary>
        /// Clears the cursor.
        /// </summary>
        private void ClearCursor()
        {
            // Uses Cursor_normal as loaded by InitCursors, which runs on the first SetCursor call;
            // this method does not start the load itself.
            Cursor.SetCursor(Cursor_normal.cursor, Cursor_normal.hotSpot, Cursor_normal.cursorMode);
        }

        /// <summary>
        /// Makes visibility true or false.
        /// </summary>
        public void CursorVisible(bool status)
        {
            // Only visibility changes; the current cursor image is kept.
            Cursor.visible = status;
        }


        #endregion


    }

}
