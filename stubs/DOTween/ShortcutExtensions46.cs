// Stand-in for DOTween's shortcut extensions on UI and camera types: DOFade on UnityEngine.UI.Image
// and Text (tweens Graphic.color's alpha only) and DOOrthoSize on Camera (orthographicSize).
// Each tween has its component as target, so it dies silently with the object.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static TweenerCore<float, float, FloatOptions> DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return DOTween.FloatTween(target, () => target.orthographicSize, x => target.orthographicSize = x, endValue, duration);
        }
    }

    public static partial class ShortcutExtensions46
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.AlphaTween(target, () => target.color, x => target.color = x, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration)
        {
            return DOTween.AlphaTween(target, () => target.color, x => target.color = x, endValue, duration);
        }
    }
}
