// Stand-in of the Unity engine: components, behaviours, scripts and the coroutine yields.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken;   // Awake has been called

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        internal override string GetName() => gameObject.name;
        internal override void SetName(string value) => gameObject.name = value;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool onEnableCalled;   // OnEnable called and OnDisable not yet

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                World.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine now up to its first yield, then on with the frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

        /// <summary>Calls the method so named, public or not, after delay seconds.</summary>
        public void Invoke(string methodName, float time) => World.QueueInvoke(this, methodName, time);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;

        internal Coroutine() { }
    }
}
