// Unity engine stand-in: Sprite and the renderers (state only, nothing is drawn).
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get => points.Length;
            set => System.Array.Resize(ref points, value);
        }
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing here; Unity's Clear removes all points of the trail.
        /// </summary>
        public void Clear() { }
    }
}
