// Stand-in for the Unity engine (host program), not the engine: GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, inScene = true;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Host.objects.Add(this);
            if (Host.building > 0) Host.built.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform._parent is null || transform._parent.gameObject.activeInHierarchy);
        internal bool Live => inScene && !destroyed && activeInHierarchy;

        /// <summary>Runs Awake/OnEnable (or OnDisable, stopping coroutines and Invokes) over the hierarchy, as Unity.</summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = Live;
            active = value;
            if (value) Host.Activate(this);
            else if (was) Host.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                T c = GetComponent<T>();
                if (c != null) return c;
            }
            foreach (Transform child in transform.children)
            {
                T c = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (c != null) return c;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            if (c is Transform t)
            {
                Transform old = transform;
                t.gameObject = this;
                components[0] = t;
                t.SetParent(old.parent, false);
                old.SetParent(null, false);
                t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
                foreach (Transform child in old.children.ToArray()) child.SetParent(t, false);
                return t;
            }
            Attach(c);
            if (c is Behaviour b)
            {
                if (Host.building > 0) Host.built.Add(this);
                else Host.Wake(b);
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        /// <summary>Calls the method on every MonoBehaviour of the object (private ones too); no receiver is fine.</summary>
        public void SendMessage(string methodName) => Send(methodName, null);
        public void SendMessage(string methodName, object value) => Send(methodName, new[] { value });

        void Send(string methodName, object[] args)
        {
            // Sends even to an inactive object, while Unity sends no messages to inactive objects.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Host.Call(b, methodName, args);
        }

        public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(g => g.Live && g.tag == tag);
    }
}
