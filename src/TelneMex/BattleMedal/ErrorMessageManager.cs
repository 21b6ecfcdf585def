/*
 * Shows error messages one at a time from a first-in, first-out queue. A new message is queued,
 * and display starts if nothing is showing. Each display sets the text, triggers show, waits
 * WaitTime, triggers hide and waits AnimTime before pulling the next message. With the defaults,
 * three queued messages take about 3 × 3.5 = 10.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ManagerActorFramework;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// Yaşanan herhangi bir hatayı oyuncuya bildirir.
    /// </summary>
    public class ErrorMessageManager : Manager<ErrorMessageManager>
    {
        public Animator Anim;
        public Text Message_Txt;
        public float AnimTime = 0.5f;
        public float WaitTime = 3.0f;

        private List<string> AllMessages = new List<string>();
        private bool isShowing;

        /// <summary>
        /// Mesajı göster.
        /// </summary>
        public void ShowErrorMessage(string errorMessage)
        {
            NewErrorMessage(errorMessage);
        }

        /// <summary>
        /// Yeni hata mesajı
        /// </summary>
        public void NewErrorMessage(string errorMessage)
        {
            AllMessages.Add(errorMessage);
            // isShowing stops a second coroutine from starting; messages added during a display
            // are picked up when the running one calls ShowMessage again.
            if (!isShowing)
            {
                ShowMessage();
            }
        }

        /// <summary>
        /// Mesajı göster.
        /// </summary>
        private void ShowMessage()
        {
            if (AllMessages.Count < 1)
            {
                Completed();
                return;
            }

            isShowing = true;
            StartCoroutine(Show(AllMessages[0]));
            // This still removes the message being shown, because Show already received the string
            // and ran to its first yield inside StartCoroutine.
            AllMessages.RemoveAt(0);            
        }

        /// <summary>
        /// Hatayı ekranda gösterir.
        /// </summary>
        private IEnumerator Show(string message)
        {
            Message_Txt.text = message;
            Anim.SetTrigger(AnimatorEvents.AnimShow);
            yield return new WaitForSeconds(WaitTime);
            Anim.SetTrigger(AnimatorEvents.AnimHide);
            yield return new WaitForSeconds(AnimTime);
            ShowMessage();
        }      

        private void Completed()
        {
            isShowing = false;
        }
    }
}
