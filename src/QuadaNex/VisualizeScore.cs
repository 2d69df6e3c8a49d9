/*
 * Shows a pooled floating score label. Show sets the text and colour and replays the fade and move
 * tweens on the first child. Hide makes the label invisible, and Despawn parks it off-screen and
 * returns it to the pool named by _poolName. Show and Hide initialise on demand, so they work even
 * when called before Start.
 */
using UnityEngine;

namespace QuadaNex {
    public class VisualizeScore : MonoBehaviour
    {
        private Transform _transform;
        private UILabel _label;
        private TweenAlpha _tweenAlpha;
        private TweenPosition _tweenPosition;
        [SerializeField]
        private string _poolName;
        private Pool _pool;

        public void Start()
        {
            Initialize();
        }

        private void Initialize()
        {
            _transform = transform;
            // All three components come from the first child, so the label object must be child 0.
            _label = _transform.GetChild(0).GetComponent<UILabel>();
            _tweenAlpha = _transform.GetChild(0).GetComponent<TweenAlpha>();
            _tweenPosition = _transform.GetChild(0).GetComponent<TweenPosition>();
            _pool = PoolCollection.GetPool(_poolName);
        }

        public void Show(Color color, int value = 0)
        {
            if (_transform == null)
            {
                Initialize();
            }
            // With a zero or negative value, the text and colour keep their previous contents, but
            // the tweens still replay.
            if (value > 0)
            {
                _label.color = color;
                _label.text = string.Format("+{0}", value);
            }
            _tweenAlpha.ResetToBeginning();
            _tweenAlpha.PlayForward();
            _tweenPosition.ResetToBeginning();
            _tweenPosition.PlayForward();
        }

        public void Despawn()
        {
            // Moved out of view before it is released back to the pool.
            _transform.localPosition = new Vector3(-100, -100, -100);
            _pool.FreeElement(_transform, false);
        }

        public void Hide()
        {
            if(_transform == null)
            {
                Initialize();
            }
            _tweenAlpha.enabled = false;
            // Disabling the tween first stops its next update from overwriting the zeroed alpha.
            _tweenAlpha.value = 0;
        }
    }
}
