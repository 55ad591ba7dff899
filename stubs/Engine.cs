// Stand-in for the Unity engine: the one static world, the frame loop with the script lifecycle,
// Instantiate's cloning, and the project settings and calls that only the host makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The layer table of the project settings.</summary>
        public static readonly Dictionary<string, int> Layers = new Dictionary<string, int> { { "Default", 0 } };

        /// <summary>The scene list of the build settings, by build index.</summary>
        public static readonly List<string> BuildScenes = new List<string>();

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(go => !go.IsAsset).ToList();
        }

        /// <summary>Makes a hierarchy a prefab asset: outside every scene.</summary>
        public static void MarkAsset(GameObject root)
        {
            root.asset = true;
        }

        /// <summary>One frame: Start where due, Update, LateUpdate, then destroys and a scene load.</summary>
        public static void Frame()
        {
            // This advances by the fixed frame time, unlike Unity, where realtimeSinceStartup is
            // wall-clock time.
            Time.realtimeSinceStartup += Time.deltaTime;
            List<MonoBehaviour> due;
            while ((due = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in due)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Run("Update");
            Run("LateUpdate");
            Input.EndFrame();

            while (pendingDestroy.Count > 0)
            {
                List<GameObject> batch = pendingDestroy.ToList();
                pendingDestroy.Clear();
                batch.ForEach(DestroyNow);
            }
            if (SceneManager.pending is int index)
            {
                SceneManager.pending = null;
                foreach (GameObject go in SceneObjects())
                {
                    if (go.transform.parent == null && !go.persistent) DestroyNow(go);
                }
                SceneManager.Activate(index);
            }
        }

        /// <summary>Destroys everything, persistent objects included, and clears input.</summary>
        public static void Reset()
        {
            objects.Where(go => go.transform.parent == null).ToList().ForEach(DestroyNow);
            objects.Clear();
            pendingDestroy.Clear();
            SceneManager.pending = null;
            Input.Clear();
        }

        /// <summary>Sends a message to every started behaviour that is still active and enabled.</summary>
        static void Run(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) Send(behaviour, message);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>())
                .Where(b => b.awoken && b.enabled && !b.destroyed).ToList();
        }

        /// <summary>Awake for every component not yet awake on this active object and its active children.</summary>
        internal static void Wake(GameObject root)
        {
            if (root.IsAsset) return;
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>())
            {
                if (behaviour.awoken) continue;
                behaviour.awoken = true;
                // Only Awake is sent here; this stub never sends OnEnable, which Unity calls right
                // after Awake for enabled behaviours on active objects.
                Send(behaviour, "Awake");
            }
        }

        /// <summary>Calls a message method at any access level; an exception is logged, as Unity does.</summary>
        static void Send(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            go.destroyed = true;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
                // OnDestroy comes without the OnDisable that Unity sends first to enabled
                // behaviours on active objects.
                if (component is MonoBehaviour behaviour && behaviour.awoken) Send(behaviour, "OnDestroy");
            }
            while (go.transform.childCount > 0) DestroyNow(go.transform.GetChild(0).gameObject);
            go.transform.SetParent(null);
            objects.Remove(go);
        }

        /// <summary>
        /// Clones a whole hierarchy: new components, then their serialized fields, with references inside
        /// the hierarchy pointing at the clone. The clone is a scene object and wakes at once if active.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent, Vector3 position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CopyObjects(original, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component component) CopyFields(component, pair.Value, map);
            }
            clone.name = original.name + "(Clone)";
            clone.transform.SetParent(parent);
            clone.transform.position = position;
            if (clone.activeInHierarchy) Wake(clone);
            return clone;
        }

        static GameObject CopyObjects(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(original.name) { layer = original.layer, tag = original.tag, activeSelf = original.activeSelf };
            map[original] = clone;
            foreach (Component component in original.components)
            {
                map[component] = component is Transform ? clone.transform : clone.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                CopyObjects(original.transform.GetChild(i).gameObject, map).transform.SetParent(clone.transform);
            }
            return clone;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), field.FieldType, map));
                    }
                }
            }
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null) return type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : null;
            if (value is Object reference) return map.TryGetValue(reference, out Object clone) ? clone : reference;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), type.GetElementType(), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, type.GetGenericArguments()[0], map));
                return copy;
            }
            if (value.GetType().IsClass && !(value is string) && value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
