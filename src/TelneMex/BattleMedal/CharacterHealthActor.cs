/*
 * Stores a character's health and, for the local character only, animates its health bar. For
 * opponents only CurrentHealth changes, and Update returns at once.
 */
using ManagerActorFramework;
using UnityEngine.UI;
using UnityEngine;

namespace TelneMex.BattleMedal
{
    public class CharacterHealthActor : Actor<CharacterManager>
    {
        public bool isOpponent;
        public float CurrentHealth { get; private set; }

        [Header("# Healthbar #")]
        public Image Healthbar_Img;

        private float _startValue;
        private float _destinationValue;
        private float _currentProgress;
        private bool _isValueChanged;

        public void Setup(float startHealth = 100f)
        {
            // Health is recorded before the opponent check, so opponents still track
            // CurrentHealth.
            CurrentHealth = startHealth;

            if (isOpponent)
            {
                return;
            }

            _startValue = 0f;
            _destinationValue = 0f;
            _currentProgress = 0f;
            _isValueChanged = false;

            UpdateHealthBar();
        }

        public void UpdateHealth(float newHealth)
        {
            CurrentHealth = newHealth;

            if (isOpponent)
            {
                return;
            }

            UpdateHealthBar();
        }

        private void UpdateHealthBar()
        {
            _startValue = Healthbar_Img.fillAmount;
            // Health is read on a 0 to 100 scale: 75 gives a fill of 0.75.
            _destinationValue = CurrentHealth / 100f;
            _currentProgress = 0f;
            // A new update during a tween restarts it from the bar's current fill.
            _isValueChanged = true;
        }

        private void Update()
        {
            if (isOpponent)
            {
                return;
            }

            if (_isValueChanged)
            {
                // Progress grows 4 per second, so each tween takes 0.25 seconds.
                _currentProgress += Time.deltaTime * 4;

                Healthbar_Img.fillAmount =
                    Mathf.Lerp(_startValue, _destinationValue, _currentProgress);

                if (_currentProgress >= 1f)
                {
                    _isValueChanged = false;
                }
            }
        }
    }
}
