// Stand-in for Microsoft Word's interop assembly (Word and COM can't be had here): the enums and
// the values that the project summary report passes, plus the collapse direction it moves by.

namespace Microsoft.Office.Interop.Word
{
    public enum WdWordDialog { wdDialogFileSummaryInfo = 86 }

    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 1 }

    public enum WdPrintOutRange { wdPrintAllDocument = 0 }

    public enum WdGoToItem { wdGoToPage = 1 }

    public enum WdGoToDirection { wdGoToFirst = 1 }

    public enum WdWindowState { wdWindowStateMaximize = 1 }

    public enum WdCursorType { wdCursorNorthwestArrow = 1 }

    public enum WdParagraphAlignment { wdAlignParagraphLeft = 0 }

    public enum WdTabAlignment { wdAlignTabLeft = 0 }

    public enum WdTabLeader { wdTabLeaderSpaces = 0 }

    public enum WdUnits { wdLine = 5, wdCell = 12 }

    public enum WdCollapseDirection { wdCollapseEnd = 0, wdCollapseStart = 1 }
}
