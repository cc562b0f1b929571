// Stand-in for DOTween (DG.Tweening), not the library: only what the game's scripts and Node call.
// Tweens advance each frame by game time, or by unscaled time after SetUpdate(true), change the
// value they drive and run their callbacks when they end; a killed tween stops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal bool independentUpdate;
        int loops = 1, completedLoops;
        bool killed;

        public Tween SetUpdate(bool isIndependentUpdate)
        {
            independentUpdate = isIndependentUpdate;
            return this;
        }

        /// <summary>-1 repeats forever.</summary>
        public Tween SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public void Kill()
        {
            killed = true;
            DOTween.running.Remove(this);
        }

        /// <summary>Advances by dt: the time left over once the tween has ended, or -1 while it runs.</summary>
        internal float Run(float dt)
        {
            while (!killed)
            {
                float left = Advance(dt);
                if (left < 0) return -1;
                if (loops >= 0 && ++completedLoops >= loops) return left;
                Rewind();
                if (left <= 0) return -1;
                dt = left;
            }
            return 0;
        }

        internal void Restart()
        {
            completedLoops = 0;
            Rewind();
        }

        internal virtual float Advance(float dt) { return dt; }

        internal virtual void Rewind() { }
    }

    /// <summary>Drives one value from where it stands when the tween starts to its end value.</summary>
    public sealed class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;
        readonly float duration;
        float elapsed;
        bool begun;

        internal Tweener(Action begin, Action<float> apply, float duration)
        {
            this.begin = begin;
            this.apply = apply;
            this.duration = duration;
        }

        internal override float Advance(float dt)
        {
            if (!begun)
            {
                begun = true;
                begin();
            }
            elapsed += dt;
            apply(duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f);
            return elapsed >= duration ? elapsed - duration : -1;
        }

        internal override void Rewind() { elapsed = 0; }
    }

    /// <summary>Plays its tweens one after another.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int index;

        public Sequence Append(Tween t)
        {
            DOTween.running.Remove(t);
            items.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            return Append(new Tweener(() => { }, t => { }, interval));
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return Append(new Tweener(() => { }, t => callback(), 0f));
        }

        internal override float Advance(float dt)
        {
            for (; index < items.Count; index++)
            {
                dt = items[index].Run(dt);
                if (dt < 0) return -1;
            }
            return dt;
        }

        internal override void Rewind()
        {
            index = 0;
            foreach (Tween t in items) t.Restart();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static GameObject updater;

        public static Sequence Sequence()
        {
            return Play(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return Play(new Tweener(() => start = getter(), t => setter(t >= 1f ? endValue : start + (endValue - start) * t), duration));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return Play(new Tweener(() => start = getter(), t => setter(t >= 1f ? endValue : start + (endValue - start) * t), duration));
        }

        /// <summary>A new tween plays at once, from the next frame, until a sequence takes it.</summary>
        static T Play<T>(T tween) where T : Tween
        {
            if (!updater)
            {
                updater = new GameObject("[DOTween]");
                updater.AddComponent<DOTweenComponent>();
            }
            running.Add(tween);
            return tween;
        }

        internal static void Update()
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.Run(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) >= 0) running.Remove(t);
            }
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update();
        }
    }
}
