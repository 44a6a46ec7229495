// Stand-in for UnityEngine.UI's graphics (Graphic, MaskableGraphic, Text, Image): they hold what the
// game sets (text, sprite, colour, fill) on an object with a RectTransform; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        public RectTransform rectTransform
        {
            get
            {
                if (!(gameObject.transform is RectTransform)) gameObject.UseRectTransform();
                return (RectTransform)gameObject.transform;
            }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public bool resizeTextForBestFit { get; set; }
    }

    public class Image : MaskableGraphic
    {
        float fill = 1f;
        public Sprite sprite { get; set; }
        /// <summary>Kept within 0..1, as in Unity.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

        /// <summary>The sprite's pixel size; a placeholder sprite without a texture keeps the current size.</summary>
        public void SetNativeSize()
        {
            if (sprite == null || sprite.texture == null) return;
            rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}
