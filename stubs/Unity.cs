// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): only the members the game's code
// calls. There is no scene here: what a scene or prefab would hold is made as a blank placeholder on
// the first ask, and what a screen would show is printed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public static class Application
    {
        /// <summary>
        /// A settable field so the host can choose the platform. In Unity it is read-only.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }

        /// <summary>
        /// One engine frame for the host: the clock moves on and the coroutines that are due run.
        /// </summary>
        public static void Step(float deltaTime)
        {
            time += deltaTime;
            MonoBehaviour.RunFrame();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Object
    {
        public string name;
        private bool destroyed;

        internal virtual bool alive
        {
            get { return !destroyed; }
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && obj.alive;
        }

        public static GameObject Instantiate(GameObject original)
        {
            // Makes a new blank object named "<name>(Clone)" without copying components or
            // children. Unity copies the whole object.
            return new GameObject(original.name + "(Clone)");
        }

        public static void Destroy(Object obj)
        {
            // Takes effect at once and only unparents the object. Unity defers destruction to the
            // end of the frame.
            obj.destroyed = true;
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.transform.parent = null;
                Console.WriteLine(gameObject.name + " destroyed");
            }
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public GameObject(string name = "GameObject") : this(name, new Transform())
        {
        }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            this.transform = transform;
            transform.gameObject = this;
        }

        public void SetActive(bool value)
        {
            active = value;
            Console.WriteLine(name + (value ? " shown" : " hidden"));
        }

        public T GetComponent<T>() where T : Component, new()
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            // Adds a component when none matches. Unity's GetComponent returns null instead.
            return AddComponent<T>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        internal override bool alive
        {
            get { return base.alive && gameObject.alive; }
        }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform mParent;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (mParent != null)
                {
                    mParent.children.Remove(this);
                }
                mParent = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Transform Find(string name)
        {
            foreach (Transform child in children)
            {
                if (child.gameObject.name == name)
                {
                    return child;
                }
            }
            // Unity's Find returns null for a missing child. Here a blank child is made and
            // attached instead.
            Transform placeholder = new GameObject(name, new RectTransform()).transform;
            placeholder.parent = this;
            return placeholder;
        }
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        private class Routine
        {
            public Object owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float wakeAt;
        }

        private static readonly List<Routine> routines = new List<Routine>();

        public void StartCoroutine(IEnumerator routine)
        {
            Start(this, routine);
        }

        internal static void Start(Object owner, IEnumerator enumerator)
        {
            Routine routine = new Routine { owner = owner };
            routine.stack.Push(enumerator);
            if (Advance(routine))
            {
                routines.Add(routine);
            }
        }

        internal static void RunFrame()
        {
            foreach (Routine routine in routines.ToArray())
            {
                try
                {
                    // Only destruction of the owner ends its routines here. Unity also stops them
                    // when the object is deactivated.
                    if (!routine.owner || (Time.time >= routine.wakeAt && !Advance(routine)))
                    {
                        routines.Remove(routine);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message);
                    routines.Remove(routine);
                }
            }
        }

        private static bool Advance(Routine routine)
        {
            while (routine.stack.Count > 0)
            {
                IEnumerator top = routine.stack.Peek();
                if (!top.MoveNext())
                {
                    routine.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    routine.stack.Push((IEnumerator)top.Current);
                    continue;
                }
                WaitForSeconds wait = top.Current as WaitForSeconds;
                routine.wakeAt = Time.time + (wait != null ? wait.seconds : 0f);
                return true;
            }
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent
        {
            private Action listeners;

            public void AddListener(Action call)
            {
                listeners += call;
            }

            public void Invoke()
            {
                if (listeners != null)
                {
                    listeners();
                }
            }
        }

        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Text : MonoBehaviour
    {
        private string mText;

        public string text
        {
            get { return mText; }
            set
            {
                mText = value;
                Console.WriteLine(gameObject.transform.parent.gameObject.name + "/" + gameObject.name + ": " + value);
            }
        }
    }
}
