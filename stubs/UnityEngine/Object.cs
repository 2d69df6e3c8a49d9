// Stand-in for the Unity engine: objects, components and their hierarchy, as the project's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        /// <summary>
        /// Copies the object's whole tree with its components; references into the tree point at
        /// the copies, lists and arrays are copied, the rest is shared.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<object, object>();
            var clone = CopyTree(source, null, map);
            foreach (var copy in map.Values.OfType<Component>().ToList())
            {
                RemapFields(copy, map);
            }
            foreach (var component in clone.transform.Tree().SelectMany(t => t.gameObject.components).ToList())
            {
                Engine.Added(component);
            }
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            // The copy keeps the source's name, whereas Unity names a cloned root after its source
            // with "(Clone)" appended.
            var go = (GameObject)source.MemberwiseClone();
            go.components = new List<Component>();
            map[source] = go;
            Engine.objects.Add(go);
            foreach (var component in source.components)
            {
                var copy = (Component)component.MemberwiseClone();
                copy.awoken = copy.started = false;
                go.components.Add(copy);
                map[component] = copy;
            }
            var transform = (Transform)map[source.transform];
            transform._parent = parent;
            transform._children = new List<Transform>();
            parent?._children.Add(transform);
            foreach (var child in source.transform._children)
            {
                CopyTree(child.gameObject, transform, map);
            }
            return go;
        }

        private static void RemapFields(object target, Dictionary<object, object> map)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(target);
                    if (value is Object && map.TryGetValue(value, out var mapped))
                    {
                        field.SetValue(target, mapped);
                    }
                    else if (value is IList list && field.Name != "_children")
                    {
                        var copy = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
                        for (var i = 0; i < copy.Count; i++)
                        {
                            if (copy[i] != null && map.TryGetValue(copy[i], out mapped))
                            {
                                copy[i] = mapped;
                            }
                        }
                        field.SetValue(target, copy);
                    }
                }
            }
        }

        /// <summary>
        /// Destruction happens at once and sends no OnDisable or OnDestroy, unlike Unity, which
        /// delays it until after the current Update loop and sends both.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.parent = null;
                Engine.Remove(go);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        /// <summary>
        /// Any object is accepted and its root kept; Unity acts only on root objects or components
        /// on them, and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : (GameObject)target;
            go.transform.root.gameObject.keep = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep;
        private bool _active = true;

        public string tag = "Untagged";

        /// <summary>
        /// The default name is "GameObject" in this stub; Unity names a new object "New Game
        /// Object".
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Activation wakes the tree's components (Awake once, then OnEnable); deactivation stops
        /// the tree's coroutines, not its invokes.
        /// </summary>
        public void SetActive(bool value)
        {
            if (_active == value)
            {
                return;
            }
            var before = activeInHierarchy;
            _active = value;
            if (before == activeInHierarchy)
            {
                return;
            }
            foreach (var go in transform.Tree().Select(t => t.gameObject).ToList())
            {
                // Deactivation sends no OnDisable here, while Unity sends it to each enabled
                // script in the tree.
                if (!value)
                {
                    Engine.routines.RemoveAll(r => r.owner.gameObject == go);
                }
                else if (go.activeInHierarchy && !Engine.building)
                {
                    foreach (var component in go.components.ToList())
                    {
                        Engine.Wake(component, true);
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Calls the method by name on each of the object's scripts that has it.</summary>
        public void SendMessage(string methodName)
        {
            // A name no script has is skipped silently; with its default options Unity logs an
            // error when a message has no receiver.
            foreach (var component in components.ToList())
            {
                Engine.Call(component, methodName);
            }
        }

        /// <summary>
        /// An undefined tag just finds nothing here, whereas Unity throws for a tag not in its tag
        /// list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// The object's own component first, then its active children's, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return transform.Tree().Where(t => t == transform || t.gameObject.activeInHierarchy)
                .Select(t => t.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                var wasEnabled = _enabled;
                _enabled = value;
                // Only enabling sends a message; Unity also sends OnDisable when an awake script
                // on an active object is disabled.
                if (value && !wasEnabled && awoken && gameObject.activeInHierarchy)
                {
                    Engine.Call(this, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine, null);
        }

        public void StartCoroutine(string methodName)
        {
            Engine.StartRoutine(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.routines.RemoveAll(r => r.owner == this);
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => i.owner == this);
        }

        public bool IsInvoking()
        {
            return Engine.invokes.Any(i => i.owner == this);
        }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                // Reparenting leaves localPosition as it was; Unity's parent setter keeps the
                // world position instead and recomputes the local one.
                _parent?._children.Remove(this);
                _parent = value;
                value?._children.Add(this);
            }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        internal IEnumerable<Transform> Tree()
        {
            yield return this;
            foreach (var child in _children.ToList())
            {
                foreach (var t in child.Tree())
                {
                    yield return t;
                }
            }
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unity calls Awake and OnEnable on a new ScriptableObject; this stub only constructs it.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}
