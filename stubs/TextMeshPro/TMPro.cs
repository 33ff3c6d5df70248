// Stand-in for TextMeshPro: text objects keep their text and style, GetPreferredValues measures from
// the text's length and font size, and TMP_Dropdown keeps options and raises onValueChanged.
// Nothing is drawn. Not the package.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512 }
    public enum TextAlignmentOptions { TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, Justified = 520, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, Midline = 4098, Baseline = 2050, Capline = 8194 }
    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }
    public enum TextWrappingModes { NoWrap, Normal, PreserveWhitespace, PreserveWhitespaceNoWrap }

    public class TMP_FontAsset : ScriptableObject { }
    public class TMP_SpriteAsset : ScriptableObject { }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public TMP_FontAsset font;
        public Material fontSharedMaterial, fontMaterial;
        public float fontSize = 36f;
        public float fontSizeMin = 18f, fontSizeMax = 72f;
        public bool enableAutoSizing;
        public FontStyles fontStyle;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        public TextOverflowModes overflowMode;
        public TextWrappingModes textWrappingMode = TextWrappingModes.Normal;
        public bool enableWordWrapping = true;
        public bool richText = true;
        public bool isRightToLeftText;
        public int maxVisibleCharacters = 99999;
        public float characterSpacing, lineSpacing, wordSpacing;
        public Color faceColor = Color.white, outlineColor = Color.black;
        public float outlineWidth;
        public Vector4 margin;
        public TMP_SpriteAsset spriteAsset;

        public void SetText(string sourceText) => text = sourceText;
        public void SetText(string sourceText, float arg0) => text = Format(sourceText, arg0);
        public void SetText(string sourceText, float arg0, float arg1) => text = Format(sourceText, arg0, arg1);
        static string Format(string s, params float[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                int at = s.IndexOf("{" + i);
                if (at < 0) continue;
                int end = s.IndexOf('}', at);
                string spec = s.Substring(at + 1, end - at - 1);
                int colon = spec.IndexOf(':');
                string value = colon < 0 ? args[i].ToString() : args[i].ToString("F" + spec.Substring(colon + 1), System.Globalization.CultureInfo.InvariantCulture);
                s = s.Substring(0, at) + value + s.Substring(end + 1);
            }
            return s;
        }
        public int textLength => text.Length;
        /// <summary>
        /// Strips every angle-bracket span and ignores richText, unlike TextMeshPro, which removes
        /// only tags it recognizes and only when rich text is on.
        /// </summary>
        public string GetParsedText() => System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>", "");

        /// <summary>Measured from the text: half the font size per character, one line per line break.</summary>
        public Vector2 GetPreferredValues() => GetPreferredValues(text);
        /// <summary>
        /// Width is half the font size per character of the longest line and height is 1.2 font
        /// sizes per line, with no font metrics: "abcd\nab" at size 36 gives 72 by 86.4, where
        /// TextMeshPro measures the real glyphs.
        /// </summary>
        public Vector2 GetPreferredValues(string t)
        {
            string[] lines = (t ?? "").Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Math.Max(longest, l.Length);
            return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize * 1.2f);
        }
        /// <summary>
        /// The width and height limits are ignored here, whereas TextMeshPro wraps the text to them
        /// before measuring.
        /// </summary>
        public Vector2 GetPreferredValues(float width, float height) => GetPreferredValues(text);
        public Vector2 GetPreferredValues(string t, float width, float height) => GetPreferredValues(t);
        public float preferredWidth => GetPreferredValues().x;
        public float preferredHeight => GetPreferredValues().y;
        public Bounds textBounds => new Bounds(Vector3.zero, GetPreferredValues());
        /// <summary>
        /// Does nothing here; in TextMeshPro it rebuilds the text mesh at once.
        /// </summary>
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public OptionData(Sprite image) { this.image = image; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        public DropdownEvent onValueChanged = new DropdownEvent();
        public TMP_Text captionText, itemText;
        public List<OptionData> options = new List<OptionData>();
        [SerializeField] int m_Value;
        public int value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(int input) => Set(input, false);
        void Set(int input, bool notify)
        {
            int v = options.Count == 0 ? 0 : Mathf.Clamp(input, 0, options.Count - 1);
            if (m_Value == v) return;
            m_Value = v;
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(v);
        }
        public void RefreshShownValue()
        {
            if (captionText != null && m_Value < options.Count) captionText.text = options[m_Value].text;
        }
        public void AddOptions(List<string> texts) { foreach (string t in texts) options.Add(new OptionData(t)); RefreshShownValue(); }
        public void AddOptions(List<OptionData> data) { options.AddRange(data); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }
        /// <summary>
        /// Show and Hide do nothing here; in TextMeshPro they open and close the option list.
        /// </summary>
        public void Show() { }
        public void Hide() { }
    }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent(), onSubmit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public TMP_Text textComponent;
        public int characterLimit;
        [SerializeField] string m_Text = "";
        public string text
        {
            get => m_Text;
            set
            {
                string v = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value ?? "";
                if (v == m_Text) return;
                m_Text = v;
                onValueChanged.Invoke(v);
            }
        }
        public void ActivateInputField() { }
        public void DeactivateInputField() { }
    }
}
