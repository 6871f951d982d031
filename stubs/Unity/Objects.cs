// Stand-in for Unity (UnityEngine): the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform), written from the game's calls. The player loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal static readonly Dictionary<int, Object> byId = new Dictionary<int, Object>();
        readonly int id;
        internal bool destroyed;
        string objName = "";
        public Object() { id = ++nextId; byId[id] = this; }
        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => id;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o) { if (!IsNull(o)) Engine.destroyQueue.Add(o); }
        /// <summary>
        /// The delay t is ignored and the object is queued for destruction at once, unlike Unity,
        /// which destroys it after t seconds.
        /// </summary>
        public static void Destroy(Object o, float t) { Destroy(o); }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            GameObject copy = Cloner.Clone(source, out Dictionary<object, object> map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Activate(copy);
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, keep, prefab;
        public bool activeSelf => selfActive;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObjectRef = this });
            if (Engine.prefabMode) prefab = true; else Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => !destroyed && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        bool IsLive => !prefab && !Engine.building;

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            if (!value && IsLive && activeInHierarchy) Engine.Deactivate(this);
            selfActive = value;
            if (value && IsLive && activeInHierarchy) Engine.Activate(this);
        }

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            c.gameObjectRef = this;
            Serialization.FillDefaults(c);
            components.Add(c);
            if (IsLive && activeInHierarchy) Engine.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component[] GetComponents() => components.ToArray();
        public bool CompareTag(string t) => tag == t;

        public void SendMessage(string method) => Messages.Send(this, method, null, false);
        public void SendMessage(string method, object value) => Messages.Send(this, method, value, true);

        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/').Where(p => p.Length > 0).ToArray();
            foreach (GameObject g in Engine.objects.ToList())
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.transform;
                int i = parts.Length - 1;
                while (i > 0 && t.parent != null && t.parent.gameObject.name == parts[i - 1]) { t = t.parent; i--; }
                if (i == 0 && (!path.StartsWith("/") || t.parent == null)) return g;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef.transform;
        public override string name { get => gameObjectRef.name; set => gameObjectRef.name = value; }
        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }
        public Component GetComponent(Type t) => gameObjectRef.GetComponent(t);
        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public bool CompareTag(string t) => gameObjectRef.CompareTag(t);
        public void SendMessage(string method) => gameObjectRef.SendMessage(method);
        public void SendMessage(string method, object value) => gameObjectRef.SendMessage(method, value);
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (gameObject != null && !gameObject.prefab && !Engine.building && gameObject.activeInHierarchy && this is MonoBehaviour m)
                    if (value) Engine.Call(m, "OnEnable"); else Engine.Call(m, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public sealed class Transform : Component
    {
        Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentRef;
            set
            {
                // Only world position and rotation are kept across the change. World scale is not
                // restored as Unity does, so localScale keeps its value under the new parent.
                Vector3 p = position; Quaternion r = rotation;
                parentRef?.children.Remove(this);
                parentRef = value;
                value?.children.Add(this);
                position = p; rotation = r;
            }
        }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (worldPositionStays) { parent = p; return; }
            parentRef?.children.Remove(this);
            parentRef = p;
            p?.children.Add(this);
        }
        public Transform root => parentRef == null ? this : parentRef.root;
        Vector3 LossyScale => parentRef == null ? localScale : Vector3.Scale(parentRef.LossyScale, localScale);

        public Vector3 position
        {
            get => parentRef == null ? localPosition : parentRef.TransformPoint(localPosition);
            set => localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentRef == null ? localRotation : parentRef.rotation * localRotation;
            set => localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => LossyScale;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(LossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = LossyScale, l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
    }
}
