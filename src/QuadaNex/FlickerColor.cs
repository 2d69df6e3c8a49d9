/*
 * Cycles the renderer's material color through _colors in an endless coroutine, moving to the next
 * entry every _duration seconds. OnEnable starts it when _runOnStart is set, and FlickerStop halts
 * every coroutine on this component.
 */
using System.Collections;
using UnityEngine;

namespace QuadaNex
{
    public class FlickerColor : MonoBehaviour
    {
        [SerializeField]
        private bool _runOnStart;
        [SerializeField]
        private float _duration = .2f;
        [SerializeField]
        private Color[] _colors;

        /// <summary>
        /// The index persists across FlickerStop and a later FlickerRun, so flickering resumes from
        /// the next color rather than the first.
        /// </summary>
        private int _currentColorIndex;
        private WaitForSeconds _wfs;
        private Material _material;

        void OnEnable()
        {
            if(_runOnStart)
            {
                FlickerRun();
            }
        }

        private void Initialize()
        {
            _wfs = new WaitForSeconds(_duration);
            _material = GetComponent<Renderer>().material;
        }

        public void FlickerRun()
        {
            // The WaitForSeconds and the material are cached on the first run only, so a later
            // change to _duration has no effect on the wait.
            if(_material == null)
            {
                Initialize();
            }

            StartCoroutine(FlickerCoroutine());
        }

        public void FlickerStop()
        {
            StopAllCoroutines();
        }

        IEnumerator FlickerCoroutine()
        {
            while (true)
            {
                _material.color = _colors[_currentColorIndex];
                ++_currentColorIndex;

                if (_currentColorIndex >= _colors.Length)
                {
                    _currentColorIndex = 0;
                }

                yield return _wfs;
            }
        } 
    }
}
