/*
 * Blinks the GameObject by toggling its active state every _delay seconds through a repeating
 * Invoke. Awake and OnEnable start the blinking when runOnStart is set, and StopBlink cancels it
 * and leaves the object active.
 */
using UnityEngine;

namespace QuadaNex
{
    public class Blink : MonoBehaviour
    {
        [SerializeField]
        private float _delay = 0.1f;

        [SerializeField]
        private bool runOnStart;

        private GameObject _cachedGameObject;

        private void Awake()
        {
            _cachedGameObject = this.gameObject;

            if (runOnStart)
            {
                StartBlink();
            }
        }

        private void OnEnable()
        {
            _cachedGameObject = this.gameObject;

            if (runOnStart)
            {
                StartBlink();
            }
        }

        public void StartBlink()
        {
            StartBlink(0);
        }

        public void StartBlink(float delay)
        {
            // The IsInvoking check keeps a second repeating call from stacking when both Awake and
            // OnEnable start blinking.
            if (base.IsInvoking() == false)
            {
                base.InvokeRepeating("BlinkMethod", delay, _delay);
            }
        }

        public void StopBlink()
        {
            CancelInvoke();

            if (_cachedGameObject == null)
            {
                _cachedGameObject = this.gameObject;
            }

            // Forcing the object active makes it visible again, whichever toggle state the blink
            // stopped in.
            _cachedGameObject.SetActive(true);
        }

        private void BlinkMethod()
        {
            _cachedGameObject.SetActive(!_cachedGameObject.activeSelf);
        }
    }
}
