/*
 * Shows bonus messages one at a time from a FIFO queue. Messages arrive through the socket
 * manager's OnBonusMessage event or direct NewBonusMessage calls. Each message sets the text,
 * plays the show trigger, waits WaitTime, plays the hide trigger and waits AnimTime before the
 * next is taken. isShowing keeps only one coroutine chain running, and it is cleared once the
 * queue runs dry.
 */
using ManagerActorFramework;
using System.Collections;
using System.Collections.Generic;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class BonusMessageActor : Actor<BattleManager>
    {
        public Animator BonusMessageAnimator;
        public Text Message_Txt;

        public float AnimTime = 0.5f;
        public float WaitTime = 2f;

        private List<string> AllMessages = new List<string>();

        private bool isShowing;

        private void Start()
        {
            Listen();
        }

        private void Listen()
        {
            MonoBehaviorHelper<SocketManager>.Instance.Subscribe(
                ManagerEvents.OnBonusMessage, OnBonusMessage);
        }

        private void OnBonusMessage(object[] args)
        {
            string text = (string)args[0];
            NewBonusMessage(text);
        }

        public void NewBonusMessage(string message)
        {
            AllMessages.Add(message);

            // While a chain is running, a new message only joins the queue, and the running chain
            // reaches it in turn.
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
            // Removing after StartCoroutine is harmless because Show already received the string
            // as its argument.
            AllMessages.RemoveAt(0);
        }

        private IEnumerator Show(string message)
        {
            Message_Txt.text = message;

            BonusMessageAnimator.SetTrigger(AnimatorEvents.AnimShow);
            yield return new WaitForSeconds(WaitTime);
            BonusMessageAnimator.SetTrigger(AnimatorEvents.AnimHide);
            yield return new WaitForSeconds(AnimTime);

            // Each message takes WaitTime plus AnimTime, so three queued messages with the
            // defaults take 3 × 2.5 = 7.5 seconds.
            ShowMessage();
        }

        private void Completed()
        {
            isShowing = false;
        }
    }
}
