/*
 * Queues info messages pushed by the socket layer and shows them one at a time through an
 * animator. Incoming text is appended to AllMessages, and if nothing is on screen ShowMessage
 * takes the oldest entry and starts the Show coroutine. Show calls ShowMessage again when it
 * finishes, so isShowing stays true until the queue is empty and Completed clears it.
 */
using System.Collections;
using System.Collections.Generic;
using ManagerActorFramework;
using TelneMex.BattleMedal;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class InfoMessageActor : Actor<BattleManager>
    {
        public Animator InfoMessageAnimator;
        public Text Message_Txt;

        public float AnimTime = 0.5f;
        public float WaitTime = 3f;
        private bool isShowing;

        List<string> AllMessages = new List<string>();

        private void Start()
        {
            Listen();
        }

        private void Listen()
        {
            MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.OnInfoMessage, OnInfoMessage);
        }

        private void OnInfoMessage(object[] args)
        {
            // The first event argument is expected to be the message string; any other type throws
            // an InvalidCastException here.
            string message = (string) args[0];
            NewInfoMessage(message);
        }

        public void NewInfoMessage(string message)
        {
            AllMessages.Add(message);
            if (!isShowing)
            {
                ShowMessage();
            }
        }

        private void ShowMessage()
        {
            if (AllMessages.Count < 1)
            {
                Completed();
                return;
            }

            isShowing = true;
            StartCoroutine(Show(AllMessages[0]));
            AllMessages.RemoveAt(0);
        }

        /// <summary>
        /// With the default values each message takes WaitTime plus AnimTime, 3 + 0.5 = 3.5
        /// seconds, before the next one starts.
        /// </summary>
        IEnumerator Show(string message)
        {
            Message_Txt.text = message;
            InfoMessageAnimator.SetTrigger(AnimatorEvents.AnimShow);
            yield return new WaitForSeconds(WaitTime);
            InfoMessageAnimator.SetTrigger(AnimatorEvents.AnimHide);
            yield return new WaitForSeconds(AnimTime);
            ShowMessage();
        }

        private void Completed()
        {
            isShowing = false;
        }
    }
}
