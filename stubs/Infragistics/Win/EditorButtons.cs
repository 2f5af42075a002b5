// Stand-in for Infragistics' editor buttons (Infragistics.Win.UltraWinEditors; the real library
// can't be had here): the buttons a combo editor keeps on its right side. They are kept and
// enabled/disabled by the code; no caller handles their clicks, so they are not drawn.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>A button of an editor, with a caption.</summary>
    public class EditorButton : EditorButtonBase
    {
        public EditorButton() { }
        public EditorButton(string key) { Key = key; }
        public string Text { get; set; }
    }

    /// <summary>The buttons of an editor.</summary>
    public class EditorButtonsCollection : IEnumerable
    {
        private readonly List<EditorButtonBase> buttons = new List<EditorButtonBase>();

        public EditorButtonBase Add(EditorButtonBase button) { buttons.Add(button); return button; }
        public void Remove(EditorButtonBase button) { buttons.Remove(button); }
        public void Clear() { buttons.Clear(); }
        public int Count { get { return buttons.Count; } }
        public EditorButtonBase this[int index] { get { return buttons[index]; } }

        public EditorButtonBase this[string key]
        {
            get { return buttons.Find(b => string.Equals(b.Key, key, System.StringComparison.OrdinalIgnoreCase)); }
        }

        public IEnumerator GetEnumerator() { return buttons.GetEnumerator(); }
    }
}
