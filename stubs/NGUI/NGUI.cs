// Stand-in for the NGUI plug-in: the widgets, buttons, toggles, grid, scroll view and tweens that the project's
// scripts use. Nothing is drawn; values, layout and tweens change as NGUI changes them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public EventDelegate(Callback callback)
    {
        _callback = callback;
    }

    /// <summary>A callback already in the list is not added again.</summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (!list.Any(d => d._callback == callback))
        {
            list.Add(new EventDelegate(callback));
        }
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list.ToList())
        {
            d._callback();
        }
    }
}

public static class Localization
{
    public static string language { get; set; }
}

public class UIRect : MonoBehaviour
{
    public enum AnchorUpdate
    {
        OnEnable,
        OnUpdate
    }

    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    /// <summary>No anchors are laid out here.</summary>
    public void UpdateAnchors()
    {
    }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int height = 20;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public UIPanel panel
    {
        get
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.GetComponent<UIPanel>() != null)
                {
                    return t.GetComponent<UIPanel>();
                }
            }
            return null;
        }
    }

    public void ParentHasChanged()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    public float alpha = 1f;
    public Vector2 clipOffset;
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>Back to the top: the view's offset is cleared.</summary>
    public void ResetPosition()
    {
        transform.localPosition = Vector3.zero;
        var clip = GetComponent<UIPanel>();
        if (clip != null)
        {
            clip.clipOffset = Vector2.zero;
        }
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    private string _normalSprite;

    public bool isEnabled
    {
        get { return enabled; }
    }

    /// <summary>Shown at once on the button's sprite.</summary>
    public string normalSprite
    {
        get { return _normalSprite; }
        set
        {
            _normalSprite = value;
            var sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }

    private void OnClick()
    {
        if (current != null || !isEnabled)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    private bool _value;

    /// <summary>A change runs onChange with current set to this toggle.</summary>
    public bool value
    {
        get { return _value; }
        set
        {
            if (_value == value)
            {
                return;
            }
            _value = value;
            var before = current;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = before;
            }
        }
    }

    private void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public bool repositionNow;

    /// <summary>The active children, in order, a cell each, maxPerLine to a row (0: one row).</summary>
    public void Reposition()
    {
        var children = Enumerable.Range(0, transform.childCount).Select(transform.GetChild)
            .Where(t => t.gameObject.activeSelf).ToList();
        for (var i = 0; i < children.Count; i++)
        {
            var column = maxPerLine > 0 ? i % maxPerLine : i;
            var row = maxPerLine > 0 ? i / maxPerLine : 0;
            children[i].localPosition = new Vector3(column * cellWidth, -row * cellHeight, 0);
        }
    }

    private void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }
}

/// <summary>
/// Moves tweenFactor from 0 to 1 (or back) over duration seconds after delay, samples the value
/// along animationCurve, then switches itself off and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once
    }

    public Style style;
    public AnimationCurve animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float _factor;
    private float _direction = 1f;
    private bool _started;
    private float _startTime;

    public float tweenFactor
    {
        get { return _factor; }
        set { _factor = Mathf01(value); }
    }

    private static float Mathf01(float value)
    {
        return value < 0f ? 0f : value > 1f ? 1f : value;
    }

    public void Play(bool forward)
    {
        _direction = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            _started = false;
        }
        Update();
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void ResetToBeginning()
    {
        _started = false;
        _factor = _direction < 0 ? 1f : 0f;
        Sample();
    }

    public void Toggle()
    {
        _direction = _factor > 0f ? -1f : 1f;
        enabled = true;
    }

    private void Update()
    {
        var delta = Time.deltaTime;
        if (!_started)
        {
            delta = 0f;
            _started = true;
            _startTime = Time.time + delay;
        }
        if (Time.time < _startTime)
        {
            return;
        }
        _factor += duration == 0f ? _direction : _direction * delta / duration;
        if (duration == 0f || _factor > 1f || _factor < 0f)
        {
            _factor = Mathf01(_factor);
            Sample();
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample();
        }
    }

    private void Sample()
    {
        OnUpdate(animationCurve.Evaluate(_factor));
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.LerpUnclamped(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.LerpUnclamped(from, to, factor);
    }
}

/// <summary>On the object's widget, else on its panel.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get { return GetComponent<UIWidget>() != null ? GetComponent<UIWidget>().alpha : GetComponent<UIPanel>().alpha; }
        set
        {
            if (GetComponent<UIWidget>() != null)
            {
                GetComponent<UIWidget>().alpha = value;
            }
            else
            {
                GetComponent<UIPanel>().alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = from + (to - from) * factor;
    }
}

/// <summary>On the object's widget, else on its renderer's material.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value
    {
        get { return GetComponent<UIWidget>() != null ? GetComponent<UIWidget>().color : GetComponent<Renderer>().material.color; }
        set
        {
            if (GetComponent<UIWidget>() != null)
            {
                GetComponent<UIWidget>().color = value;
            }
            else
            {
                GetComponent<Renderer>().material.color = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Color.LerpUnclamped(from, to, factor);
    }
}
