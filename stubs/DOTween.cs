// Stand-in for the "DOTween" asset (DG.Tweening): move, scale and rotate tweens on a Transform,
// advanced each frame by a hidden runner object; every ease runs as linear.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// The shortcut extensions register each tween with the runner, whose Update steps every live
    /// tween once a frame and drops it when Step reports it over. DOKill only flags tweens, and
    /// they leave the list on the next step. Like DOTween, a killed tween never calls its
    /// OnComplete.
    /// </summary>
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InOutCirc
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public class Tween
    {
        internal Transform target;
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal bool killed;
        internal System.Action<float> apply;
        internal TweenCallback onComplete;

        public Tween SetEase(Ease ease)
        {
            return this;
        }

        /// <summary>-1 repeats for ever.</summary>
        public Tween SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public Tween Play()
        {
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>Advances the tween; true when it is over.</summary>
        internal bool Step(float deltaTime)
        {
            if (target == null || killed)
            {
                return true;
            }
            elapsed += deltaTime;
            float p = duration <= 0 ? 1 : Mathf.Min(elapsed / duration, 1);
            apply(p);
            if (p < 1)
            {
                return false;
            }
            if (loops < 0 || --loops > 0)
            {
                elapsed = 0;
                return false;
            }
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween
    {
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return DOTweenRunner.Add(target, duration, p => target.position = Vector3.Lerp(start, endValue, p));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = target.localScale;
            return DOTweenRunner.Add(target, duration, p => target.localScale = Vector3.Lerp(start, Vector3.one * endValue, p));
        }

        /// <summary>Turns by the given angles (from no rotation) over the duration.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // DOTween's DORotate tweens the world rotation from the current one and honours the
            // mode, but this stub sets the local rotation and ignores the mode.
            return DOTweenRunner.Add(target, duration, p => target.localRotation = Quaternion.Euler(endValue * p));
        }

        /// <summary>Stops every tween of the target where it stands, without completing it.</summary>
        public static int DOKill(this Transform target)
        {
            return DOTweenRunner.Kill(target);
        }
    }

    /// <summary>The hidden object that advances every tween once a frame.</summary>
    public class DOTweenRunner : MonoBehaviour
    {
        private static DOTweenRunner runner;
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(Transform target, float duration, System.Action<float> apply)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            Tweener tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static int Kill(Transform target)
        {
            int count = 0;
            foreach (Tween tween in tweens)
            {
                if (tween.target == target && !tween.killed)
                {
                    tween.killed = true;
                    count++;
                }
            }
            return count;
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.Step(Time.deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
