// Plain stand-in for the Unity engine: Object, its lifetime, Instantiate and the object queries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public enum FindObjectsSortMode { None, InstanceID }

    public class Object
    {
        static int nextId = 0;
        readonly int instanceId = ++nextId;
        string objName = "";
        internal bool destroyed;
        internal float destroyAt = -1;

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => instanceId;
        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool aa = Alive(a), bb = Alive(b);
            if (!aa || !bb) return aa == bb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : (o == null && !Alive(this));
        public override int GetHashCode() => instanceId;

        /// <summary>Removes the object at the end of this frame, or after t scaled seconds.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!Alive(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, null, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, null, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Clone(original, (position, rotation), null, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Engine.Clone(original, (position, rotation), parent, false);

        public static T FindFirstObjectByType<T>() where T : Object => Engine.FindAll<T>().FirstOrDefault();
        /// <summary>
        /// The sort mode is ignored, so InstanceID gives the same order as None, whatever
        /// Engine.FindAll yields, while Unity sorts the result by instance ID for that mode.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode mode) where T : Object => Engine.FindAll<T>().ToArray();
    }
}
