// Stand-in for DOTween (DG.Tweening): a small working replacement with only the calls the game makes.
// Tweens move by Time.deltaTime each frame, run from a hidden MonoBehaviour as the real one does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public class Tween
    {
        internal float duration, elapsed;
        internal Action start;
        internal Action<float> apply;
        Action onComplete, onUpdate;
        bool started, killed;

        /// <summary>
        /// The ease is ignored in this stub and motion stays linear, unlike DOTween, which applies
        /// the chosen ease.
        /// </summary>
        public Tween SetEase(Ease ease) { return this; }
        public Tween OnComplete(Action action) { onComplete = action; return this; }
        public Tween OnUpdate(Action action) { onUpdate = action; return this; }
        /// <summary>
        /// Kill only flags the tween, so a tween killed between frames still moves and fires
        /// OnUpdate once more on the next frame. DOTween stops a killed tween at once.
        /// </summary>
        public void Kill() { killed = true; }

        // One frame; true once it has finished or been killed.
        internal bool Step(float dt)
        {
            if (!started && start != null) start();
            started = true;
            bool done = Run(dt);
            if (onUpdate != null) onUpdate();
            if (killed) return true;
            if (done && onComplete != null) onComplete();
            return done;
        }
        protected virtual bool Run(float dt)
        {
            elapsed += dt;
            float progress = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
            if (apply != null) apply(progress);
            return progress >= 1;
        }
    }

    public class Sequence : Tween
    {
        List<Tween> items = new List<Tween>();
        int index;

        public Sequence Append(Tween tween)
        {
            DOTween.Runner.tweens.Remove(tween);
            items.Add(tween);
            return this;
        }
        public Sequence AppendInterval(float interval)
        {
            items.Add(new Tween { duration = interval });
            return this;
        }
        protected override bool Run(float dt)
        {
            while (index < items.Count && items[index].Step(dt))
            {
                index++;
                dt = 0;
            }
            return index == items.Count;
        }
    }

    public static class DOTween
    {
        static DOTweenComponent runner;
        internal static DOTweenComponent Runner
        {
            get
            {
                if (runner == null) runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                return runner;
            }
        }
        public static Sequence Sequence() { return Add(new Sequence()); }
        internal static T Add<T>(T tween) where T : Tween
        {
            Runner.tweens.Add(tween);
            return tween;
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        internal List<Tween> tweens = new List<Tween>();
        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
                if (tween.Step(Time.deltaTime)) tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveX(this Transform target, float endValue, float duration) { return Move(target, endValue, duration, false); }
        public static Tween DOMoveY(this Transform target, float endValue, float duration) { return Move(target, endValue, duration, true); }
        static Tween Move(Transform target, float endValue, float duration, bool isY)
        {
            float from = 0;
            Tween tween = new Tween { duration = duration };
            tween.start = () => from = isY ? target.position.y : target.position.x;
            tween.apply = p =>
            {
                Vector3 pos = target.position;
                if (isY) pos.y = from + (endValue - from) * p;
                else pos.x = from + (endValue - from) * p;
                target.position = pos;
            };
            return DOTween.Add(tween);
        }
    }
}
