/*
 * Turns each row of an input DataTable into an ItemPaymentQBEntry and gathers them into a
 * collection. Rows where every column is null are skipped. A column is read only if the table has
 * it and the cell is not empty. Text that is too long, or an IsActive value that is not valid,
 * opens a dialog whose answer can skip the row, stop the whole import, shorten the value or stop
 * further prompts. Progress and cancellation go through the background worker of the open
 * TransactionImporter form. After all rows are read, the method works out the log directory and
 * deletes earlier TI_Request files there.
 */
using System.Configuration;
using System.Data;
using System.IO;
using System;
using System.Windows.Forms;
using QuickBookEntities;


namespace BriveVel
{
	public class ImportItemPaymentClass
	{
		
		/// <summary>
		/// Shared instance created lazily by GetInstance; because isIgnoreAll lives on it, the flag
		/// is shared by every caller of that instance.
		/// </summary>
		private static ImportItemPaymentClass m_ImportItemPaymentClass;
		public Boolean  isIgnoreAll;
		public Boolean  isQuit;
		public ImportItemPaymentClass()
			{
		}
		/// <summary>
		/// Creates the instance on the first call and returns that same object on every later call.
		/// </summary>
		public static ImportItemPaymentClass GetInstance()
		{
			if (m_ImportItemPaymentClass == null)
			{
				m_ImportItemPaymentClass = new ImportItemPaymentClass();
			}
			return m_ImportItemPaymentClass;
		}
		/// <summary>
		/// This methods will converts the Datatable to ItemPaymentQBEntryCollection from which the import to
		///Quickbooks happens
		/// </summary>
		/// <param name="QBFileName">Name of the Quickbooks file</param>
		/// <param name="dt">The input data table</param>
		/// <returns>ItemPaymentQBEntryCollection</returns>
		public ItemPaymentQBEntryCollection ImportItemPaymentData(string QBFileName, DataTable dt, ref String logDirectory, DefaultAccountSettings defaultSettings)
		{
			// Entries are added in row order; rows that are skipped or cancelled through a dialog
			// never reach this collection.
			ItemPaymentQBEntryCollection coll = new ItemPaymentQBEntryCollection();
			// Both flags are reset on each call, so an earlier choice to stop prompting does not
			// carry into the next import.
			isIgnoreAll = false;
			isQuit = false;
			int iCountStart = 1;
			// Requires a form named TransactionImporter to be open, because its background worker
			// is used below for progress and cancellation.
			TransactionImporter.TransactionImporter frm = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
			System.ComponentModel.BackgroundWorker bgw = frm.backgroundWorkerProcessLoader;
			foreach (DataRow dr in dt.Rows)
			{
				// A pending cancellation makes the whole call return null rather than a partial
				// collection.
				if (bgw.CancellationPending != true)
				{
					// Each row waits 100 ms before its progress report is sent, so 50 rows add
					// about 5 seconds.
					System.Threading.Thread.Sleep(100);
					bgw.ReportProgress(0);
					// The counter goes up before the empty-row check, so skipped rows still count;
					// for example, a 5-row table shows "Validating row 1 of 5..." first.
					CommonUtilities.GetInstance().ValidateRowCount = "Validating row " + iCountStart++ + " of " + dt.Rows.Count + "...";
					try
					{
						// emptycol counts null cells, and isEmpty stays true only when the null
						// count reaches the column count. With 3 all-null columns it reads false,
						// false, then true, so the row is skipped. If any column holds a value,
						// isEmpty ends false.
						int emptycol = 0;
						Boolean isEmpty = false;
						for (int iDCol = 0; iDCol < dt.Columns.Count; iDCol++)
						{
							isEmpty = dr.IsNull(dt.Columns[iDCol]);
							if (isEmpty == true)
							{
								emptycol += 1;
								if (emptycol != dt.Columns.Count)
									isEmpty = false;
							}
						}
						if (isEmpty == true && emptycol == dt.Columns.Count)
						{
							continue;
						}
					}
					catch { }
					ItemPaymentQBEntry paymentQBEntry = new ItemPaymentQBEntry();
					if (dt.Columns.Contains("Name") && dr["Name"].ToString() != string.Empty)
					{
						// Once isIgnoreAll is set, long values are kept whole and no dialog is
						// shown.
						if (dr["Name"].ToString().Length >  31)
						{
							if (!isIgnoreAll)
							{
								string strQuestionUpdate = "This Name (" + dr["Name"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks." +
									"If Ignore it will proceed.";
								DialogResult result2 = CommonUtilities.ShowMessage(strQuestionUpdate, System.Windows.Forms.MessageBoxIcon.Exclamation);
								// The dialog result is matched by its enum name. Cancel skips only
								// this row, No ends the whole import with null, Ignore shortens
								// the value, and Abort keeps it whole and stops all later prompts.
								// Any other result leaves the field unset but keeps the row.
								if (Convert.ToString(result2) == "Cancel")
								{
									// This continue applies to the row loop, so values already set
									// on this entry are dropped with it.
									continue;
								}
								else if (Convert.ToString(result2) == "No")
								{
									return null;
								}
								else if (Convert.ToString(result2) == "Ignore")
								{
									// Ignore keeps the first QBLengthConstants.MAXLENGTH_31
									// characters of the name.
									paymentQBEntry.Name = dr["Name"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31);
								}
								else if (Convert.ToString(result2) == "Abort")
								{
									isIgnoreAll = true;
									paymentQBEntry.Name = dr["Name"].ToString();
								}
							}
							else
							{
								paymentQBEntry.Name = dr["Name"].ToString();
							}
						}
						else
						{
							paymentQBEntry.Name = dr["Name"].ToString();
						}
					}
					if (dt.Columns.Contains("IsActive"))
					{
						// The text "<None>" and an empty cell both leave IsActive unset.
						if (dr["IsActive"].ToString() != "<None>" && dr["IsActive"].ToString() != string.Empty)
						{
							int x = 0;
							if (int.TryParse(dr["IsActive"].ToString(), out x))
							{
								// Numeric input is turned into text: "2" becomes "true", while "0"
								// or "-1" becomes "false".
								paymentQBEntry.IsActive = Convert.ToInt32(dr["IsActive"].ToString()) > 0 ? "true" : "false";
							}
							else
							{
								string paymentmethNum = string.Empty;
								// Text matching true or false in any letter case is stored in
								// lower case; for example, "TRUE" becomes "true".
								if (dr["IsActive"].ToString().ToLower() == "true")
								{
									paymentQBEntry.IsActive = dr["IsActive"].ToString().ToLower();
								}
								else if (dr["IsActive"].ToString().ToLower() == "false")
								{
									paymentQBEntry.IsActive = dr["IsActive"].ToString().ToLower();
								}
								else
								{
									// Setting this marker to a non-empty value is what sends the
									// value to the dialog below.
									paymentmethNum = "invalid";
								}
								if (paymentmethNum != string.Empty)
								{
									if (!isIgnoreAll)
									{
										string strQuestionUpdate = "This IsActive (" + dr["IsActive"].ToString() + ") is invalid for this mapping." +
											"If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
										DialogResult result2 = CommonUtilities.ShowMessage(strQuestionUpdate, System.Windows.Forms.MessageBoxIcon.Exclamation);
										if (Convert.ToString(result2) == "Cancel")
										{
											continue;
										}
										else if (Convert.ToString(result2) == "No")
										{
											return null;
										}
										else if (Convert.ToString(result2) == "Ignore")
										{
											// Unlike the length checks, Ignore and Abort here keep
											// the raw value as it is.
											paymentQBEntry.IsActive = dr["IsActive"].ToString();
										}
										else if (Convert.ToString(result2) == "Abort")
										{
											isIgnoreAll = true;
											paymentQBEntry.IsActive = dr["IsActive"].ToString();
										}
									}
									else
									{
										paymentQBEntry.IsActive = dr["IsActive"].ToString();
									}
								}
							}
						}
					}
					if (dt.Columns.Contains("ItemDesc") && dr["ItemDesc"].ToString() != string.Empty)
					{
						// ItemDesc allows up to 4095 characters; Ignore keeps the first 4095.
						if (dr["ItemDesc"].ToString().Length > 4095)
						{
							if (!isIgnoreAll)
							{
								string strQuestionUpdate = "This ItemDesc (" + dr["ItemDesc"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks."+
									"If Ignore it will proceed.";
								DialogResult result2 = CommonUtilities.ShowMessage(strQuestionUpdate, System.Windows.Forms.MessageBoxIcon.Exclamation);
								if (Convert.ToString(result2) == "Cancel")
								{
									continue;
								}
								else if (Convert.ToString(result2) == "No")
								{
									return null;
								}
								else if (Convert.ToString(result2) == "Ignore")
								{
									paymentQBEntry.ItemDesc = dr["ItemDesc"].ToString().Substring(0,4095);
								}
								else if (Convert.ToString(result2) == "Abort")
								{
									isIgnoreAll = true;
									paymentQBEntry.ItemDesc = dr["ItemDesc"].ToString();
								}
							}
							else
							{
								paymentQBEntry.ItemDesc = dr["ItemDesc"].ToString();
							}
						}
						else
						{
							paymentQBEntry.ItemDesc = dr["ItemDesc"].ToString();
						}
					}
					if (dt.Columns.Contains("DepositToAccountFullName") && dr["DepositToAccountFullName"].ToString() != string.Empty)
					{
						// DepositToAccountFullName allows up to 159 characters; Ignore builds the
						// reference again from the first 159.
						if (dr["DepositToAccountFullName"].ToString().Length > 159)
						{
							if (!isIgnoreAll)
							{
								string strQuestionUpdate = "This DepositToAccount FullName (" + dr["DepositToAccountFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks."+
									"If Ignore it will proceed.";
								DialogResult result2 = CommonUtilities.ShowMessage(strQuestionUpdate, System.Windows.Forms.MessageBoxIcon.Exclamation);
								if (Convert.ToString(result2) == "Cancel")
								{
									continue;
								}
								else if (Convert.ToString(result2) == "No")
								{
									return null;
								}
								else if (Convert.ToString(result2) == "Ignore")
								{
									// The reference is first built from the full text, and only if
									// its FullName is not null is it replaced by a reference built
									// from the shortened text.
									paymentQBEntry.DepositToAccountRef = new DepositToAccountRef(dr["DepositToAccountFullName"].ToString());
									if (paymentQBEntry.DepositToAccountRef.FullName == null)
									{
										paymentQBEntry.DepositToAccountRef.FullName = null;
									}
									else
										paymentQBEntry.DepositToAccountRef = new DepositToAccountRef(dr["DepositToAccountFullName"].ToString().Substring(0, 159));
								}
								else if (Convert.ToString(result2) == "Abort")
								{
									isIgnoreAll = true;		
										paymentQBEntry.DepositToAccountRef = new DepositToAccountRef(dr["DepositToAccountFullName"].ToString());
									if (paymentQBEntry.DepositToAccountRef.FullName == null)
									{
										paymentQBEntry.DepositToAccountRef.FullName = null;
									}
								}
							}
							else
							{									
									paymentQBEntry.DepositToAccountRef = new DepositToAccountRef(dr["DepositToAccountFullName"].ToString());
									if (paymentQBEntry.DepositToAccountRef.FullName == null)
									{
										paymentQBEntry.DepositToAccountRef.FullName = null;
									}
							}
						}
						else
						{
							paymentQBEntry.DepositToAccountRef = new DepositToAccountRef(dr["DepositToAccountFullName"].ToString());
							if (paymentQBEntry.DepositToAccountRef.FullName == null)
							{
								paymentQBEntry.DepositToAccountRef.FullName = null;
							}
						}
					}
					if (dt.Columns.Contains("PaymentMethodFullName") && dr["PaymentMethodFullName"].ToString() != string.Empty)
					{
					        // PaymentMethodFullName is checked against the same MAXLENGTH_31 limit
					        // as Name, with the same dialog outcomes.
					        if (dr["PaymentMethodFullName"].ToString().Length > QBLengthConstants.MAXLENGTH_31)
						{
							if (!isIgnoreAll)
							{
						           string strQuestionUpdate = "This PaymentMethod FullName (" + dr["PaymentMethodFullName"].ToString() + ") is exceeded maximum length of quickbooks .If you press cancel this record will not be added to QuickBooks."+
								"If Ignore it will proceed.";
								DialogResult result2 = CommonUtilities.ShowMessage(strQuestionUpdate, System.Windows.Forms.MessageBoxIcon.Exclamation);
								if (Convert.ToString(result2) == "Cancel")
								{
									continue;
								}
								else if (Convert.ToString(result2) == "No")
								{
									return null;
								}
								else if (Convert.ToString(result2) == "Ignore")
								{
									paymentQBEntry.PaymentMethodRef = new PaymentMethodRef(dr["PaymentMethodFullName"].ToString());
									if (paymentQBEntry.PaymentMethodRef.FullName == null)
									{
										paymentQBEntry.PaymentMethodRef.FullName = null;
									}
									else
										paymentQBEntry.PaymentMethodRef = new PaymentMethodRef(dr["PaymentMethodFullName"].ToString().Substring(0, QBLengthConstants.MAXLENGTH_31));
								}
								else if (Convert.ToString(result2) == "Abort")
								{
									isIgnoreAll = true;
										paymentQBEntry.PaymentMethodRef = new PaymentMethodRef(dr["PaymentMethodFullName"].ToString());
									if (paymentQBEntry.PaymentMethodRef.FullName == null)
									{
										paymentQBEntry.PaymentMethodRef.FullName = null;
									}
								}
							}
							else
							{								
									paymentQBEntry.PaymentMethodRef = new PaymentMethodRef(dr["PaymentMethodFullName"].ToString());
									if (paymentQBEntry.PaymentMethodRef.FullName == null)
									{
										paymentQBEntry.PaymentMethodRef.FullName = null;
									}
							}
						}
						else
						{
							paymentQBEntry.PaymentMethodRef = new PaymentMethodRef(dr["PaymentMethodFullName"].ToString());
							if (paymentQBEntry.PaymentMethodRef.FullName == null)
							{
								paymentQBEntry.PaymentMethodRef.FullName = null;
							}
						}
					}
					// A row reaches this point only if no dialog skipped it or ended the import,
					// so each kept row adds exactly one entry.
					coll.Add(paymentQBEntry);
				}
				else
				{
					return null;
				}
			}
			// The log directory comes from the LOGS app setting and is written back through the
			// ref parameter, so the caller gets the resolved path.
			logDirectory = ConfigurationManager.AppSettings.Get("LOGS");
			// A path that begins with a directory separator is treated as relative to the startup
			// folder. Its "Program Files" part is then moved to the public documents folder, and
			// OSName containing "XP" chooses the older path form.
			if (logDirectory.StartsWith(Path.DirectorySeparatorChar.ToString()))
			{
				logDirectory = Application.StartupPath + logDirectory;
				try
				{
					if (CommonUtilities.GetInstance().OSName.Contains("XP"))
						logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
					else
						logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
				}
				catch { }
			}
			// The same folder swap is tried again before the directory is created, so a path from
			// the setting can also be moved to the public documents folder.
			if (!Directory.Exists(logDirectory))
			{
				try
				{
					if (CommonUtilities.GetInstance().OSName.Contains("XP"))
						logDirectory = logDirectory.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
					else
						logDirectory = logDirectory.Replace("Program Files", "Users\\Public\\Documents");
				}
				catch { }
				Directory.CreateDirectory(logDirectory);
			}

			// Every file whose path contains "TI_Request" is deleted before the collection is
			// returned.
			string[] fileEntries = Directory.GetFiles(logDirectory);
			foreach (string fileName in fileEntries)
				if (fileName.Contains("TI_Request"))
					File.Delete(fileName);
			return coll;
		}
	}
}
