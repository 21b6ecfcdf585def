using UnityEngine;
using UnityEngine.UI;
using ManagerActorFramework;
using System;

namespace TelneMex.BattleMedal
{
    /// <summary>
    /// The manager handles loading
    /// </summary>
    public class LoadingManager : Manager<LoadingManager>
    {
        public GameObject Loading_Panel;
        public GameObject LoadingBar_Obj;
        public GameObject TapToScreen_Obj;

        public Image LoadingBar_Img;
        
        public Text ProgressPercent_Txt;

        private bool _isClicked;
        private bool _isLoading;
        private bool _isReady;

        private float _startValue;
        private float _destinationValue;
        private float _currentProgress;
        private bool _isValueChanged;

        private Action _done;
        private int _maxStep;
        private int _currentStep;
        private bool _closeAfterDone = true;

        private void Start()
        {
            ResetProgress();
        }

        private void ResetProgress()
        {
            _isClicked = false;
            _isLoading = false;
            _isReady = false;

            _startValue = 0;
            _destinationValue = 0;
            _currentProgress = 0;
            _isValueChanged = false;

            _done = null;
            _maxStep = 0;
            _currentStep = 0;
            _closeAfterDone = true;

            LoadingBar_Img.fillAmount = 0;
            LoadingBar_Obj.SetActive(true);
            TapToScreen_Obj.SetActive(false);
        }

        /// <summary>
        /// Shows a Loading Bar Canvas and starts doing progress.
        /// </summary>
        public void ShowLoadingBar(Action done, int maxStep, int currentStep = 0, bool closeAfterDone = true)
        {
            // A new request during loading, or after a finished load that was not closed, resets
            // the state, and the previous done callback is dropped.
            if (_isLoading || _isReady)
            {
                ResetProgress();
            }
            _isLoading = true;
            _done = done;
            _maxStep = maxStep;
            _currentStep = currentStep;
            _closeAfterDone = closeAfterDone;
            Loading_Panel.SetActive(true);
            UpdateCurrentStep();
        }

        /// <summary>
        /// Changes the current step.
        /// </summary>
        public void ChangeStep(int requestStep)
        {
            // Repeated steps and steps beyond maxStep are ignored. Skipped steps are logged but
            // still applied.
            if(requestStep == _currentStep)
            {
                Debug.LogError("DIKKAT: Aynı adım tekrar gönderildi! (LoadingController)");
                return;
            }

            if (requestStep > _maxStep)
            {
                Debug.LogError("DIKKAT: Fazladan adım tespit edildi! (LoadingController)");
                return;
            }

            if ((requestStep - _currentStep) > 1)
            {
                Debug.LogError("DIKKAT: Aradan kaçan bi aşama var! (LoadingController)");
            }

            _currentStep = requestStep;
            UpdateCurrentStep();
        }

        /// <summary>
        /// Shows the final result by adding the desired numerical value.
        /// </summary>
        private void UpdateCurrentStep()
        {
            // With maxStep 3 and step 3 the result is (100/3)*3 = 100, so the last step fills the
            // bar. maxStep must be positive.
            float destValue = (100f / _maxStep) * _currentStep;
            // Animates from the bar's current fill, so a step change in mid-animation continues
            // smoothly.
            _startValue = LoadingBar_Img.fillAmount;
            _destinationValue = destValue / 100;
            _currentProgress = 0;
            _isValueChanged = true;
        }


        private void Update()
        {
            #region FillValue
            if (_isValueChanged)
            {
                _currentProgress += Time.deltaTime;
                // Lerp clamps t at 1, so each step animates over about one second.
                LoadingBar_Img.fillAmount = Mathf.Lerp(_startValue, _destinationValue, _currentProgress);
                ProgressPercent_Txt.text = "% " + (LoadingBar_Img.fillAmount * 100).ToString("F0");
                if (_currentProgress >= 1)
                {
                    _isValueChanged = false;
                    // Ready fires only after the final step's animation has finished.
                    if (_currentStep == _maxStep)
                    {
                        // Yükleme ekranının son adımına geldi.
                        Ready();
                    }
                }
            }
            #endregion

            // Yükleme ekranına tıklandı.
            if (Input.GetMouseButtonDown(0) && _isReady == true && _isClicked == false)
            {
                _isClicked = true;
                TapToScreen_Clicked();
            }
        }



        /// <summary>
        /// Yükleme işlemi bitince çağrılır.
        /// </summary>
        private void Ready()
        {
            _isReady = true;

            LoadingBar_Obj.SetActive(false);
            TapToScreen_Obj.SetActive(true);
        }

        /// <summary>
        /// Yükleme ekranına tıklanmış gelen olayı karşlar.
        /// </summary>
        private void TapToScreen_Clicked()
        {
            // With closeAfterDone false the panel stays up, so the callback can keep it open.
            if (_closeAfterDone == true)
            {
                Loading_Panel.SetActive(false);
            }           
            _isLoading = false;
            // done is called without a null check, so ShowLoadingBar must have been given a
            // callback.
            _done();
        }

        /// <summary>
        /// EĞER YÜKLEME İŞLEMİ HALİHAZIRDA TAMAMLANMIŞSA YÜKLEME EKRANI GÖSTERİLMİÖYOR
        /// </summary>
        public void CloseLoadingIfDone()
        {
            // Only closes when no loading is in progress. An active load keeps its panel.
            if (!_isLoading)
            {
                Loading_Panel.SetActive(false);
                ResetProgress();
            }
        }


    }
}
