/*
 * Fills an UltraComboEditor-derived combo box from one of two sources: the members of an enum
 * type, or a collection of items. Each loader clears the current items, adds value/text pairs and
 * then calls DisableButtons, so the state of the "remove" button follows whether the list ended up
 * empty. If loading fails, the error is logged and passed to the shared message display instead of
 * reaching the caller.
 */
using System;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using MireNix.Base;
using MireNix.Helper;
using Brivero;

namespace MireNix.UI.ThirdPartyControls
{
    public class CalmeviaCombo : UltraComboEditor
    {
        public CalmeviaCombo()
            : base()
        {
        }

        public void LoadCombo(Enum item)
        {
            try
            {
                string[] typeList = Enum.GetNames(item.GetType());
                Array items = Enum.GetValues(item.GetType());

                Items.Clear();

                // Enum.GetNames and Enum.GetValues both list members in the same value order, so
                // index i pairs each name with its own value.
                for (int i = 0; i < typeList.Length; i++)
                {
                    // Only members whose value is above zero are listed. For members None=0, A=1
                    // and B=2, only A and B appear. The int cast expects an int-backed enum; any
                    // other underlying type throws and ends in the catch.
                    if ((int)items.GetValue(i) > 0)
                    {
                        Items.Add(items.GetValue(i), typeList[i]);
                    }
                }

                DisableButtons();
            }
            catch (Exception ex)
            {
                Logger.Error("CalmeviaCombo", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        public void LoadCombo(BriveroBaseCollection briveroBaseCollection)
        {
            try
            {
                Items.Clear();

                foreach (BriveroBaseItemClass briveroClass in briveroBaseCollection)
                {
                    // The item object itself becomes the combo value, and its Description is the
                    // text shown.
                    Items.Add(briveroClass, briveroClass.Description);
                }

                DisableButtons();
            }
            catch (Exception ex)
            {
                Logger.Error("CalmeviaCombo", ex);
                BriveroState.MessageDisplay.ErrorMessageGeneral(ex);
            }
        }

        #region Events

        /// <summary>
        /// Finds the first right-side button whose key is "remove" in any letter case. That button
        /// is enabled only when the list has at least one item, and every other button is left as
        /// it is.
        /// </summary>
        public void DisableButtons()
        {
            bool leave = true;

            if (Items.Count == 0)
            {
                leave = false;
            }

            if (ButtonsRight.Count > 0)
            {
                foreach (EditorButtonBase button in ButtonsRight)
                {
                    if (button.Key.ToLower() == "remove")
                    {
                        button.Enabled = leave;
                        break;
                    }
                }
            }
        }

        #endregion
    }
}
