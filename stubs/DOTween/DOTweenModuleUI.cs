// Stands in for DOTween's UI module (DOAnchorPos..., DOSizeDelta, DOFade) and its TextMeshPro DOText.
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        /// <summary>
        /// snapping is ignored here, as it is in DOAnchorPosX. In DOTween, true rounds the tweened
        /// values to whole numbers.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 to, float d, bool snapping = false)
        {
            return ShortcutExtensions.V3(t, () => t.anchoredPosition, v => t.anchoredPosition = v, to, d);
        }
        public static Tweener DOAnchorPosX(this RectTransform t, float to, float d, bool snapping = false)
        {
            return ShortcutExtensions.F(t, () => t.anchoredPosition.x, x => t.anchoredPosition = new Vector2(x, t.anchoredPosition.y), to, d);
        }
        public static Tweener DOAnchorPosY(this RectTransform t, float to, float d)
        {
            return ShortcutExtensions.F(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), to, d);
        }
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 to, float d)
        {
            return ShortcutExtensions.V3(t, () => t.sizeDelta, v => t.sizeDelta = v, to, d);
        }
        public static Tweener DOFade(this Graphic g, float to, float d)
        {
            return ShortcutExtensions.F(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, to, d);
        }
        // Types the text in, one more character as the tween goes on.
        public static Tweener DOText(this TextMeshProUGUI t, string to, float d)
        {
            return new Tweener().Start(t, d, null, p => t.text = to.Substring(0, (int)(Math.Clamp(p, 0f, 1f) * to.Length)));
        }
    }
}
