/*
 * Drives a blood overlay's alpha from an accumulated damage amount kept between 0 and 50.
 * IncreaseDamageEffect adds to the amount, and DecreaseDamageEffect subtracts from it or clears
 * it. Each change retargets the alpha to amount / 50 and fades there over 0.25 seconds. When no
 * fade is running and damage remains, a one-second countdown removes 5 and retargets, so the
 * overlay fades away in steps.
 */
using ManagerActorFramework;
using UnityEngine;
using UnityEngine.UI;

namespace TelneMex.BattleMedal
{
    public class DamageEffectActor : Actor<BattleManager>
    {
        [Header("# Blood Effect #")]
        public CanvasGroup BloodEffect_Img;

        private float _maxDamageAmount = 50f;

        private float _currentDamageAmount;

        private float _startValue;
        private float _destinationValue;
        private float _currentProgress;
        private bool _isValueChanged;

        private float _delay = 1f;
        private float _countDown;
        private float _otoDecreaseAmount = 5f;

        private void Start()
        {
            BloodEffect_Img.alpha = 0f;
            _countDown = _delay;
            Listen();
        }

        private void Listen()
        {
            MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.IncreaseDamageEffect, IncreaseDamageEffect);
            MonoBehaviorHelper<PlayerManager>.Instance.Subscribe(ManagerEvents.DecreaseDamageEffect, DecreaseDamageEffect);
        }

        private void IncreaseDamageEffect(object[] args)
        {
            float amount = (float)args[0];

            _currentDamageAmount += amount;
            UpdateDamageEffect();
        }

        private void DecreaseDamageEffect(object[] args)
        {
            bool status = (bool)args[0];

            // true clears the amount without reading args[1]; false reads the amount to subtract
            // from args[1].
            if (status)
            {
                _currentDamageAmount = 0f;
                UpdateDamageEffect();
                return;
            }

            float amount = (float)args[1];

            _currentDamageAmount -= amount;
            UpdateDamageEffect();
        }

        private void UpdateDamageEffect()
        {
            // Clamped to 0 to 50: adding 40 to 30 gives 70, which becomes 50 and an alpha of 1,
            // while 20 gives 0.4.
            _currentDamageAmount =
                (_currentDamageAmount > _maxDamageAmount) ? _maxDamageAmount : _currentDamageAmount;
            _currentDamageAmount =
                (_currentDamageAmount < 0f) ? 0f : _currentDamageAmount;

            _startValue = BloodEffect_Img.alpha;
            _destinationValue = _currentDamageAmount / _maxDamageAmount;
            _currentProgress = 0f;
            _isValueChanged = true;

            // Every change restarts the one-second countdown, so automatic decay waits a full
            // second after the latest change.
            _countDown = _delay;
        }

        private void Update()
        {
            if (_isValueChanged)
            {
                _currentProgress += Time.deltaTime * 4;

                BloodEffect_Img.alpha =
                    Mathf.Lerp(_startValue, _destinationValue, _currentProgress);

                if (_currentProgress >= 1f)
                {
                    _isValueChanged = false;
                }
            }
            else
            {
                // The countdown only runs between fades, so each 5-point step takes 1.25 seconds
                // and 20 damage clears in about 5 seconds.
                if (_currentDamageAmount > 0f)
                {
                    _countDown -= Time.deltaTime;

                    if (_countDown <= 0f)
                    {
                        _currentDamageAmount -= _otoDecreaseAmount;
                        UpdateDamageEffect();
                    }
                }
            }
        }
    }
}
