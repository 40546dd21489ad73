// Stand-in for DOTween (DG.Tweening): DOLocalRotate really turns a transform's local rotation to
// the given angles over the given time as the engine's frames run; SetAutoKill hands the tween
// back.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Transform target;
        internal Quaternion from, to;
        internal float duration, elapsed;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Tweener tween = new Tweener { target = target, from = target.localRotation, to = Quaternion.Euler(endValue), duration = duration };
            DOTweenComponent.tweens.Add(tween);
            if (DOTweenComponent.runner == null)
            {
                DOTweenComponent.runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(DOTweenComponent.runner);
            }

            return tween;
        }

        public static Tweener SetAutoKill(this Tweener tween, bool autoKillOnCompletion) => tween;
    }

    // Moves every tween on in the engine's Update, before coroutines resume.
    class DOTweenComponent : MonoBehaviour
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();
        internal static DOTweenComponent runner;

        void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                tween.elapsed += Time.deltaTime;
                if (tween.target != null)
                {
                    tween.target.localRotation = Quaternion.Slerp(tween.from, tween.to, tween.elapsed / tween.duration);
                }

                if (tween.target == null || tween.elapsed >= tween.duration)
                {
                    tweens.Remove(tween);
                }
            }
        }
    }
}
