// Replacement for the NGUI plug-in: labels, sprites, buttons, tweens and AddChild, written from
// the calls the game's scripts make. Nothing is drawn; the values are kept.
using System;
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public class UILabel : MonoBehaviour
{
    /// <summary>Raised on each change of a label's text, so a host can show it.</summary>
    public static event Action<UILabel> textChanged;
    string mText = "";

    public string text
    {
        get { return mText; }
        set { if (mText == value) return; mText = value; textChanged?.Invoke(this); }
    }
}

public class UISprite : MonoBehaviour
{
    public float fillAmount = 1f;
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }
    public State state = State.Normal;
}

/// <summary>Answers the OnPress and OnClick messages of a touch while it is enabled.</summary>
public class UIButton : UIButtonColor
{
    public List<Action> onClick = new List<Action>();
    bool mEnabled = true;

    public bool isEnabled
    {
        get { return mEnabled; }
        set { mEnabled = value; state = value ? State.Normal : State.Disabled; }
    }

    void OnPress(bool isPressed)
    {
        if (isEnabled) state = isPressed ? State.Pressed : State.Normal;
    }

    void OnClick()
    {
        if (isEnabled) foreach (Action handler in onClick.ToArray()) handler();
    }
}

/// <summary>
/// Moves a value from `from` to `to` over duration seconds of real time, once delay has passed
/// since it was played. It runs while enabled: playing enables it, reaching the end disables it.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public float tweenFactor { get; private set; }
    Direction direction = Direction.Forward;
    float startTime;
    bool scheduled;

    public void PlayForward() { Play(Direction.Forward); }
    public void PlayReverse() { Play(Direction.Reverse); }

    void Play(Direction playDirection)
    {
        direction = playDirection;
        startTime = Time.realtimeSinceStartup + delay;
        scheduled = true;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        tweenFactor = direction == Direction.Forward ? 0f : 1f;
        Apply(tweenFactor);
    }

    void Start()
    {
        if (!scheduled) startTime = Time.realtimeSinceStartup + delay;
    }

    void Update()
    {
        if (Time.realtimeSinceStartup < startTime) return;
        float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        tweenFactor = Math.Max(0f, Math.Min(1f, tweenFactor + (int)direction * step));
        Apply(tweenFactor);
        if (tweenFactor == (direction == Direction.Forward ? 1f : 0f))
        {
            scheduled = false;
            enabled = false;
        }
    }

    protected abstract void Apply(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    public float value = 1f;
    protected override void Apply(float factor) { value = from + (to - from) * factor; }
}

/// <summary>Drives the fill of the UISprite on its object.</summary>
public class TweenFill : UITweener
{
    public float from = 1f, to = 1f;
    protected override void Apply(float factor) { GetComponent<UISprite>().fillAmount = from + (to - from) * factor; }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var child = (GameObject)UnityEngine.Object.Instantiate(prefab);
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        child.transform.localRotation = Quaternion.identity;
        return child;
    }
}
