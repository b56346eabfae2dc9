/*
 * Adds a DOTween extension method that tweens a ScrollRect's horizontalNormalizedPosition from its
 * current value to endValue over duration.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public static class ExtensionMethod
{
    public static Tweener DOHorizontalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
    {
        // SetTarget links the tween to the ScrollRect, so DOTween calls that work by target can
        // find or kill it.
        return DOTween.To(() => target.horizontalNormalizedPosition, x => target.horizontalNormalizedPosition = x, endValue, duration).SetOptions(snapping).SetTarget(target);
    }
}
