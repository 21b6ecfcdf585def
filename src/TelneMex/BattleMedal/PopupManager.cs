using ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// PopupManager manager service class
    /// This class extending to Manager - Singleton/Static
    /// </summary>
    public class PopupManager : Manager<PopupManager>
    {
        /// <summary>
        /// Changes only when a PopupStatus pull arrives. Show and Close calls here do not set it.
        /// </summary>
        bool _isActivePopup = false;

        #region Unity Methods

        /// <summary>
        /// All actors, pull our event, implement here
        /// </summary>
        /// <param name="managerEvent">The manager event.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        public override bool OnPull(ManagerEvents managerEvent, object[] args)
        {
            // Popup panel events
            if(managerEvent == ManagerEvents.PopupStatus)
            {
                // args[0] must be a bool, or the cast throws.
                bool activePopup = (bool)args[0];
                _isActivePopup = activePopup;
            }

            // Returns true for every event, including those not handled here.
            return true;
        }

        #endregion

        #region Custom Methods


        /// <summary>
        /// Show the standart popup
        /// With 1 button
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="buttonText"></param>
        /// <param name="okBtnClicked"></param>
        public void Show_StandartPopup(string title, string message, string buttonText = "Ok", System.Action okBtnClicked = null)
        {
            // The listener reads this order: title, message, button text, callback. The callback
            // may be null.
            Publish(ManagerEvents.StandartPopup,
                title,
                message,
                buttonText,
                okBtnClicked);
        }

        /// <summary>
        /// Show the optional popup
        /// With 2 button
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="yesBtnClicked"></param>
        /// <param name="yesButtonText"></param>
        /// <param name="noButtonText"></param>
        /// <param name="noBtnClicked"></param>
        public void Show_OptionalPopup(string title, string message, System.Action yesBtnClicked,
            string yesButtonText = "Yes", string noButtonText = "No", System.Action noBtnClicked = null)
        {
            // The published order differs from the parameter order. Both button texts come before
            // both callbacks.
            Publish(ManagerEvents.OptionalPopup,
                title,
                message,
                yesButtonText,
                noButtonText,
                yesBtnClicked,
                noBtnClicked);
        }

        public void ClosePopup()
        {
            Publish(ManagerEvents.ClosePopup);
        }

        /// <summary>
        /// Holds the last status reported through PopupStatus, and false until one arrives.
        /// </summary>
        public bool IsActivePopup()
        {
            return _isActivePopup;
        }

        #endregion
    }
}
