// Small working replacement for DOTween (DG.Tweening): AudioSource.DOFade and DOKill, with tweens
// advanced each frame by Time.deltaTime. Written from the project's calls; not DOTween's code.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        public TweenCallback onComplete;
    }

    public class Tweener : Tween
    {
        internal AudioSource m_target;
        internal float m_from;
        internal float m_to;
        internal float m_duration;
        internal float m_elapsed;
    }

    public static class ShortcutExtensions
    {
        private static readonly List<Tweener> s_tweens = new List<Tweener>();

        static ShortcutExtensions()
        {
            Host.s_tick += Tick;
            Host.s_resetting += s_tweens.Clear;
        }

        /// <summary>
        /// Moves the volume from its current value to endValue over duration seconds.
        /// </summary>
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            Tweener tween = new Tweener { m_target = target, m_from = target.volume, m_to = endValue, m_duration = duration };
            s_tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Kills the target's tweens without completing them.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return s_tweens.RemoveAll(t => ReferenceEquals(t.m_target, target));
        }

        private static void Tick()
        {
            foreach (Tweener tween in s_tweens.ToArray())
            {
                if (!s_tweens.Contains(tween))
                {
                    continue;
                }
                if (!tween.m_target)
                {
                    s_tweens.Remove(tween);
                    continue;
                }
                tween.m_elapsed += Time.deltaTime;
                float factor = tween.m_duration > 0 ? tween.m_elapsed / tween.m_duration : 1;
                tween.m_target.volume = Mathf.Lerp(tween.m_from, tween.m_to, factor);
                if (factor >= 1)
                {
                    s_tweens.Remove(tween);
                    if (tween.onComplete != null)
                    {
                        tween.onComplete();
                    }
                }
            }
        }
    }
}
