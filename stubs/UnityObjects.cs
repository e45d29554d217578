// Stand-in for Unity's object model (UnityEngine): objects, components, transforms, colliders, camera,
// audio and particles, with only the members that the game's scripts and the example call. What a
// player would see or hear happen (a sound, particles) is printed. Positions are flat: a child's
// position is its own, as in Unity while every parent stands at the origin.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool Alive => true;

        /// <summary>False when the object is missing or destroyed, as Unity's own test is.</summary>
        public static implicit operator bool(Object obj) => obj is not null && obj.Alive;

        /// <summary>Copies a prefab with its children and its components' fields; a copy wakes at once.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = ((GameObject)original).Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            FrameLoop.Wake(copy);
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => FrameLoop.Destroy((GameObject)obj);

        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            FrameLoop.Objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal override bool Alive => !destroyed;

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                FrameLoop.Wake(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public static GameObject FindWithTag(string tag)
        {
            return FrameLoop.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.components = components.Select(c => (Component)c.Clone()).ToList();
            copy.components.ForEach(c => c.gameObject = copy);
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.parent = null;
            copy.transform.children = new List<Transform>();
            copy.transform.SetParent(parent);
            transform.children.ForEach(child => child.gameObject.Copy(copy.transform));
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        internal override bool Alive => gameObject.Alive;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        /// <summary>Looks on this object, then on its active children, depth first.</summary>
        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? transform.children.Where(c => c.gameObject.activeInHierarchy)
                .Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the first step at once; the rest step after Update, frame by frame.</summary>
        public void StartCoroutine(IEnumerator routine) => FrameLoop.StartCoroutine(this, routine);

        /// <summary>Stops only a coroutine that was started with this same enumerator.</summary>
        public void StopCoroutine(IEnumerator routine) => FrameLoop.StopCoroutine(this, routine);
    }

    public class Transform : Component
    {
        private Vector3 _position;
        private Quaternion _rotation = Quaternion.identity;
        private Vector3 _localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; internal set; }

        /// <summary>Set by every change of place, turn or scale; cleared by whoever reads it.</summary>
        public bool hasChanged { get; set; } = true;

        public Vector3 position
        {
            get => _position;
            set
            {
                _position = value;
                hasChanged = true;
            }
        }

        public Vector3 localPosition
        {
            get => position;
            set => position = value;
        }

        public Quaternion rotation
        {
            get => _rotation;
            set
            {
                _rotation = value;
                hasChanged = true;
            }
        }

        public Quaternion localRotation
        {
            get => rotation;
            set => rotation = value;
        }

        public Vector3 localEulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localScale
        {
            get => _localScale;
            set
            {
                _localScale = value;
                hasChanged = true;
            }
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>Bottom left, top left, top right, bottom right, in the rect's own space around its pivot.</summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            float left = -pivot.x * sizeDelta.x;
            float bottom = -pivot.y * sizeDelta.y;
            float right = left + sizeDelta.x;
            float top = bottom + sizeDelta.y;
            fourCornersArray[0] = new Vector3(left, bottom, 0);
            fourCornersArray[1] = new Vector3(left, top, 0);
            fourCornersArray[2] = new Vector3(right, top, 0);
            fourCornersArray[3] = new Vector3(right, bottom, 0);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera of the active object tagged MainCamera.</summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object
    {
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("sound " + clip.name + " at volume " + (volumeScale * AudioListener.volume).ToString("0.##"));
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() => Console.WriteLine("particles " + name + " play");

        public void Stop() => Console.WriteLine("particles " + name + " stop");
    }

    public class Sprite : Object
    {
    }
}
