// Stand-in for the Unity engine (UnityEngine), which can't be had here: objects with active flags
// and components, the attributes of serialized fields, blank placeholder resources, and the frame
// step that the start calls in place of the engine's player loop. Every object carries a
// RectTransform, as the seat's objects are all UI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while Unity gives a plain Transform to
            // objects that are not UI.
            this.transform = new RectTransform();
            this.transform.gameObject = this;
            _components.Add(this.transform);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here: no OnEnable or OnDisable runs and coroutines go on,
            // while Unity calls those methods and stops the object's coroutines when it is
            // deactivated.
            _active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            _components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Engine.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            // Nothing checks the active state here; Unity does not start a coroutine on an
            // inactive object.
            if (coroutine.Step(0f))
            {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }
    }

    /// <summary> The engine's player loop: Awake on add, then Start once, Update and coroutines each frame. </summary>
    public static class Engine
    {
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static void Add(MonoBehaviour behaviour)
        {
            _behaviours.Add(behaviour);
            // Awake runs at once even on an inactive object, while Unity delays Awake until the
            // object is first active.
            Call(behaviour, "Awake");
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            MonoBehaviour[] behaviours = _behaviours.ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.isActiveAndEnabled && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.Step(deltaTime))
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            Type type = behaviour.GetType();
            MethodInfo method;
            if (!_methods.TryGetValue(type.FullName + "." + name, out method))
            {
                method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                _methods[type.FullName + "." + name] = method;
            }
            if (method != null)
            {
                method.Invoke(behaviour, null);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return _predicate(); }
        }
    }

    /// <summary> A running coroutine: yields of null, WaitForSeconds and nested enumerators. </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private float _wait;

        internal Coroutine(IEnumerator routine)
        {
            _stack.Push(routine);
        }

        /// <summary> Runs to the next yield that waits; false once the routine has ended. </summary>
        internal bool Step(float deltaTime)
        {
            _wait -= deltaTime;
            if (_wait > 0f)
            {
                return true;
            }
            while (_stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                if (!top.MoveNext())
                {
                    _stack.Pop();
                    continue;
                }
                WaitForSeconds wait = top.Current as WaitForSeconds;
                IEnumerator nested = top.Current as IEnumerator;
                if (wait != null)
                {
                    _wait = wait.seconds;
                    return true;
                }
                if (nested != null)
                {
                    _stack.Push(nested);
                    continue;
                }
                // Any other yield, including a Coroutine returned by StartCoroutine, resumes on
                // the next step here, while Unity waits for a yielded Coroutine to finish.
                return true;
            }
            return false;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        /// <summary> A blank placeholder asset named after its path, the same one for each load. </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            Object asset;
            if (!_assets.TryGetValue(typeof(T).Name + ":" + path, out asset))
            {
                // A path with no asset gives a new blank asset here, while Unity's Resources.Load
                // gives null.
                asset = new T { name = path };
                _assets[typeof(T).Name + ":" + path] = asset;
            }
            return (T)asset;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}
