// Unity UI stand-in: Image.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;

        /// <summary>
        /// Does nothing here, unlike Unity, which resizes the RectTransform to the sprite.
        /// </summary>
        public void SetNativeSize() { }
    }
}
