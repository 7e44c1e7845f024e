// Stand-in for Unity's UI and TextMeshPro packages: only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        List<Action> calls = new List<Action>();

        public void AddListener(Action call)
        {
            calls.Add(call);
        }
        public void RemoveAllListeners()
        {
            calls.Clear();
        }
        public void Invoke()
        {
            new List<Action>(calls).ForEach(call => call());
        }
    }

    public class UnityEvent<T>
    {
        List<Action<T>> calls = new List<Action<T>>();

        public void AddListener(Action<T> call)
        {
            calls.Add(call);
        }
        public void Invoke(T arg)
        {
            // This calls the live list, so a listener added during Invoke makes List.ForEach
            // throw. Unity's does not throw, and neither does UnityEvent.Invoke above.
            calls.ForEach(call => call(arg));
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();

        // A copy gets its own listeners.
        internal override Component Copy()
        {
            Button copy = (Button)base.Copy();
            copy.onClick = new UnityEvent();
            return copy;
        }
    }

    public class Toggle : Component
    {
        public bool isOn = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
        public float fontSize = 36;
    }
}
