// Stand-in for DOTween's UI module (no Unity here): fades and fills of UI graphics and canvas groups.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Make(target, duration, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, s => endValue, Mathf.LerpUnclamped);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return ((Graphic)target).DOFade(endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Mathf.Clamp01(endValue);
            return DOTween.Make(target, duration, () => target.fillAmount, f => target.fillAmount = f, s => endValue, Mathf.LerpUnclamped);
        }
    }
}
