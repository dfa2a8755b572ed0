// Stand-in for the Unity engine: the scene's objects and their components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Component
        {
            GameObject found = GameObject.scene.Find(gameObject => gameObject.activeSelf && gameObject.GetComponent<T>() != null);
            return found?.GetComponent<T>();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Copies only the name, position and rotation, not components or children, unlike
            // Unity's Instantiate, which clones the whole object.
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.transform.SetPositionAndRotation(position, rotation);
            return clone;
        }
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> scene = new List<GameObject>();

        private readonly List<Component> mComponents = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public Transform transform => (Transform)mComponents[0];

        public static GameObject Find(string name)
        {
            return scene.Find(gameObject => gameObject.name == name && gameObject.activeSelf);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            mComponents.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return mComponents.Find(component => component is T) as T;
        }

        public void SetActive(bool value)
        {
            bool enabling = value && !activeSelf;
            activeSelf = value;
            if (enabling)
            {
                // Deactivating sends nothing here, unlike Unity, which calls OnDisable.
                SendMessage("OnEnable");
            }
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in mComponents.ToArray())
            {
                // A missing receiver is silently skipped, unlike Unity, which by default logs an
                // error.
                MethodInfo method = component is MonoBehaviour ? component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            for (Transform current = transform; current != null; current = current.parent)
            {
                current.gameObject.SendMessage(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName)
        {
            gameObject.SendMessage(methodName);
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Transform parent;
        /// <summary>
        /// A plain world position, so children don't move with their parent, unlike Unity's
        /// transform hierarchy.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 localPosition => parent == null ? position : Quaternion.Inverse(parent.rotation) * (position - parent.position);

        public Vector3 forward => rotation * Vector3.forward;

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            float degrees = 180.0f / MathF.PI;
            rotation = Quaternion.Euler(-MathF.Asin(direction.y / direction.magnitude) * degrees, MathF.Atan2(direction.x, direction.z) * degrees, 0.0f);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }
    }

    /// <summary>
    /// Holds values only: nothing here moves a body by its velocity, unlike Unity's physics.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        public Vector3 inertiaTensor;
        public bool isKinematic;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Collider : Component
    {
    }

    public class WheelCollider : Collider
    {
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation * Quaternion.Euler(0.0f, steerAngle, 0.0f);
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class AudioSource : Component
    {
        public float pitch = 1.0f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            // Prints a line to the console, which Unity's Play does not.
            Console.WriteLine("(sound) " + gameObject.name + " plays");
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("(sound) " + gameObject.name + " stops");
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
