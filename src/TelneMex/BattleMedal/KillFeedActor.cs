/*
 * Shows kill-feed lines from the socket layer one at a time. OnKillFeed casts the first argument
 * to a string and appends it to AllMessages. ShowMessage takes the oldest entry and runs Show,
 * which calls ShowMessage again when it finishes. Messages therefore play in arrival order until
 * the list is empty, and then Completed clears isShowing.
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
    public class KillFeedActor : Actor<BattleManager>
    {
        public Animator KillFeedAnimator;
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
            MonoBehaviorHelper<SocketManager>.Instance.Subscribe(ManagerEvents.OnKillFeed, OnKillFeed);
        }

        private void OnKillFeed(object[] args)
        {
            string message = (string)args[0];
            NewFeedMessage(message);
        }

        public void NewFeedMessage(string message)
        {
            // A message that arrives while another is on screen is only queued; the running chain
            // picks it up when the current one finishes.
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

        IEnumerator Show(string message)
        {
            Message_Txt.text = message;
            KillFeedAnimator.SetTrigger(AnimatorEvents.AnimShow);
            // The text stays visible for WaitTime, then AnimTime is left for the hide animation
            // before the next text overwrites Message_Txt.
            yield return new WaitForSeconds(WaitTime);
            KillFeedAnimator.SetTrigger(AnimatorEvents.AnimHide);
            yield return new WaitForSeconds(AnimTime);
            ShowMessage();
        }

        private void Completed()
        {
            isShowing = false;
        }
    }
}
