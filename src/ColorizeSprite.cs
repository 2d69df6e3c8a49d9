/*
 * Cycles a TweenColor on the same object through _colors: each StartColorize call tweens from the
 * previous target to the next entry. StopColorize disables the tween and keeps its current value
 * as the next starting point.
 */
using UnityEngine;

public class ColorizeSprite : MonoBehaviour
{
    [SerializeField]
    private Color[] _colors;

    [SerializeField]
    private bool _runOnStart = true;
    [SerializeField]
    private float _duration = 1;
    [SerializeField]
    private float _delay = 1;

    private TweenColor _tweenColor;

    private int _currentColor = 0;

    void Start()
    {
        _tweenColor = GetComponent<TweenColor>();

        _tweenColor.to = this.GetComponent<Renderer>().material.color;

        _tweenColor.duration = _duration;
        _tweenColor.delay = _delay;

        if (_runOnStart)
        {
            StartColorize();
        }
    }

    public void StartColorize()
    {
        _tweenColor.from = _tweenColor.to;

        _currentColor++;

        // The index is incremented before it is read, so the first call targets _colors[1], or
        // _colors[0] when the array holds one entry.
        if (_currentColor >= this._colors.Length)
        {
            _currentColor = 0;
        }

        _tweenColor.to = this._colors[_currentColor];

        _tweenColor.tweenFactor = 0;

        _tweenColor.PlayForward();
    }

    public void StopColorize()
    {
        _tweenColor.enabled = false;
        _tweenColor.to = _tweenColor.value;
    }
}
