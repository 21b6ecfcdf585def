/*
 * Base for objects owned by a singleton manager: each actor registers itself once with the manager
 * found by scene lookup, and sends events through the manager's filter before publishing.
 */
namespace ManagerActorFramework
{
    using UnityEngine;

    public abstract class Actor<TManager> : MonoBehaviorHelper<TManager> where TManager : Manager<TManager>
    {
        private bool _Initialized;

        private TManager _Manager
        {
            get { return MonoBehaviorHelper<TManager>.Instance; }
        }

        protected virtual void OnEnable()
        {
            Init();
        }

        protected void Init()
        {
            // Without a manager the actor logs an error and destroys its own GameObject.
            if (_Manager == null)
            {
                Debug.LogError("*" + typeof(TManager) + "* -> Bulunamadığı için sahipsiz actor yok edildi!");
                Destroy(gameObject);
                return;
            }

            // OnEnable runs on every enable, so the flag keeps registration to once.
            if (!_Initialized)
            {
                _Manager.RegisterActor(this);
                _Initialized = true;
            }
        }

        internal void DestroyActor()
        {
            _Manager.UnregisterActor(this);
            Destroy(gameObject);
        }

        protected void Push(ManagerEvents managerEvent, params object[] arguments)
        {
            var filterResult = _Manager.OnPull(managerEvent, arguments);

            // Publish runs only when OnPull returns true.
            if (filterResult)
            {
                _Manager.Publish(managerEvent, arguments);
            }
        }
    }
}
