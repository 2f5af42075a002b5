/*
 * Shows the sub-accounts of one account type as a read-only grid with row selection, a single
 * header row and four text columns: description, number, chart-of-accounts link and definition.
 * InitiateLayout builds the columns once, at construction. InitaliseClass stores the account type
 * and fills the grid. InitaliseData clears the data rows and adds one row per sub-account, keeping
 * the object on the row so RefreshRow can write its cells. Both refresh overrides rebuild every
 * row from the stored account type.
 */
using System;
using C1.Win.C1FlexGrid;
using Brivero.DCF;
using MireNix.Ledger;
using System.Windows.Forms;

namespace MireNix.Controls
{
    public class LedgerCashAccountView : BaseGridLayouts
    {

        /// <summary>
        /// Stays null until InitaliseClass is called, and while it is null InitaliseData leaves the
        /// rows as they are.
        /// </summary>
        private AccountType _accountType = null;

        public LedgerCashAccountView()
        {
            InitiateLayout();
        }

        public override void InitiateLayout()
        {
            try
            {
                this.Redraw = false;
                updating = true;

                Clear();
                base.InitiateLayout();

                this.AllowResizing = AllowResizingEnum.None;
                this.AllowSorting = AllowSortingEnum.None;
                this.SelectionMode = SelectionModeEnum.Row;
                this.AllowAddNew = false;
                this.AllowEditing = false;
                this.HighLight = HighLightEnum.Always;

                this.Cols.Fixed = 0;
                this.Rows.Fixed = 1;

                // Columns start from zero so the four InitaliseColumnDetails calls get indices 0
                // to 3, which the header text, the widths and RefreshRow all use by position;
                // reordering one means reordering all of them.
                this.Cols.Count = 0;
                // The header plus one blank data row, which remains until an account type is
                // loaded.
                this.Rows.Count = 2;

                InitaliseColumnDetails("desc", "", typeof(string), FormatTypeEnum.String);
                InitaliseColumnDetails("number", "", typeof(string), FormatTypeEnum.String);
                InitaliseColumnDetails("coaLink", "", typeof(string), FormatTypeEnum.String);
                InitaliseColumnDetails("definition", "", typeof(string), FormatTypeEnum.String);

                this[0, 0] = "Description";
                this[0, 1] = "Number";
                this[0, 2] = "COA Link";
                this[0, 3] = "Definition";

                Cols[0].Width = 150;
                Cols[1].Width = 80;
                Cols[2].Width = 100;
                Cols[3].Width = 50;

                this.ExtendLastCol = true;

                updating = false;
                this.Redraw = true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        public void InitaliseClass(AccountType accountType)
        {
            _accountType = accountType;
            InitaliseData();
        }

        public void InitaliseData()
        {
            try
            {
                if (_accountType == null)
                    return;

                Redraw = false;
                updating = true;

                // Drops every row below the header so a reload replaces the rows instead of
                // appending; with 5 rows, RemoveRange(1, 4) leaves only the header.
                if (this.Rows.Count > 1)
                    this.Rows.RemoveRange(1, this.Rows.Count - 1);

                foreach (WorkBreakDown workBreakDown in _accountType.SubAccounts)
                {
                    Row row = this.Rows.Add();
                    // The sub-account is stored on the row so RefreshRow can read it back.
                    row.UserData = workBreakDown;
                    RefreshRow(row);
                }
            }

            finally
            {
                // There is no catch here, so an exception from the loop reaches the caller, but
                // drawing is still switched back on and updating cleared.
                updating = false;
                Redraw = true;
            }
        }

        public override void RefreshData()
        {
            base.RefreshData();
            InitaliseData();
        }

        public override void RefreshText()
        {
            base.RefreshText();
            InitaliseData();
        }

        private void RefreshRow(Row row)
        {
            try
            {
                // Rows that hold no WorkBreakDown are skipped.
                if (row.UserData is WorkBreakDown)
                {
                    WorkBreakDown workBreakDown = (WorkBreakDown)row.UserData;

                    row[0] = workBreakDown.Description;
                    row[1] = workBreakDown.Number;
                    // A sub-account with no account link shows the text "Not linked" in the COA
                    // Link column.
                    if ( workBreakDown.AccountLink != null )
                        row[2] = workBreakDown.AccountLink.Description;
                    else
                        row[2] = "Not linked";
                    row[3] = workBreakDown.Definition;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
    }
}
