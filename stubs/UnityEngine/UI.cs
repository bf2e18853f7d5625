// Stand-in for the Unity engine (headless): UnityEngine.UI components (state only; nothing is drawn).
using UnityEngine.Events;

namespace UnityEngine
{
    public class RectOffset
    {
        public int top;

        public RectOffset() { }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        private Material m_Material;

        public RectTransform rectTransform => transform as RectTransform;

        public virtual Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material();
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Filled
        }

        public Sprite sprite;
        public Type type = Type.Simple;
        public float fillAmount = 1f;

        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    /// <summary>
    /// Nothing in this stub invokes onClick; it fires only when code calls onClick.Invoke(). Unity
    /// invokes it on pointer clicks.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        public float minValue;
        public float maxValue = 1f;

        private float m_Value;

        /// <summary>
        /// The setter stores the raw value, and reads clamp it to the range. Unity clamps on set
        /// and raises onValueChanged, which this stub does not have.
        /// </summary>
        public float value
        {
            get { return Mathf.Clamp(m_Value, minValue, maxValue); }
            set { m_Value = value; }
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;
    }

    public class Outline : MonoBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }
}
