// Stand-in for UnityEngine.UI: the uGUI components the scripts use, as state without drawing or layout.
// Button and Toggle answer the host's pointer clicks through IPointerClickHandler.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>Kept within 0..1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>Sizes the rect to the sprite's pixel size; does nothing without a sprite.</summary>
        public void SetNativeSize()
        {
            if (sprite == null)
                return;
            rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = string.Empty;

        /// <summary>Null is stored as the empty string.</summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Button : UIBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // Runtime listeners belong to this button only: not serialized, so a clone starts with none.
        [System.NonSerialized] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
        }

        /// <summary>A click (the host delivers it to an active, enabled button) invokes onClick.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            m_OnClick.Invoke();
        }
    }

    public class InputField : UIBehaviour
    {
        [SerializeField] private string m_Text = string.Empty;

        /// <summary>Null is stored as the empty string.</summary>
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }
    }

    public class Toggle : UIBehaviour, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private bool m_IsOn;

        // Runtime listeners belong to this toggle only: not serialized, so a clone starts with none.
        [System.NonSerialized] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        /// <summary>Setting it registers with the new group while active.</summary>
        public ToggleGroup group
        {
            get { return m_Group; }
            set { SetToggleGroup(value, true); }
        }

        /// <summary>
        /// A change fires onValueChanged. Switching on turns the group's other toggles off; switching off the
        /// group's only toggle that is on is refused (it stays on).
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        internal void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
                return;
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || !m_Group.AnyTogglesOn())
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback)
                m_OnValueChanged.Invoke(m_IsOn);
        }

        private void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_Group != null)
                m_Group.UnregisterToggle(this);
            if (setMemberValue)
                m_Group = newGroup;
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (isOn)
                    newGroup.NotifyToggleOn(this);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(m_Group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
            base.OnDisable();
        }

        /// <summary>A click (the host delivers it to an active, enabled toggle) flips isOn.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        // Toggles that are active and name this group.
        private readonly System.Collections.Generic.List<Toggle> m_Toggles = new System.Collections.Generic.List<Toggle>();

        public void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
                m_Toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        /// <summary>Turns every other registered toggle off.</summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (other == toggle)
                    continue;
                other.Set(false, sendCallback);
            }
        }

        public bool AnyTogglesOn()
        {
            return m_Toggles.Find(t => t.isOn) != null;
        }
    }

    public class Scrollbar : UIBehaviour
    {
        [SerializeField] private float m_Value;

        /// <summary>Kept within 0..1.</summary>
        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }
    }

    /// <summary>Declared only: the scripts hold one but read or set nothing on it.</summary>
    public class Slider : UIBehaviour
    {
    }

    /// <summary>Scroll position as state: x = 0 is the content's left end, y = 1 its top; no content is moved.</summary>
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set { m_NormalizedPosition = value; }
        }
    }
}
