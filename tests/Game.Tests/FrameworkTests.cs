/*
 * Tests the event hub and related helpers inside the engine host. Each test builds its managers
 * directly or through a registered scene. It then calls their methods, invokes button clicks, sets
 * the mouse button and steps frames, and finally checks recorded calls or UI state. The First and
 * Second handlers both append to _calls, so the order of that list shows the order in which the
 * hub ran its handlers.
 */
using System.Collections.Generic;
using ManagerActorFramework;
using TelneMex.BattleMedal;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Manager/Actor hub on real managers and actors, MonoBehaviorHelper's lookup, and
    /// LoadingManager's steps, Ready and tap.
    /// </summary>
    public class FrameworkTests : EngineTest
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so this list starts empty in every
        /// test.
        /// </summary>
        private readonly List<string> _calls = new List<string>();

        private void First(object[] args)
        {
            _calls.Add("first:" + args[0]);
        }

        private void Second(object[] args)
        {
            _calls.Add("second:" + args[0]);
        }

        [Fact]
        public void Publish_CallsHandlersInSubscriptionOrder_AndUnsubscribeRemovesOneEqualDelegate()
        {
            PopupManager manager = new GameObject("PopupManager").AddComponent<PopupManager>();

            // An event nobody subscribed to does nothing.
            manager.ClosePopup();

            manager.Subscribe(ManagerEvents.StandartPopup, First);
            manager.Subscribe(ManagerEvents.StandartPopup, Second);
            // Subscribing First twice gives two entries, and both run.
            manager.Subscribe(ManagerEvents.StandartPopup, First);
            manager.Show_StandartPopup("A", "message");
            Assert.Equal(new[] { "first:A", "second:A", "first:A" }, _calls);

            // A new delegate for the same method is equal to the subscribed one; only one goes.
            _calls.Clear();
            // Of the two First entries, only the earliest is removed, so B runs Second and then
            // the later First.
            manager.Unsubscribe(ManagerEvents.StandartPopup, First);
            manager.Show_StandartPopup("B", "message");
            Assert.Equal(new[] { "second:B", "first:B" }, _calls);
        }

        [Fact]
        public void Push_PublishesAfterOnPullAcceptedIt()
        {
            PopupActor actor = null;
            Engine.RegisterScene("Popup", () =>
            {
                new GameObject("PopupManager").AddComponent<PopupManager>();
                actor = Host.Build.Filled<PopupActor>(new GameObject("Popup"));
            });
            Engine.LoadScene("Popup");
            PopupManager manager = MonoBehaviorHelper<PopupManager>.Instance;

            // PopupManager.OnPull records the status, so a handler sees it already recorded.
            var seen = new List<string>();
            // The handler reads IsActivePopup during the event. A matching pair shows the status
            // was recorded before subscribers ran.
            manager.Subscribe(ManagerEvents.PopupStatus, args => seen.Add(args[0] + "/" + manager.IsActivePopup()));
            manager.Show_StandartPopup("Title", "Message");
            // Clicking OK publishes the closed status, which gives the second "False/False" entry.
            actor.Ok_Btn.onClick.Invoke();

            Assert.Equal(new[] { "True/True", "False/False" }, seen);
            Assert.False(actor.Popup_Panel.activeSelf);
        }

        [Fact]
        public void Instance_FindsTheOneManager_AndSearchesAgainAfterItIsDestroyed()
        {
            PopupManager first = new GameObject("First").AddComponent<PopupManager>();
            Assert.Same(first, MonoBehaviorHelper<PopupManager>.Instance);

            first.DestroyManager();
            // Unity destroys objects at the end of a frame, so the lookup is only checked after
            // one frame has passed.
            Frames(1);
            Assert.Null(MonoBehaviorHelper<PopupManager>.Instance);

            PopupManager second = new GameObject("Second").AddComponent<PopupManager>();
            // The new manager is found, so a destroyed instance does not stay cached in the
            // helper.
            Assert.Same(second, MonoBehaviorHelper<PopupManager>.Instance);
        }

        private static LoadingManager NewLoadingManager()
        {
            LoadingManager loading = Host.Build.Filled<LoadingManager>(new GameObject("LoadingManager"));
            // One frame lets the manager's startup run before the test uses its fields.
            Frames(1);
            return loading;
        }

        private static void Click()
        {
            // Down and up fall in separate frames, so each one is seen on its own.
            Engine.SetMouseButton(0, true);
            Frames(1);
            Engine.SetMouseButton(0, false);
            Frames(1);
        }

        [Fact]
        public void LoadingBar_FillsToOneOverFourSteps_ThenOneTapRunsDoneOnce()
        {
            LoadingManager loading = NewLoadingManager();
            int done = 0;
            // The arguments are the done callback, 4 steps and a start at step 1. Fifty-five
            // frames let the bar settle at 1/4 = 0.25.
            loading.ShowLoadingBar(() => done++, 4, 1);
            Frames(55);
            Assert.Equal(0.25f, loading.LoadingBar_Img.fillAmount, 3);

            for (int step = 2; step <= 4; step++)
            {
                Assert.False(loading.TapToScreen_Obj.activeSelf);
                // A click before each step checks that tapping during loading neither shows the
                // tap object nor runs done.
                Click();
                loading.ChangeStep(step);
                Frames(55);
                // Each step settles at step/4: step 2 gives 0.5, step 3 gives 0.75 and step 4
                // gives 1.
                Assert.Equal(step / 4f, loading.LoadingBar_Img.fillAmount, 3);
            }
            Assert.Equal(0, done);

            Assert.True(loading.TapToScreen_Obj.activeSelf);
            Assert.False(loading.LoadingBar_Obj.activeSelf);
            Click();
            // The second click must find done already used, which keeps the count at one.
            Click();
            Assert.Equal(1, done);
            Assert.False(loading.Loading_Panel.activeSelf);
        }

        [Fact]
        public void ChangeStep_RepeatedStep_DoesNotRestartTheAnimation()
        {
            LoadingManager loading = NewLoadingManager();
            loading.ShowLoadingBar(() => { }, 4, 1);
            Frames(55);
            loading.ChangeStep(2);
            // Twenty-five frames after the first ChangeStep(2), the same step is asked for again.
            Frames(25);
            loading.ChangeStep(2);
            Frames(30);
            // The 25 plus 30 frames since the first ChangeStep(2) equal the 55 the other steps
            // took to settle. The check is therefore timed from the first call, not from the
            // repeat.
            Assert.Equal(0.5f, loading.LoadingBar_Img.fillAmount, 3);
        }
    }
}
