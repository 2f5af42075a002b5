using Brivero.Financial.Ledger;
using MireNix.Ledger;
using MireNix.Model;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace MireNix.Reporting
{
    public partial class CreateProjectSummaryReport
    {
        #region CashAccounts

        /// <summary>
        /// Types the heading in the first style at the selection, then each account group under
        /// a heading in the second style, and a table of the accounts met at each level: a row
        /// with the account and its total, and a row for each of its transactions with its
        /// total, start and stop. The selection ends after the last table.
        /// </summary>
        private void LayoutSubAccountItem( Selection selection, object headingStyle, object groupStyle, string heading, AccountCollection accounts )
        {
            object missing = System.Reflection.Missing.Value;
            object collapseEnd = WdCollapseDirection.wdCollapseEnd;
            List<Account> postable = new List<Account>();
            int rows = 0;

            if( headingStyle != null )
                selection.set_Style( ref headingStyle );

            selection.TypeText( heading );
            selection.TypeParagraph();

            foreach( object item in accounts )
            {
                if( item is AccountGroup )
                {
                    LayoutSubAccountItem( selection, groupStyle, groupStyle, ( ( AccountGroup )item ).Description, ( ( AccountGroup )item ).SubAccounts );
                }
                else if( item is Account )
                {
                    postable.Add( ( Account )item );
                    rows += 1 + ( ( Account )item ).Transactions.Count;
                }
            }

            if( rows == 0 )
                return;

            Table tbl = selection.Tables.Add( selection.Range, rows, 4, ref missing, ref missing );
            TableSpaceSettings( tbl.Range.ParagraphFormat );

            int row = 1;

            foreach( Account account in postable )
            {
                MergeCells( tbl, row++, account.Description, account.Total().ToString( "c", nfi ) );

                foreach( Transaction transaction in account.Transactions )
                {
                    DisplayRow( tbl, row, transaction.Description, transaction.Cost.Total().ToString( "c", nfi ), true );
                    DisplayRow( tbl, row++, transaction.TaskStart.ToShortDateString(), transaction.TaskStop.ToShortDateString(), false );
                }
            }

            tbl.Range.Select();
            selection.Collapse( ref collapseEnd );
        }

        #endregion
    }
}
