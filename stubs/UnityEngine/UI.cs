// Stand-in for UnityEngine.UI: plain holders of what the game sets on its UI components; the host prints them.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        private static Material s_DefaultMaterial;
        private Material m_Material;
        // As Unity: without an own material the graphic answers the shared default one.
        public virtual Material material { get => m_Material ?? (s_DefaultMaterial ??= new Material()); set => m_Material = value; }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
        public int resizeTextMaxSize { get; set; } = 40;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        private float m_Value;
        /// <summary>
        /// Changing minValue or maxValue leaves the stored value as it is in this stub, unlike
        /// Unity, which clamps the value again to the new range.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public float value { get => m_Value; set => m_Value = value < minValue ? minValue : value > maxValue ? maxValue : value; }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }
        private int m_Value;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public int value { get => m_Value; set => m_Value = System.Math.Max(0, System.Math.Min(value, options.Count - 1)); }
    }

    public class ScrollRect : UIBehaviour
    {
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }
}
