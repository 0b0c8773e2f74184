// Stand-in for the Unity engine (host program), not the engine: Object and SerializeField.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Base of engine objects; a destroyed object compares equal to null, as in Unity.</summary>
    public class Object
    {
        string _name;
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Instantiate(original, parent, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Instantiate(original, null, position, rotation);

        public static void Destroy(Object obj) => Host.Destroy(obj);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.objects.Where(g => g.Live).SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Compares references only, so a destroyed object's Equals(null) is false here, while
        /// Unity's Equals treats it as equal to null.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        internal Object Clone() => (Object)MemberwiseClone();
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}
