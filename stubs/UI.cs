// Stand-in for the Unity engine's UI, scenes and events (UnityEngine.UI, .SceneManagement, .Events, .EventSystems):
// the widgets keep the values the scripts give them; scenes load through the engine stand-in's player loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;

        public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent { }
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1;
        float current;

        public float value { get { return current; } set { current = Math.Clamp(value, minValue, Math.Max(minValue, maxValue)); } }
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;
    }

    public class Dropdown : Selectable
    {
        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        int current;

        // Choosing an option shows its text in the caption, as the widget does.
        public int value
        {
            get { return current; }
            set
            {
                current = value;
                // A value outside the options is stored as given and leaves the caption unchanged,
                // whereas Unity's Dropdown clamps it to the option range.
                if (captionText && value >= 0 && value < options.Count) captionText.text = options[value].text;
            }
        }

        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();

        public void RemoveAllListeners() { listeners.Clear(); }

        internal UnityEventBase Copy()
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.listeners.AddRange(listeners);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class PointerEventData { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    // LoadScene ends the frame, clears the scene and builds the new one.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }
        /// <summary>
        /// The mode is ignored, so Additive also replaces the current scene, unlike Unity, which
        /// keeps that scene loaded.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Engine.LoadScene(sceneBuildIndex); }

        // The new scene comes in once allowSceneActivation is set.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = Engine.IndexOf(sceneName);
            // Unity logs an error and returns null for a scene missing from the build; this stub
            // throws instead.
            if (index < 0) throw new ArgumentException("Scene '" + sceneName + "' is not in the scene list");
            Engine.pendingAsync = new AsyncOperation { index = index };
            return Engine.pendingAsync;
        }
    }
}
