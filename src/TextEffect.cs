/*
 * Plays queued floating texts one at a time on a single label. Each request becomes three
 * packages: in, a hold and out. Update advances time in the current package and applies its
 * tweens. It moves on once time reaches that package's duration, which is the longest of its
 * tweens. The static calls use the instance that Awake records, so Awake must run first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Floating texts played one after another on one label: each plays its in-package, holds, then
/// plays its out-package.
/// </summary>
public class TextEffect : MonoBehaviour
{
    private static TextEffect _instance;

    public UILabel label;

    class Entry
    {
        public string text;
        public int size;
        public Vector3 position;
        public TextEffectPackage[] phases;
    }

    private Queue<Entry> queue = new Queue<Entry>();
    private Entry current;
    private int phase;
    private float time;

    void Awake()
    {
        _instance = this;
        // The label stays hidden until Update starts an entry, and again after each entry ends.
        label.enabled = false;
    }

    public static void PlayOnQueueAndForget(string text, int size, Vector3 screenPosition, TextEffectPackage inPackage, float hold, TextEffectPackage outPackage)
    {
        // Built with no tweens, so Apply does nothing and the label keeps what the in-package
        // left; only duration is set.
        TextEffectPackage holdPackage = new TextEffectPackage();
        holdPackage.duration = hold;
        _instance.queue.Enqueue(new Entry { text = text, size = size, position = screenPosition, phases = new[] { inPackage, holdPackage, outPackage } });
    }

    void Update()
    {
        if (current == null)
        {
            if (queue.Count == 0)
            {
                return;
            }
            current = queue.Dequeue();
            phase = 0;
            time = 0;
            label.text = current.text;
            label.fontSize = current.size;
            label.enabled = true;
        }
        time += Time.deltaTime;
        // Apply also runs on the frame that passes the duration, so the tweens land on their end
        // values.
        TextEffectPackage package = current.phases[phase];
        package.Apply(label, current.position, time);
        if (time < package.duration)
        {
            return;
        }
        // Overshoot is dropped: a 0.5 s package reached at 0.52 s starts the next one at zero.
        time = 0;
        phase++;
        if (phase == current.phases.Length)
        {
            current = null;
            label.enabled = false;
        }
    }
}

public class TextEffectPackage
{
    TextTween[] tweens;
    internal float duration;

    public TextEffectPackage(params TextTween[] tweens)
    {
        this.tweens = tweens;
        foreach (TextTween tween in tweens)
        {
            // With no tweens the duration stays 0, and the package ends on its first frame.
            duration = Mathf.Max(duration, tween.seconds);
        }
    }

    internal void Apply(UILabel label, Vector3 position, float time)
    {
        foreach (TextTween tween in tweens)
        {
            // At time 0.3 a 0.6 s tween gets t 0.5, and Unity's Lerp clamps any t past 1 to the
            // end value.
            tween.Apply(label, position, time / tween.seconds);
        }
    }
}

public abstract class TextTween
{
    internal float seconds;

    internal abstract void Apply(UILabel label, Vector3 position, float t);
}

public abstract class TextTween<T> : TextTween
{
    protected T from, to;

    protected TextTween(T from, T to, float seconds)
    {
        this.from = from;
        this.to = to;
        this.seconds = seconds;
    }
}

public class TextColorTween : TextTween<Color>
{
    public TextColorTween(Color from, Color to, float seconds) : base(from, to, seconds) { }

    internal override void Apply(UILabel label, Vector3 position, float t)
    {
        label.color = Color.Lerp(from, to, t);
    }
}

public class TextScaleTween : TextTween<float>
{
    public TextScaleTween(float from, float to, float seconds) : base(from, to, seconds) { }

    internal override void Apply(UILabel label, Vector3 position, float t)
    {
        label.transform.localScale = Vector3.one * Mathf.Lerp(from, to, t);
    }
}

public class TextPositionTween : TextTween<Vector3>
{
    public TextPositionTween(Vector3 from, Vector3 to, float seconds) : base(from, to, seconds) { }

    internal override void Apply(UILabel label, Vector3 position, float t)
    {
        // The tween moves the label relative to the entry's position, as an offset.
        label.transform.position = position + Vector3.Lerp(from, to, t);
    }
}
