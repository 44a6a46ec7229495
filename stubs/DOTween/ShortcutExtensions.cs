// Stand-in for DOTween's shortcut extensions on engine types that the core engine stand-in holds:
// Transform (DOMove, DOLocalMoveX, DOLocalMoveY) and RectTransform (DOAnchorPos, DOAnchorPosX).
// Each tween has its transform as target, so it dies silently with the object.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        /// <summary>
        /// Moves follow the linear curve of DOTween.Vector3Tween, not the default OutQuad ease that
        /// DOTween gives the same shortcut.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector3Tween(target, () => target.position, x => target.position = x, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.AxisTween(target, () => target.localPosition, x => target.localPosition = x, 0, endValue, duration, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.AxisTween(target, () => target.localPosition, x => target.localPosition = x, 1, endValue, duration, snapping);
        }
    }

    public static partial class ShortcutExtensions46
    {
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector2Tween(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, snapping, false);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector2Tween(target, () => target.anchoredPosition, x => target.anchoredPosition = x, new Vector2(endValue, 0), duration, snapping, true);
        }
    }
}
