/*
 * Fetches invoices for a date range as a qbXML response string and turns each InvoiceRet element
 * into an InvoicesList that is appended to this collection. ModifiedPopulateInvoicesList asks
 * QBCommonUtilities for the response and loads it into an XmlDocument. It then walks every child
 * of each invoice, matching element names against BriveVel.QBInvoicesList values and copying inner
 * text into the matching field. Dates are reformatted to month-first or day-first text by the
 * machine's region, amounts are parsed with the invariant culture, and line and group-line values
 * go into per-invoice arrays indexed by running counters. The loader's BackgroundWorker on the
 * open TransactionImporter form is polled once per invoice, so a cancel stops the walk.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using TransactionImporter;

namespace Streams
{

	public partial class QBInvoicesListCollection : Collection<InvoicesList>
	{
		#region PopulateInvoicesList
		/// <summary>
		/// Returns this collection with one InvoicesList appended per InvoiceRet, in document
		/// order, or null once cancellation is seen. Nothing is cleared first, so entries from an
		/// earlier call stay and new ones follow them. An empty response adds nothing and returns
		/// the collection as it was. Invoices added before a cancel stay in the collection even
		/// though the caller gets null.
		/// </summary>
		public Collection<InvoicesList> ModifiedPopulateInvoicesList(string QBFileName, DateTime FromDate, DateTime ToDate)
		{

			
			string strLogCreated = string.Empty;
			// The request type and the FromDate/ToDate range are passed through unchanged; only an
			// empty result skips parsing further down, and any other text goes to LoadXml.
			strLogCreated = QBCommonUtilities.ModifiedGetListFromQuickBook("InvoiceQueryRq", QBFileName, FromDate, ToDate);
			InvoicesList InvoicesListObj;

			// The form named TransactionImporter must be open, because its entry in
			// Application.OpenForms supplies the worker whose CancellationPending is checked; if
			// no such form is open the cast gives null and reading its worker fails.
			TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
			BackgroundWorker worker = transactionImporter.backgroundWorkerQBItemLoader;

			XmlDocument doc = new XmlDocument();
			// With no resolver set, LoadXml does not fetch external resources such as DTDs or
			// entities referenced by the response.
			doc.XmlResolver = null;
			string CompanyCurrentCulture = string.Empty;
			// The date layout depends on the machine's current region, not on the company file,
			// and RegionInfo English names do not vary with the UI language of the system.
			CompanyCurrentCulture = RegionInfo.CurrentRegion.EnglishName;

			if (strLogCreated != string.Empty)
			{
				doc.LoadXml(strLogCreated);
				// The raw response text is kept on the instance in XmlFileData as well as parsed.
				XmlFileData = strLogCreated;
				// GetElementsByTagName matches InvoiceRet elements at any depth, in document
				// order, so each one becomes a separate entry in that order.
				XmlNodeList miBillingAccQBXMLMsgsRs = doc.GetElementsByTagName(BriveVel.QBInvoicesList.InvoiceRet.ToString());

				foreach (XmlNode oNodeDetail in miBillingAccQBXMLMsgsRs)
				{
					// Cancellation is checked only between invoices, so an invoice already being
					// parsed is always finished and added first.
					if (!worker.CancellationPending)
					{


						// All three counters start at zero for each invoice, so line arrays are
						// indexed from 0 within every InvoicesList: Count for top-level lines,
						// GroupCount for line groups, j for lines nested in groups.
						int Count = 0; int GroupCount = 0;
						int j = 0;

						InvoicesListObj = new InvoicesList();
						// Each child is tested against every name below with independent ifs
						// rather than else-if. A child that matches none is ignored, and if a name
						// repeats, the later element overwrites the earlier value.
						foreach (XmlNode oNodeinDetail in oNodeDetail.ChildNodes)
						{
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
							{
								InvoicesListObj.TxnID = oNodeinDetail.InnerText;
							}
							// Unlike the other checks this uses EndsWith, so any child whose name
							// ends in the TxnNumber text is taken, and the last such child wins.
							if (oNodeinDetail.Name.EndsWith(BriveVel.QBInvoicesList.TxnNumber.ToString()))
							{
								InvoicesListObj.TxnNumber = oNodeinDetail.InnerText;
							}
							// Of each reference element only named children are read: CustomerRef
							// yields both ListID and FullName, while the other Ref elements below
							// yield only FullName.
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.CustomerRef.ToString()))
							{
								foreach (XmlNode CustomerRefNode in oNodeinDetail.ChildNodes)
								{
									if (CustomerRefNode.Name.Equals(BriveVel.QBInvoicesList.ListID.ToString()))
									{
										InvoicesListObj.CustomerListID = CustomerRefNode.InnerText;
									}
									if (CustomerRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
									{
										InvoicesListObj.CustomerFullName = CustomerRefNode.InnerText;
									}
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.ClassRef.ToString()))
							{
								foreach (XmlNode ClassRefNode in oNodeinDetail.ChildNodes)
								{
									if (ClassRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
									{
										InvoicesListObj.ClassFullName = ClassRefNode.InnerText;
									}
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.ARAccountRef.ToString()))
							{
								foreach (XmlNode ARAccountRefNode in oNodeinDetail.ChildNodes)
								{
									if (ARAccountRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
									{
										InvoicesListObj.ARAccountFullName = ARAccountRefNode.InnerText;
									}
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.TemplateRef.ToString()))
							{
								foreach (XmlNode TemplateRefNode in oNodeinDetail.ChildNodes)
								{
									if (TemplateRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
									{
										InvoicesListObj.TemplateFullName = TemplateRefNode.InnerText;
									}
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.TxnDate.ToString()))
							{
								try
								{
									// Convert.ToDateTime parses with the current culture. A value
									// it rejects falls to the catch, which stores the text exactly
									// as received, so TxnDate may hold either reformatted or raw
									// text.
									DateTime Txndate = Convert.ToDateTime(oNodeinDetail.InnerText);
									// Only a region English name of exactly "United States" gives
									// month-first dates; every other region gets day-first dates.
									// For 5 March 2024 this yields "03/05/2024" or "05/03/2024".
									if (CompanyCurrentCulture == "United States")
									{
										InvoicesListObj.TxnDate = Txndate.ToString("MM/dd/yyyy");
									}
									else
									{
										InvoicesListObj.TxnDate = Txndate.ToString("dd/MM/yyyy");
									}
								}
								catch
								{
									InvoicesListObj.TxnDate = oNodeinDetail.InnerText;
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.RefNumber.ToString()))
							{
								InvoicesListObj.RefNumber = oNodeinDetail.InnerText;
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.BillAddress.ToString()))
							{
								// BillAddress and ShipAddress read the same six child names into
								// separate sets of fields; other address children are ignored.
								foreach (XmlNode BillAddressNode in oNodeinDetail.ChildNodes)
								{
									if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
									{
										InvoicesListObj.Addr1 = BillAddressNode.InnerText;
									}
									if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
									{
										InvoicesListObj.Addr2 = BillAddressNode.InnerText;
									}
									if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
									{
										InvoicesListObj.City = BillAddressNode.InnerText;
									}
									if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
									{
										InvoicesListObj.State = BillAddressNode.InnerText;
									}
									if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
									{
										InvoicesListObj.PostalCode = BillAddressNode.InnerText;
									}
									if (BillAddressNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
									{
										InvoicesListObj.Country = BillAddressNode.InnerText;
									}

								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.ShipAddress.ToString()))
							{
								foreach (XmlNode ShipAddressNode in oNodeinDetail.ChildNodes)
								{
									if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr1.ToString()))
									{
										InvoicesListObj.shipAddr1 = ShipAddressNode.InnerText;
									}
									if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Addr2.ToString()))
									{
										InvoicesListObj.ShipAddr2 = ShipAddressNode.InnerText;
									}
									if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.City.ToString()))
									{
										InvoicesListObj.ShipCity = ShipAddressNode.InnerText;
									}
									if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.State.ToString()))
									{
										InvoicesListObj.ShipState = ShipAddressNode.InnerText;
									}
									if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.PostalCode.ToString()))
									{
										InvoicesListObj.ShipPostalCode = ShipAddressNode.InnerText;
									}
									if (ShipAddressNode.Name.Equals(BriveVel.QBInvoicesList.Country.ToString()))
									{
										InvoicesListObj.ShipCountry = ShipAddressNode.InnerText;
									}
								}
							}
							// Flags such as IsPending, IsPaid and IsToBePrinted are kept as the
							// element text and are not converted to bool.
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.IsPending.ToString()))
							{
								InvoicesListObj.ISPending = oNodeinDetail.InnerText;
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.IsFinanceCharge.ToString()))
							{
								InvoicesListObj.IsFinanceCharge = oNodeinDetail.InnerText;
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.PONumber.ToString()))
							{
								InvoicesListObj.PONumber = oNodeinDetail.InnerText;
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.TermsRef.ToString()))
							{
								foreach (XmlNode FullName in oNodeinDetail.ChildNodes)
								{
									if (FullName.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
									{
										InvoicesListObj.TermsFullName = FullName.InnerText;
									}
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.DueDate.ToString()))
							{
								try
								{
									// Same rule as TxnDate: reformat by region, or keep the raw
									// text if parsing fails; ShipDate and SuggestedDiscountDate
									// below work the same way.
									DateTime Duedate = Convert.ToDateTime(oNodeinDetail.InnerText);
									if (CompanyCurrentCulture == "United States")
									{
										InvoicesListObj.DueDate = Duedate.ToString("MM/dd/yyyy");
									}
									else
									{
										InvoicesListObj.DueDate = Duedate.ToString("dd/MM/yyyy");
									}
								}
								catch
								{
									InvoicesListObj.DueDate = oNodeinDetail.InnerText;
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.SalesRepRef.ToString()))
							{
								foreach (XmlNode FullName in oNodeinDetail.ChildNodes)
								{
									if (FullName.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
									{
										InvoicesListObj.SalesRepFullName = FullName.InnerText;
									}
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.FOB.ToString()))
							{
								InvoicesListObj.FOB = oNodeinDetail.InnerText;
							}

							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.ShipDate.ToString()))
							{
								try
								{
									DateTime Shipdate = Convert.ToDateTime(oNodeinDetail.InnerText);
									if (CompanyCurrentCulture == "United States")
									{
										InvoicesListObj.ShipDate = Shipdate.ToString("MM/dd/yyyy");
									}
									else
									{
										InvoicesListObj.ShipDate = Shipdate.ToString("dd/MM/yyyy");
									}
								}
								catch
								{
									InvoicesListObj.ShipDate = oNodeinDetail.InnerText;
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.ShipMethodRef.ToString()))
							{
								foreach (XmlNode FullName in oNodeinDetail.ChildNodes)
								{
									if (FullName.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
									{
										InvoicesListObj.ShipMethodFullName = FullName.InnerText;
									}
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.Memo.ToString()))
							{
								InvoicesListObj.Memo = oNodeinDetail.InnerText;
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.ItemSalesTaxRef.ToString()))
							{
								foreach (XmlNode FullName in oNodeinDetail.ChildNodes)
								{
									if (FullName.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
									{
										InvoicesListObj.ItemSalesTaxFullName = FullName.InnerText;
									}
								}
							}

							// SalesTaxPercentage is stored as text, while the amounts that follow
							// are converted to decimal.
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.SalesTaxPercentage.ToString()))
							{
								InvoicesListObj.SalesTaxPercentage = oNodeinDetail.InnerText;
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.AppliedAmount.ToString()))
							{
								// Header amounts use the invariant culture, so a '.' decimal point
								// parses the same on every machine; for example, "1234.50" gives
								// 1234.50m even where ',' is the local separator. These
								// conversions have no try, so a value that does not parse ends the
								// whole method with an exception.
								InvoicesListObj.AppliedAmount = Convert.ToDecimal(oNodeinDetail.InnerText, CultureInfo.InvariantCulture);
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.BalanceRemaining.ToString()))
							{
								InvoicesListObj.BalanceRemaining = Convert.ToDecimal(oNodeinDetail.InnerText, CultureInfo.InvariantCulture);
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.CurrencyRef.ToString()))
							{
								foreach (XmlNode FullName in oNodeinDetail.ChildNodes)
								{
									if (FullName.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
									{
										InvoicesListObj.CurrencyFullName = FullName.InnerText;
									}
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.ExchangeRate.ToString()))
							{
								InvoicesListObj.ExchangeRate = Convert.ToDecimal(oNodeinDetail.InnerText, CultureInfo.InvariantCulture);
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.BalanceRemainingInHomeCurrency.ToString()))
							{
								InvoicesListObj.BalanceRemainingInHomeCurrency = Convert.ToDecimal(oNodeinDetail.InnerText, CultureInfo.InvariantCulture);
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.IsPaid.ToString()))
							{
								InvoicesListObj.IsPaid = oNodeinDetail.InnerText;
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.CustomerMsgRef.ToString()))
							{
								foreach (XmlNode FullName in oNodeinDetail.ChildNodes)
								{
									if (FullName.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
									{
										InvoicesListObj.CustomerMsgFullName = FullName.InnerText;
									}
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.IsToBePrinted.ToString()))
							{
								InvoicesListObj.IsToBePrinted = oNodeinDetail.InnerText;
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.IsToBeEmailed.ToString()))
							{
								InvoicesListObj.IsToBeEmailed = oNodeinDetail.InnerText;
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.IsTaxIncluded.ToString()))
							{
								InvoicesListObj.IsTaxIncluded = oNodeinDetail.InnerText;
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.CustomerSalesTaxCodeRef.ToString()))
							{
								foreach (XmlNode FullName in oNodeinDetail.ChildNodes)
								{
									if (FullName.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
									{
										InvoicesListObj.CustomerSalesTaxCodeFullName = FullName.InnerText;
									}
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountAmount.ToString()))
							{
								InvoicesListObj.SuggestedDiscountAmount = Convert.ToDecimal(oNodeinDetail.InnerText, CultureInfo.InvariantCulture);
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.SuggestedDiscountDate.ToString()))
							{
								try
								{
									DateTime Suggesteddate = Convert.ToDateTime(oNodeinDetail.InnerText);
									if (CompanyCurrentCulture == "United States")
									{
										InvoicesListObj.SuggestedDiscountDate = Suggesteddate.ToString("MM/dd/yyyy");
									}
									else
									{
										InvoicesListObj.SuggestedDiscountDate = Suggesteddate.ToString("dd/MM/yyyy");
									}
								}
								catch
								{
									InvoicesListObj.SuggestedDiscountDate = oNodeinDetail.InnerText;
								}
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.Other.ToString()))
							{
								InvoicesListObj.Other = oNodeinDetail.InnerText;
							}
							if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.LinkedTxn.ToString()))
							{
								// Only TxnID is read from LinkedTxn, into a single field, so when
								// an invoice has several LinkedTxn elements the last one's ID is
								// the one kept.
								foreach (XmlNode FullName in oNodeinDetail.ChildNodes)
								{
									if (FullName.Name.Equals(BriveVel.QBInvoicesList.TxnID.ToString()))
									{
										InvoicesListObj.LinkTxnID = FullName.InnerText;
									}
								}
							}
						
							#region QBInvoiceLineRet
							{
								// Each top-level InvoiceLineRet fills slot Count of the per-line
								// arrays, and Count moves on only after the whole line is read, so
								// every field of one line shares an index. Fields a line lacks
								// leave that slot as it was.
								if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
								{
									foreach (XmlNode InvoiceLineNode in oNodeinDetail.ChildNodes)
									{
										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
										{
											// IDs longer than 36 characters are cut to their first
											// 36 and trimmed; for a 40-character ID, Remove(36, 4)
											// drops the last four characters. IDs of 36 or fewer
											// are stored untouched.
											if (InvoiceLineNode.InnerText.Length > 36)
											{
												InvoicesListObj.TxnLineID[Count] = InvoiceLineNode.InnerText.Remove(36, InvoiceLineNode.InnerText.Length - 36).Trim();
											}
											else
											{
												InvoicesListObj.TxnLineID[Count] = InvoiceLineNode.InnerText;
											}
										}
										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
										{
											foreach (XmlNode ItemRefNode in InvoiceLineNode.ChildNodes)
											{
												if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
												{
													// Item names over 159 characters are cut to the
													// first 159 and trimmed, so a 170-character name
													// loses its last 11; names of 159 or fewer are kept
													// as they are.
													if (ItemRefNode.InnerText.Length > 159)
													{
														InvoicesListObj.ItemFullName[Count] = ItemRefNode.InnerText.Remove(159, ItemRefNode.InnerText.Length - 159).Trim();
													}
													else
													{
														InvoicesListObj.ItemFullName[Count] = ItemRefNode.InnerText;
													}
												}
											}
										}
										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
										{
											InvoicesListObj.Desc[Count] = InvoiceLineNode.InnerText;
										}

										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
										{
											// Line quantities, rates and amounts swallow parse
											// failures and leave that array slot unchanged, unlike
											// the header amounts above.
											try
											{
												InvoicesListObj.Quantity[Count] = Convert.ToDecimal(InvoiceLineNode.InnerText, CultureInfo.InvariantCulture);
											}
											catch { }
										}
										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
										{
											InvoicesListObj.UOM[Count] = InvoiceLineNode.InnerText;
										}
										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
										{
											foreach (XmlNode FullName in InvoiceLineNode.ChildNodes)
											{
												if (FullName.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
												{
													InvoicesListObj.OverrideUOMFullName[Count] = FullName.InnerText;
												}
											}
										}
										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
										{
											try
											{
												InvoicesListObj.Rate[Count] = Convert.ToDecimal(InvoiceLineNode.InnerText, CultureInfo.InvariantCulture);
											}
											catch { }
										}
										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
										{
											try
											{
												InvoicesListObj.Amount[Count] = Convert.ToDecimal(InvoiceLineNode.InnerText, CultureInfo.InvariantCulture);
											}
											catch { }
										}
										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.InventorySiteRef.ToString()))
										{
											foreach (XmlNode FullName in InvoiceLineNode.ChildNodes)
											{
												if (FullName.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
												{
													InvoicesListObj.InventorySiteRefFullName[Count] = FullName.InnerText;
												}
											}
										}
										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
										{
											try
											{
												// Service dates follow the same region rule as the
												// header dates, with the raw text kept when parsing
												// fails.
												DateTime ServiceDate = Convert.ToDateTime(InvoiceLineNode.InnerText);
												if (CompanyCurrentCulture == "United States")
												{
													InvoicesListObj.ServiceDate[Count] = ServiceDate.ToString("MM/dd/yyyy");
												}
												else
												{
													InvoicesListObj.ServiceDate[Count] = ServiceDate.ToString("dd/MM/yyyy");
												}
											}
											catch
											{
												InvoicesListObj.ServiceDate[Count] = InvoiceLineNode.InnerText;
											}
										}
										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
										{
											foreach (XmlNode SalesTaxCodeRefNode in InvoiceLineNode.ChildNodes)
											{
												if (SalesTaxCodeRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
												{
													InvoicesListObj.SalesTaxCodeFullName[Count] = SalesTaxCodeRefNode.InnerText;
												}
											}
										}
										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
										{
											InvoicesListObj.Other1[Count] = InvoiceLineNode.InnerText;
										}
										if (InvoiceLineNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
										{
											InvoicesListObj.Other2[Count] = InvoiceLineNode.InnerText;
										}

									}
									// Count advances once per InvoiceLineRet element, whether or
									// not any of its children matched.
									Count++;
								}
							}
							#endregion
							#region QBInvoiceLineGroupRet
							{
								// Each InvoiceLineGroupRet fills slot GroupCount of the group
								// arrays with its own ID, item group, description, quantity, unit
								// and print flag.
								if (oNodeinDetail.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineGroupRet.ToString()))
								{
									// j counts the lines nested inside the groups of this invoice
									// and carries on from the previous group.
									foreach (XmlNode InvoiceLineGroupNode in oNodeinDetail.ChildNodes)
									{
										if (InvoiceLineGroupNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
										{
											if (InvoiceLineGroupNode.InnerText.Length > 36)
											{
												// Group IDs use the same 36-character cut as
												// top-level line IDs.
												InvoicesListObj.GroupTxnLineID[GroupCount] = InvoiceLineGroupNode.InnerText.Remove(36, InvoiceLineGroupNode.InnerText.Length - 36).Trim();
											}
											else
											{
												InvoicesListObj.GroupTxnLineID[GroupCount] = InvoiceLineGroupNode.InnerText;
											}
										}
										if (InvoiceLineGroupNode.Name.Equals(BriveVel.QBInvoicesList.ItemGroupRef.ToString()))
										{
											foreach (XmlNode ItemGroupRefNode in InvoiceLineGroupNode.ChildNodes)
											{
												if (ItemGroupRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
												{
													InvoicesListObj.ItemGroupFullName[GroupCount] = ItemGroupRefNode.InnerText;
												}
											}
										}
										if (InvoiceLineGroupNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
										{
											InvoicesListObj.GroupDesc[GroupCount] = InvoiceLineGroupNode.InnerText;
										}
										if (InvoiceLineGroupNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
										{
											try
											{
												InvoicesListObj.GroupQuantity[GroupCount] = Convert.ToDecimal(InvoiceLineGroupNode.InnerText, CultureInfo.InvariantCulture);
											}
											catch { }
										}
										if (InvoiceLineGroupNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
										{
											InvoicesListObj.GroupUOM[GroupCount] = InvoiceLineGroupNode.InnerText;
										}
										if (InvoiceLineGroupNode.Name.Equals(BriveVel.QBInvoicesList.IsPrintItemsInGroup.ToString()))
										{
											InvoicesListObj.IsPrintItemsInGroup[GroupCount] = InvoiceLineGroupNode.InnerText;
										}
										// A group's nested InvoiceLineRet elements are stored in
										// the GroupLine arrays rather than the top-level line
										// arrays, so they do not move Count.
										if (InvoiceLineGroupNode.Name.Equals(BriveVel.QBInvoicesList.InvoiceLineRet.ToString()))
										{
											foreach (XmlNode GroupInvoiceLineRetNode in InvoiceLineGroupNode.ChildNodes)
											{
												if (GroupInvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.TxnLineID.ToString()))
												{
													if (GroupInvoiceLineRetNode.InnerText.Length > 36)
													{
														InvoicesListObj.GroupLineTxnLineID[j] = GroupInvoiceLineRetNode.InnerText.Remove(36, GroupInvoiceLineRetNode.InnerText.Length - 36).Trim();
													}
													else
													{
														InvoicesListObj.GroupLineTxnLineID[j] = GroupInvoiceLineRetNode.InnerText;
													}
												}
												if (GroupInvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ItemRef.ToString()))
												{
													foreach (XmlNode ItemRefNode in GroupInvoiceLineRetNode.ChildNodes)
													{
														if (ItemRefNode.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
														{
															// Nested item names are stored in full, without the
															// 159-character cut applied to top-level lines.
															InvoicesListObj.GroupLineItemFullName[j] = ItemRefNode.InnerText;
														}
													}
												}
												if (GroupInvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Desc.ToString()))
												{
													InvoicesListObj.GroupLineDesc[j] = GroupInvoiceLineRetNode.InnerText;
												}
												if (GroupInvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Quantity.ToString()))
												{
													try
													{
														InvoicesListObj.GroupLineQuantity[j] = Convert.ToDecimal(GroupInvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
													}
													catch { }
												}
												if (GroupInvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.UnitOfMeasure.ToString()))
												{
													InvoicesListObj.GroupLineUOM[j] = GroupInvoiceLineRetNode.InnerText;
												}
												if (GroupInvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.OverrideUOMSetRef.ToString()))
												{
													foreach (XmlNode FullName in GroupInvoiceLineRetNode.ChildNodes)
													{
														if (FullName.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
														{
															InvoicesListObj.GroupLineOverrideUOM[j] = FullName.InnerText;
														}
													}
												}
												if (GroupInvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Rate.ToString()))
												{
													try
													{
														InvoicesListObj.GroupLineRate[j] = Convert.ToDecimal(GroupInvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
													}
													catch { }

												}
												if (GroupInvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Amount.ToString()))
												{
													try
													{
														InvoicesListObj.GroupLineAmount[j] = Convert.ToDecimal(GroupInvoiceLineRetNode.InnerText, CultureInfo.InvariantCulture);
													}
													catch { }

												}
												if (GroupInvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.ServiceDate.ToString()))
												{
													try
													{
														DateTime Service = Convert.ToDateTime(GroupInvoiceLineRetNode.InnerText);
														if (CompanyCurrentCulture == "United States")
														{
															InvoicesListObj.GroupLineServiceDate[j] = Service.ToString("MM/dd/yyyy");
														}
														else
														{
															InvoicesListObj.GroupLineServiceDate[j] = Service.ToString("dd/MM/yyyy");
														}
													}
													catch
													{
														InvoicesListObj.GroupLineServiceDate[j] = GroupInvoiceLineRetNode.InnerText;
													}
												
												}
												if (GroupInvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.SalesTaxCodeRef.ToString()))
												{
													foreach (XmlNode FullName in GroupInvoiceLineRetNode.ChildNodes)
													{
														if (FullName.Name.Equals(BriveVel.QBInvoicesList.FullName.ToString()))
														{
															InvoicesListObj.GroupLineSalesTaxCodeFullName[j] = FullName.InnerText;
														}
													}
												}
												if (GroupInvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other1.ToString()))
												{
													InvoicesListObj.GroupLineOther1[j] = GroupInvoiceLineRetNode.InnerText;
												}
												if (GroupInvoiceLineRetNode.Name.Equals(BriveVel.QBInvoicesList.Other2.ToString()))
												{
													InvoicesListObj.GroupLineOther2[j] = GroupInvoiceLineRetNode.InnerText;
												}
											}
											// Links the nested line at j to the group that holds
											// it. Example: group 0 with two lines and group 1 with
											// one line gives j = 0, 1, 2 and GroupLineGroupIndex =
											// 0, 0, 1.
											InvoicesListObj.GroupLineGroupIndex[j] = GroupCount;
											// j advances once per nested InvoiceLineRet, so the
											// nested line fields share an index by position among
											// the nested lines of the invoice.
											j++;
										}
									}
									// GroupCount advances only after all the group's children are
									// read, so the nested lines above were tagged with this
									// group's index.
									GroupCount++;
								}
							}
							#endregion
						}
						// The invoice is appended only after all its children are read; Add is the
						// Collection<T> method, so the item goes to the end of this collection.
						Add(InvoicesListObj);
					}
					else
					{
						// Returning null here leaves the invoices already added in this collection
						// and skips RemoveAll on the document.
						return null;
					}
				}
				// RemoveAll empties the parsed document once every invoice is read, while
				// XmlFileData still holds the raw text.
				doc.RemoveAll();
			}
			// Returns this instance itself, so the caller sees the same collection that now holds
			// the new invoices.
			return this;
		}
		#endregion
	}
}
