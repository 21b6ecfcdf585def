using System.Collections.Generic;
using ManagerActorFramework;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// A scene's UI actor: one open panel per MenuType level.
    /// </summary>
    public abstract class SceneUi<T> : Actor<T> where T : Manager<T>
    {
        private readonly Dictionary<MenuType, GameObject> _openPanels = new Dictionary<MenuType, GameObject>();

        /// <summary>
        /// Shows the panel and hides the one opened last at the same level.
        /// </summary>
        protected void OpenPanel(GameObject panel, MenuType menuType)
        {
            GameObject lastPanel;
            if (_openPanels.TryGetValue(menuType, out lastPanel) && lastPanel != null && lastPanel != panel)
            {
                lastPanel.SetActive(false);
            }

            panel.SetActive(true);
            _openPanels[menuType] = panel;
        }
    }
}
