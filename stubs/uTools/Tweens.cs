// Replacement for the uTools tween library (no registry serves it): a small working version with only
// the members that the scripts call. A tween moves its value from `from` to `to` over `duration` after
// `delay`, while it is enabled; onFinished fires when it reaches the end.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uTools
{
    public abstract class uTweener : MonoBehaviour
    {
        public float delay;
        public float duration = 1f;
        public UnityEvent onFinished = new UnityEvent();
        float elapsed;
        bool forward = true;

        /// <summary>Sets the value for how far along the tween is: 0 at `from`, 1 at `to`.</summary>
        protected abstract void Apply(float factor);

        public void ResetToBeginning()
        {
            elapsed = 0f;
            Apply(forward ? 0f : 1f);
        }

        public void PlayForward() { Play(true); }
        public void PlayReverse() { Play(false); }

        void Play(bool isForward)
        {
            if (forward != isForward) elapsed = Mathf.Max(0f, delay + duration - elapsed);
            forward = isForward;
            enabled = true;
        }

        void Update()
        {
            elapsed += Time.deltaTime;
            float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
            if (elapsed < delay) return;
            Apply(forward ? t : 1f - t);
            if (t >= 1f)
            {
                enabled = false;
                onFinished.Invoke();
            }
        }
    }

    public class uTweenPosition : uTweener
    {
        public Vector3 from;
        public Vector3 to;
        protected override void Apply(float f) { transform.localPosition = from + (to - from) * f; }
    }

    public class uTweenScale : uTweener
    {
        public Vector3 from = Vector3.one;
        public Vector3 to = Vector3.one;
        protected override void Apply(float f) { transform.localScale = from + (to - from) * f; }
    }

    /// <summary>Fades the alpha of the Graphic (Image, Text) on the same object.</summary>
    public class uTweenAlpha : uTweener
    {
        public float from = 1f;
        public float to = 1f;
        protected override void Apply(float f)
        {
            Graphic g = GetComponent<Graphic>();
            if (g == null) return;
            Color c = g.color;
            c.a = from + (to - from) * f;
            g.color = c;
        }
    }

    public class TweenPosition : uTweenPosition { }
    public class TweenScale : uTweenScale { }
    public class TweenAlpha : uTweenAlpha { }
}
