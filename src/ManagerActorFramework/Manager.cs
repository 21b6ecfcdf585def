namespace ManagerActorFramework
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Per-manager event hub keyed by ManagerEvents. Handlers are kept in subscription order and
    /// are not de-duplicated, so every Subscribe needs its matching Unsubscribe. Managers outlive
    /// scene loads; the scene-bound ones destroy themselves on activeSceneChanged.
    /// </summary>
    public abstract class Manager<T> : MonoBehaviorHelper<T> where T : Manager<T>
    {
        private readonly Dictionary<ManagerEvents, List<Action<object[]>>> _subscribers = new Dictionary<ManagerEvents, List<Action<object[]>>>();
        private readonly List<Actor<T>> _actors = new List<Actor<T>>();

        #region Unity Methods

        protected virtual void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        #endregion

        #region Events

        public void Subscribe(ManagerEvents managerEvent, Action<object[]> callback)
        {
            List<Action<object[]>> callbacks;
            if (!_subscribers.TryGetValue(managerEvent, out callbacks))
            {
                callbacks = new List<Action<object[]>>();
                _subscribers.Add(managerEvent, callbacks);
            }

            callbacks.Add(callback);
        }

        /// <summary>
        /// Removes one handler equal to the given one; the others stay.
        /// </summary>
        public void Unsubscribe(ManagerEvents managerEvent, Action<object[]> callback)
        {
            List<Action<object[]>> callbacks;
            if (_subscribers.TryGetValue(managerEvent, out callbacks))
            {
                callbacks.Remove(callback);
            }
        }

        /// <summary>
        /// Calls the handlers at once, in subscription order, all with the same array. The list is
        /// copied first, so a handler may unsubscribe while it runs.
        /// </summary>
        public void Publish(ManagerEvents managerEvent, params object[] arguments)
        {
            List<Action<object[]>> callbacks;
            if (!_subscribers.TryGetValue(managerEvent, out callbacks))
            {
                return;
            }

            foreach (Action<object[]> callback in callbacks.ToArray())
            {
                callback(arguments);
            }
        }

        /// <summary>
        /// Filter for the events actors push; only a true result publishes them.
        /// </summary>
        public virtual bool OnPull(ManagerEvents managerEvent, object[] arguments)
        {
            return true;
        }

        #endregion

        #region Actors

        public void RegisterActor(Actor<T> actor)
        {
            _actors.Add(actor);
        }

        public void UnregisterActor(Actor<T> actor)
        {
            _actors.Remove(actor);
        }

        public void DestroyManager()
        {
            Destroy(gameObject);
        }

        #endregion
    }
}
