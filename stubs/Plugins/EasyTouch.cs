// EasyTouch plug-in stand-in: the host fires touches; pickedObject is the object whose collider holds the point.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>
    /// Gesture here has only these three fields; EasyTouch's Gesture has many more.
    /// </summary>
    public class Gesture
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public GameObject pickedObject;
    }

    public class EasyTouch
    {
        public delegate void TouchHandler(Gesture gesture);

        public static event TouchHandler On_SimpleTap;
        public static event TouchHandler On_TouchDown;
        public static event TouchHandler On_TouchUp;

        public static void FireSimpleTap(Vector2 screenPos) => On_SimpleTap?.Invoke(Make(screenPos, Vector2.zero));
        public static void FireTouchDown(Vector2 screenPos, Vector2 delta) => On_TouchDown?.Invoke(Make(screenPos, delta));
        public static void FireTouchUp(Vector2 screenPos) => On_TouchUp?.Invoke(Make(screenPos, Vector2.zero));

        static Gesture Make(Vector2 pos, Vector2 delta)
        {
            Collider2D c = Camera.main == null ? null : Host.ColliderAt(Camera.main.ScreenToWorldPoint(pos));
            return new Gesture { position = pos, deltaPosition = delta, pickedObject = c == null ? null : c.gameObject };
        }
    }
}
