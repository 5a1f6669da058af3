// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour and MonoBehaviour,
// with the lifecycle messages, coroutines and invokes that Simulation's frame loop drives.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        /// <summary>Builds a new, independent object from a prefab; Awake and OnEnable run inside.</summary>
        public static Object Instantiate(Object original)
        {
            var prefab = original as GameObject;
            if (prefab == null || prefab.build == null)
                throw new ArgumentException("Instantiate: not a registered prefab: " + original);
            // The copy comes from the prefab's build function and is then always set active, while
            // Unity clones any object and keeps the original's active state; an object with no
            // build function throws here.
            GameObject copy = prefab.build();
            copy.SetActive(true);
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) Simulation.toDestroy.Add(obj); }

        /// <summary>
        /// Empty here; Unity keeps the target alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>The live components of type T on active objects, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            var found = new List<T>();
            foreach (GameObject go in Simulation.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t && !(c is Behaviour b && !b.enabled)) found.Add(t);
            return found.ToArray();
        }

        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> build;
        private bool active = true;

        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name) : this(name, null, false) { }

        /// <summary>Only typeof(RectTransform) is read here: a UI object gets a RectTransform as its transform.</summary>
        public GameObject(string name, params Type[] components) : this(name, null, Array.IndexOf(components, typeof(RectTransform)) >= 0) { }

        internal GameObject(string name, Func<GameObject> prefabBuild, bool rect = false)
        {
            this.name = name;
            build = prefabBuild;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (build == null) Simulation.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            Simulation.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Simulation.behaviours.Add(behaviour);
                if (activeInHierarchy) Simulation.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        /// <summary>
        /// Searches depth first through inactive objects too, while Unity by default returns a
        /// component only from an active GameObject.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>The earliest created active object with that name, or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Simulation.objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                // Turning a behaviour off sends no OnDisable here, unlike Unity; turning it on
                // sends OnEnable only once it has woken on an object active in the hierarchy.
                if (value == isEnabled) return;
                isEnabled = value;
                var behaviour = this as MonoBehaviour;
                if (value && behaviour != null && behaviour.awoken && gameObject.activeInHierarchy)
                    Simulation.Send(behaviour, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Simulation.coroutines.Add(coroutine);
            Simulation.Advance(coroutine);
            return coroutine;
        }

        /// <summary>Stops the coroutine that runs this very enumerator.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Simulation.coroutines)
                if (c.owner == this && ReferenceEquals(c.routine, routine)) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Simulation.coroutines)
                if (ReferenceEquals(c.owner, this)) c.done = true;
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Simulation.invokes.Add(new Simulation.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Simulation.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }

        public void CancelInvoke() { Simulation.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitFor;
        internal int yieldFrame;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
