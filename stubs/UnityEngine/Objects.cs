// Stand-in for Unity (UnityEngine), not Unity: objects, components and transforms, only what the scripts and the example call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Wake(Copy(original, parent));
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = Copy(original, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return Engine.Wake(copy);
        }

        // copie l'objet avec ses enfants et les champs de ses composants
        static GameObject Copy(GameObject original, Transform parent)
        {
            // The copy is shallow. Component fields that point at objects in the original's
            // hierarchy still point at the original, whereas Unity's Instantiate remaps them to
            // the clones.
            GameObject copy = (GameObject)original.MemberwiseClone();
            copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
            copy.components.ForEach(c => c.gameObject = copy);
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.children = new List<Transform>();
            copy.transform.parent = null;
            copy.transform.SetParent(parent, false);
            Engine.objects.Add(copy);
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Removes the object and its children at once; Unity destroys them at the end of the
        /// frame.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.SetParent(null, false);
            foreach (GameObject g in obj.Tree())
            {
                g.destroyed = true;
                Engine.objects.Remove(g);
            }
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; internal set; }
        public bool active { get; private set; } = true;
        internal List<Component> components = new List<Component>();
        internal bool kept;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        internal bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only sets the flag; unlike Unity, activating calls no Awake or OnEnable.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public bool CompareTag(string value) => tag == value;

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string value) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == value).ToArray();

        public static GameObject FindGameObjectWithTag(string value) => FindGameObjectsWithTag(value).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Collider : Component
    {
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    // la position du monde est celle du parent plus la position locale ; la rotation est propre à l'objet
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// The parent's scale and rotation do not enter the world position here, unlike Unity.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }

    // orthographique : orthographicSize unités du centre de l'écran à son bord haut
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        float unit => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (screen.x - Screen.width / 2f) * unit, p.y + (screen.y - Screen.height / 2f) * unit, p.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            return new Vector3((world.x - p.x) / unit + Screen.width / 2f, (world.y - p.y) / unit + Screen.height / 2f, world.z - p.z);
        }
    }
}
