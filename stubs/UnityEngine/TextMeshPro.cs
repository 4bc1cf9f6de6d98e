/*
 * Stand-in for TextMeshPro: texts that log their changes, the input field and the dropdown (whose
 * value setter clamps to the options and calls onValueChanged when the value changes).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        private string _texto = "";

        public string text
        {
            get => _texto;
            set
            {
                value = value ?? "";
                if (value != _texto && Motor.construcoes == 0 && Motor.modelos == 0)
                    Registo.Escrever("texto: " + name + " = \"" + value.Replace("\r", "").Replace("\n", "\\n") + "\"");
                _texto = value;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public TMP_Text textComponent;
        public float scrollSensitivity = 1;
        private string _texto = "";

        public string text
        {
            get => _texto;
            set
            {
                _texto = value ?? "";
                if (textComponent)
                    textComponent.text = _texto;
            }
        }

        public void ActivateInputField() => EventSystem.current?.SetSelectedGameObject(gameObject);
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) => this.text = text;
        }

        public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public TMP_Text captionText;
        public DropdownEvent onValueChanged = new DropdownEvent();
        private int _valor;

        public int value
        {
            get => _valor;
            set
            {
                // As TextMeshPro does, a value other than the current one is clamped and reported even
                // when the clamp gives the current one back.
                if (value == _valor || options.Count == 0)
                    return;
                int novo = System.Math.Clamp(value, 0, options.Count - 1);
                _valor = novo;
                if (captionText)
                    captionText.text = options[novo].text;
                onValueChanged.Invoke(novo);
            }
        }
    }
}
