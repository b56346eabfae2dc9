// Replacement for DOTween (DG.Tweening): a small tween engine that really tweens, on unscaled time,
// driven each frame by a component it creates once and keeps across scene loads.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal TweenCallback m_OnComplete;
    }

    /// <summary>
    /// Goes from the value at its start to the end value over the duration, lands on the end value
    /// exactly, then runs OnComplete once.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly DOSetter<float> m_Setter;
        private readonly float m_From;
        private readonly float m_To;
        private readonly float m_Duration;
        private float m_Elapsed;
        internal bool m_Snapping;

        internal Tweener(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            m_Setter = setter;
            m_From = getter();
            m_To = endValue;
            m_Duration = duration;
        }

        /// <summary>
        /// Returns true once the tween has ended.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            m_Elapsed += deltaTime;
            if (m_Elapsed >= m_Duration)
            {
                m_Setter(m_To);
                if (m_OnComplete != null)
                {
                    m_OnComplete();
                }
                return true;
            }
            // The stub moves at an even rate, while DOTween's default ease is OutQuad, which
            // starts fast and slows toward the end.
            float value = m_From + (m_To - m_From) * m_Elapsed / m_Duration;
            m_Setter(m_Snapping ? (float)Math.Round(value) : value);
            return false;
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            Tweener t = new Tweener(getter, setter, endValue, duration);
            DOTweenComponent.Instance.m_Tweens.Add(t);
            return t;
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent s_Instance;
        internal readonly List<Tweener> m_Tweens = new List<Tweener>();

        internal static DOTweenComponent Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject go = new GameObject("[DOTween]");
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<DOTweenComponent>();
                }
                return s_Instance;
            }
        }

        private void Update()
        {
            foreach (Tweener t in m_Tweens.ToArray())
            {
                // Tweens here run on unscaled time, so they keep moving while Time.timeScale is 0;
                // DOTween by default uses scaled time unless a tween is set to ignore the time
                // scale.
                if (t.Advance(Time.unscaledDeltaTime))
                {
                    m_Tweens.Remove(t);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_OnComplete = action;
            return t;
        }

        /// <summary>
        /// Nothing kills tweens by target here, so the target is not kept.
        /// </summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            return t;
        }
    }

    /// <summary>
    /// Tweens a value from 0 to 1 and lays it between the start and end values.
    /// </summary>
    public static class ShortcutExtensions
    {
        private static Tweener Progress(float duration, DOSetter<float> apply, object target)
        {
            return DOTween.To(() => 0, apply, 1, duration).SetTarget(target);
        }

        private static float Lerp(float from, float to, float p)
        {
            return p >= 1 ? to : from + (to - from) * p;
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.To(() => target.volume, x => target.volume = x, endValue, duration).SetTarget(target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration).SetTarget(target);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, x => target.color = new Color(target.color.r, target.color.g, target.color.b, x), endValue, duration).SetTarget(target);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(() => target.fillAmount, x => target.fillAmount = x, endValue, duration).SetTarget(target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            Vector3 to = Vector3.one * endValue;
            return Progress(duration, p => target.localScale = new Vector3(Lerp(from.x, to.x, p), Lerp(from.y, to.y, p), Lerp(from.z, to.z, p)), target);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = target.sizeDelta;
            return Progress(duration, p => target.sizeDelta = new Vector2(Lerp(from.x, endValue.x, p), Lerp(from.y, endValue.y, p)), target);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public static class FloatOptionsExtensions
    {
        /// <summary>
        /// With snapping, the values on the way are rounded to whole numbers.
        /// </summary>
        public static Tweener SetOptions(this Tweener t, bool snapping)
        {
            t.m_Snapping = snapping;
            return t;
        }
    }
}
