// Stand-in for the Unity engine (not Unity): its object model, made plain so that the game's
// scripts run outside Unity. Only the members that the scripts, example/ and tests/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        /// <summary>Clones a GameObject with its children and components; fields are copied as they are.</summary>
        public static Object Instantiate(Object original) => ((GameObject)original).Clone(null);

        /// <summary>
        /// Takes effect at once, where Unity waits until the end of the current frame, and no
        /// OnDestroy message is sent, unlike Unity.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is GameObject g) g.Remove();
            else if (o is Component c) c.Remove();
        }

        /// <summary>Components of type T on active objects, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        /// <summary>A RectTransform among the types replaces the plain Transform, as in Unity.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (!Engine.loading && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (Engine.loading || was == activeInHierarchy) return;
            if (value) Activate(); else Deactivate();
        }

        /// <summary>Awake (once) and OnEnable for this object and its active children.</summary>
        void Activate()
        {
            foreach (var c in components.ToArray()) if (!c.destroyed && activeInHierarchy) Engine.Wake(c);
            foreach (var child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Activate();
        }

        /// <summary>OnDisable for enabled behaviours; the coroutines of the object end.</summary>
        internal void Deactivate()
        {
            foreach (var c in components.ToArray())
            {
                if (c is Behaviour b && b.enabled) Engine.Send(b, "OnDisable");
                Engine.routines.RemoveAll(r => r.owner == c);
            }
            foreach (var child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Deactivate();
        }

        internal void Remove()
        {
            if (destroyed) return;
            if (activeInHierarchy && !Engine.loading) Deactivate();
            transform.SetParent(null);
            foreach (var g in Hierarchy().ToArray())
            {
                g.destroyed = true;
                Engine.objects.Remove(g);
                foreach (var c in g.components.ToArray()) c.Forget();
            }
        }

        IEnumerable<GameObject> Hierarchy() =>
            new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Hierarchy()));

        internal GameObject Clone(Transform parent)
        {
            // A memberwise copy: unlike Unity, which remaps references into the cloned hierarchy,
            // fields of the copied components that point at the original or its children still
            // point there.
            var g = (GameObject)MemberwiseClone();
            g.components = new List<Component>();
            Engine.objects.Add(g);
            foreach (var c in components)
            {
                var copy = c.Copy();
                g.Attach(copy);
                if (copy is Transform t) g.transform = t;
            }
            g.transform.SetParent(parent, false);
            foreach (var child in transform.children) child.gameObject.Clone(g.transform);
            if (parent == null && !Engine.loading && g.activeInHierarchy) g.Activate();
            return g;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>This object first, then active children, depth first.</summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => InChildren<T>().ToArray();

        IEnumerable<T> InChildren<T>() => components.OfType<T>().Concat(
            transform.children.Where(t => t.gameObject.activeSelf).SelectMany(t => t.gameObject.InChildren<T>()));

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components) if (c is T found) return found;
            return default;
        }

        /// <summary>Calls the method of that name, public or private, on every component.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray()) Engine.Send(c, methodName, value);
        }

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// Any tag string is accepted and an unknown one gives null here, unlike Unity, which
        /// throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual Component Copy()
        {
            var c = (Component)MemberwiseClone();
            c.awoken = false;
            return c;
        }

        internal void Remove()
        {
            if (this is Behaviour b && b.isActiveAndEnabled) Engine.Send(b, "OnDisable");
            gameObject.components.Remove(this);
            Forget();
        }

        /// <summary>Marks it destroyed; its invokes and coroutines end.</summary>
        internal void Forget()
        {
            destroyed = true;
            Engine.components.Remove(this);
            Engine.invokes.RemoveAll(i => i.target == this);
            Engine.routines.RemoveAll(r => r.owner == this);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        /// <summary>
        /// A plain field: unlike Unity, it is not combined with the parent's rotation and does not
        /// turn or move the children.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        /// <summary>The world position: the parent's position plus localPosition.</summary>
        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity, so a child keeps a fixed offset
            // from its parent whatever the parent's rotation or scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        internal override Component Copy()
        {
            var t = (Transform)base.Copy();
            t.children = new List<Transform>();
            t.parent = null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        /// <summary>Sends OnEnable or OnDisable when it turns an active behaviour on or off.</summary>
        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool was = isActiveAndEnabled;
                isEnabled = value;
                if (Engine.loading || destroyed || was == isActiveAndEnabled) return;
                if (value) Engine.Wake(this); else Engine.Send(this, "OnDisable");
            }
        }

        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override Component Copy()
        {
            var m = (MonoBehaviour)base.Copy();
            m.started = false;
            return m;
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, time = Engine.now + time, repeat = repeatRate });

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));

        /// <summary>Runs to the first yield at once, as Unity does.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            Engine.Step(r);
        }
    }

    public class ScriptableObject : Object { }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : Attribute { }

    public class Header : Attribute
    {
        public Header(string header) { }
    }
}
