// Firebase Analytics stand-in: events are kept in FirebaseAnalytics.Events and printed through Host.Log.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }

        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }

        public override string ToString() => Name + "=" + Value;
    }

    public static class FirebaseAnalytics
    {
        public static readonly List<(string name, Parameter[] parameters)> Events = new List<(string, Parameter[])>();

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Events.Add((name, parameters));
            Host.Log("Firebase " + name + " " + string.Join(", ", (object[])parameters));
        }

        /// <summary>
        /// Recorded here as a "user_property" event, while Firebase sets a user property instead.
        /// </summary>
        public static void SetUserProperty(string name, string property) => LogEvent("user_property", new Parameter(name, property));
    }
}
