using System;
using ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class PopupActor : Actor<PopupManager>
    {
        // Inspector //

        [Header("# Popup Panel #")]
        public GameObject Popup_Panel;

        [Header("Title / Message")]
        public Text Title_Txt;
        public Text Message_Txt;

        [Header("Buttons")]
        public GameObject SingleButton_Panel;
        public Button Ok_Btn;
        public Text OkBtn_Txt;

        [Space(5)]
        public GameObject DoubleButton_Panel;
        public Button Yes_Btn;
        public Text YesBtn_Txt;
        public Button No_Btn;
        public Text NoBtn_Txt;

        // Private //
        Action OkAction;
        Action YesAction;
        Action NoAction;

        private PopupType? currentPopupType;

        // UNITY //

        // Awake
        private void Awake()
        {
            // Listening starts in Awake, so PopupManager.Instance must already exist at that
            // point.
            Listen();
            Clear();
        }

        // Help Method - Clear
        private void Clear()
        {
            OkAction = null;
            YesAction = null;
            NoAction = null;
            currentPopupType = null;
        }

        // Help Method - Listener Condition
        private void Listen()
        {
            // LISTEN - Standart Popup
            PopupManager.Instance.Subscribe(ManagerEvents.StandartPopup, Show_StandartPopup);
            // LISTEN - Optional Popup
            PopupManager.Instance.Subscribe(ManagerEvents.OptionalPopup, Show_OptionalPopup);
            // LISTEN - Close Popup
            PopupManager.Instance.Subscribe(ManagerEvents.ClosePopup, ClosePopup);

            // Ok
            Ok_Btn.onClick.AddListener(Ok_BtnClick);

            // Yes - No Buttons
            No_Btn.onClick.AddListener(No_BtnClick);
            Yes_Btn.onClick.AddListener(Yes_BtnClick);
        }
        // Help Methods - Show Popup
        // Help Method - Show Standart Popup
        private void Show_StandartPopup(object[] args)
        {
            Clear();
            currentPopupType = PopupType.Standart;
            var _title = (string)args[0];
            var _message = (string)args[1];
            var _okBtnText = (string)args[2];
            var _okAct = (Action)args[3];

            Title_Txt.text = _title;
            Message_Txt.text = _message;
            OkBtn_Txt.text = _okBtnText;

            OkAction = _okAct;

            ShowClose_Popup(true);        // Show popup panel
            ButtonPref(true);             // Show standart popup button panel     
        }

        // Help Method - Show Optional Popup
        private void Show_OptionalPopup(object[] args)
        {
            Clear();
            currentPopupType = PopupType.Optional;
            var _title = (string)args[0];
            var _message = (string)args[1];

            var _yesBtnText = (string)args[2];
            var _noBtnText = (string)args[3];
            var _yesAct = (Action)args[4];
            var _noAct = (Action)args[5];

            Title_Txt.text = _title;
            Message_Txt.text = _message;

            YesBtn_Txt.text = _yesBtnText;
            NoBtn_Txt.text = _noBtnText;

            YesAction = _yesAct;
            NoAction = _noAct;

            ShowClose_Popup(true);        // Show popup panel
            ButtonPref(false);            // Show optional popup button panel
        }

        // Help Method - Show - Close Popup
        private void ShowClose_Popup(bool status)
        {
            Popup_Panel.SetActive(status);
            Push(ManagerEvents.PopupStatus, status);
        }

        // Help Method - Button Pref
        private void ButtonPref(bool isStandartPopup)
        {
            SingleButton_Panel.SetActive(isStandartPopup);
            DoubleButton_Panel.SetActive(!isStandartPopup);
        }

        // Help Method - ClosePopup
        private void ClosePopup(object[] args)
        {
            // A close request acts like the dismissive button: OK for a standard popup, No for an
            // optional one, so the matching callback still runs.
            if (currentPopupType == PopupType.Standart)
            {
                Ok_BtnClick();
            }
            else if (currentPopupType == PopupType.Optional)
            {
                No_BtnClick();
            }
        }

        // FUNC - Buttons (Ok - Yes - No Buttons)
        private void Ok_BtnClick()
        {
            // The panel hides before the callback runs, so a popup opened from inside the callback
            // stays shown.
            ShowClose_Popup(false);
            if (OkAction != null) { OkAction(); }
        }
        private void No_BtnClick()
        {
            ShowClose_Popup(false);
            if (NoAction != null) { NoAction(); }
        }
        private void Yes_BtnClick()
        {
            ShowClose_Popup(false);
            if (YesAction != null) { YesAction(); }
        }
    }
}
