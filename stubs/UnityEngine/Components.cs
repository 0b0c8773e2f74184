// Stand-in for the Unity engine (host program), not the engine: Component, Behaviour, MonoBehaviour, Transform, Camera, Collider2D.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Components are made by AddComponent (or Instantiate) through this parameterless constructor.</summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        /// <summary>The stand-in never requires a receiver, so the options change nothing.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Behaviour : Component
    {
        internal bool _enabled = true, awoken, started, on;   // on: OnEnable ran and OnDisable not since

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!awoken) return;
                if (value) Host.Wake(this);
                else Host.Sleep(this);
            }
        }

        /// <summary>For engine behaviours: after OnEnable (true) or OnDisable (false).</summary>
        internal virtual void Switched(bool on) { }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Invoke(this, Host.Method(GetType(), methodName, 0), null));
        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, at = Host.now + time });
    }

    /// <summary>World values come from the parent chain: position = parent.position + parent.rotation * (parent scale * localPosition).</summary>
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 lossyScale => _parent is null ? localScale : Mul(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + _parent.rotation * Mul(_parent.lossyScale, localPosition);
            set => localPosition = _parent is null ? value : Div(Quaternion.Euler(-_parent.rotation.eulerAngles) * (value - _parent.position), _parent.lossyScale);
        }

        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Euler(value.eulerAngles - _parent.rotation.eulerAngles);
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;

        /// <summary>Setting the parent keeps the world position, rotation and scale, as Unity.</summary>
        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; !(t is null); t = t._parent) if (ReferenceEquals(t, p)) return true;
            return false;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            localScale = p is null ? scale : Div(scale, p.lossyScale);
        }

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));
        static float D(float a, float b) => b == 0 ? 0 : a / b;
    }

    /// <summary>
    /// Adds nothing here; Unity's RectTransform adds anchors, pivot and sizeDelta.
    /// </summary>
    public class RectTransform : Transform { }

    /// <summary>Orthographic; the screen centre is the camera position (Screen 1136x640).</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The camera's rotation is ignored here, unlike Unity, so only an unrotated camera
            // maps points as Unity would.
            float k = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * k, c.y + (position.y - Screen.height / 2f) * k, c.z + position.z);
        }
    }

    /// <summary>A trigger circle of `radius` world units at transform.position; the host checks overlaps each frame.</summary>
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Unity keeps radius on CircleCollider2D, not on Collider2D.
        /// </summary>
        public float radius = 0.5f;

        internal override void Switched(bool on)
        {
            if (!on) Host.ExitAll(this);
        }
    }
}
