/*
 * Vibrates the device on click, but only if this component is enabled, any UIButton on the object
 * is enabled, and GameController._hapticIsEnabled is set.
 */
using UnityEngine;

namespace QuadaNex {
    public class ButtonHaptic : MonoBehaviour
    {
        private bool canPlay
        {
            get
            {
                if (!enabled)
                    return false;

                UIButton button = GetComponent<UIButton>();
                return button == null || button.isEnabled;
            }
        }

        void OnClick()
        {
            if (canPlay && GameController._hapticIsEnabled)
                Handheld.Vibrate();
        }
    }
}
