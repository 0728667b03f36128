// Stand-in for TextMesh Pro (TMPro): text components that hold their text and report every change through TMP_Text.TextChanged.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        // Raised with the component and its new text whenever a TMP_Text or a UnityEngine.UI.Text changes its text.
        public static event Action<Component, string> TextChanged;

        private string m_text = string.Empty;

        public virtual string text
        {
            get { return m_text; }
            set
            {
                if (m_text == value)
                    return;
                m_text = value;
                RaiseTextChanged(this, value);
            }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        internal static void RaiseTextChanged(Component component, string value)
        {
            TextChanged?.Invoke(component, value);
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
