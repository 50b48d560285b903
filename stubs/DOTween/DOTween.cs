// Replacement for the DOTween tween library (own code, written from the game's calls), running on the LeanTween
// replacement.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, OutQuart, OutBack }

    public class Tweener
    {
        readonly LTDescr _tween;
        internal Tweener(LTDescr tween) { _tween = tween; }

        public Tweener SetEase(Ease ease)
        {
            _tween.setEase((LeanTweenType)Enum.Parse(typeof(LeanTweenType), "ease" + ease.ToString()));
            return this;
        }
        public Tweener OnComplete(Action action) { _tween.setOnComplete(action); return this; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(LeanTween.alphaCanvas(target, endValue, duration));
        }
        /// <summary>
        /// Moves localPosition.x through LeanTween.moveLocalX, where DOTween's DOAnchorPosX tweens
        /// anchoredPosition.x.
        /// </summary>
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(LeanTween.moveLocalX(target.gameObject, endValue, duration));
        }
    }
}
