/*
 * Fills this invoice collection from a QuickBooks invoice query. One call fetches the response XML
 * for a ref-number range and an entity filter, and every InvoiceRet element in that response
 * becomes one InvoicesList appended to the collection. Header fields are copied as text, dates are
 * reformatted by region, and amounts are parsed with the invariant culture. Plain lines, groups
 * and the lines nested inside groups go into per-invoice arrays indexed by three counters, and
 * each nested line records which group it came from. Cancellation is polled on the importer form's
 * background worker once per invoice, and the raw XML is kept in XmlFileData.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.XPath;
using System.Globalization;
using System.Collections.ObjectModel;
using BriveVel;
using TransactionImporter;
#endregion

namespace Streams
{
	public partial class QBInvoicesListCollection : Collection<InvoicesList>
	{

		#region Public Methods

		/// <summary>
		/// Appends to whatever the collection already holds and never clears it, so repeated calls
		/// accumulate invoices. FromRefnum, ToRefnum and entityFilter are only forwarded to
		/// GetListFromQuickBook; all filtering happens in that query, not in the parsing below.
		/// </summary>
		public Collection<InvoicesList> PopulateInvoicesList(string QBFileName, string FromRefnum, string ToRefnum, string entityFilter, bool flag)
		{
			string ReceivedXml = string.Empty;
			// The request type name selects the invoice query. The code below treats an empty
			// string as "no result" and skips parsing entirely.
			ReceivedXml = QBCommonUtilities.GetListFromQuickBook("InvoiceQueryRq", QBFileName, FromRefnum, ToRefnum, entityFilter);
			InvoicesList objInvoicesList;
			// The form is found by name and then cast. If no form with that name is open, the
			// lookup gives null, and reading its worker on the next line throws. This method must
			// therefore run while the importer form is open.
			TransactionImporter.TransactionImporter objTransactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
			// Only this worker's CancellationPending flag is used, and it is read once per invoice
			// in the loop below.
			BackgroundWorker bgProgress = objTransactionImporter.backgroundWorkerQBItemLoader;
			//First Get the XML output in an XMLDocument
			var doc = new XmlDocument();
			string cultureName = string.Empty;
			// This is the region's English name, not a culture code. Only an exact match with
			// "United States" gives month-first dates.
			cultureName = RegionInfo.CurrentRegion.EnglishName;

			// An empty response leaves the collection exactly as it was and returns it.
			if (ReceivedXml != string.Empty)
			{

				// LoadXml throws an XmlException for malformed text, and that exception propagates
				// to the caller before any invoice is added.
				doc.LoadXml(ReceivedXml);
				// The raw response is stored on the collection before parsing starts, so it is
				// still available if a later step throws.
				XmlFileData = ReceivedXml;
				//Then convert this XMLDocument to an XMLNodeList
				XmlNodeList InvoicesListRet = doc.GetElementsByTagName(QBInvoicesList.InvoiceRet.ToString());

				//Loop through the individual InvoiceRet Nodes
				foreach (XmlNode nodes in InvoicesListRet)
				{

					// Cancellation is checked before each invoice is parsed, not inside the nested
					// loops. Once parsing of an invoice has started, it runs to the end unless a
					// conversion throws.
					if (!bgProgress.CancellationPending)  //check for cancellation
					{
						// All three counters restart at zero for each invoice. count indexes
						// top-level item lines, countGroup indexes groups, and grlinecount indexes
						// lines nested inside groups. Take an invoice holding a line, then a group
						// with two lines, then another line: the item lines land in slots 0 and 1,
						// the group in slot 0, and its nested lines in slots 0 and 1.
						int count = 0;
						int countGroup = 0;
						int grlinecount = 0;

						//Instantiate a New Invoice Object
						objInvoicesList = new InvoicesList();
						//Loop through each tag of the individual InvoiceRet Node
						foreach (XmlNode node in nodes.ChildNodes)
						{
							// Each child element is tested against every known name as separate
							// ifs. If a single-valued element appears twice, the later one
							// overwrites the earlier value.
							if (node.Name.Equals(QBInvoicesList.TxnID.ToString()))
							{
								objInvoicesList.TxnID = node.InnerText;
							}
							// This test uses EndsWith rather than Equals, so any child whose name
							// ends with the TxnNumber name is taken, and the last such child wins.
							if (node.Name.EndsWith(QBInvoicesList.TxnNumber.ToString()))
							{
								objInvoicesList.TxnNumber = node.InnerText;
							}
							// Reference elements are walked one level down. Here only the ListID
							// and FullName children are copied; the other reference blocks below
							// copy FullName alone and ignore every other child.
							if (node.Name.Equals(QBInvoicesList.CustomerRef.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.ListID.ToString()))
									{
										objInvoicesList.CustomerListID = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.FullName.ToString()))
									{
										objInvoicesList.CustomerFullName = childnode.InnerText;
									}
								}
							}
							if (node.Name.Equals(QBInvoicesList.ClassRef.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.FullName.ToString()))
									{
										objInvoicesList.ClassFullName = childnode.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBInvoicesList.ARAccountRef.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.FullName.ToString()))
									{
										objInvoicesList.ARAccountFullName = childnode.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBInvoicesList.TemplateRef.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.FullName.ToString()))
									{
										objInvoicesList.TemplateFullName = childnode.InnerText;
									}
								}
							}
							// Convert.ToDateTime parses with the current culture. On success the
							// date is rewritten as MM/dd/yyyy for the United States region and as
							// dd/MM/yyyy for any other region. If parsing throws, the raw element
							// text is stored unchanged, so TxnDate can hold either the reformatted
							// or the original form.
							if (node.Name.Equals(QBInvoicesList.TxnDate.ToString()))
							{
								try
								{
									DateTime dt = Convert.ToDateTime(node.InnerText);
									if (cultureName == "United States")
									{
										objInvoicesList.TxnDate = dt.ToString(@"MM/dd/yyyy");
									}
									else
									{
										objInvoicesList.TxnDate = dt.ToString(@"dd/MM/yyyy");
									}
								}
								catch
								{
									objInvoicesList.TxnDate = node.InnerText;
								}
							}
							if (node.Name.Equals(QBInvoicesList.RefNumber.ToString()))
							{
								objInvoicesList.RefNumber = node.InnerText;
							}

							// Bill and ship addresses use the same child names. Only the enclosing
							// element decides whether Addr1, Addr2, City, State, PostalCode and
							// Country go to the bill fields or the ship fields. Any other address
							// children are ignored.
							if (node.Name.Equals(QBInvoicesList.BillAddress.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.Addr1.ToString()))
									{
										objInvoicesList.Addr1 = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.Addr2.ToString()))
									{
										objInvoicesList.Addr2 = childnode.InnerText;

									}
									if (childnode.Name.Equals(QBInvoicesList.City.ToString()))
									{
										objInvoicesList.City = childnode.InnerText;

									}
									if (childnode.Name.Equals(QBInvoicesList.State.ToString()))
									{
										objInvoicesList.State = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.PostalCode.ToString()))
									{
										objInvoicesList.PostalCode = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.Country.ToString()))
									{
										objInvoicesList.Country = childnode.InnerText;
									}
								}
							}
							if (node.Name.Equals(QBInvoicesList.ShipAddress.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.Addr1.ToString()))
									{
										objInvoicesList.shipAddr1 = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.Addr2.ToString()))
									{
										objInvoicesList.ShipAddr2 = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.City.ToString()))
									{
										objInvoicesList.ShipCity = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.State.ToString()))
									{
										objInvoicesList.ShipState = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.PostalCode.ToString()))
									{
										objInvoicesList.ShipPostalCode = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.Country.ToString()))
									{
										objInvoicesList.ShipCountry = childnode.InnerText;
									}
								}
							}

							// Flag elements such as this one are stored as their raw text, without
							// being converted to bool, so the property holds exactly what the
							// response contains.
							if (node.Name.Equals(QBInvoicesList.IsPending.ToString()))
							{
								objInvoicesList.ISPending = node.InnerText;
							}
							if (node.Name.Equals(QBInvoicesList.IsFinanceCharge.ToString()))
							{
								objInvoicesList.IsFinanceCharge = node.InnerText;
							}
							if (node.Name.Equals(QBInvoicesList.PONumber.ToString()))
							{
								objInvoicesList.PONumber = node.InnerText;
							}

							if (node.Name.Equals(QBInvoicesList.TermsRef.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.FullName.ToString()))
									{
										objInvoicesList.TermsFullName = childnode.InnerText;
									}
								}
							}
							// Uses the same region-dependent reformatting as TxnDate, and keeps
							// the raw text when parsing fails.
							if (node.Name.Equals(QBInvoicesList.DueDate.ToString()))
							{
								try
								{
									DateTime dt = Convert.ToDateTime(node.InnerText);
									if (cultureName == "United States")
									{
										objInvoicesList.DueDate = dt.ToString(@"MM/dd/yyyy");
									}
									else
									{
										objInvoicesList.DueDate = dt.ToString(@"dd/MM/yyyy");
									}
								}
								catch
								{
									objInvoicesList.DueDate = node.InnerText;
								}
							}
							if (node.Name.Equals(QBInvoicesList.SalesRepRef.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.FullName.ToString()))
									{
										objInvoicesList.SalesRepFullName = childnode.InnerText;
									}
								}
							}
							if (node.Name.Equals(QBInvoicesList.FOB.ToString()))
							{
								objInvoicesList.FOB = node.InnerText;
							}
							// Uses the same date handling as TxnDate.
							if (node.Name.Equals(QBInvoicesList.ShipDate.ToString()))
							{
								try
								{
									DateTime dt = Convert.ToDateTime(node.InnerText);
									if (cultureName == "United States")
									{
										objInvoicesList.ShipDate = dt.ToString(@"MM/dd/yyyy");
									}
									else
									{
										objInvoicesList.ShipDate = dt.ToString(@"dd/MM/yyyy");
									}
								}
								catch
								{
									objInvoicesList.ShipDate = node.InnerText;
								}
							}
							if (node.Name.Equals(QBInvoicesList.ShipMethodRef.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.FullName.ToString()))
									{
										objInvoicesList.ShipMethodFullName = childnode.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBInvoicesList.Memo.ToString()))
							{
								objInvoicesList.Memo = node.InnerText;
							}

							if (node.Name.Equals(QBInvoicesList.ItemSalesTaxRef.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.FullName.ToString()))
									{
										objInvoicesList.ItemSalesTaxFullName = childnode.InnerText;
									}
								}
							}

							// The percentage is kept as text and is not parsed as a number.
							if (node.Name.Equals(QBInvoicesList.SalesTaxPercentage.ToString()))
							{
								objInvoicesList.SalesTaxPercentage = node.InnerText;
							}

							// Header amounts are parsed with the invariant culture, so text like
							// 1234.56 reads the same under any regional setting. Unlike the line
							// amounts further down, these conversions have no catch. Text that
							// does not parse throws out of the whole method, and the current
							// invoice is not added.
							if (node.Name.Equals(QBInvoicesList.AppliedAmount.ToString()))
							{
								objInvoicesList.AppliedAmount = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
							}

							if (node.Name.Equals(QBInvoicesList.BalanceRemaining.ToString()))
							{
								objInvoicesList.BalanceRemaining = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
							}

							if (node.Name.Equals(QBInvoicesList.CurrencyRef.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.FullName.ToString()))
									{
										objInvoicesList.CurrencyFullName = childnode.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBInvoicesList.ExchangeRate.ToString()))
							{
								objInvoicesList.ExchangeRate = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
							}

							if (node.Name.Equals(QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
							{
								objInvoicesList.BalanceRemainingInHomeCurrency = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
							}

							if (node.Name.Equals(QBInvoicesList.IsPaid.ToString()))
							{
								objInvoicesList.IsPaid = node.InnerText;
							}
							if (node.Name.Equals(QBInvoicesList.CustomerMsgRef.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.FullName.ToString()))
									{
										objInvoicesList.CustomerMsgFullName = childnode.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBInvoicesList.IsToBePrinted.ToString()))
							{
								objInvoicesList.IsToBePrinted = node.InnerText;
							}
							if (node.Name.Equals(QBInvoicesList.IsToBeEmailed.ToString()))
							{
								objInvoicesList.IsToBeEmailed = node.InnerText;
							}
							if (node.Name.Equals(QBInvoicesList.IsTaxIncluded.ToString()))
							{
								objInvoicesList.IsTaxIncluded = node.InnerText;
							}
							if (node.Name.Equals(QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.FullName.ToString()))
									{
										objInvoicesList.CustomerSalesTaxCodeFullName = childnode.InnerText;
									}
								}
							}
							if (node.Name.Equals(QBInvoicesList.SuggestedDiscountAmount.ToString()))
							{
								objInvoicesList.SuggestedDiscountAmount = Convert.ToDecimal(node.InnerText, CultureInfo.InvariantCulture);
							}
							// Uses the same date handling as TxnDate, with the raw text kept on
							// failure.
							if (node.Name.Equals(QBInvoicesList.SuggestedDiscountDate.ToString()))
							{
								try
								{
									DateTime dt = Convert.ToDateTime(node.InnerText);
									if (cultureName == "United States")
									{
										objInvoicesList.SuggestedDiscountDate = dt.ToString(@"MM/dd/yyyy");
									}
									else
									{
										objInvoicesList.SuggestedDiscountDate = dt.ToString(@"dd/MM/yyyy");
									}
								}
								catch
								{
									objInvoicesList.SuggestedDiscountDate = node.InnerText;
								}
							}
							if (node.Name.Equals(QBInvoicesList.Other.ToString()))
							{
								objInvoicesList.Other = node.InnerText;
							}

							// Each LinkedTxn element overwrites LinkTxnID. When several
							// transactions are linked, only the TxnID of the last one remains.
							if (node.Name.Equals(QBInvoicesList.LinkedTxn.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.TxnID.ToString()))
									{
										objInvoicesList.LinkTxnID = childnode.InnerText;
									}
								}
							}

							#region For Item Lines
							// A top-level item line writes each of its values into the per-invoice
							// arrays at slot count. All arrays for one line share that same index.
							if (node.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
							{
								foreach (XmlNode childnode in node.ChildNodes)
								{

									if (childnode.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
									{
										// IDs longer than 36 characters keep only their first 36
										// and are then trimmed. Remove(36, Length - 36) deletes
										// everything from index 36 onward, so a 40-character ID
										// loses its last 4 characters. Shorter IDs are stored as
										// they are.
										if (childnode.InnerText.Length > 36)
										{
											objInvoicesList.TxnLineID[count] = childnode.InnerText.Remove(36, childnode.InnerText.Length - 36).Trim();
										}
										else
										{
											objInvoicesList.TxnLineID[count] = childnode.InnerText;
										}
									}

									if (childnode.Name.Equals(QBInvoicesList.ItemRef.ToString()))
									{
										foreach (XmlNode child in childnode.ChildNodes)
										{
											if (child.Name.Equals(QBInvoicesList.FullName.ToString()))
											{
												// Item names over 159 characters keep only their
												// first 159 and are then trimmed. For example, a
												// 170-character name has its last 11 characters
												// removed.
												if (child.InnerText.Length > 159)
												{
													objInvoicesList.ItemFullName[count] = child.InnerText.Remove(159, child.InnerText.Length - 159).Trim();
												}
												else
												{
													objInvoicesList.ItemFullName[count] = child.InnerText;
												}
											}
										}
									}
									if (childnode.Name.Equals(QBInvoicesList.Desc.ToString()))
									{
										objInvoicesList.Desc[count] = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.Quantity.ToString()))
									{
										// A quantity that fails to parse is swallowed, and its
										// array slot keeps whatever value it held before. Rate and
										// Amount below are handled the same way.
										try
										{
											objInvoicesList.Quantity[count] = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture);
										}
										catch
										{
										}
									}
									if (childnode.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
									{
										objInvoicesList.UOM[count] = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
									{
										foreach (XmlNode child in childnode.ChildNodes)
										{
											if (child.Name.Equals(QBInvoicesList.FullName.ToString()))
											{
												objInvoicesList.OverrideUOMFullName[count] = child.InnerText;
											}
										}
									}
									if (childnode.Name.Equals(QBInvoicesList.Rate.ToString()))
									{
										try
										{
											objInvoicesList.Rate[count] = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture);
										}
										catch
										{
										}
									}
									if (childnode.Name.Equals(QBInvoicesList.Amount.ToString()))
									{
										try
										{
											objInvoicesList.Amount[count] = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture);
										}
										catch
										{
										}
									}
									if (childnode.Name.Equals(QBInvoicesList.InventorySiteRef.ToString()))
									{
										foreach (XmlNode child in childnode.ChildNodes)
										{
											if (child.Name.Equals(QBInvoicesList.FullName.ToString()))
											{
												objInvoicesList.InventorySiteRefFullName[count] = child.InnerText;

											}
										}
									}

									// Uses the per-line version of the region-dependent date
									// handling. Text that cannot be parsed is stored as-is in this
									// line's slot.
									if (childnode.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
									{
										try
										{
											DateTime dt = Convert.ToDateTime(childnode.InnerText);
											if (cultureName == "United States")
											{
												objInvoicesList.ServiceDate[count] = dt.ToString(@"MM/dd/yyyy");
											}
											else
											{
												objInvoicesList.ServiceDate[count] = dt.ToString(@"dd/MM/yyyy");
											}
										}
										catch
										{
											objInvoicesList.ServiceDate[count] = childnode.InnerText;
										}
									}

									if (childnode.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
									{
										foreach (XmlNode child in childnode.ChildNodes)
										{
											if (child.Name.Equals(QBInvoicesList.FullName.ToString()))
											{
												objInvoicesList.SalesTaxCodeFullName[count] = child.InnerText;
											}
										}
									}
									if (childnode.Name.Equals(QBInvoicesList.Other1.ToString()))
									{
										objInvoicesList.Other1[count] = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.Other2.ToString()))
									{
										objInvoicesList.Other2[count] = childnode.InnerText;
									}
								}
								// count advances once per InvoiceLineRet element, after all its
								// children are read, whether or not any child matched. This keeps
								// every item array aligned line by line.
								count++;
							}
							#endregion

							#region For group lines
							// A group line writes its own fields into the Group arrays at
							// countGroup. Each InvoiceLineRet nested inside it goes into the
							// GroupLine arrays at grlinecount.
							if (node.Name.Equals(QBInvoicesList.InvoiceLineGroupRet.ToString()))
							{
								// grlinecount carries on across the group elements of this invoice.
								foreach (XmlNode childnode in node.ChildNodes)
								{
									if (childnode.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
									{
										if (childnode.InnerText.Length > 36)
										{
											// Group IDs are cut to 36 characters exactly like
											// top-level line IDs.
											objInvoicesList.GroupTxnLineID[countGroup] = childnode.InnerText.Remove(36, childnode.InnerText.Length - 36).Trim();
										}
										else
										{
											objInvoicesList.GroupTxnLineID[countGroup] = childnode.InnerText;
										}
									}

									if (childnode.Name.Equals(QBInvoicesList.ItemGroupRef.ToString()))
									{
										foreach (XmlNode child in childnode.ChildNodes)
										{
											if (child.Name.Equals(QBInvoicesList.FullName.ToString()))
											{
												objInvoicesList.ItemGroupFullName[countGroup] = child.InnerText;
											}
										}
									}
									if (childnode.Name.Equals(QBInvoicesList.Desc.ToString()))
									{
										objInvoicesList.GroupDesc[countGroup] = childnode.InnerText;
									}
									if (childnode.Name.Equals(QBInvoicesList.Quantity.ToString()))
									{
										try
										{
											objInvoicesList.GroupQuantity[countGroup] = Convert.ToDecimal(childnode.InnerText, CultureInfo.InvariantCulture);
										}
										catch
										{
										}
									}
									if (childnode.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
									{
										objInvoicesList.GroupUOM[countGroup] = childnode.InnerText;
									}
									// The print flag is stored as raw text, in the group's own
									// slot.
									if (childnode.Name.Equals(QBInvoicesList.IsPrintItemsInGroup.ToString()))
									{
										objInvoicesList.IsPrintItemsInGroup[countGroup] = childnode.InnerText;
									}

									// Nested lines are read only one level inside the group
									// element. They never touch count, so they never appear in the
									// top-level item arrays.
									if (childnode.Name.Equals(QBInvoicesList.InvoiceLineRet.ToString()))
									{
										foreach (XmlNode child in childnode.ChildNodes)
										{
											if (child.Name.Equals(QBInvoicesList.TxnLineID.ToString()))
											{
												if (child.InnerText.Length > 36)
												{
													// Nested line IDs are cut to 36 characters the same
													// way as top-level IDs.
													objInvoicesList.GroupLineTxnLineID[grlinecount] = child.InnerText.Remove(36, child.InnerText.Length - 36).Trim();
												}
												else
												{
													objInvoicesList.GroupLineTxnLineID[grlinecount] = child.InnerText;
												}
											}

											if (child.Name.Equals(QBInvoicesList.ItemRef.ToString()))
											{
												foreach (XmlNode ste in child.ChildNodes)
												{
													if (ste.Name.Equals(QBInvoicesList.FullName.ToString()))
													{
														// Unlike top-level items, nested item names are
														// stored without the 159-character cut.
														objInvoicesList.GroupLineItemFullName[grlinecount] = ste.InnerText;
													}
												}
											}
											if (child.Name.Equals(QBInvoicesList.Desc.ToString()))
											{
												objInvoicesList.GroupLineDesc[grlinecount] = child.InnerText;
											}
											if (child.Name.Equals(QBInvoicesList.Quantity.ToString()))
											{
												// Quantity, Rate and Amount of nested lines swallow
												// parse failures the same way as top-level lines,
												// leaving the slot unchanged.
												try
												{
													objInvoicesList.GroupLineQuantity[grlinecount] = Convert.ToDecimal(child.InnerText, CultureInfo.InvariantCulture);
												}
												catch
												{
												}
											}
											if (child.Name.Equals(QBInvoicesList.UnitOfMeasure.ToString()))
											{
												objInvoicesList.GroupLineUOM[grlinecount] = child.InnerText;
											}
											if (child.Name.Equals(QBInvoicesList.OverrideUOMSetRef.ToString()))
											{
												foreach (XmlNode ste in child.ChildNodes)
												{
													if (ste.Name.Equals(QBInvoicesList.FullName.ToString()))
													{
														objInvoicesList.GroupLineOverrideUOM[grlinecount] = ste.InnerText;
													}
												}
											}
											if (child.Name.Equals(QBInvoicesList.Rate.ToString()))
											{
												try
												{
													objInvoicesList.GroupLineRate[grlinecount] = Convert.ToDecimal(child.InnerText, CultureInfo.InvariantCulture);
												}
												catch
												{
												}
											}
											if (child.Name.Equals(QBInvoicesList.Amount.ToString()))
											{
												try
												{
													objInvoicesList.GroupLineAmount[grlinecount] = Convert.ToDecimal(child.InnerText, CultureInfo.InvariantCulture);
												}
												catch
												{
												}
											}

											if (child.Name.Equals(QBInvoicesList.ServiceDate.ToString()))
											{
												try
												{
													// Nested service dates use the same region-dependent
													// formatting, with the raw text kept when parsing
													// fails.
													DateTime dt = Convert.ToDateTime(child.InnerText);
													if (cultureName == "United States")
													{
														objInvoicesList.GroupLineServiceDate[grlinecount] = dt.ToString(@"MM/dd/yyyy");
													}
													else
													{
														objInvoicesList.GroupLineServiceDate[grlinecount] = dt.ToString(@"dd/MM/yyyy");
													}
												}
												catch
												{
													objInvoicesList.GroupLineServiceDate[grlinecount] = child.InnerText;
												}
											}

											if (child.Name.Equals(QBInvoicesList.SalesTaxCodeRef.ToString()))
											{
												foreach (XmlNode ste in child.ChildNodes)
												{
													if (ste.Name.Equals(QBInvoicesList.FullName.ToString()))
													{
														objInvoicesList.GroupLineSalesTaxCodeFullName[grlinecount] = ste.InnerText;
													}
												}
											}
											if (child.Name.Equals(QBInvoicesList.Other1.ToString()))
											{
												objInvoicesList.GroupLineOther1[grlinecount] = child.InnerText;
											}
											if (child.Name.Equals(QBInvoicesList.Other2.ToString()))
											{
												objInvoicesList.GroupLineOther2[grlinecount] = child.InnerText;
											}
										}
										// This links the nested line to its group. countGroup
										// still holds the current group's index here, because it
										// only advances after the whole group has been read. With
										// a first group of two lines and a second group of one,
										// GroupLineGroupIndex becomes 0, 0, 1.
										objInvoicesList.GroupLineGroupIndex[grlinecount] = countGroup;
										grlinecount++;
									}

								}
								// countGroup advances after all of the group's children, so the
								// next group element in this invoice takes the next Group slot.
								countGroup++;
							}
							#endregion
						}
						// The invoice is appended only after all its children have been read. A
						// throw during parsing leaves this invoice out, while earlier invoices
						// stay in the collection.
						Add(objInvoicesList);
					}
					else
					{
						// On cancellation the method returns null instead of the collection.
						// Invoices already added stay in it, and the remaining InvoiceRet elements
						// are not read. Callers must handle the null result.
						return default(Collection<InvoicesList>);
					}
				}
				// Clears the parsed document once every invoice has been read. This is not reached
				// when the method cancels or throws.
				doc.RemoveAll();
			}
			// Returns this same instance, so the caller sees every item added by this call and by
			// any earlier call.
			return this;
		}
		#endregion
	}
}
