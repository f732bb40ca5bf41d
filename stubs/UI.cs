/*
 * Stand-in for UnityEngine.UI and UnityEngine.Events: Text, Image, RawImage, Slider (onValueChanged fires
 * when its value changes) and Button (onClick, called by the host for a click on an enabled button).
 * Nothing is drawn.
 */
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        public void Invoke() { foreach (UnityAction call in m_Calls.ToArray()) call(); }
    }

    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }

        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class RawImage : MonoBehaviour
    {
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Slider : MonoBehaviour
    {
        private float m_Value;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return m_Value; }
            set
            {
                // The range is always 0 to 1 here; Unity's Slider clamps to its own minValue and
                // maxValue, which default to 0 and 1.
                float v = Mathf.Clamp(value, 0f, 1f);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}
