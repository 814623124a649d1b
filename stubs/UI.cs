// Stand-in for Unity 4.6's UI components and events (not Unity itself): plain holders of what a
// screen shows; the host presses buttons and flips toggles.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        List<Action> calls = new List<Action>();
        public void AddListener(Action call) { calls.Add(call); }
        public void Invoke() { foreach (Action call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        List<Action<T0>> calls = new List<Action<T0>>();
        public void AddListener(Action<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg) { foreach (Action<T0> call in calls.ToArray()) call(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    /// <summary>onClick runs only while the button is active and interactable.</summary>
    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
        public Image image { get { return GetComponent<Image>(); } }

        public void Press()
        {
            if (gameObject.activeInHierarchy && interactable) onClick.Invoke();
        }
    }

    /// <summary>Setting isOn to a new value fires onValueChanged.</summary>
    public class Toggle : Behaviour
    {
        bool on = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
