// Stand-in for ComponentOne's C1FlexGrid (the real control can't be had here): cell styles and
// the grid's style collection, looked up by name and by CellStyleEnum.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace C1.Win.C1FlexGrid
{
    /// <summary>A named set of display settings; a property left unset falls through to the next style.</summary>
    public class CellStyle
    {
        private Color backColor = Color.Empty, foreColor = Color.Empty;
        private string format;
        private Type dataType;
        private TextAlignEnum? textAlign;
        private Font font;
        internal CellStyleCollection owner;

        internal CellStyle(string name) { Name = name; }

        public string Name { get; private set; }
        public Color BackColor { get { return backColor; } set { backColor = value; Changed(); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Changed(); } }
        public Font Font { get { return font; } set { font = value; Changed(); } }
        public string Format { get { return format; } set { format = value; Changed(); } }
        public Type DataType { get { return dataType; } set { dataType = value; Changed(); } }
        public TextAlignEnum TextAlign
        {
            get { return textAlign ?? TextAlignEnum.GeneralCenter; }
            set { textAlign = value; Changed(); }
        }
        internal TextAlignEnum? TextAlignSet { get { return textAlign; } }

        private void Changed()
        {
            if (owner != null && owner.Grid != null) owner.Grid.Repaint();
        }

        /// <summary>Reads "Key:Value;" pairs of a style definition; unknown keys are ignored.</summary>
        internal void ParseDefinition(string def)
        {
            foreach (string part in def.Split(';'))
            {
                int colon = part.IndexOf(':');
                if (colon <= 0) continue;
                string key = part.Substring(0, colon).Trim();
                string value = part.Substring(colon + 1).Trim().Trim('"');
                try
                {
                    // Only these five keys are read. Font, Border, Margins and the other keys of
                    // C1FlexGrid style definitions are skipped here, so such a style keeps its
                    // defaults for them, whereas C1FlexGrid applies them.
                    switch (key)
                    {
                        case "BackColor": backColor = ParseColor(value); break;
                        case "ForeColor": foreColor = ParseColor(value); break;
                        case "Format": format = value; break;
                        case "DataType": dataType = Type.GetType(value); break;
                        case "TextAlign": textAlign = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), value); break;
                    }
                }
                catch (Exception)
                {
                    // a setting this stand-in cannot read keeps its default
                }
            }
        }

        internal static Color ParseColor(string value)
        {
            string[] parts = value.Split(',');
            if (parts.Length == 3)
                return Color.FromArgb(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()), int.Parse(parts[2].Trim()));
            Color c = Color.FromName(value);
            return c.IsKnownColor ? c : Color.Empty;
        }
    }

    /// <summary>The grid's styles: the built-in ones of CellStyleEnum plus styles added by name.</summary>
    public class CellStyleCollection : IEnumerable<CellStyle>
    {
        private readonly Dictionary<string, CellStyle> byName = new Dictionary<string, CellStyle>(StringComparer.OrdinalIgnoreCase);
        private readonly List<CellStyle> list = new List<CellStyle>();
        internal C1FlexGrid Grid;

        public CellStyleCollection()
        {
            foreach (string name in Enum.GetNames(typeof(CellStyleEnum)))
                Add(name);
            Fixed.BackColor = SystemColors.Control;
            Fixed.ForeColor = SystemColors.ControlText;
            Normal.BackColor = SystemColors.Window;
            Normal.ForeColor = SystemColors.WindowText;
            Highlight.BackColor = SystemColors.Highlight;
            Highlight.ForeColor = SystemColors.HighlightText;
            EmptyArea.BackColor = SystemColors.AppWorkspace;
            this[CellStyleEnum.Frozen].BackColor = Color.Beige;
            this[CellStyleEnum.GrandTotal].BackColor = Color.Black;
            this[CellStyleEnum.GrandTotal].ForeColor = Color.White;
            for (int i = 0; i <= 5; i++)
            {
                this["Subtotal" + i].BackColor = SystemColors.ControlDarkDark;
                this["Subtotal" + i].ForeColor = Color.White;
            }
        }

        /// <summary>Builds the collection from a definition string: "Name{Key:Value;...}" items.</summary>
        public CellStyleCollection(string definition) : this()
        {
            foreach (Match m in Regex.Matches(definition ?? "", @"([A-Za-z0-9_]+)\{([^}]*)\}"))
                Add(m.Groups[1].Value).ParseDefinition(m.Groups[2].Value);
        }

        public int Count { get { return list.Count; } }

        /// <summary>The style of that name, or null when there is none.</summary>
        public CellStyle this[string name]
        {
            get
            {
                CellStyle s;
                return name != null && byName.TryGetValue(name, out s) ? s : null;
            }
        }

        public CellStyle this[CellStyleEnum style] { get { return this[style.ToString()]; } }

        public CellStyle Normal { get { return this[CellStyleEnum.Normal]; } }
        public CellStyle Fixed { get { return this[CellStyleEnum.Fixed]; } }
        public CellStyle Highlight { get { return this[CellStyleEnum.Highlight]; } }
        public CellStyle EmptyArea { get { return this[CellStyleEnum.EmptyArea]; } }

        /// <summary>Adds a style of that name; a name already present gives back that style.</summary>
        public CellStyle Add(string name)
        {
            CellStyle s = this[name];
            if (s != null) return s;
            s = new CellStyle(name) { owner = this };
            byName[name] = s;
            list.Add(s);
            return s;
        }

        public bool Contains(string name) { return this[name] != null; }

        public IEnumerator<CellStyle> GetEnumerator() { return list.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }
}
