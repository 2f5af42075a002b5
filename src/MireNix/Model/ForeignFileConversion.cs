/*
 * Moves project data between this program and tab-separated files for other systems.
 * ImportForeignFile asks for a file and picks an importer by extension. ExportToForeignFile writes
 * header lines from P1, one line per installment for each P2 row, an ESHDR line, ESDET lines held
 * back from P2, and ESDET lines from P4. For stock items, installment amounts and dates are taken
 * from the matching transaction's periods in the current project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;
using System.Linq;
using MireNix.Helper;
using MireNix.Base;

namespace MireNix.Model
{
	#region ForeignFileConversion
	public class ForeignFileConversion
	{
		#region Attributes
		#endregion

		#region Constructor
		public ForeignFileConversion()
		{
		}
		#endregion



		#region Methods
		/// <summary>
		/// Returns null when the dialog is cancelled, when no importer matches or when the importer
		/// gives nothing back.
		/// </summary>
		public static object ImportForeignFile()
		{
			string filterDescription = "@Once Software (*.mdb)|*.mdb|Circle Developer (*.crd)|*.crd|EstateMaster (*.xls)|*.xls";
			object projectResult = null;
			ForeignFileConversion ffc = new ForeignFileConversion();
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = filterDescription;
			dlg.FileName = @"";
			dlg.DefaultExt = "*.xls";
			dlg.CheckFileExists = true;
			dlg.CheckPathExists = true;
			dlg.RestoreDirectory = true;
			dlg.InitialDirectory = BriveroState.Instance.ApplicationSettings.projects;
			DialogResult dlgResult = dlg.ShowDialog();
			try
			{
				if(dlgResult == DialogResult.OK)
				{
					String file = dlg.FileName;
					// The extension test is case-sensitive and matches only all-lowercase or
					// all-uppercase endings, so a name ending in "Mdb" reaches no importer.
					if( dlg.FileName.EndsWith("mdb") || dlg.FileName.EndsWith("MDB"))
						projectResult = ffc.ImportAtOnceFile(file);
					else if( dlg.FileName.EndsWith("crd") || dlg.FileName.EndsWith("CRD"))
						projectResult = ffc.ImportCircleSoftwareFile(file);
					else if( dlg.FileName.EndsWith("xls") || dlg.FileName.EndsWith("XLS"))
						projectResult = ffc.ImportEstateMasterFile(file);

					// Any chosen file that yields no project, including one whose extension
					// matched nothing, is reported as an unexpected format.
					if(projectResult == null)
					{
						MessageBox.Show("Unexpected file format","MireNix", MessageBoxButtons.OK);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Error( "ForeignFileConversion", ex );
				BriveroState.MessageDisplay.ErrorMessageGeneral( ex );
			}
			finally
			{
				if(dlg != null)
					dlg.Dispose();
				ffc=null;
			}
			return projectResult;
		}
		/// <summary>
		/// P1 is read from column 1 at rows 0 to 15; the P2 and P4 loops stop at the first row
		/// whose column 0 is null, so each of those arrays needs such a row after its last entry.
		/// </summary>
		public static void ExportToForeignFile(string[,] P1, string[,] P2, string[,] P4, bool isERPExport, string estimateValue)
		{
			String filterDescription = "Brivero ERP file (*.txt)|*.txt";
			String fileName = "";
			StreamWriter file;
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = filterDescription;
			dlg.FileName = fileName;
			dlg.CheckPathExists = true;
			dlg.RestoreDirectory =true;
			dlg.InitialDirectory = BriveroState.Instance.ApplicationSettings.projects;
			DialogResult result = dlg.ShowDialog();
			Messages message = new Messages ();
			try
			{
				if (result == DialogResult.OK) 
				{
					file = new StreamWriter(new FileStream(dlg.FileName ,FileMode.Create,FileAccess.Write));
					
					// "S" in P1[2,1] writes three header lines and later LOT lines; any other
					// value adds a PROJECT line and later writes IMPROVEMENT lines.
					if (P1[2,1].Equals("S") )
					{
						file.WriteLine(P1[0, 1] + "\t" + P1[1, 1] + "\t" + P1[2, 1] + "\t" + P1[3, 1] + "\t" + P1[4, 1] + "\t" + P1[5, 1] + "\t" + P1[6, 1] + "\t" + P1[7, 1] + "\t" + P1[8,1]);
						file.WriteLine("ESTATE" + "\t" + P1[4,1] + "\t" + P1[9, 1] + "\t" + P1[10, 1]);
						file.WriteLine("STAGE" + "\t" + P1[4,1] + "\t" + P1[5, 1] + "\t" + P1[11,1] + "\t" + P1[12,1]);
					}
					else
					{
						file.WriteLine(P1[0, 1] + "\t" + P1[1, 1] + "\t" + P1[2, 1] + "\t" + P1[3, 1] + "\t" + P1[4, 1] + "\t" + P1[5, 1] + "\t" + P1[6, 1] + "\t" + P1[7, 1] + "\t" + P1[8,1]);
						file.WriteLine("ESTATE" + "\t" + P1[4,1] + "\t" + P1[9, 1] + "\t" + P1[10, 1]);
						file.WriteLine("STAGE" + "\t" + P1[4,1] + "\t" + P1[5, 1] + "\t" + P1[11,1] + "\t" + P1[12,1]);
						file.WriteLine("PROJECT" + "\t" + P1[4,1] + "\t" + P1[5, 1] + "\t" + P1[6, 1] + "\t" + P1[13,1] + "\t" + P1[14,1] + "\t" + P1[15,1]);
					}
					int paymentSequenceNum = 1;
					List<string> esDetails = new List<string>();
					for (int i = 0; P2[i, 0] != null; i++) 
					{
						DateTime pStartDate = DateTime.Parse(P2[i,2]);
						DateTime pESDate = DateTime.Parse(P2[i,3]);
							
						// A row with "0" in column 5 gets no installments; it produces a single
						// ESDET line with the negated, rounded amount, held until after the ESHDR
						// line.
						if (P2[i, 5] == "0")
						{
							esDetails.Add("ESDET" + "\t" + estimateValue + "\t" + P2[i, 6] + "\t1\t-" + (int)Math.Round(double.Parse(P2[i, 1])) + "\t" + pStartDate.ToString("yyyy-MM-dd"));
						}
						else
						{
							// Installment size is the total over the payment count, rounded half
							// away from zero: 1000 over 3 payments gives 333.
							Int64 amount = Convert.ToInt64(Math.Round(System.Convert.ToDouble(P2[i, 1]) / System.Convert.ToDouble(P2[i, 4]), 0, MidpointRounding.AwayFromZero));
							double payments = Math.Round(double.Parse(P2[i, 4]),0);
							Int64 counter = 0;
                            // Matches the first transaction whose description's second
                            // '~'-separated part equals this row's key and whose fixed recurrence
                            // spreads cost evenly per unit.
                            var transactionItems = BriveroState.Instance.CurrentProject.Transactions.Cast<Transaction>().Where(
                                c => c != null &&
                                c.Description.Split('~').Length >= 2 &&
                                c.Description.Split('~')[1] == P2[i, 0] &&
                                c.Recurrence is RecurrenceStyleFixed &&
                                ((RecurrenceStyleFixed)c.Recurrence).CostRecurrence is CostRecurrenceSpreadEvenly &&
                                ((CostRecurrenceSpreadEvenly)((RecurrenceStyleFixed) c.Recurrence).CostRecurrence).IsSpreadApplyUnit == 1).FirstOrDefault();
							Dictionary<int, DateTime>  finalESDate = new Dictionary<int, DateTime>();
							Dictionary<int, int>  spreadUnitGap = new Dictionary<int, int>();
							bool getFinaceItem = false;
							if(transactionItems != null)
							{
								if(transactionItems.isStockItem)
									getFinaceItem = true;
                                // finalESDate maps each 1-based installment number to its period's
                                // payment date, with d installments per period. spreadUnitGap is
                                // keyed by the zero-based index of each period's last installment:
                                // periods of 2 and 3 give keys 1 and 4.
                                foreach (var t in transactionItems.transactionPeriods.Cast<TransactionPeriod>().ToList())
                                {
                                    var d = Convert.ToInt32((t.numberUnit == 0 || !getFinaceItem) ? t.PaymentAmount / amount : t.numberUnit);
                                    for (int c = 0; c < d; c++)
                                    {
                                        finalESDate.Add(finalESDate.Count + 1, t.paymentDate);
                                    }
                                    if (spreadUnitGap.Count == 0)
                                        spreadUnitGap.Add((d - 1), d);
                                    else
                                        spreadUnitGap.Add(spreadUnitGap.Last().Key + d, d);
                                }
							}
							Int64 increUnitAmount = 0;
							for(int count = 0;count < payments;count ++)
							{
								DateTime date;
								// When no date is mapped for this installment, the previous
								// installment's date is reused.
								if (finalESDate.Count > 0 && finalESDate.TryGetValue(count + 1, out date)) 
								{
									pESDate = date;
								}
								// The last installment takes whatever remains: after two payments
								// of 333 out of 1000, the third is 334.
								if (count == (payments - 1))
									amount = Convert.ToInt64(Convert.ToDecimal(P2[i, 1]) - counter);

								// For stock items, the amount is recomputed from the transaction
								// periods on this installment's date and overrides the value set
								// above.
								if (getFinaceItem)
								{
                                    var finaceItemPeriod = transactionItems.transactionPeriods.Cast<TransactionPeriod>().Where(c => c.paymentDate == pESDate).ToList();
                                    if (finaceItemPeriod.Count > 0 )
									{
                                        // The unit count is the period's numberUnit unless
                                        // escalation is not required or numberUnit is 0; in those
                                        // cases it is the period total divided by the cost's
                                        // per-unit dollar value.
                                        var unit = transactionItems.Recurrence.CostEscalation is CostEscalationNotRequired || finaceItemPeriod[0].numberUnit == 0 ? finaceItemPeriod.Sum(c => Convert.ToInt64(c.paymentAmount)) / (Int64)((CostUnit)transactionItems.cost)._dollar : finaceItemPeriod[0].numberUnit;
                                        // At a period's last installment, the period's payment
                                        // amount minus what was already written for that period is
                                        // used, so the period's installments add up to its payment
                                        // amount.
                                        if (spreadUnitGap.ContainsKey(count))
                                        {
                                            amount = Convert.ToInt64(finaceItemPeriod[0].paymentAmount - increUnitAmount);
                                            increUnitAmount = 0;
                                        }
                                        else
                                        {
                                            amount = Convert.ToInt64(Math.Round(finaceItemPeriod.Sum(c => Convert.ToDecimal(c.paymentAmount)) / unit, MidpointRounding.AwayFromZero));
                                            increUnitAmount += amount;
                                        }
                                    }
								}
								if (P1[2,1].Equals("S") )
								{
									file.WriteLine("LOT" + "\t" + P1[4, 1] + "\t" + P1[5, 1] + "\t" + (paymentSequenceNum++) + "\t" + P2[i,0] + "\t" + P2[i,7] + "\t" + pStartDate.ToString("yyyy-MM-dd") + "\t" + amount + "\t" + pESDate.ToString("yyyy-MM-dd"));
								}
								else
								{
									// IMPROVEMENT lines carry the extra P1[6,1] column and write
									// the amount twice.
									file.WriteLine("IMPROVEMENT" + "\t" + P1[4, 1] + "\t" + P1[5, 1] + "\t" + P1[6, 1] + "\t" + (paymentSequenceNum++) + "\t" + P2[i,0] + "\t" + pStartDate.ToString("yyyy-MM-dd") + "\t" + amount + "\t" + pESDate.ToString("yyyy-MM-dd") + "\t" + amount);
								}
								// Running total of amounts written for this row, used for the
								// last-installment remainder.
								counter += amount;
							}
						}
					}
					// The estimate value is written into ESHDR only for an ERP export; otherwise 0
					// is written.
					if (isERPExport == true)
					{
						file.WriteLine("ESHDR" + "\t" + estimateValue);
					}
					else
					{
						file.WriteLine("ESHDR" + "\t" + "0");
					}
					if(esDetails.Count > 0)
					{
						foreach(string esDetailValue in esDetails)
						{
							file.WriteLine(esDetailValue);
						}
					}
					// Each P4 amount is written rounded to a whole number by the "{0:0}" format.
					for (int i = 0; P4[i, 0] != null; i++) 
					{
						if (isERPExport == true)
							file.WriteLine("ESDET" + "\t" + estimateValue + "\t" + P4[i, 1] + "\t1\t" + string.Format("{0:0}", double.Parse(P4[i, 2])) + "\t" + DateTime.Parse(P4[i,3]).ToString("yyyy-MM-dd"));
						else
							file.WriteLine("ESDET" + "\t" + "0" + "\t" + P4[i, 1] + "\t1\t" + string.Format("{0:0}", double.Parse(P4[i, 2])) + "\t" + DateTime.Parse(P4[i,3]).ToString("yyyy-MM-dd"));
					}
					file.Flush();
					file.Close();
					// The success message is shown only after every line has been written and the
					// file closed.
					message.StandardMessage("File successfully export.");
				}
			}
			catch (Exception ex)
			{
				Logger.Error( "ForeignFileConversion", ex );
				// Parse failures in any row stop the export at that point and are logged and
				// shown.
				BriveroState.MessageDisplay.ErrorMessageGeneral( ex );
			}
			finally
			{
				dlg.Dispose ();
			}
		}

		#region PhysicalImport
		/// <summary>
		/// Shows a wait cursor on the active form and logs timestamps to the console; the finally
		/// block restores the default cursor whether or not an error occurs.
		/// </summary>
		internal  object ImportEstateMasterFile(string fileName)
		{
			Stream stream = null;
			object result = null;
			Form form = Form.ActiveForm;
		
			try
			{
				form.Cursor = Cursors.WaitCursor;
				Console.WriteLine("* Starting conversion of EstateMaster file... "+ DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
			}
			catch(Exception ex)
			{
				Logger.Error( "ForeignFileConversion", ex );
				form.Cursor = Cursors.Default;
				Console.WriteLine("** Error opening on the "+ DateTime.Now.ToShortDateString()+ " at " + DateTime.Now.ToShortTimeString());
				Messages message = new Messages();
				message.ErrorMessageGeneral(ex);
			}
			finally
			{
				if(stream != null)
					stream.Close();
				Console.WriteLine("*** Conversion finished on the "+ DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
				form.Cursor = Cursors.Default;
				form = null;
			}
			return result;
		}

		internal object ImportAtOnceFile(string fileName)
		{
			return null;
		}
        internal object ImportCircleSoftwareFile(string fileName)
        {
			return null;
		}
		#endregion

		#region Internal Methods
		internal bool ExportToTSCLodexs(String fileName)
		{
			return true;
		}
		#endregion
		#endregion
	}
	#endregion
}
