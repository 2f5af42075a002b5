// Stand-in for Infragistics' UltraNumericEditor and UltraCurrencyEditor (the real controls can't
// be had here): a TextBox holding a number. Value is a boxed int or double (per NumericType) for the
// numeric editor (null when empty and Nullable) and a decimal for the currency editor.
// MaskInput gives the digits and decimals accepted ('n' digit, ',' grouping, '.' decimals, a leading
// '-' allows negatives; '$' and '%' are shown as they are). MinValue/MaxValue clamp the value when
// the editor is left. Spin buttons and prompt characters are not drawn. Only an editor that was
// entered is validated, as under .NET, where a closing form validates its active control only
// (Mono validates every control of a closing form).
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public enum NumericType { Integer, Double, Decimal }

    /// <summary>The number-holding TextBox shared by the numeric and currency editors.</summary>
    public abstract class UltraNumericEditorBase : TextBox, ISupportInitialize
    {
        private object value;
        private string maskInput;
        private string formatString;
        private int integerDigits = 9;
        private int decimals;
        private bool negativeInMask;
        private bool grouping;
        private string prefix = string.Empty;
        private string suffix = string.Empty;
        private bool editing;
        private bool entered;
        private int settingText;
        private Appearance appearance;

        public event CancelEventHandler BeforeEnterEditMode;
        public event EventHandler AfterExitEditMode;
        public event EventHandler ValueChanged;

        protected UltraNumericEditorBase(string defaultMask)
        {
            TextAlign = HorizontalAlignment.Right;
            MaskInput = defaultMask;
            value = ConvertValue(0);
            ShowValue();
        }

        /// <summary>Turns a number (or text) into the boxed type this editor gives back.</summary>
        protected abstract object ConvertValue(object number);

        /// <summary>Decimals accepted when the mask names none.</summary>
        protected virtual int MaxDecimals { get { return decimals; } }

        /// <summary>The number, boxed per the editor's type; null when empty and Nullable.</summary>
        protected object BoxedValue
        {
            get { return value; }
            set { SetValue(value, true); }
        }

        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        public bool Nullable { get; set; }
        public char PromptChar { get; set; }
        /// <summary>
        /// SpinWrap and SpinButtonDisplayStyle are only stored, and nothing in this stub reads
        /// them. In the real editor, setting SpinWrap makes a value spun past one end of the range
        /// wrap round to the other end.
        /// </summary>
        public bool SpinWrap { get; set; }
        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }
        /// <summary>
        /// TabNavigation is only stored, so Tab always moves on to the next control here. With
        /// NextSection, the real editor first moves through the sections of its mask before it
        /// leaves.
        /// </summary>
        public Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation TabNavigation { get; set; }

        /// <summary>Display format (a .NET number format) used while the editor is not being edited.</summary>
        public string FormatString
        {
            get { return formatString; }
            set { formatString = value; ShowValue(); }
        }

        public string MaskInput
        {
            get { return maskInput; }
            set
            {
                maskInput = value;
                ParseMask(value);
                ShowValue();
            }
        }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set { appearance = value; if (value != null) value.ApplyTo(this); }
        }

        public void BeginInit() { }
        public void EndInit() { }

        private void ParseMask(string mask)
        {
            integerDigits = 0; decimals = 0; grouping = false; negativeInMask = false;
            StringBuilder pre = new StringBuilder(), post = new StringBuilder();
            bool afterPoint = false, seenDigit = false;
            string m = mask ?? string.Empty;
            for (int i = 0; i < m.Length; i++)
            {
                char c = m[i];
                if (c == '\\' && i + 1 < m.Length) { c = m[++i]; (seenDigit ? post : pre).Append(c); continue; }
                if (c == 'n' || c == '#' || c == '9') { seenDigit = true; if (afterPoint) decimals++; else integerDigits++; }
                else if (c == '.') afterPoint = true;
                else if (c == ',') grouping = true;
                else if (c == '-' && !seenDigit) negativeInMask = true;
                else (seenDigit ? post : pre).Append(c);
            }
            if (integerDigits == 0) integerDigits = 9;
            prefix = pre.ToString();
            suffix = post.ToString();
        }

        private bool NegativeAllowed
        {
            get { return negativeInMask || (MinValue != null && ToDouble(MinValue) < 0); }
        }

        private static double ToDouble(object o)
        {
            try { return Convert.ToDouble(o, CultureInfo.CurrentCulture); } catch { return 0; }
        }

        private void SetValue(object newValue, bool updateText)
        {
            object v;
            if (newValue == null || newValue is DBNull || (newValue is string && ((string)newValue).Trim().Length == 0))
                v = Nullable ? null : ConvertValue(0);
            else if (newValue is string)
            {
                decimal parsed;
                if (!decimal.TryParse(CleanText((string)newValue), NumberStyles.Number, CultureInfo.CurrentCulture, out parsed)) return;
                v = ConvertValue(parsed);
            }
            else
                v = ConvertValue(newValue);
            if (v != null && !editing) v = Clamp(v);
            bool changed = !Equals(v, value);
            value = v;
            if (updateText) ShowValue();
            if (changed && ValueChanged != null) ValueChanged(this, EventArgs.Empty);
        }

        private object Clamp(object v)
        {
            double d = ToDouble(v);
            if (MinValue != null && d < ToDouble(MinValue)) return ConvertValue(MinValue);
            if (MaxValue != null && d > ToDouble(MaxValue)) return ConvertValue(MaxValue);
            return v;
        }

        private string ShownText()
        {
            if (value == null) return string.Empty;
            IFormattable f = (IFormattable)value;
            int dec = value is int ? 0 : decimals;
            if (editing)
                return f.ToString(value is int ? "0" : "0.##########", CultureInfo.CurrentCulture);
            if (!string.IsNullOrEmpty(formatString))
                return f.ToString(formatString, CultureInfo.CurrentCulture);
            string number = dec > 0 || value is int || MaxDecimals == 0
                ? f.ToString((grouping ? "N" : "F") + dec, CultureInfo.CurrentCulture)
                : f.ToString(grouping ? "#,##0.##########" : "0.##########", CultureInfo.CurrentCulture);
            return prefix + number + suffix;
        }

        private void ShowValue()
        {
            settingText++;
            try { Text = ShownText(); }
            finally { settingText--; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (settingText > 0) return;
            string digits = CleanText(Text);
            if (digits.Length == 0 || digits == "-" || digits == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
            {
                SetValue(digits.Length == 0 ? null : (object)0, false);
                return;
            }
            decimal parsed;
            if (decimal.TryParse(digits, NumberStyles.Number, CultureInfo.CurrentCulture, out parsed))
                SetValue(parsed, false);
        }

        /// <summary>The text without literals and grouping: digits, sign and decimal separator.</summary>
        private static string CleanText(string text)
        {
            string sep = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (char.IsDigit(c) || c == '-' || sep.IndexOf(c) >= 0) sb.Append(c);
            }
            return sb.ToString();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar) || ReadOnly) return;
            string sep = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            char c = e.KeyChar;
            if (c == '.' || c == ',') c = sep[0];
            string prospective = Text.Substring(0, SelectionStart) + c + Text.Substring(SelectionStart + SelectionLength);
            bool ok;
            if (char.IsDigit(c))
            {
                string clean = CleanText(prospective).TrimStart('-');
                int point = clean.IndexOf(sep, StringComparison.Ordinal);
                int intPart = point < 0 ? clean.Length : point;
                int decPart = point < 0 ? 0 : clean.Length - point - sep.Length;
                ok = intPart <= integerDigits && decPart <= MaxDecimals;
            }
            else if (c == sep[0])
                ok = MaxDecimals > 0 && Text.IndexOf(sep, StringComparison.Ordinal) < 0;
            else if (c == '-')
                ok = NegativeAllowed && SelectionStart == 0 && prospective.IndexOf('-', 1) < 0;
            else
                ok = false;
            if (!ok) { e.Handled = true; return; }
            if (c != e.KeyChar)
            {
                e.Handled = true;
                int at = SelectionStart;
                SelectedText = c.ToString();
                SelectionStart = at + 1;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            editing = true;
            entered = true;
            ShowValue();
            base.OnEnter(e);
            // The handler's Cancel is never read, so setting it does not keep this editor out of
            // edit mode. In the real control, setting Cancel does.
            if (BeforeEnterEditMode != null) BeforeEnterEditMode(this, new CancelEventArgs());
        }

        protected override void OnLeave(EventArgs e)
        {
            editing = false;
            if (value != null) SetValue(Clamp(value), false);
            ShowValue();
            base.OnLeave(e);
            if (AfterExitEditMode != null) AfterExitEditMode(this, EventArgs.Empty);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (entered) base.OnValidating(e);
        }

        protected override void OnValidated(EventArgs e)
        {
            if (!entered) return;
            entered = false;
            base.OnValidated(e);
        }
    }

    /// <summary>Numeric editor: Value is a boxed int (NumericType.Integer, the default) or double.</summary>
    public class UltraNumericEditor : UltraNumericEditorBase
    {
        private NumericType numericType = NumericType.Integer;

        public UltraNumericEditor() : base("-nnnnnnnnn") { }

        /// <summary>The number, a boxed int or double (per NumericType); null when empty and Nullable.</summary>
        public object Value
        {
            get { return BoxedValue; }
            set { BoxedValue = value; }
        }

        public NumericType NumericType
        {
            get { return numericType; }
            set
            {
                numericType = value;
                object v = Value;
                Value = v;
            }
        }

        protected override int MaxDecimals
        {
            get { return numericType == NumericType.Integer ? 0 : Math.Max(base.MaxDecimals, MaskInput == null || MaskInput.IndexOf('.') < 0 ? 10 : 0); }
        }

        protected override object ConvertValue(object number)
        {
            switch (numericType)
            {
                case NumericType.Integer: return Convert.ToInt32(number, CultureInfo.CurrentCulture);
                case NumericType.Decimal: return Convert.ToDecimal(number, CultureInfo.CurrentCulture);
                default: return Convert.ToDouble(number, CultureInfo.CurrentCulture);
            }
        }
    }

    /// <summary>Currency editor: Value is a boxed decimal.</summary>
    public class UltraCurrencyEditor : UltraNumericEditorBase
    {
        public UltraCurrencyEditor() : base("-$n,nnn,nnn,nnn.nn") { }

        /// <summary>The amount (0 when empty).</summary>
        public decimal Value
        {
            get { return BoxedValue == null ? 0m : (decimal)BoxedValue; }
            set { BoxedValue = value; }
        }

        protected override object ConvertValue(object number)
        {
            return Convert.ToDecimal(number, CultureInfo.CurrentCulture);
        }
    }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
    public enum MaskedEditTabNavigation { NextControl, NextSection }
}
