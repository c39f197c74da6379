using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace TransactionImporter
{
	public partial class TransactionImporter : System.Windows.Forms.Form
	{
		/// <summary>
		/// Process Import
		/// </summary>
		/// <param name="data"></param>
		public void ImportData(DataTable data)
		{
			// Every branch runs inside this try. An exception from any record ends the whole
			// import, is logged with its stack trace and the MSG022 text, and the summary lines
			// after the catch are still written. The returns inside the try leave the method
			// before those summary lines.
			try
			{
			DataTable impData = data;
			// count is shared by whichever import-type branch runs. importType can equal only one
			// type name, so count always starts from zero in that branch.
			int count = 0;
			// The totals are reset before dispatch so that a run which returns early, or matches
			// no import type, reports zeros instead of the figures left from the previous run.
			Successes = 0;
			Failures = 0;
			Skip = 0;
			// Stays null until a branch finishes its loop; the summary line at the end allows for
			// that.
			StrBuilder = null;
			// Shared by all the address-update blocks. Each customer or vendor lookup overwrites
			// both values with the last entry of the table it returns, just before they are passed
			// to the update call.
			string custListID = string.Empty;
			string custEditSequence = string.Empty;
			// Assing the mappings to the object...
			BriveVel.UserMappings usrMapp = new BriveVel.UserMappingsCollection().GetUserMapping(MapsNames);
			// MapsNames holds the selected mapping's name on the import button path and the
			// transaction type on the mail rule path, so the type comes from the mapping when one
			// is found.
			string importType = usrMapp != null ? usrMapp.ImType : MapsNames;
			EDI.Message.MessageController messageController = new EDI.Message.MessageController();
			string appStartPath = Application.StartupPath;
			// Logs MapsNames as given, which on the mapping path is the mapping's name rather than
			// the resolved importType.
			BriveVel.CommonUtilities.WriteErrorLog("Transaction Type : " + MapsNames);
				// Only "QuickBooks" and "MYOB" are handled. Any other value skips both branches,
				// and only the zero summary is logged.
				if (strConnectedSoftware == "QuickBooks")
				{
					// Set on the Mappings singleton before any Import*Data call below runs during
					// this import.
					Mappings.GetInstance().ConnectedSoft = "QuickBooks";
					#region QuickBooks Processing
					// The default account settings are reloaded on every run and passed to most
					// Import*Data calls below. The journal, deposit, receive-payment and
					// bill-payment importers do not take them.
					m_DefaultSetting = new BriveVel.DefaultAccountSettings();
					m_DefaultSetting = m_DefaultSetting.GetDefaultAccountSettings();
					#region To clear Session Ticket
					// Any session left from an earlier run is ended before a new one begins. The
					// empty catch lets the import continue when there is no open ticket or ending
					// it fails.
					try
					{
						BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.EndSession(BriveVel.CommonUtilities.GetInstance().QBSessionTicket);
					}
					catch { }
					// The label text doubles as the company file path. It is passed to
					// BeginSession here and to every lookup, export and update call below.
					// qbFileOpenDoNotCare lets the session attach to the file in whatever mode it
					// is already open.
					if (growLabelQBCompanyFile.Text != "Not connected to QuickBooks")
						BriveVel.CommonUtilities.GetInstance().QBSessionTicket = BriveVel.CommonUtilities.GetInstance().QBRequestProcessor.BeginSession(growLabelQBCompanyFile.Text, Interop.QBXMLRP2.QBFileMode.qbFileOpenDoNotCare);
					else
					{
						// Returns before any branch runs, so the counters stay at their reset
						// zeros and the summary log at the end is not written.
						MessageBox.Show(BriveVel.MessageCodes.GetValue("Zed Axis MSG045"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					#endregion

					// Check which transaction type to import...
					#region import journal
					if (importType == BriveVel.ImportType.Journal.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// ImportJournalData fills appPath through the ref parameter. appPath is
						// used only as the folder for the TI_Request files written below. Unlike
						// most importers, this one does not receive the company file path or the
						// default settings.
						BriveVel.JournalQBEntryCollection importJournalCollection = BriveVel.ImportJournalClass.GetInstance().ImportJournalData(impData, ref appPath);
						// If no records are present in Collections, return
						if (importJournalCollection.Count == 0)
						{
							// An empty collection is taken to mean the mapping does not fit the
							// data. The warning is shown and the method returns with zero totals
							// and no summary log.
							MessageBox.Show("Please select correct mappings.", "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return;
						}
						if (importJournalCollection == null)
						{
							// A null collection is treated as a cancelled import: progress is
							// reset to 0, showCounter is zeroed and an all-zero summary is shown
							// before returning.
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							// Qcount is the 1-based position passed to each export or update call.
							// It advances only for records that reach the end of the loop body.
							int Qcount = 1;
							foreach (BriveVel.JournalQBEntry journalAdd in importJournalCollection)
							{
								// A record goes ahead when IsVarifyBalance is set, when CrAmount
								// equals DrAmount, or when the user answers anything but No to the
								// MSG029 prompt. Because of short-circuit evaluation, the prompt
								// appears only for an unbalanced record without that flag. A No
								// answer drops the record silently: no counter changes, no summary
								// text is added, no request file is written and Qcount does not
								// advance.
								if (journalAdd.IsVarifyBalance || !(journalAdd.CrAmount != journalAdd.DrAmount) || MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("Zed Axis MSG029"), journalAdd.RefNumber), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
								{
									// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
									string tempStr = string.Empty;
									string toasteMessage = string.Empty;
									// Files are numbered by count + showSkip, which is the number
									// of records exported or failed so far in this branch, not by
									// Qcount. For example, after two successes and one failure the
									// next file is TI_Request3.xml. A record taken by the Skip
									// option adds to neither counter, so it shares its number with
									// the record after it. The EndsWith test adds a separator only
									// when appPath lacks one, so an appPath of dir or dir\ both
									// give dir\TI_Request0.xml for the first record.
									string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
									try
									{
										// Only a path containing Program Files is moved to the
										// shared public documents folder; other paths pass through
										// unchanged. An OSName containing XP selects the older All
										// Users layout. If OSName cannot be read, the empty catch
										// keeps the unredirected path.
										if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										{
											xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
										}
										else
										{
											xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
										}
									}
									catch { }
									// Starts empty for every record, so a record with no RefNumber
									// is never treated as already existing.
									Hashtable listRefNoExistsInQuickBooks = new Hashtable();
									// Auto-numbering clears RefNumber before the lookup. This also
									// skips the duplicate check and sends the record down the add
									// path.
									if (checkBoxAutoNumbering.Checked)
									{
										journalAdd.RefNumber = null;
									}
									// The journal entry does its own lookup; the other transaction
									// types call the shared CommonUtilities helper with a type
									// name. The keys of the returned table are used as the ID and
									// the values as the EditSequence.
									if (journalAdd.RefNumber != null)
										listRefNoExistsInQuickBooks = journalAdd.CheckAndGetRefNoExistsInQuickBooks(journalAdd.RefNumber, growLabelQBCompanyFile.Text);
									// Cancellation is checked once per record, after the duplicate
									// lookup and before anything is sent. Returning here skips the
									// copy of totals after the loop, so the fields keep their
									// reset values. This record's request file is not written and
									// the summary log at the end is skipped.
									if (!backgroundWorkerProcessLoader.CancellationPending)
									///To cancel Transaction
									{
										// Duplicate handling works as follows. No match adds the
										// record. A match with Duplicate adds it again. A match
										// with Overwrite updates the existing transaction. A match
										// with Skip only reports it. When a match exists and none
										// of the three options is checked, the record changes no
										// counter but its empty request file is still written.
										if (listRefNoExistsInQuickBooks.Count == 0)
										{

											// A false return counts as a failure, and
											// toasteMessage supplies its summary text. tempStr
											// comes back through the ref parameter and is what
											// gets written to the request file.
											if (!journalAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
											{
												showSkip++;
												strBuilder.Append(toasteMessage);
											}
											else
												count++;
										}
										else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
										{
											if (!journalAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
											{
												showSkip++;
												strBuilder.Append(toasteMessage);
											}
											else
												count++;

										}
										else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
										{
											string listID = string.Empty;
											string editSequence = string.Empty;
											// Only the last entry enumerated survives this loop,
											// so when the lookup returns several matches, only one
											// of them is updated.
											foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
											{
												listID = de.Key.ToString();
												editSequence = de.Value.ToString();
											}
											// QuickBooks accepts a modify request only when the
											// EditSequence matches the one stored with the
											// transaction. That is why both the ID and the
											// EditSequence come from the same lookup just made.
											if (!journalAdd.UpdateJournalInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
											{

												showSkip++;
												strBuilder.Append(toasteMessage);
											}
											else
											{
												count++;
											}
										}
										else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
										{
											// For example, this produces "The Journal with Ref
											// Number 1001 Skipped." followed by a blank line. Skip
											// is counted on the field itself, not on a local.
											strBuilder.Append("The " + importType + " with Ref Number " + journalAdd.RefNumber + " Skipped.");
											strBuilder.AppendLine();
											strBuilder.AppendLine();
											Skip++;
										}
									}
									else
									{
										return;
									}
									// Written for every record that reaches this point, including
									// failed records and skipped duplicates; for a skipped record
									// tempStr is still empty. An exception from this write leaves
									// the branch through the outer catch before the totals are
									// copied to the fields.
									System.IO.File.WriteAllText(xmlFilePath, tempStr);
									Qcount++;
								}
							}
							// The totals are copied to the fields only after the whole loop, so
							// any return inside the loop leaves them at their reset values.
							Successes = count;
							Failures = showSkip;
							Skip = Skip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import Estimate
					// Each type block is a separate if rather than an else-if. importType can
					// equal only one type name, so at most one block runs.
					if (importType == BriveVel.ImportType.Estimate.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// This importer receives the company file path and the default account
						// settings. A null result is handled as a cancelled import.
						BriveVel.EstimateQBEntryCollection estimateAddCollection = BriveVel.ImportEstimateClass.GetInstance().ImportEstimateData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (estimateAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.EstimateQBEntry estimateAdd in estimateAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								// Numbered by count + showSkip, as in the journal block.
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								// Auto-numbering nulls RefNumber, so the Estimate lookup below is
								// skipped and the record is added.
								if (checkBoxAutoNumbering.Checked)
								{
									estimateAdd.RefNumber = null;
								}
								if (estimateAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("Estimate", estimateAdd.RefNumber, growLabelQBCompanyFile.Text);

								// Checked per record before anything is sent; a return here leaves
								// the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!estimateAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!estimateAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// The ID and EditSequence are taken from the last entry of
										// the lookup, as in the journal block.
										if (!estimateAdd.UpdateEstimateInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + estimateAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								#region Update Customer Address

								// The customer update runs after the estimate has been sent and
								// whatever the result was, including for failed or skipped
								// records. Any failure inside it is swallowed, so it never changes
								// the totals or prevents the request file write.
								try
								{
									if (checkBoxAddressDetails.Checked)
									{
										// Runs only when the estimate carries some contact data: a
										// bill or ship address, or a non-null phone, fax or email.
										if (estimateAdd.BillAddress.Count != 0 || estimateAdd.ShipAddress.Count != 0 || estimateAdd.Phone != null || estimateAdd.Fax != null || estimateAdd.Email != null)
										{
											// The customer's full name is needed to find the
											// QuickBooks record; its ID and EditSequence come from
											// the last entry of the lookup.
											if (!string.IsNullOrEmpty(estimateAdd.CustomerRef.FullName))
											{
												Hashtable CustomerListID = BriveVel.CommonUtilities.GetCustomerDetailsExistsInQuickBooks(estimateAdd.CustomerRef.FullName, growLabelQBCompanyFile.Text);
												foreach (DictionaryEntry pair in CustomerListID)
												{
													custListID = pair.Key.ToString();
													custEditSequence = pair.Value.ToString();
												}
												object[] record;
												// The record is filled in a fixed slot layout. Slots
												// 0-9 hold the bill address, slots 10-12 hold phone,
												// fax and email, and slots 13-22 hold the ship
												// address. Each address runs Addr1-Addr5, City,
												// State, PostalCode, Country, Note.
												record = new object[23];
												// If reading the bill address fails, for example
												// when there is none, the empty catch leaves the
												// remaining bill slots null. The phone, fax and
												// email slots are still filled.
												try
												{
													// to get the Bill address from CSV,and setting up to record
													record[0] = estimateAdd.BillAddress[0].Addr1;
													record[1] = estimateAdd.BillAddress[0].Addr2;
													record[2] = estimateAdd.BillAddress[0].Addr3;
													record[3] = estimateAdd.BillAddress[0].Addr4;
													record[4] = estimateAdd.BillAddress[0].Addr5;
													record[5] = estimateAdd.BillAddress[0].City;
													record[6] = estimateAdd.BillAddress[0].State;
													record[7] = estimateAdd.BillAddress[0].PostalCode;
													record[8] = estimateAdd.BillAddress[0].Country;
													record[9] = estimateAdd.BillAddress[0].Note;
												}
												catch { }
												record[10] = estimateAdd.Phone;
												record[11] = estimateAdd.Fax;
												record[12] = estimateAdd.Email;
												// to get the ship address
												try
												{
													// Same as the bill address: a failed read leaves the
													// remaining ship slots 13-22 null.
													record[13] = estimateAdd.ShipAddress[0].Addr1;
													record[14] = estimateAdd.ShipAddress[0].Addr2;
													record[15] = estimateAdd.ShipAddress[0].Addr3;
													record[16] = estimateAdd.ShipAddress[0].Addr4;
													record[17] = estimateAdd.ShipAddress[0].Addr5;
													record[18] = estimateAdd.ShipAddress[0].City;
													record[19] = estimateAdd.ShipAddress[0].State;
													record[20] = estimateAdd.ShipAddress[0].PostalCode;
													record[21] = estimateAdd.ShipAddress[0].Country;
													record[22] = estimateAdd.ShipAddress[0].Note;
												}
												catch { }
												// Sent even when only phone, fax or email is
												// present; null slots are passed as they are.
												BriveVel.CommonUtilities.GetInstance().UpdateCustomerInQuickBooks(record, custListID, custEditSequence);
											}
										}
									}
								}
								catch { }
								#endregion
								// The request file is written after the customer update, for every
								// record that reaches here.
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							Skip = Skip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region ImportInvoice
					if (importType == BriveVel.ImportType.Invoice.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes the company file path and default settings; a null result is
						// handled as a cancelled import.
						BriveVel.InVoiceQBEntryCollection invoiceAddCollection = BriveVel.ImportInvoiceClass.GetInstance().ImportInvoiceData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);

						if (invoiceAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.InvoiceQBEntry invoiceAdd in invoiceAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									invoiceAdd.RefNumber = null;
								}
								// The lookup uses the Invoice type name; a null RefNumber leaves
								// the table empty and the record is added.
								if (invoiceAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("Invoice", invoiceAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here skips the copy of totals and this record's request
								// file.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!invoiceAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!invoiceAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Updates the existing invoice using the last ID and
										// EditSequence from the lookup.
										if (!invoiceAdd.UpdateInvoiceInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + invoiceAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								#region Update Customer Address
								// The customer update runs after the invoice is sent, whatever the
								// export result was, and any failure in it is swallowed.
								try
								{
									if (checkBoxAddressDetails.Checked)
									{
										// Needs at least one of bill address, ship address, phone,
										// fax or email.
										if (invoiceAdd.BillAddress.Count != 0 || invoiceAdd.ShipAddress.Count != 0 || invoiceAdd.Phone != null || invoiceAdd.Fax != null || invoiceAdd.Email != null)
										{
											if (!string.IsNullOrEmpty(invoiceAdd.CustomerRef.FullName))
											{
												Hashtable CustomerListID = BriveVel.CommonUtilities.GetCustomerDetailsExistsInQuickBooks(invoiceAdd.CustomerRef.FullName, growLabelQBCompanyFile.Text);
												foreach (DictionaryEntry pair in CustomerListID)
												{
													custListID = pair.Key.ToString();
													custEditSequence = pair.Value.ToString();
												}
												object[] record;
												// Same 23-slot layout as the estimate block: bill
												// address 0-9, contact 10-12, ship address 13-22.
												record = new object[23];
												try
												{
													// to get the Bill address from CSV,and setting up to record
													record[0] = invoiceAdd.BillAddress[0].Addr1;
													record[1] = invoiceAdd.BillAddress[0].Addr2;
													record[2] = invoiceAdd.BillAddress[0].Addr3;
													record[3] = invoiceAdd.BillAddress[0].Addr4;
													record[4] = invoiceAdd.BillAddress[0].Addr5;
													record[5] = invoiceAdd.BillAddress[0].City;
													record[6] = invoiceAdd.BillAddress[0].State;
													record[7] = invoiceAdd.BillAddress[0].PostalCode;
													record[8] = invoiceAdd.BillAddress[0].Country;
													record[9] = invoiceAdd.BillAddress[0].Note;
												}
												catch { }
												record[10] = invoiceAdd.Phone;
												record[11] = invoiceAdd.Fax;
												record[12] = invoiceAdd.Email;
												// to get the ship address
												try
												{
													record[13] = invoiceAdd.ShipAddress[0].Addr1;
													record[14] = invoiceAdd.ShipAddress[0].Addr2;
													record[15] = invoiceAdd.ShipAddress[0].Addr3;
													record[16] = invoiceAdd.ShipAddress[0].Addr4;
													record[17] = invoiceAdd.ShipAddress[0].Addr5;
													record[18] = invoiceAdd.ShipAddress[0].City;
													record[19] = invoiceAdd.ShipAddress[0].State;
													record[20] = invoiceAdd.ShipAddress[0].PostalCode;
													record[21] = invoiceAdd.ShipAddress[0].Country;
													record[22] = invoiceAdd.ShipAddress[0].Note;
												}
												catch { }
												// Sent with whatever slots were filled; slots left
												// unread stay null.
												BriveVel.CommonUtilities.GetInstance().UpdateCustomerInQuickBooks(record, custListID, custEditSequence);
											}
										}
									}
								}
								catch { }
								#endregion
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							Skip = Skip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import SalesOrder
					if (importType == BriveVel.ImportType.SalesOrder.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes the company file path and default settings; a null result is
						// handled as a cancelled import.
						BriveVel.SaleOrderQBEntryCollection receiptAddCollection = BriveVel.ImportSalesOrderClass.GetInstance().ImportSalesOrderData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (receiptAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.SalesOrderQBEntry receiptAdd in receiptAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									receiptAdd.RefNumber = null;
								}
								// The lookup uses the SalesOrder type name and runs only when
								// RefNumber survives auto-numbering.
								if (receiptAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("SalesOrder", receiptAdd.RefNumber, growLabelQBCompanyFile.Text);

								// Cancellation is checked before the record is sent; a return here
								// leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!receiptAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!receiptAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing sales order with the last
										// ID and EditSequence found.
										if (!receiptAdd.UpdateSalesOrderInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + receiptAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								#region Update Customer Address
								// Updates the sales order's customer after the export, whatever
								// its result; failures are swallowed.
								try
								{
									if (checkBoxAddressDetails.Checked)
									{
										if (receiptAdd.BillAddress.Count != 0 || receiptAdd.ShipAddress.Count != 0 || receiptAdd.Phone != null || receiptAdd.Fax != null || receiptAdd.Email != null)
										{
											if (!string.IsNullOrEmpty(receiptAdd.CustomerRef.FullName))
											{
												Hashtable CustomerListID = BriveVel.CommonUtilities.GetCustomerDetailsExistsInQuickBooks(receiptAdd.CustomerRef.FullName, growLabelQBCompanyFile.Text);
												foreach (DictionaryEntry pair in CustomerListID)
												{
													custListID = pair.Key.ToString();
													custEditSequence = pair.Value.ToString();
												}
												object[] record;
												// Same 23-slot record layout as the estimate block.
												record = new object[23];
												try
												{
													// to get the Bill address from CSV,and setting up to record
													record[0] = receiptAdd.BillAddress[0].Addr1;
													record[1] = receiptAdd.BillAddress[0].Addr2;
													record[2] = receiptAdd.BillAddress[0].Addr3;
													record[3] = receiptAdd.BillAddress[0].Addr4;
													record[4] = receiptAdd.BillAddress[0].Addr5;
													record[5] = receiptAdd.BillAddress[0].City;
													record[6] = receiptAdd.BillAddress[0].State;
													record[7] = receiptAdd.BillAddress[0].PostalCode;
													record[8] = receiptAdd.BillAddress[0].Country;
													record[9] = receiptAdd.BillAddress[0].Note;
												}
												catch { }
												record[10] = receiptAdd.Phone;
												record[11] = receiptAdd.Fax;
												record[12] = receiptAdd.Email;
												// to get the ship address
												try
												{
													record[13] = receiptAdd.ShipAddress[0].Addr1;
													record[14] = receiptAdd.ShipAddress[0].Addr2;
													record[15] = receiptAdd.ShipAddress[0].Addr3;
													record[16] = receiptAdd.ShipAddress[0].Addr4;
													record[17] = receiptAdd.ShipAddress[0].Addr5;
													record[18] = receiptAdd.ShipAddress[0].City;
													record[19] = receiptAdd.ShipAddress[0].State;
													record[20] = receiptAdd.ShipAddress[0].PostalCode;
													record[21] = receiptAdd.ShipAddress[0].Country;
													record[22] = receiptAdd.ShipAddress[0].Note;
												}
												catch { }
												// Uses custListID and custEditSequence as left by
												// the lookup loop just above.
												BriveVel.CommonUtilities.GetInstance().UpdateCustomerInQuickBooks(record, custListID, custEditSequence);
											}
										}
									}
								}
								catch { }
								#endregion
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}

					}
					#endregion
					#region import salesReceipt
					if (importType == BriveVel.ImportType.SalesReceipt.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes the company file path and default settings; a null result is
						// handled as a cancelled import.
						BriveVel.SalesReceiptQBEntryCollection receiptAddCollection = BriveVel.ImportSalesReceiptClass.GetInstance().ImportSalesReceiptData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);

						if (receiptAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.SalesReceiptQBEntry receiptAdd in receiptAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									receiptAdd.RefNumber = null;
								}
								// The lookup uses the SalesReceipt type name and runs only when
								// RefNumber is not null.
								if (receiptAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("SalesReceipt", receiptAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values and skips
								// this record's request file.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!receiptAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!receiptAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing sales receipt with the
										// last ID and EditSequence found.
										if (!receiptAdd.UpdateSalesReceiptInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + receiptAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								#region Update Customer Address
								// Updates the sales receipt's customer after the export, whatever
								// its result; failures are swallowed.
								try
								{
									if (checkBoxAddressDetails.Checked)
									{
										if (receiptAdd.BillAddress.Count != 0 || receiptAdd.ShipAddress.Count != 0 || receiptAdd.Phone != null || receiptAdd.Fax != null || receiptAdd.Email != null)
										{
											if (!string.IsNullOrEmpty(receiptAdd.CustomerRef.FullName))
											{
												Hashtable CustomerListID = BriveVel.CommonUtilities.GetCustomerDetailsExistsInQuickBooks(receiptAdd.CustomerRef.FullName, growLabelQBCompanyFile.Text);
												foreach (DictionaryEntry pair in CustomerListID)
												{
													custListID = pair.Key.ToString();
													custEditSequence = pair.Value.ToString();
												}
												object[] record;
												// Same 23-slot record layout as the estimate block.
												record = new object[23];
												try
												{
													// to get the Bill address from CSV,and setting up to record
													record[0] = receiptAdd.BillAddress[0].Addr1;
													record[1] = receiptAdd.BillAddress[0].Addr2;
													record[2] = receiptAdd.BillAddress[0].Addr3;
													record[3] = receiptAdd.BillAddress[0].Addr4;
													record[4] = receiptAdd.BillAddress[0].Addr5;
													record[5] = receiptAdd.BillAddress[0].City;
													record[6] = receiptAdd.BillAddress[0].State;
													record[7] = receiptAdd.BillAddress[0].PostalCode;
													record[8] = receiptAdd.BillAddress[0].Country;
													record[9] = receiptAdd.BillAddress[0].Note;
												}
												catch { }
												record[10] = receiptAdd.Phone;
												record[11] = receiptAdd.Fax;
												record[12] = receiptAdd.Email;
												// to get the ship address
												try
												{
													record[13] = receiptAdd.ShipAddress[0].Addr1;
													record[14] = receiptAdd.ShipAddress[0].Addr2;
													record[15] = receiptAdd.ShipAddress[0].Addr3;
													record[16] = receiptAdd.ShipAddress[0].Addr4;
													record[17] = receiptAdd.ShipAddress[0].Addr5;
													record[18] = receiptAdd.ShipAddress[0].City;
													record[19] = receiptAdd.ShipAddress[0].State;
													record[20] = receiptAdd.ShipAddress[0].PostalCode;
													record[21] = receiptAdd.ShipAddress[0].Country;
													record[22] = receiptAdd.ShipAddress[0].Note;
												}
												catch { }
												BriveVel.CommonUtilities.GetInstance().UpdateCustomerInQuickBooks(record, custListID, custEditSequence);
											}
										}
									}
								}
								catch { }
								#endregion
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion
					#region import Bill
					if (importType == BriveVel.ImportType.Bill.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes the company file path and default settings. This branch has no
						// address update.
						BriveVel.BillEntryCollection billAddCollection = BriveVel.ImportBillClass.GetInstance().ImportBillData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (billAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.BillEntry billAdd in billAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									billAdd.RefNumber = null;
								}
								// The lookup uses the Bill type name and runs only when RefNumber
								// survives auto-numbering.
								if (billAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("Bill", billAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!billAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!billAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing bill with the last ID and
										// EditSequence found.
										if (!billAdd.UpdateBillInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + billAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion
					#region import VendorCredit
					if (importType == BriveVel.ImportType.VendorCredits.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes the company file path and default settings. This branch has no
						// address update.
						BriveVel.BillModule.VendorCreditEntryCollection vendorCreditAddCollection
							= BriveVel.ImportVendorCreditClass.GetInstance().ImportVendorCreditData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (vendorCreditAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.BillModule.VendorCreditEntry vendorCreditAdd in vendorCreditAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									vendorCreditAdd.RefNumber = null;
								}
								// The lookup uses the VendorCredit type name.
								if (vendorCreditAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("VendorCredit", vendorCreditAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!vendorCreditAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!vendorCreditAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing vendor credit with the
										// last ID and EditSequence found.
										if (!vendorCreditAdd.UpdateVendorCreditInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + vendorCreditAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion
					#region import TimeTracking
					if (importType == BriveVel.ImportType.TimeTracking.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes the default settings but not the company file path. There is no
						// RefNumber lookup and there are no duplicate options here, so every entry
						// is exported and Skip stays at its reset value.
						BriveVel.TimeTrackingAddCollection timeTrackingAddCollection = BriveVel.ImportTimeTrackingClass.GetInstance().ImportTimeTrackingData(impData, ref appPath, m_DefaultSetting);
						if (timeTrackingAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.TimeTrackingAddEntry timeTrackingAdd in timeTrackingAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								// Cancellation is the only check before the export in this branch.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									// Each entry either counts as a success or adds its
									// toasteMessage as a failure.
									if (!timeTrackingAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
									{
										showSkip++;
										strBuilder.Append(toasteMessage);
									}
									else
										count++;
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region import CreditMemo
					if (importType == BriveVel.ImportType.CreditMemo.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes the company file path and default settings; a null result is
						// handled as a cancelled import.
						BriveVel.CreditMemoQBEntryCollection creditMemoAddCollection = BriveVel.ImportCreditMemoClass.GetInstance().ImportCreditMemoData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (creditMemoAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.CreditMemoQBEntry CreditMemoAdd in creditMemoAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									CreditMemoAdd.RefNumber = null;
								}
								// The lookup uses the CreditMemo type name and runs only when
								// RefNumber is not null.
								if (CreditMemoAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("CreditMemo", CreditMemoAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!CreditMemoAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!CreditMemoAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing credit memo with the last
										// ID and EditSequence found.
										if (!CreditMemoAdd.UpdateCreditMemoInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + CreditMemoAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion
					#region import Deposit
					if (importType == BriveVel.ImportType.Deposit.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes neither the company file path nor the default settings. As with
						// time tracking, there is no duplicate lookup, every entry is exported and
						// Skip stays at its reset value.
						BriveVel.DepositQBEntryCollection depositAddCollection = BriveVel.ImportDepositClass.GetInstance().ImportDepositData(impData, ref appPath);
						if (depositAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.DepositQBEntry depositAdd in depositAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								// Cancellation is the only check before the export in this branch.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (!depositAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
									{
										showSkip++;
										strBuilder.Append(toasteMessage);
									}
									else
										count++;
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region import Check
					if (importType == BriveVel.ImportType.Check.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						System.Collections.Hashtable listRefNoExistsInQuickBooks;
						strBuilder.AppendLine();
						listRefNoExistsInQuickBooks = new System.Collections.Hashtable();
						int intValue = 0;
						int showSkip = 0;
						// Takes the company file path and default settings; a null result is
						// handled as a cancelled import.
						BriveVel.CheckModule.CheckEntryCollection chequeAddCollection = BriveVel.ImportChequeClass.GetInstance().ImportChequeData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (chequeAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.CheckModule.CheckEntry chequeAdd in chequeAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								if (checkBoxAutoNumbering.Checked)
								{
									chequeAdd.RefNumber = null;
								}
								// The lookup uses the Check type name and runs only when RefNumber
								// survives auto-numbering.
								if (chequeAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("Check", chequeAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!chequeAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!chequeAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing check with the last ID
										// and EditSequence found.
										if (!chequeAdd.UpdateCheckInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + chequeAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								#region Update Vendor/Customer Address
								// Updates the payee after the check is sent, whatever the export
								// result was; any failure is swallowed.
								try
								{
									if (checkBoxAddressDetails.Checked)
									{
										// Needs an address, or a non-null phone, fax or email.
										if (chequeAdd.Address.Count != 0 || chequeAdd.Phone != null || chequeAdd.Fax != null || chequeAdd.Email != null)
										{
											// The payee may be a vendor or a customer. The vendor
											// path runs first, and the customer path follows only
											// when no vendor matched.
											if (!string.IsNullOrEmpty(chequeAdd.PayeeEntityRef.FullName))
											{
												Hashtable VendorListID = BriveVel.CommonUtilities.GetVendorDetailsExistsInQuickBooks(chequeAdd.PayeeEntityRef.FullName, growLabelQBCompanyFile.Text);
												foreach (DictionaryEntry pair in VendorListID)
												{
													custListID = pair.Key.ToString();
													custEditSequence = pair.Value.ToString();
												}
												object[] record;
												// Only slots 0-12 are filled here, with the address
												// in 0-9 and the contact in 10-12; slots 13-22 stay
												// null.
												record = new object[23];
												try
												{
													// to get the Bill address from CSV,and setting up to record
													record[0] = chequeAdd.Address[0].Addr1;
													record[1] = chequeAdd.Address[0].Addr2;
													record[2] = chequeAdd.Address[0].Addr3;
													record[3] = chequeAdd.Address[0].Addr4;
													record[4] = chequeAdd.Address[0].Addr5;
													record[5] = chequeAdd.Address[0].City;
													record[6] = chequeAdd.Address[0].State;
													record[7] = chequeAdd.Address[0].PostalCode;
													record[8] = chequeAdd.Address[0].Country;
													record[9] = chequeAdd.Address[0].Note;
												}
												catch { }
												record[10] = chequeAdd.Phone;
												record[11] = chequeAdd.Fax;
												record[12] = chequeAdd.Email;
												// The vendor update is sent before the customer
												// fallback below.
												BriveVel.CommonUtilities.GetInstance().UpdateVendorInQuickBooks(record, custListID, custEditSequence);
												// A payee with no vendor match is looked up as a
												// customer. The record is rebuilt from the same
												// address and contact fields and sent to the
												// customer update as well.
												if (VendorListID.Count == 0)
												{
													Hashtable CustomerListID = BriveVel.CommonUtilities.GetCustomerDetailsExistsInQuickBooks(chequeAdd.PayeeEntityRef.FullName, growLabelQBCompanyFile.Text);
													foreach (DictionaryEntry pair in CustomerListID)
													{
														custListID = pair.Key.ToString();
														custEditSequence = pair.Value.ToString();
													}
													// The record is rebuilt with the same fields for the
													// customer update.
													record = new object[23];
													try
													{
														// to get the Bill address from CSV,and setting up to record
														record[0] = chequeAdd.Address[0].Addr1;
														record[1] = chequeAdd.Address[0].Addr2;
														record[2] = chequeAdd.Address[0].Addr3;
														record[3] = chequeAdd.Address[0].Addr4;
														record[4] = chequeAdd.Address[0].Addr5;
														record[5] = chequeAdd.Address[0].City;
														record[6] = chequeAdd.Address[0].State;
														record[7] = chequeAdd.Address[0].PostalCode;
														record[8] = chequeAdd.Address[0].Country;
														record[9] = chequeAdd.Address[0].Note;
													}
													catch { }
													record[10] = chequeAdd.Phone;
													record[11] = chequeAdd.Fax;
													record[12] = chequeAdd.Email;
													BriveVel.CommonUtilities.GetInstance().UpdateCustomerInQuickBooks(record, custListID, custEditSequence);
												}
											}
										}
									}
								}
								catch { }
								#endregion
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion
					#region import CreditCardCharge
					if (importType == BriveVel.ImportType.CreditCardCharge.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes the company file path and default settings; a null result is
						// handled as a cancelled import.
						BriveVel.CreditModule.CreditCardChargeEntryCollection creditCardChargeAddCollection = BriveVel.ImportCreditCardChargeClass.GetInstance().ImportCreditCardChargeData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);

						if (creditCardChargeAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.CreditModule.CreditCardChargeEntry creditCardChargeAdd in creditCardChargeAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									creditCardChargeAdd.RefNumber = null;
								}
								// The lookup uses the CreditCardCharge type name.
								if (creditCardChargeAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("CreditCardCharge", creditCardChargeAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!creditCardChargeAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!creditCardChargeAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing charge with the last ID
										// and EditSequence found.
										if (!creditCardChargeAdd.UpdateCreditCardChargeInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + creditCardChargeAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion
					#region import CreditCardCredit
					if (importType == BriveVel.ImportType.CreditCardCredit.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes the company file path and default settings; a null result is
						// handled as a cancelled import.
						BriveVel.CreditCardModule.CreditCardCreditEntryCollection creditCardCreditAddCollection = BriveVel.ImportCreditCardCreditClass.GetInstance().ImportCreditCardCreditData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);

						if (creditCardCreditAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.CreditCardModule.CreditCardCreditEntry CreditCardCreditAdd in creditCardCreditAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									CreditCardCreditAdd.RefNumber = null;
								}
								// The lookup uses the CreditCardCredit type name.
								if (CreditCardCreditAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("CreditCardCredit", CreditCardCreditAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!CreditCardCreditAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!CreditCardCreditAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing credit with the last ID
										// and EditSequence found.
										if (!CreditCardCreditAdd.UpdateCreditCardCreditInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + CreditCardCreditAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion

					#region import ReceivePayment
					if (importType == BriveVel.ImportType.ReceivePayment.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes neither the company file path nor the default settings.
						BriveVel.ReceivePaymentQBEntryCollection receivePaymentAddCollection = BriveVel.ImportReceivePaymentClass.GetInstance().ImportReceivePaymentData(impData, ref appPath);

						if (receivePaymentAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ReceivePaymentQBEntry receivePaymentAdd in receivePaymentAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									receivePaymentAdd.RefNumber = null;
								}
								// The lookup uses the ReceivePayment type name and runs only when
								// RefNumber is not null.
								if (receivePaymentAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("ReceivePayment", receivePaymentAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!receivePaymentAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!receivePaymentAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing payment with the last ID
										// and EditSequence found.
										if (!receivePaymentAdd.UpdateReceivePaymentInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + receivePaymentAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion

					#region import BillPaymentCreditCard
					if (importType == BriveVel.ImportType.BillPaymentCreditCard.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes neither the company file path nor the default settings.
						BriveVel.BillPaymentCreditCardQBEntryCollection billPaymentCreditCardAddCollection = BriveVel.ImportBillPaymentCreditCardClass.GetInstance().ImportBillPaymentCreditCardData(impData, ref appPath);

						if (billPaymentCreditCardAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.BillPaymentCreditCardQBEntry billPaymentCreditCardAdd in billPaymentCreditCardAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									billPaymentCreditCardAdd.RefNumber = null;
								}
								// The lookup uses the BillPaymentCreditCard type name.
								if (billPaymentCreditCardAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("BillPaymentCreditCard", billPaymentCreditCardAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!billPaymentCreditCardAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!billPaymentCreditCardAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing bill payment with the
										// last ID and EditSequence found.
										if (!billPaymentCreditCardAdd.UpdateBillPaymentCreditCardInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + billPaymentCreditCardAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion

					#region ImportBillPaymentCheck
					if (importType == BriveVel.ImportType.BillPaymentCheck.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes neither the company file path nor the default settings.
						BriveVel.BillPaymentCheckQBEntryCollection billPaymentChequeAddCollection = BriveVel.ImportBillPaymentChequeClass.GetInstance().ImportBillPaymentChequeData(impData, ref appPath);

						if (billPaymentChequeAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.BillPaymentCheckQBEntry billPaymentChequeAdd in billPaymentChequeAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									billPaymentChequeAdd.RefNumber = null;
								}
								// The lookup uses the BillPaymentCheck type name.
								if (billPaymentChequeAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("BillPaymentCheck", billPaymentChequeAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!billPaymentChequeAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!billPaymentChequeAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing bill payment with the
										// last ID and EditSequence found.
										if (!billPaymentChequeAdd.UpdateBillPaymentCheckInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + billPaymentChequeAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion

					#region ImportPriceLevel
					if (importType == BriveVel.ImportType.PriceLevel.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes the default settings but not the company file path.
						BriveVel.PriceLevelCollection priceLevelAddCollection = BriveVel.ImportPriceLevelClass.GetInstance().ImportPriceLevelData(impData, ref appPath, m_DefaultSetting);
						if (priceLevelAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.PriceLevelAddEntry priceLevelAdd in priceLevelAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								// Price levels are matched by Name, not RefNumber, and
								// auto-numbering does not apply. A null Name leaves the table
								// empty and the record is added.
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								if (priceLevelAdd.Name != null)
									listNameExistsInQuickBooks = priceLevelAdd.CheckAndGetIDPriceLevelExistsInQuickBooks(priceLevelAdd.Name, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listNameExistsInQuickBooks.Count == 0)
									{
										if (!priceLevelAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listNameExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!priceLevelAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listNameExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing price level with the last
										// ID and EditSequence found.
										if (!priceLevelAdd.UpdatePriceLevelInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listNameExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										// The Skip message reports the Name, for example "The
										// PriceLevel with Name Wholesale Skipped."
										strBuilder.Append("The " + importType + " with Name " + priceLevelAdd.Name + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion
					#region ImportInventoryAdjustment
					#region import Inventory adjustment
					if (importType == BriveVel.ImportType.InventoryAdjustment.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes the default settings but not the company file path.
						BriveVel.InventoryAdjustmentEntryCollection inventoryAdjustmentAddCollection = BriveVel.ImportInventoryAdjustmentClass.GetInstance().ImportInventoryAdjustmentData(impData, ref appPath, m_DefaultSetting);
						if (inventoryAdjustmentAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.InventoryAdjustmentEntry inventoryAdjustmentAdd in inventoryAdjustmentAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									inventoryAdjustmentAdd.RefNumber = null;
								}
								// The lookup uses the InventoryAdjustment type name.
								if (inventoryAdjustmentAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("InventoryAdjustment", inventoryAdjustmentAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!inventoryAdjustmentAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!inventoryAdjustmentAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing adjustment with the last
										// ID and EditSequence found.
										if (!inventoryAdjustmentAdd.UpdateInventoryAdjustmentInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + inventoryAdjustmentAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion
					#endregion
					#region import PurchaseOrder
					if (importType == BriveVel.ImportType.PurchaseOrder.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;
						// Takes the company file path and default settings; a null result is
						// handled as a cancelled import.
						BriveVel.PurchaseOrderQBEntryCollection purchaseOrderAddCollection = BriveVel.ImportPurchaseOrderClass.GetInstance().ImportPurchaseOrderData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);

						if (purchaseOrderAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.PurchaseOrderQBEntry purchaseOrderAdd in purchaseOrderAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									}
									else
									{
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
									}
								}
								catch { }
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (checkBoxAutoNumbering.Checked)
								{
									purchaseOrderAdd.RefNumber = null;
								}
								// The lookup uses the PurchaseOrder type name and runs only when
								// RefNumber survives auto-numbering.
								if (purchaseOrderAdd.RefNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("PurchaseOrder", purchaseOrderAdd.RefNumber, growLabelQBCompanyFile.Text);

								// A return here leaves the totals at their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)///To cancel Transaction
								{
									if (listRefNoExistsInQuickBooks.Count == 0)
									{
										if (!purchaseOrderAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonDuplicate.Checked)
									{
										if (!purchaseOrderAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;

									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing purchase order with the
										// last ID and EditSequence found.
										if (!purchaseOrderAdd.UpdatePurchaseOrderInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{

											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (listRefNoExistsInQuickBooks.Count > 0 && radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + purchaseOrderAdd.RefNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								#region Update Vendor Address
								// Updates the vendor after the purchase order is sent, whatever
								// the export result was; any failure is swallowed.
								try
								{
									if (checkBoxAddressDetails.Checked)
									{
										// Needs a vendor address, or a non-null phone, fax or
										// email.
										if (purchaseOrderAdd.VendorAddress.Count != 0 || purchaseOrderAdd.Phone != null || purchaseOrderAdd.Fax != null || purchaseOrderAdd.Email != null)
										{
											if (!string.IsNullOrEmpty(purchaseOrderAdd.VendorRef.FullName))
											{
												Hashtable VendorListID = BriveVel.CommonUtilities.GetVendorDetailsExistsInQuickBooks(purchaseOrderAdd.VendorRef.FullName, growLabelQBCompanyFile.Text);
												foreach (DictionaryEntry pair in VendorListID)
												{
													custListID = pair.Key.ToString();
													custEditSequence = pair.Value.ToString();
												}
												object[] record;
												// Only slots 0-12 are filled: the vendor address in
												// 0-9 and the contact in 10-12.
												record = new object[23];
												try
												{
													// to get the Bill address from CSV,and setting up to record
													record[0] = purchaseOrderAdd.VendorAddress[0].Addr1;
													record[1] = purchaseOrderAdd.VendorAddress[0].Addr2;
													record[2] = purchaseOrderAdd.VendorAddress[0].Addr3;
													record[3] = purchaseOrderAdd.VendorAddress[0].Addr4;
													record[4] = purchaseOrderAdd.VendorAddress[0].Addr5;
													record[5] = purchaseOrderAdd.VendorAddress[0].City;
													record[6] = purchaseOrderAdd.VendorAddress[0].State;
													record[7] = purchaseOrderAdd.VendorAddress[0].PostalCode;
													record[8] = purchaseOrderAdd.VendorAddress[0].Country;
													record[9] = purchaseOrderAdd.VendorAddress[0].Note;
												}
												catch { }
												record[10] = purchaseOrderAdd.Phone;
												record[11] = purchaseOrderAdd.Fax;
												record[12] = purchaseOrderAdd.Email;
												// The vendor is always the target here; there is no
												// customer fallback as there is for checks.
												BriveVel.CommonUtilities.GetInstance().UpdateVendorInQuickBooks(record, custListID, custEditSequence);
											}
										}
									}
								}
								catch (Exception)
								{ }
								#endregion
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
							Skip = Skip;
						}
					}
					#endregion
					#region Import Customer
					if (importType == BriveVel.ImportType.Customer.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						// Takes the company file path and default settings. A null result returns
						// with an all-zero summary.
						BriveVel.CustomerQBEntryCollection customerAddCollection = BriveVel.ImportCustomerClass.GetInstance().ImportCustomerData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (customerAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.CustomerQBEntry customerAdd in customerAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Qualifies the name with its parent using a colon. For example, a
								// parent of Retail: or Retail with a name of North both give
								// Retail:North, because TrimEnd stops the colon from doubling.
								// With no parent, fullName is just Name. A null Name gives a null
								// fullName, which skips the lookup, so the record is added.
								string fullName = customerAdd.Name == null ? null : (customerAdd.ParentRef != null && !string.IsNullOrEmpty(customerAdd.ParentRef.FullName) ? customerAdd.ParentRef.FullName.TrimEnd(':') + ":" : string.Empty) + customerAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								// Matched with the same customer lookup the address updates use,
								// by the parent-qualified name.
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.GetCustomerDetailsExistsInQuickBooks(fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									// No match, or the Duplicate option, adds the record. The
									// later options apply only when a match exists. The outcome is
									// the same as the transaction blocks' duplicate handling, in a
									// shorter form.
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!customerAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing customer with the last ID
										// and EditSequence found.
										if (!customerAdd.UpdateCustomerInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										// For example, this produces "The Customer with Name
										// Retail:North Skipped."
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import Vendor
					if (importType == BriveVel.ImportType.Vendor.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						// Takes the company file path and default settings. A null result returns
						// with an all-zero summary.
						BriveVel.VendorQBEntryCollection vendorAddCollection = BriveVel.ImportVendorClass.GetInstance().ImportVendorData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (vendorAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.VendorQBEntry vendorAdd in vendorAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Vendors are matched by Name alone, without a parent prefix.
								string fullName = vendorAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								// Uses the same vendor lookup that the address updates use.
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.GetVendorDetailsExistsInQuickBooks(fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!vendorAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing vendor with the last ID
										// and EditSequence found.
										if (!vendorAdd.UpdateVendorInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import Employee
					if (importType == BriveVel.ImportType.Employee.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						// Takes the company file path and default settings. A null result returns
						// with an all-zero summary.
						BriveVel.EmployeeQBEntryCollection employeeAddCollection = BriveVel.ImportEmployeeClass.GetInstance().ImportEmployeeData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (employeeAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.EmployeeQBEntry employeeAdd in employeeAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Builds the name from the parts, collapsing missing ones. First
								// A, no middle name, last C gives "A C"; with middle B it gives "A
								// B C". String concatenation never yields null, so the null test
								// below always passes and the lookup runs even when every name
								// part is missing.
								string fullName = ((employeeAdd.FirstName + " " + employeeAdd.MiddleName).Trim() + " " + employeeAdd.LastName).Trim();
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetNameExistsInQuickBooks("Employee", fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!employeeAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing employee with the last ID
										// and EditSequence found.
										if (!employeeAdd.UpdateEmployeeInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import ItemDiscount
					if (importType == BriveVel.ImportType.ItemDiscount.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.ItemDiscountQBEntryCollection itemDiscountAddCollection = BriveVel.ImportItemDiscountClass.GetInstance().ImportItemDiscountData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (itemDiscountAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ItemDiscountQBEntry itemDiscountAdd in itemDiscountAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Parent-qualified name, built as in the customer block.
								string fullName = itemDiscountAdd.Name == null ? null : (itemDiscountAdd.ParentRef != null && !string.IsNullOrEmpty(itemDiscountAdd.ParentRef.FullName) ? itemDiscountAdd.ParentRef.FullName.TrimEnd(':') + ":" : string.Empty) + itemDiscountAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								// The lookup uses the ItemDiscount type name.
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetNameExistsInQuickBooks("ItemDiscount", fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!itemDiscountAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing item with the last ID and
										// EditSequence found.
										if (!itemDiscountAdd.UpdateItemDiscountInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import ItemFixedAsset
					if (importType == BriveVel.ImportType.ItemFixedAsset.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.ItemFixedAssetQBEntryCollection itemFixedAssetAddCollection = BriveVel.ImportItemFixedAssetClass.GetInstance().ImportItemFixedAssetData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (itemFixedAssetAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ItemFixedAssetQBEntry itemFixedAssetAdd in itemFixedAssetAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Fixed asset items are matched by Name alone, without a parent
								// prefix.
								string fullName = itemFixedAssetAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetNameExistsInQuickBooks("ItemFixedAsset", fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!itemFixedAssetAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing item with the last ID and
										// EditSequence found.
										if (!itemFixedAssetAdd.UpdateItemFixedAssetInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import ItemGroup
					if (importType == BriveVel.ImportType.ItemGroup.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.ItemGroupQBEntryCollection itemGroupAddCollection = BriveVel.ImportItemGroupClass.GetInstance().ImportItemGroupData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (itemGroupAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ItemGroupQBEntry itemGroupAdd in itemGroupAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Item groups are matched by Name alone, without a parent prefix.
								string fullName = itemGroupAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetNameExistsInQuickBooks("ItemGroup", fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!itemGroupAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing group with the last ID
										// and EditSequence found.
										if (!itemGroupAdd.UpdateItemGroupInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import ItemInventory
					if (importType == BriveVel.ImportType.ItemInventory.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.ItemInventoryQBEntryCollection itemInventoryAddCollection = BriveVel.ImportItemInventoryClass.GetInstance().ImportItemInventoryData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (itemInventoryAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ItemInventoryQBEntry itemInventoryAdd in itemInventoryAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Parent-qualified name, built as in the customer block.
								string fullName = itemInventoryAdd.Name == null ? null : (itemInventoryAdd.ParentRef != null && !string.IsNullOrEmpty(itemInventoryAdd.ParentRef.FullName) ? itemInventoryAdd.ParentRef.FullName.TrimEnd(':') + ":" : string.Empty) + itemInventoryAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								// The lookup uses the ItemInventory type name.
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetNameExistsInQuickBooks("ItemInventory", fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!itemInventoryAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing item with the last ID and
										// EditSequence found.
										if (!itemInventoryAdd.UpdateItemInventoryInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import ItemInventoryAssembly
					if (importType == BriveVel.ImportType.ItemInventoryAssembly.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.ItemInventoryAssemblyQBEntryCollection itemInventoryAssemblyAddCollection = BriveVel.ImportItemInventoryAssemblyClass.GetInstance().ImportItemInventoryAssemblyData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (itemInventoryAssemblyAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ItemInventoryAssemblyQBEntry itemInventoryAssemblyAdd in itemInventoryAssemblyAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Parent-qualified name, built as in the customer block.
								string fullName = itemInventoryAssemblyAdd.Name == null ? null : (itemInventoryAssemblyAdd.ParentRef != null && !string.IsNullOrEmpty(itemInventoryAssemblyAdd.ParentRef.FullName) ? itemInventoryAssemblyAdd.ParentRef.FullName.TrimEnd(':') + ":" : string.Empty) + itemInventoryAssemblyAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								// The lookup uses the ItemInventoryAssembly type name.
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetNameExistsInQuickBooks("ItemInventoryAssembly", fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!itemInventoryAssemblyAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing assembly with the last ID
										// and EditSequence found.
										if (!itemInventoryAssemblyAdd.UpdateItemInventoryAssemblyInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import ItemNonInventory
					if (importType == BriveVel.ImportType.ItemNonInventory.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.ItemNonInventoryQBEntryCollection itemNonInventoryAddCollection = BriveVel.ImportItemNonInventoryClass.GetInstance().ImportItemNonInventoryData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (itemNonInventoryAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ItemNonInventoryQBEntry itemNonInventoryAdd in itemNonInventoryAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Parent-qualified name, built as in the customer block.
								string fullName = itemNonInventoryAdd.Name == null ? null : (itemNonInventoryAdd.ParentRef != null && !string.IsNullOrEmpty(itemNonInventoryAdd.ParentRef.FullName) ? itemNonInventoryAdd.ParentRef.FullName.TrimEnd(':') + ":" : string.Empty) + itemNonInventoryAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								// The lookup uses the ItemNonInventory type name.
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetNameExistsInQuickBooks("ItemNonInventory", fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!itemNonInventoryAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing item with the last ID and
										// EditSequence found.
										if (!itemNonInventoryAdd.UpdateItemNonInventoryInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import ItemOtherCharge
					if (importType == BriveVel.ImportType.ItemOtherCharge.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.ItemOtherChargeQBEntryCollection itemOtherChargeAddCollection = BriveVel.ImportItemOtherChargeClass.GetInstance().ImportItemOtherChargeData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (itemOtherChargeAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ItemOtherChargeQBEntry itemOtherChargeAdd in itemOtherChargeAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Parent-qualified name, built as in the customer block.
								string fullName = itemOtherChargeAdd.Name == null ? null : (itemOtherChargeAdd.ParentRef != null && !string.IsNullOrEmpty(itemOtherChargeAdd.ParentRef.FullName) ? itemOtherChargeAdd.ParentRef.FullName.TrimEnd(':') + ":" : string.Empty) + itemOtherChargeAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								// The lookup uses the ItemOtherCharge type name.
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetNameExistsInQuickBooks("ItemOtherCharge", fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!itemOtherChargeAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing item with the last ID and
										// EditSequence found.
										if (!itemOtherChargeAdd.UpdateItemOtherChargeInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import ItemPayment
					if (importType == BriveVel.ImportType.ItemPayment.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.ItemPaymentQBEntryCollection itemPaymentAddCollection = BriveVel.ImportItemPaymentClass.GetInstance().ImportItemPaymentData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (itemPaymentAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ItemPaymentQBEntry itemPaymentAdd in itemPaymentAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Payment items are matched by Name alone, without a parent
								// prefix.
								string fullName = itemPaymentAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetNameExistsInQuickBooks("ItemPayment", fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!itemPaymentAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing item with the last ID and
										// EditSequence found.
										if (!itemPaymentAdd.UpdateItemPaymentInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import ItemSalesTaxGroup
					if (importType == BriveVel.ImportType.ItemSalesTaxGroup.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.ItemSalesTaxGroupQBEntryCollection itemSalesTaxGroupAddCollection = BriveVel.ImportItemSalesTaxGroupClass.GetInstance().ImportItemSalesTaxGroupData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (itemSalesTaxGroupAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ItemSalesTaxGroupQBEntry itemSalesTaxGroupAdd in itemSalesTaxGroupAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Sales tax groups are matched by Name alone, without a parent
								// prefix.
								string fullName = itemSalesTaxGroupAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetNameExistsInQuickBooks("ItemSalesTaxGroup", fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!itemSalesTaxGroupAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing group with the last ID
										// and EditSequence found.
										if (!itemSalesTaxGroupAdd.UpdateItemSalesTaxGroupInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import ItemService
					if (importType == BriveVel.ImportType.ItemService.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.ItemServiceQBEntryCollection itemServiceAddCollection = BriveVel.ImportItemServiceClass.GetInstance().ImportItemServiceData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (itemServiceAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ItemServiceQBEntry itemServiceAdd in itemServiceAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Parent-qualified name, built as in the customer block.
								string fullName = itemServiceAdd.Name == null ? null : (itemServiceAdd.ParentRef != null && !string.IsNullOrEmpty(itemServiceAdd.ParentRef.FullName) ? itemServiceAdd.ParentRef.FullName.TrimEnd(':') + ":" : string.Empty) + itemServiceAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								// The lookup uses the ItemService type name.
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetNameExistsInQuickBooks("ItemService", fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!itemServiceAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing item with the last ID and
										// EditSequence found.
										if (!itemServiceAdd.UpdateItemServiceInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import ItemSubtotal
					if (importType == BriveVel.ImportType.ItemSubtotal.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.ItemSubtotalQBEntryCollection itemSubtotalAddCollection = BriveVel.ImportItemSubtotalClass.GetInstance().ImportItemSubtotalData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (itemSubtotalAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ItemSubtotalQBEntry itemSubtotalAdd in itemSubtotalAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Subtotal items are matched by Name alone, without a parent
								// prefix.
								string fullName = itemSubtotalAdd.Name;
								Hashtable listNameExistsInQuickBooks = new Hashtable();
								if (fullName != null)
									listNameExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetNameExistsInQuickBooks("ItemSubtotal", fullName, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									if (listNameExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!itemSubtotalAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listNameExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing item with the last ID and
										// EditSequence found.
										if (!itemSubtotalAdd.UpdateItemSubtotalInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Name " + fullName + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import ItemReceipt
					if (importType == BriveVel.ImportType.ItemReceipt.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.ItemReceiptQBEntryCollection itemReceiptAddCollection = BriveVel.ImportItemReceiptClass.GetInstance().ImportItemReceiptData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (itemReceiptAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.ItemReceiptQBEntry itemReceiptAdd in itemReceiptAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Auto-numbering clears RefNumber before it is read, so refNumber
								// is null and no lookup is made.
								if (checkBoxAutoNumbering.Checked)
									itemReceiptAdd.RefNumber = null;
								string refNumber = itemReceiptAdd.RefNumber;
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (refNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("ItemReceipt", refNumber, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									// No match, or the Duplicate option, adds the receipt; the
									// later options apply only when a match exists.
									if (listRefNoExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!itemReceiptAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing receipt with the last ID
										// and EditSequence found.
										if (!itemReceiptAdd.UpdateItemReceiptInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + refNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion
					#region Import TransferInventory
					if (importType == BriveVel.ImportType.TransferInventory.ToString())
					{
						string appPath = string.Empty;
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						BriveVel.TransferInventoryQBEntryCollection transferInventoryAddCollection = BriveVel.ImportTransferInventory.GetInstance().ImportTransferInventoryData(growLabelQBCompanyFile.Text, impData, ref appPath, m_DefaultSetting);
						if (transferInventoryAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							int Qcount = 1;
							foreach (BriveVel.TransferInventoryQBEntry transferInventoryAdd in transferInventoryAddCollection)
							{
								// Temp string contains messgage details like imported successfully or Error importing and file name with time duration...
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;
								string xmlFilePath = appPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? appPath + "TI_Request" + (count + showSkip).ToString() + ".xml" : appPath + System.IO.Path.DirectorySeparatorChar + @"TI_Request" + (count + showSkip).ToString() + @".xml";
								try
								{
									if (BriveVel.CommonUtilities.GetInstance().OSName.Contains("XP"))
										xmlFilePath = xmlFilePath.Replace("Program Files", "Documents and Settings\\All Users\\Documents");
									else
										xmlFilePath = xmlFilePath.Replace("Program Files", "Users\\Public\\Documents");
								}
								catch { }
								// Auto-numbering clears RefNumber before it is read, so refNumber
								// is null and no lookup is made.
								if (checkBoxAutoNumbering.Checked)
									transferInventoryAdd.RefNumber = null;
								string refNumber = transferInventoryAdd.RefNumber;
								Hashtable listRefNoExistsInQuickBooks = new Hashtable();
								if (refNumber != null)
									listRefNoExistsInQuickBooks = BriveVel.CommonUtilities.CheckAndGetRefNoExistsInQuickBooks("TransferInventory", refNumber, growLabelQBCompanyFile.Text);
								if (!backgroundWorkerProcessLoader.CancellationPending)
								{
									// No match, or the Duplicate option, adds the transfer; the
									// later options apply only when a match exists.
									if (listRefNoExistsInQuickBooks.Count == 0 || radioButtonDuplicate.Checked)
									{
										if (!transferInventoryAdd.ExportToQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonOverwrite.Checked)
									{
										string listID = string.Empty;
										string editSequence = string.Empty;
										foreach (DictionaryEntry de in listRefNoExistsInQuickBooks)
										{
											listID = de.Key.ToString();
											editSequence = de.Value.ToString();
										}
										// Overwrite updates the existing transfer with the last ID
										// and EditSequence found.
										if (!transferInventoryAdd.UpdateTransferInventoryInQuickBooks(ref toasteMessage, ref tempStr, Qcount, growLabelQBCompanyFile.Text, listID, editSequence))
										{
											showSkip++;
											strBuilder.Append(toasteMessage);
										}
										else
											count++;
									}
									else if (radioButtonSkip.Checked)
									{
										strBuilder.Append("The " + importType + " with Ref Number " + refNumber + " Skipped.");
										strBuilder.AppendLine();
										strBuilder.AppendLine();
										Skip++;
									}
								}
								else
								{
									return;
								}
								System.IO.File.WriteAllText(xmlFilePath, tempStr);
								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							StrBuilder = strBuilder;
						}
					}
					#endregion


					#endregion
				}
				/// To export the MYOB transacitons...
				else if (strConnectedSoftware == "MYOB")
				{
					Mappings.GetInstance().ConnectedSoft = "MYOB";
					#region MYOB Processing
					// Only the Skip option reaches the MYOB importers, through chkSkipValue. The
					// Duplicate and Overwrite options are not used in this branch.
					bool chkSkipValue = false;
					if (radioButtonSkip.Checked)
						chkSkipValue = true;
					// Called on the existing m_MYOBSettings instance, so that field must already
					// hold an object before this method runs. The settings are reloaded on every
					// import.
					m_MYOBSettings = m_MYOBSettings.GetMYOBAccountsSettings();
					#region Import MYOB Quote
					if (importType == BriveVel.MYOBImportType.MYOBQuote.ToString())
					{
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;

						//For getting the transaction rows with graph mapping values
						MYOBEntities.MYOBQuoteEntryCollection quoteAddCollection = MYOBEntities.MYOBImportQuoteClass.GetInstance().ImportMYOBQuoteData(impData, chkSkipValue);

						// A null collection is handled as a cancelled import, as in the QuickBooks
						// branch.
						if (quoteAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							//Counter for identifying the total number
							int Qcount = 1;
							//For looping the transaction 
							foreach (MYOBEntities.MYOBQuoteEntry quoteAdd in quoteAddCollection)
							{
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;

								// Each line item holds its own InvoiceNumber, so auto-numbering
								// clears both the header and every entry of QuoteMultipleItems.
								if (checkBoxAutoNumbering.Checked)
								{
									quoteAdd.InvoiceNumber = null;
									for (int nSplit = 0; nSplit < quoteAdd.QuoteMultipleItems.Count; nSplit++)
									{
										quoteAdd.QuoteMultipleItems[nSplit].InvoiceNumber = null;
									}
								}

								// Cancellation is checked before each export. The quote branch has
								// already counted into the fields, so they keep their totals so
								// far.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									//Ready for export the transaction into the MYOB Software
									if (!quoteAdd.ExportToMYOB(ref tempStr, Qcount, quoteAdd))
									{
										// This branch counts straight into the Failures and
										// Successes fields. A cancel or an exception part-way
										// through therefore keeps the totals reached so far. The
										// order, invoice and money branches instead count into
										// locals and copy them after the loop.
										Failures++;
										strBuilder.Append(tempStr);
									}
									else
										Successes++;
								}
								else
								{
									return;
								}
							#region Update Customer Address
								// Updates the customer after the quote is exported, whatever the
								// result was; any failure is swallowed.
								try
								{
									if (checkBoxAddressDetails.Checked)
									{
										if (quoteAdd.AddressLine1 != null || quoteAdd.AddressLine2 != null || quoteAdd.AddressLine3 != null || quoteAdd.AddressLine4 != null || quoteAdd.Phone1 != null || quoteAdd.Phone2 != null || quoteAdd.Phone3 != null || quoteAdd.Fax != null || quoteAdd.Email != null)
										{
											// CoLastName must be present; it fills slot 0 of the
											// record.
											if (quoteAdd.CoLastName != null)
											{
												object[] record;
												// The slots are: 0 CoLastName, 1 FirstName, 2-5
												// AddressLine1-4, 6-8 Phone1-3, 9 Fax, 10 Email.
												record = new object[11];
												try
												{
													// to get the Bill address from CSV,and setting up to record
													record[0] = quoteAdd.CoLastName;
													record[1] = quoteAdd.FirstName;
													record[2] = quoteAdd.AddressLine1;
													record[3] = quoteAdd.AddressLine2;
													record[4] = quoteAdd.AddressLine3;
													record[5] = quoteAdd.AddressLine4;
													record[6] = quoteAdd.Phone1;
													record[7] = quoteAdd.Phone2;
													record[8] = quoteAdd.Phone3;
													record[9] = quoteAdd.Fax;
													record[10] = quoteAdd.Email;
												}
												catch { }
												BriveVel.CommonUtilities.GetInstance().UpdateMYOBCustomerDetails(record);
											}
										}
									}
								}
								catch (Exception)
								{ }
							#endregion
								Qcount++;
							}
							// Skipped records are counted inside the MYOB importer, so Skip is
							// read from MYOBSkipCount and its message is appended after the
							// failure texts. Append returns the same builder, so StrBuilder and
							// strBuilder refer to one object.
							Skip = BriveVel.CommonUtilities.GetInstance().MYOBSkipCount;
							StrBuilder = strBuilder.Append(BriveVel.CommonUtilities.GetInstance().MYOBSkipCountMessage);
						}
					}
					#endregion
					#region Import MYOB Order
					if (importType == BriveVel.MYOBImportType.MYOBOrder.ToString())
					{
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;

						//For getting the transaction rows with graph mapping values
						MYOBEntities.MYOBOrderEntryCollection orderAddCollection = MYOBEntities.MYOBImportOrderClass.GetInstance().ImportMYOBOrderData(impData, chkSkipValue);

						if (orderAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							//Counter for identifying the total number
							int Qcount = 1;

							//For looping the transaction 
							foreach (MYOBEntities.MYOBOrderEntry orderAdd in orderAddCollection)
							{
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;

								// Clears the header InvoiceNumber and that of every entry in
								// OrderMultipleItems.
								if (checkBoxAutoNumbering.Checked)
								{
									orderAdd.InvoiceNumber = null;
									for (int nSplit = 0; nSplit < orderAdd.OrderMultipleItems.Count; nSplit++)
									{
										orderAdd.OrderMultipleItems[nSplit].InvoiceNumber = null;
									}
								}

								// A return here skips the copy of totals after the loop, so the
								// fields keep their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									//Ready for export the transaction into the MYOB Software
									if (!orderAdd.ExportToMYOB(ref tempStr, Qcount, orderAdd))
									{
										// For MYOB, the failure text comes back in tempStr rather
										// than toasteMessage.
										showSkip++;
										strBuilder.Append(tempStr);
									}
									else
										count++;
								}
								else
								{
									return;
								}


							#region Update Customer Address
								// Updates the customer after the order is exported, whatever the
								// result was; any failure is swallowed.
								try
								{
									if (checkBoxAddressDetails.Checked)
									{
										if (orderAdd.AddressLine1 != null || orderAdd.AddressLine2 != null || orderAdd.AddressLine3 != null || orderAdd.AddressLine4 != null || orderAdd.Phone1 != null || orderAdd.Phone2 != null || orderAdd.Phone3 != null || orderAdd.Fax != null || orderAdd.Email != null)
										{
											if (orderAdd.CoLastName != null)
											{
												object[] record;
												// Same 11-slot layout as the quote block.
												record = new object[11];
												try
												{
													// to get the Bill address from CSV,and setting up to record
													record[0] = orderAdd.CoLastName;
													record[1] = orderAdd.FirstName;
													record[2] = orderAdd.AddressLine1;
													record[3] = orderAdd.AddressLine2;
													record[4] = orderAdd.AddressLine3;
													record[5] = orderAdd.AddressLine4;
													record[6] = orderAdd.Phone1;
													record[7] = orderAdd.Phone2;
													record[8] = orderAdd.Phone3;
													record[9] = orderAdd.Fax;
													record[10] = orderAdd.Email;
												}
												catch { }
												BriveVel.CommonUtilities.GetInstance().UpdateMYOBCustomerDetails(record);
											}
										}
									}
								}
								catch (Exception)
								{ }
							#endregion

								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							// Skip and its message come from the importer, as in the quote block.
							Skip = BriveVel.CommonUtilities.GetInstance().MYOBSkipCount;
							StrBuilder = strBuilder.Append(BriveVel.CommonUtilities.GetInstance().MYOBSkipCountMessage);
						}
					}
					#endregion
					#region Import MYOB Invoice
					if (importType == BriveVel.MYOBImportType.MYOBInvoice.ToString())
					{
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int intValue = 0;
						int showSkip = 0;

						//For getting the transaction rows with graph mapping values
						MYOBEntities.MYOBInvoiceEntryCollection invoiceAddCollection = MYOBEntities.MYOBImportInvoiceClass.GetInstance().ImportMYOBInvoiceData(impData, chkSkipValue);

						if (invoiceAddCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							System.Text.StringBuilder str = new System.Text.StringBuilder();
							str.Append("Transaction has been canceled.");
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						else
						{
							//Counter for identifying the total number
							int Qcount = 1;
							//For looping the transaction 
							foreach (MYOBEntities.MYOBInvoiceEntry invoiceAdd in invoiceAddCollection)
							{
								string tempStr = string.Empty;
								string toasteMessage = string.Empty;

								// Clears the header InvoiceNumber and that of every entry in
								// InvoiceMultipleItems.
								if (checkBoxAutoNumbering.Checked)
								{
									invoiceAdd.InvoiceNumber = null;
									for (int nSplit = 0; nSplit < invoiceAdd.InvoiceMultipleItems.Count; nSplit++)
									{
										invoiceAdd.InvoiceMultipleItems[nSplit].InvoiceNumber = null;
									}
								}

								// A return here skips the copy of totals after the loop, so the
								// fields keep their reset values.
								if (!backgroundWorkerProcessLoader.CancellationPending)
								///To cancel Transaction
								{
									//Ready for export the transaction into the MYOB Software
									if (!invoiceAdd.ExportToMYOB(ref tempStr, Qcount, invoiceAdd))
									{
										showSkip++;
										strBuilder.Append(tempStr);
									}
									else
										count++;
								}
								else
								{
									return;
								}

							#region Update Customer Address
								// Updates the customer after the invoice is exported, whatever the
								// result was; any failure is swallowed.
								try
								{
									if (checkBoxAddressDetails.Checked)
									{
										if (invoiceAdd.AddressLine1 != null || invoiceAdd.AddressLine2 != null || invoiceAdd.AddressLine3 != null || invoiceAdd.AddressLine4 != null || invoiceAdd.Phone1 != null || invoiceAdd.Phone2 != null || invoiceAdd.Phone3 != null || invoiceAdd.Fax != null || invoiceAdd.Email != null)
										{
											if (invoiceAdd.CoLastName != null)
											{
												object[] record;
												// Same 11-slot layout as the quote block.
												record = new object[11];
												try
												{
													// to get the Bill address from CSV,and setting up to record
													record[0] = invoiceAdd.CoLastName;
													record[1] = invoiceAdd.FirstName;
													record[2] = invoiceAdd.AddressLine1;
													record[3] = invoiceAdd.AddressLine2;
													record[4] = invoiceAdd.AddressLine3;
													record[5] = invoiceAdd.AddressLine4;
													record[6] = invoiceAdd.Phone1;
													record[7] = invoiceAdd.Phone2;
													record[8] = invoiceAdd.Phone3;
													record[9] = invoiceAdd.Fax;
													record[10] = invoiceAdd.Email;
												}
												catch { }
												BriveVel.CommonUtilities.GetInstance().UpdateMYOBCustomerDetails(record);
											}
										}
									}
								}
								catch (Exception)
								{ }
							#endregion

								Qcount++;
							}
							Successes = count;
							Failures = showSkip;
							// Skip and its message come from the importer, as in the quote block.
							Skip = BriveVel.CommonUtilities.GetInstance().MYOBSkipCount;
							StrBuilder = strBuilder.Append(BriveVel.CommonUtilities.GetInstance().MYOBSkipCountMessage);
						}
					}
					#endregion
					#region Import MYOB Money Received and Spent
					// A statement row (ImportStatementData) names one of these types.
					if (importType == "MYOBMoneyReceived" || importType == "MYOBMoneySpend")
					{
						System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
						strBuilder.AppendLine();
						int showSkip = 0;
						// Casting the first operand gives the conditional a common IList type, so
						// either collection can be walked by the one loop below.
						IList moneyCollection = importType == "MYOBMoneyReceived" ? (IList)MYOBEntities.MYOBImportMoneyReceived.GetInstance().ImportMYOBMoneyReceivedData(impData, chkSkipValue) : MYOBEntities.MYOBImportMoneySpend.GetInstance().ImportMYOBMoneySpendData(impData, chkSkipValue);
						// A null result returns with an all-zero summary.
						if (moneyCollection == null)
						{
							backgroundWorkerProcessLoader.ReportProgress(0);
							showCounter = 0;
							BriveVel.CommonUtilities.GetInstance().DisplaySummary(0, 0, strBuilder, null, 0);
							return;
						}
						int Qcount = 1;
						foreach (object moneyAdd in moneyCollection)
						{
							string tempStr = string.Empty;
							// Here cancellation is checked before each export. These types have no
							// auto-numbering and no address update.
							if (backgroundWorkerProcessLoader.CancellationPending)
							{
								return;
							}
							// Each item must be one of the two entry types. The as casts yield
							// null for the other type, and the export is called on whichever one
							// is not null.
							MYOBEntities.MYOBMoneyReceivedEntry receivedAdd = moneyAdd as MYOBEntities.MYOBMoneyReceivedEntry;
							MYOBEntities.MYOBMoneySpendEntry spendAdd = moneyAdd as MYOBEntities.MYOBMoneySpendEntry;
							if (!(receivedAdd != null ? receivedAdd.ExportToMYOB(ref tempStr, Qcount, receivedAdd) : spendAdd.ExportToMYOB(ref tempStr, Qcount, spendAdd)))
							{
								showSkip++;
								strBuilder.Append(tempStr);
							}
							else
								count++;
							Qcount++;
						}
						Successes = count;
						Failures = showSkip;
						// Skip and its message come from the importer, as in the other MYOB
						// blocks.
						Skip = BriveVel.CommonUtilities.GetInstance().MYOBSkipCount;
						StrBuilder = strBuilder.Append(BriveVel.CommonUtilities.GetInstance().MYOBSkipCountMessage);
					}
					#endregion
					#endregion
				}
			}
			catch (Exception ex)
			{
				// After logging, control falls through to the summary lines. The totals there are
				// whatever the fields held when the exception was thrown. Most branches copy their
				// totals only after the loop, so those show the reset zeros. The MYOB quote branch
				// counts straight into the fields, so it shows its running totals.
				BriveVel.CommonUtilities.WriteErrorLog(ex.Message);
				BriveVel.CommonUtilities.WriteErrorLog(ex.StackTrace);
				BriveVel.CommonUtilities.WriteErrorLog(BriveVel.MessageCodes.GetValue("Zed Axis MSG022"));
			}
			// Reached after a branch completes normally or after the catch above. The returns for
			// cancellation, an empty journal collection or a missing QuickBooks connection never
			// reach this point.
			BriveVel.CommonUtilities.WriteErrorLog("Import Summary : ");
			// StrBuilder is still null when no branch completed, so the message prints as empty.
			BriveVel.CommonUtilities.WriteErrorLog("Success : " + Successes + "  Failure : " + Failures + "  Skip : " + Skip + "  Message : " + (StrBuilder != null ? StrBuilder.ToString() : string.Empty));
		}
	}
}
