// Stand-in of NGUI: the widgets, tweens and helpers the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public Vector2 localSize;
    public float alpha = 1f, fillAmount = 1f;
}

public class UIButton : MonoBehaviour
{
    public string normalSprite, pressedSprite;
}

public class UIInput : MonoBehaviour
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);
    public OnValidate onValidate;
    public string value = "";

    public void Insert(string text)
    {
        foreach (char c in text)
        {
            char added = onValidate != null ? onValidate(value, value.Length, c) : c;
            if (added != (char)0) value += added;
        }
    }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

// As in NGUI, the scroll view's panel is the UIPanel on its own object.
public class UIScrollView : MonoBehaviour
{
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}

public class UISpriteAnimation : MonoBehaviour
{
    public bool isPlaying { get; private set; } = true;
    public void Play() { isPlaying = true; }
    public void Pause() { isPlaying = false; }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}

public class EventDelegate
{
    public delegate void Callback();
    internal Callback callback;

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        EventDelegate d = new EventDelegate { callback = callback };
        list.Clear();
        list.Add(d);
        return d;
    }
}

public class TweenAlpha : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    // The sprite on go takes the alpha when the duration is over; then onFinished fires.
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.AddComponent<TweenAlpha>();
        // NGUI fades the alpha step by step over the duration; this stub sets the final alpha
        // once, when the duration ends.
        Engine.After(duration, () =>
        {
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null) sprite.alpha = alpha;
            foreach (EventDelegate d in tween.onFinished) d.callback();
        });
        return tween;
    }
}

public static class RealTime
{
    /// <summary>
    /// This returns Engine's fixed frame time, while NGUI measures the real time since the last
    /// frame.
    /// </summary>
    public static float deltaTime { get { return Engine.FrameTime; } }
}

// Reads Resources/Localization (CSV: KEY,English,Korean); the column follows PlayerPrefs "Language".
public static class Localization
{
    public static string Get(string key)
    {
        // The whole asset is loaded and split on every call, where NGUI loads its table once.
        string[] lines = Resources.Load<TextAsset>("Localization").text.Split('\n');
        int column = System.Array.IndexOf(lines[0].Trim().Split(','), PlayerPrefs.GetString("Language", "English"));
        if (column < 1) column = 1;
        foreach (string line in lines)
        {
            string[] cells = line.Trim().Split(',');
            if (cells[0] == key && column < cells.Length) return cells[column];
        }
        return key;
    }
}
