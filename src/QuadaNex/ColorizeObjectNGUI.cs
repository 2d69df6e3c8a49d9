/*
 * Cycles the colour of this object's UIWidget through a palette, one entry every _delay seconds.
 * It uses the local _flicker array when that has entries and ColorManager's shared palette
 * otherwise. _state remembers that cycling was started, so OnEnable restarts the loop after the
 * object is reactivated. StopColorCoroutine stops both loops and resets the widget to white.
 */
using UnityEngine;

namespace QuadaNex {
    public class ColorizeObjectNGUI : MonoBehaviour
    {
        [SerializeField]
        private bool _runOnStart = false;
        [SerializeField]
        private float _delay = 0.2f;
        [SerializeField]
        public Color[] _flicker;
        private UIWidget _sprite;
        /// <summary>
        /// True between StartColorCoroutine and StopColorCoroutine; unlike the running coroutine,
        /// it survives deactivation.
        /// </summary>
        private bool _state = false;

        void OnEnable()
        {
            if (_runOnStart || _state == true)
            {
                StartColorCoroutine();
            }
        }

        public void StartColorCoroutine()
        {
            if (_flicker.Length > 0)
            {
                // Started by name so that StopColorCoroutine can stop it by the same name.
                StartCoroutine("SetColorFlicker");
            }
            else
            {
                StartCoroutine("SetColor");
            }
            _state = true;
        }

        public void StopColorCoroutine()
        {
            StopCoroutine("SetColorFlicker");
            StopCoroutine("SetColor");
            _state = false;
            // The widget is fetched lazily here as well, because Stop can run before either
            // coroutine has cached it.
            if (_sprite == null)
            {
                _sprite = GetComponent<UIWidget>();
            }
            _sprite.color = Color.white;
        }

        System.Collections.IEnumerator SetColor()
        {
            if (_sprite == null)
            {
                _sprite = GetComponent<UIWidget>();
            }

            int counter = 0;
            var counterMax = ColorManager.Instance._flicker.Length;

            while (true)
            {
                _sprite.color = ColorManager.Instance._flicker[counter];
                // Wraps back to 0 at the end; with three colours the order is 0, 1, 2, 0 and so
                // on.
                counter++;
                if(counter >= counterMax)
                {
                    counter = 0;
                }
                yield return new WaitForSeconds(_delay);
            }
        }

        System.Collections.IEnumerator SetColorFlicker()
        {
            if (_sprite == null)
            {
                _sprite = GetComponent<UIWidget>();
            }

            int counter = 0;
            var counterMax = _flicker.Length;

            while (true)
            {
                _sprite.color = _flicker[counter];
                counter++;
                if (counter >= counterMax)
                {
                    counter = 0;
                }
                yield return new WaitForSeconds(_delay);
            }
        }
    }
}
