using System.Collections;
using ManagerActorFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelneMex.BattleMedal
{
    public class SceneController : Manager<SceneController>
    {
        // Inspector
        [Header("# Fade Animation #")]
        public Animator FadeAnimator;

        // Previous and Current Scene
        public static Scenes PreviousScene { get; private set; }
        public static Scenes CurrentScene { get; private set; }

        // Private
        private Coroutine _sceneChangeInProgress;
        private float _waitTime;
        private Scenes _nextScene;


        // Start function
        private void Start()
        {
            _nextScene = Scenes.Null;

            // The active scene name must exactly match a Scenes member, or Enum.Parse throws.
            CurrentScene = (Scenes)System.Enum.Parse(typeof(Scenes), SceneManager.GetActiveScene().name);

            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        // Main Change Scene Func
        public void ChangeScene(Scenes nextScene, float waitTime = 0)
        {
            // A requested scene stays in _nextScene until the change ends, so a second call during
            // the fade-out is refused too.
            if ((_sceneChangeInProgress != null) || (_nextScene != Scenes.Null))
            {
                Debug.LogError("Zaten bir sahne geçiş isteği var, ikinci istek reddedildi!");
                return;
            }

            _waitTime = waitTime;
            _nextScene = nextScene;

            FadeAnimator.SetTrigger(AnimatorEvents.AnimSceneFadeOut);
        }

        // When scene fade animation is complated start coroutine for Change
        public void SceneFadeCompleted()
        {
            _sceneChangeInProgress = StartCoroutine(Change());
        }

        // Change COR
        IEnumerator Change()
        {
            AsyncOperation async = SceneManager.LoadSceneAsync(_nextScene.ToString());
            // Activation is held back so the load runs during the wait. The wait is counted from
            // the end of the fade, not from ChangeScene.
            async.allowSceneActivation = false;
            float gameTime = Time.time;

            // At least one frame passes, so StartCoroutine has returned and stored its handle in
            // _sceneChangeInProgress before it is cleared below; a later change is then accepted.
            do
            {
                yield return null;
            }
            while (gameTime + _waitTime > Time.time);

            async.allowSceneActivation = true;
            _sceneChangeInProgress = null;

            // This runs before activation completes, so GetActiveScene still returns the scene
            // being left. That is what PreviousScene then records.
            Update_SceneData(_nextScene);
            _nextScene = Scenes.Null;
        }

        // Scene loaded
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            LoadingManager.Instance.CloseLoadingIfDone();

            FadeAnimator.SetTrigger(AnimatorEvents.AnimSceneFadeIn);

            // Socket subscriptions are re-registered on every scene load, including additive
            // loads.
            SocketIO.SocketManager.Instance.RegisterSocketSubscribes();
        }

        // Help Method - Update scene values
        private void Update_SceneData(Scenes nextScene)
        {
            CurrentScene = nextScene;
            PreviousScene = (Scenes)System.Enum.Parse(typeof(Scenes), SceneManager.GetActiveScene().name);
        }
    }
}
