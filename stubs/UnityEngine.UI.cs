// Stand-in for the Unity engine's events, UI and TextMeshPro, which are not rebuilt here: only the
// members that src/ and the start call.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners wired in the scene stay through RemoveAllListeners, which removes only those added
    /// from code. Invoke calls the scene's first, then the code's, as they stood when it began.
    /// </summary>
    public class Event_Listeners<TAction>
    {
        List<TAction> persistent = new List<TAction>();
        List<TAction> runtime = new List<TAction>();

        /// <summary>A listener wired in the scene, as the editor would save it.</summary>
        public void AddPersistentListener(TAction call)
        {
            persistent.Add(call);
        }

        public void AddListener(TAction call)
        {
            runtime.Add(call);
        }

        public void RemoveAllListeners()
        {
            runtime.Clear();
        }

        protected List<TAction> Calls()
        {
            List<TAction> calls = new List<TAction>(persistent);
            calls.AddRange(runtime);
            return calls;
        }
    }

    public class UnityEvent : Event_Listeners<UnityAction>
    {
        public void Invoke()
        {
            foreach (UnityAction call in Calls())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : Event_Listeners<UnityAction<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : Component
    {
        public bool interactable = true;
        public Image image = new Image();
        public SpriteState spriteState;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// Setting the value or a bound keeps the value inside the bounds (rounded when wholeNumbers)
    /// and tells onValueChanged when it moves.
    /// </summary>
    public class Slider : Selectable
    {
        float current;
        float min;
        float max = 1;
        public bool wholeNumbers;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value { get => current; set => Set(value, min, max); }
        public float minValue { get => min; set => Set(current, value, max); }
        public float maxValue { get => max; set => Set(current, min, value); }

        void Set(float input, float low, float high)
        {
            min = low;
            max = high;
            if (wholeNumbers)
            {
                input = (float)Math.Round(input);
            }
            input = input > max ? max : input;
            input = input < min ? min : input;
            if (input != current)
            {
                current = input;
                onValueChanged.Invoke(current);
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
