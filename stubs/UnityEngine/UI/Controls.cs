// Stand-in for the Unity engine: UI controls (Button, Toggle, ToggleGroup, Slider, InputField) as plain state.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Button : MonoBehaviour {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : MonoBehaviour {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool m_IsOn;
        private ToggleGroup m_Group;

        /// <summary>Fires onValueChanged on a change; within a group, turning one on turns the others off.</summary>
        public bool isOn {
            get { return m_IsOn; }
            set {
                bool was = m_IsOn;
                if (was == value) return;
                m_IsOn = value;
                if (m_Group != null && gameObject.activeInHierarchy && (m_IsOn || !m_Group.AnyTogglesOn())) {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this);
                }
                if (m_IsOn != was) onValueChanged.Invoke(m_IsOn);
            }
        }

        public ToggleGroup group {
            get { return m_Group; }
            set {
                if (m_Group != null) m_Group.toggles.Remove(this);
                m_Group = value;
                if (m_Group == null) return;
                m_Group.toggles.Add(this);
                if (m_IsOn) m_Group.NotifyToggleOn(this);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        // Only toggles that are alive and active take part, as in Unity.
        private static bool Active(Toggle t) { return t != null && t.gameObject.activeInHierarchy; }

        internal bool AnyTogglesOn() { return toggles.Exists(t => Active(t) && t.isOn); }

        internal void NotifyToggleOn(Toggle on) {
            foreach (var t in toggles.ToArray()) {
                if (t != on && Active(t)) t.isOn = false;
            }
        }
    }

    /// <summary>Value clamped to Unity's default range, 0 to 1; the scripts set fractions.</summary>
    public class Slider : MonoBehaviour {
        private float m_Value;
        public float value { get { return m_Value; } set { m_Value = System.Math.Clamp(value, 0f, 1f); } }
    }

    public class InputField : MonoBehaviour {
        public enum ContentType { Standard }
        public ContentType contentType = ContentType.Standard;
        public int characterLimit;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        private string m_Text = "";

        /// <summary>Text longer than characterLimit (when above 0) is cut to it, as typing would be; a change fires onValueChanged.</summary>
        public string text {
            get { return m_Text; }
            set {
                string was = m_Text;
                m_Text = value ?? "";
                if (characterLimit > 0 && m_Text.Length > characterLimit) m_Text = m_Text.Substring(0, characterLimit);
                if (m_Text != was) onValueChanged.Invoke(m_Text);
            }
        }
    }
}
