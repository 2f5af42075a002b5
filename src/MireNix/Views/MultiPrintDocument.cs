using System.Drawing.Printing;

namespace MireNix.Views
{
	/// <summary>
	/// Prints the pages of the first document, then those of the second, as one document.
	/// </summary>
	public class MultiPrintDocument : PrintDocument
	{
		private readonly PrintDocument[] documents;
		private int current;

		public MultiPrintDocument(PrintDocument first, PrintDocument second)
		{
			documents = new PrintDocument[] { first, second };
		}

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			current = 0;
			Invoke(documents[current], "OnBeginPrint", e);
		}

		protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
		{
			base.OnQueryPageSettings(e);
			Invoke(documents[current], "OnQueryPageSettings", e);
		}

		/// <summary>
		/// When the current document has no more pages, the next one begins on the next sheet.
		/// </summary>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			Invoke(documents[current], "OnPrintPage", e);
			if (!e.HasMorePages)
			{
				Invoke(documents[current], "OnEndPrint", new PrintEventArgs());
				current++;
				if (current < documents.Length)
				{
					Invoke(documents[current], "OnBeginPrint", new PrintEventArgs());
					e.HasMorePages = true;
				}
			}
		}

		/// <summary>
		/// Runs a document's own print step, which PrintDocument keeps protected.
		/// </summary>
		private static void Invoke(PrintDocument document, string step, object e)
		{
			typeof(PrintDocument).GetMethod(step, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(document, new object[] { e });
		}
	}
}
