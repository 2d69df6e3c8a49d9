/*
 * Moves the listed elements to local positions set in the inspector when the screen's
 * height-to-width ratio is below 2.16. For example, 1920x1080 (1.78) is adjusted, while 2340x1080
 * (about 2.17) keeps the scene layout.
 */
using System;
using UnityEngine;

namespace QuadaNex {
    public class GUIResolutionCorrector : MonoBehaviour
    {
        [SerializeField]
        private GUIElement[] _guiElements;

        void Start()
        {
            float height = Screen.height;
            float width = Screen.width;
            if (height / width < 2.16f)
            {
                foreach (var gui in _guiElements)
                {
                    gui._element.localPosition = gui._position;
                }
            }
        }

        [Serializable]
        public class GUIElement
        {
            public Transform _element;
            public Vector3 _position;
        }
    }
}
