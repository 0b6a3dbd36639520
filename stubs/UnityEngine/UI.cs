// Stand-in of the Unity engine: the UI components Text, Image and Button.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>Shows its text by printing "[Text] &lt;object name&gt;: &lt;text&gt;" whenever it changes on an active object.</summary>
    public class Text : MonoBehaviour
    {
        string value = "";

        public string text
        {
            get => value;
            set
            {
                value ??= "";
                if (this.value == value) return;
                this.value = value;
                if (gameObject.InWorld && gameObject.activeInHierarchy) Console.Out.WriteLine("[Text] " + name + ": " + value);
            }
        }

        // The renderer shows a text again when its object becomes active.
        void OnEnable()
        {
            if (value != "" && gameObject.InWorld) Console.Out.WriteLine("[Text] " + name + ": " + value);
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        [field: NonSerialized] public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);
            public void RemoveAllListeners() => listeners.Clear();

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray()) call();
            }
        }
    }
}
