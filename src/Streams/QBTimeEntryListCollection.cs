/*
 * Runs time-tracking queries ("TimeTrackingQueryRq") through QBCommonUtilities and turns each
 * TimeTrackingRet element of the returned XML into a TimeEntryList record appended to this
 * collection. Every populate method follows the same path: fetch the response string, load it into
 * an XmlDocument, read each record's child elements into fields, look up and cache the service
 * item's price, then Add the record. They differ only in which query helper they call and which
 * date and filter arguments they pass. Nothing clears the collection first, so records accumulate
 * across calls. A pending cancellation on the importer form's item-loader BackgroundWorker stops
 * the walk and makes the method return null, and the last non-empty raw response is kept for
 * GetXmlFileData.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TransactionImporter;
using System.Collections.ObjectModel;
using System.Collections;
using System.Xml;
using System.Globalization;
using BriveVel;
namespace Streams
{
	/// <summary>
	/// Collection of TimeEntryList records filled by the populate methods, which each return this
	/// same instance, or null on cancellation, so callers always see the accumulated contents
	/// rather than a fresh list.
	/// </summary>
	public class QBTimeEntryListCollection : Collection<TimeEntryList>
	{
		/// <summary>
		/// Raw XML of the most recent non-empty query response. It stays empty until some populate
		/// call gets a non-empty result, and calls whose query returns an empty string leave it
		/// unchanged.
		/// </summary>
		private string XmlFileData = string.Empty;

		/// <summary>
		/// Fetches records through GetListFromQuickBookEntityFilter using only the file name and
		/// the entity filter, with no date range. Returns this collection with the new records
		/// appended, returns it unchanged when the response is empty, and returns null if
		/// cancellation is seen before a record is parsed.
		/// </summary>
		public Collection<TimeEntryList> populateTimeEntryListEntityFilter(string QBFileName, string entityFilter)
		{
			string strResult = string.Empty;
			strResult = QBCommonUtilities.GetListFromQuickBookEntityFilter("TimeTrackingQueryRq", QBFileName, entityFilter);
			TimeEntryList timeEntryList;

			// The importer form must be open under the name TransactionImporter. If it is not, the
			// OpenForms lookup yields null, the cast keeps null, and the next line throws
			// NullReferenceException before any query result is parsed.
			TransactionImporter.TransactionImporter st = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
			// Only the worker's CancellationPending flag is read, once per record, to stop the
			// parse early; nothing here reports progress.
			BackgroundWorker bgWorker = st.backgroundWorkerQBItemLoader;

			XmlDocument xmldoc = new XmlDocument();
			// With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
			// response text.
			xmldoc.XmlResolver = null;
			string country = string.Empty;
			// Read once per call; the result picks the date layout for every record parsed below.
			country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
			// An empty response skips parsing entirely: XmlFileData keeps its previous value and
			// the collection is returned as it was.
			if (strResult != string.Empty)
			{
				// Malformed XML makes LoadXml throw, and nothing here catches it, so the exception
				// leaves the method before any record is added.
				xmldoc.LoadXml(strResult);
				XmlFileData = strResult;
				// Price cache keyed by service item full name. It is local to this call, so each
				// distinct item is queried at most once per call, but it is rebuilt on the next
				// call.
				Hashtable hashItemPrice = new Hashtable();
				// GetElementsByTagName matches TimeTrackingRet elements at any depth and in
				// document order, so every such element becomes exactly one record.
				XmlNodeList converterReturns = xmldoc.GetElementsByTagName(QBTimeEntry.TimeTrackingRet.ToString());
				foreach (XmlNode converterReturn in converterReturns)
				{
					// Checked before each record. When cancellation is pending the method returns
					// null, but records already added stay in the collection.
					if (!bgWorker.CancellationPending)
					{
						timeEntryList = new TimeEntryList();
						// Child elements are matched by name only. An element not named below is
						// ignored, and a repeated element overwrites the earlier value, since the
						// last match wins.
						foreach (XmlNode node in converterReturn.ChildNodes)
						{
							if (node.Name.Equals(QBTimeEntry.TxnID.ToString()))
							{
								timeEntryList.TxnID = node.InnerText;
							}

							if (node.Name.Equals(QBTimeEntry.TxnNumber.ToString()))
							{
								timeEntryList.TxnNumber = node.InnerText;
							}

							if (node.Name.Equals(QBTimeEntry.TxnDate.ToString()))
							{
								try
								{
									// Convert.ToDateTime parses the text with the current culture;
									// if it throws, the catch below stores the raw text instead.
									System.DateTime timeEntryEdited = System.Convert.ToDateTime(node.InnerText);
									// Month-first output is used only when the current region's
									// English name is exactly this string. Any other name
									// gets day-first output. In these
									// custom formats the "/" is replaced by the current culture's
									// date separator.
									if (country == "United States")
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("MM/dd/yyyy");
									}
									else
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("dd/MM/yyyy");
									}
								}
								catch
								{
									// Any parse failure keeps the element text unchanged, so
									// TxnDate is never left unset when the element is present.
									timeEntryList.TxnDate = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.EntityRef.ToString()))
							{
								// Only the FullName child of the reference is kept; every other
								// child of EntityRef is skipped.
								foreach (XmlNode entity in node.ChildNodes)
								{
									if (entity.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.EntityFullName = entity.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.CustomerRef.ToString()))
							{
								foreach (XmlNode customer in node.ChildNodes)
								{
									if (customer.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.CustomerFullName = customer.InnerText;
									}
								}
							}

							// Setting ItemServiceFullName here also switches on the price lookup
							// at the bottom of this loop, for this child and every later one.
							if (node.Name.Equals(QBTimeEntry.ItemServiceRef.ToString()))
							{
								foreach (XmlNode itemService in node.ChildNodes)
								{
									if (itemService.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ItemServiceFullName = itemService.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Duration.ToString()))
							{
								try
								{
									string[] delimiters = new string[] { "PT", "H", "M" };
									// Splitting on the three markers with None keeps the empty
									// pieces: PT2H30M gives "", "2", "30", "", so words[1] holds
									// hours and words[2] holds minutes.
									string[] words = node.InnerText.Split(delimiters, StringSplitOptions.None);
									// Hours are turned into minutes, the minutes are added and the
									// sum is divided back into decimal hours: PT2H30M gives (120 +
									// 30) / 60 = 2.5. Seconds are dropped, so PT1H30M15S splits to
									// "", "1", "30", "15S" and yields 1.5. A value with no H, such
									// as PT45M, leaves words[2] empty, Convert.ToDecimal throws,
									// and the catch keeps the raw text.
									Decimal duration = ((Convert.ToDecimal(words[1]) * 60) + Convert.ToDecimal(words[2])) / 60;
									string strDuration = Convert.ToString(duration, CultureInfo.InvariantCulture);
									// A whole number of hours, such as PT2H0M giving 120/60 = 2,
									// prints as "2" and gets ".0" appended so it reads "2.0".
									// Values that already contain a point, such as 1.5, are kept
									// as they are. The value is formatted with the invariant
									// culture, so the separator is always a point whatever the
									// current culture.
									if (!strDuration.Contains("."))
									{
										timeEntryList.Duration = strDuration + ".0";
									}
									else
									{
										timeEntryList.Duration = strDuration;
									}
								}
								catch
								{
									// Reached on any parse failure, whether too few pieces or a
									// non-numeric piece, so Duration then holds the original
									// duration string.
									timeEntryList.Duration = node.InnerText;
								}
							}

							// Class and payroll wage references are read the same way as the other
							// references: only the FullName child's text is stored.
							if (node.Name.Equals(QBTimeEntry.ClassRef.ToString()))
							{
								foreach (XmlNode classFullName in node.ChildNodes)
								{
									if (classFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ClassFullName = classFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.PayrollItemWageRef.ToString()))
							{
								foreach (XmlNode payrollItemWageFullName in node.ChildNodes)
								{
									if (payrollItemWageFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.PayrollItemWageFullName = payrollItemWageFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Notes.ToString()))
							{
								timeEntryList.Notes = node.InnerText;
							}


							if (node.Name.Equals(QBTimeEntry.BillableStatus.ToString()))
							{
								timeEntryList.BillableStatus = node.InnerText;
							}

							// This block sits inside the child loop, so once ItemServiceFullName
							// is set it runs after every following child element. The first pass
							// queries and caches the price, and each later pass reads the cache
							// and assigns the same price again.
							if (!string.IsNullOrEmpty(timeEntryList.ItemServiceFullName))
							{
								string strItemPrice = string.Empty;
								if (!hashItemPrice.ContainsKey(timeEntryList.ItemServiceFullName))
								{
									// One price query per distinct item name per call; the
									// returned string is stored in the cache unparsed.
									strItemPrice = QBCommonUtilities.GetPriceFromItemSerivceQuery(QBFileName, timeEntryList.ItemServiceFullName);
									hashItemPrice.Add(timeEntryList.ItemServiceFullName, strItemPrice);
									// The price string is parsed with the invariant culture, so a
									// point is the decimal separator. A string that does not parse
									// throws FormatException, and nothing in this method catches
									// it.
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);
									
								}
								else
								{
									// Cache hit: the stored string is parsed again, because the
									// cache holds the text rather than the decimal.
									strItemPrice = hashItemPrice[timeEntryList.ItemServiceFullName].ToString();
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);
								}
							}
						}
						// Added only after all child elements are read, so each record is appended
						// complete and in document order.
						Add(timeEntryList);
					}
					else
					{
						return null;
					}
				}
				// Clears the parsed document's nodes once every record has been read.
				xmldoc.RemoveAll();
			}
			// Returns the same instance, so the caller gets all records, including any added by
			// earlier calls on this object.
			return this;

		}

		/// <summary>
		/// Same record parse as populateTimeEntryListEntityFilter, but the request comes from
		/// GetListFromQuickBook with a fromDate/toDate range plus the entity filter. Returns this
		/// collection, or null on cancellation.
		/// </summary>
		public Collection<TimeEntryList> populateTimeEntryList(string QBFileName, DateTime fromDate, DateTime toDate, string entityFilter)
		{
			string strResult = string.Empty;
			strResult = QBCommonUtilities.GetListFromQuickBook("TimeTrackingQueryRq", QBFileName, fromDate, toDate, entityFilter);
			TimeEntryList timeEntryList;

			// Requires the open TransactionImporter form; without it the worker lookup on the next
			// line throws.
			TransactionImporter.TransactionImporter st = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
			BackgroundWorker bgWorker = st.backgroundWorkerQBItemLoader;

			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			string country = string.Empty;
			country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
			// An empty response returns the collection untouched and leaves XmlFileData as it was.
			if (strResult != string.Empty)
			{
				xmldoc.LoadXml(strResult);
				XmlFileData = strResult;
				// A fresh per-call price cache, so item prices are looked up again on every
				// populate call.
				Hashtable hashItemPrice = new Hashtable();
				XmlNodeList converterReturns = xmldoc.GetElementsByTagName(QBTimeEntry.TimeTrackingRet.ToString());
				foreach (XmlNode converterReturn in converterReturns)
				{
					// Cancellation is polled once per TimeTrackingRet element. Returning null
					// discards the reference to the partly filled collection but not its contents.
					if (!bgWorker.CancellationPending)
					{
						timeEntryList = new TimeEntryList();
						foreach (XmlNode node in converterReturn.ChildNodes)
						{
							if (node.Name.Equals(QBTimeEntry.TxnID.ToString()))
							{
								timeEntryList.TxnID = node.InnerText;
							}
							if (node.Name.Equals(QBTimeEntry.TxnNumber.ToString()))
							{
								timeEntryList.TxnNumber = node.InnerText;
							}

							if (node.Name.Equals(QBTimeEntry.TxnDate.ToString()))
							{
								try
								{
									System.DateTime timeEntryEdited = System.Convert.ToDateTime(node.InnerText);
									// The region's English name must match exactly for month-first
									// output; otherwise the date is written day-first.
									if (country == "United States")
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("MM/dd/yyyy");
									}
									else
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("dd/MM/yyyy");
									}
								}
								catch
								{
									timeEntryList.TxnDate = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.EntityRef.ToString()))
							{
								foreach (XmlNode entity in node.ChildNodes)
								{
									if (entity.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.EntityFullName = entity.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.CustomerRef.ToString()))
							{
								foreach (XmlNode customer in node.ChildNodes)
								{
									if (customer.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.CustomerFullName = customer.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.ItemServiceRef.ToString()))
							{
								foreach (XmlNode itemService in node.ChildNodes)
								{
									if (itemService.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ItemServiceFullName = itemService.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Duration.ToString()))
							{
								try
								{
									string[] delimiters = new string[] { "PT", "H", "M" };
									string[] words = node.InnerText.Split(delimiters, StringSplitOptions.None);
									// Decimal hours from the split pieces: PT0H45M gives (0 + 45)
									// / 60 = 0.75, which already contains a point and is kept as
									// is.
									Decimal duration = ((Convert.ToDecimal(words[1]) * 60) + Convert.ToDecimal(words[2])) / 60;
									string strDuration = Convert.ToString(duration, CultureInfo.InvariantCulture);
									if (!strDuration.Contains("."))
									{
										timeEntryList.Duration = strDuration + ".0";
									}
									else
									{
										timeEntryList.Duration = strDuration;
									}
								}
								catch
								{
									timeEntryList.Duration = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.ClassRef.ToString()))
							{
								foreach (XmlNode classFullName in node.ChildNodes)
								{
									if (classFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ClassFullName = classFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.PayrollItemWageRef.ToString()))
							{
								foreach (XmlNode payrollItemWageFullName in node.ChildNodes)
								{
									if (payrollItemWageFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.PayrollItemWageFullName = payrollItemWageFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Notes.ToString()))
							{
								timeEntryList.Notes = node.InnerText;
							}


							if (node.Name.Equals(QBTimeEntry.BillableStatus.ToString()))
							{
								timeEntryList.BillableStatus = node.InnerText;
							}

							// Runs after each child once the item name is known; the first run
							// issues the price query and later runs hit the cache.
							if (!string.IsNullOrEmpty(timeEntryList.ItemServiceFullName))
							{
								string strItemPrice = string.Empty;
								if (!hashItemPrice.ContainsKey(timeEntryList.ItemServiceFullName))
								{
									strItemPrice = QBCommonUtilities.GetPriceFromItemSerivceQuery(QBFileName, timeEntryList.ItemServiceFullName);
									hashItemPrice.Add(timeEntryList.ItemServiceFullName, strItemPrice);
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);

								}
								else
								{
									strItemPrice = hashItemPrice[timeEntryList.ItemServiceFullName].ToString();
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);
								}
							}
						}
						// The record joins the collection even when some fields were never found
						// and remain unset.
						Add(timeEntryList);
					}
					else
					{
						// The null return tells the caller the load stopped; records parsed before
						// this point remain in the collection.
						return null;
					}
				}
				xmldoc.RemoveAll();
			}
			return this;
		}

		/// <summary>
		/// Overload with no range and no filter: GetListFromQuickBook gets only the request name
		/// and the file name. The parse is the same as in the other populate methods.
		/// </summary>
		public Collection<TimeEntryList> populateTimeEntryList(string QBFileName)
		{
			string strResult = string.Empty;
			strResult = QBCommonUtilities.GetListFromQuickBook("TimeTrackingQueryRq", QBFileName);
			TimeEntryList timeEntryList;

			// Depends on the TransactionImporter form being open, because its worker supplies the
			// cancellation flag.
			TransactionImporter.TransactionImporter st = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
			BackgroundWorker bgWorker = st.backgroundWorkerQBItemLoader;

			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			string country = string.Empty;
			country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
			// An empty result string ends the call at once, returning the collection as it stood.
			if (strResult != string.Empty)
			{
				xmldoc.LoadXml(strResult);
				XmlFileData = strResult;
				Hashtable hashItemPrice = new Hashtable();
				XmlNodeList converterReturns = xmldoc.GetElementsByTagName(QBTimeEntry.TimeTrackingRet.ToString());
				foreach (XmlNode converterReturn in converterReturns)
				{
					// The cancellation check happens per record, not per child element, so a
					// record in progress is always finished first.
					if (!bgWorker.CancellationPending)
					{
						timeEntryList = new TimeEntryList();
						foreach (XmlNode node in converterReturn.ChildNodes)
						{
							if (node.Name.Equals(QBTimeEntry.TxnID.ToString()))
							{
								timeEntryList.TxnID = node.InnerText;
							}
							if (node.Name.Equals(QBTimeEntry.TxnNumber.ToString()))
							{
								timeEntryList.TxnNumber = node.InnerText;
							}

							if (node.Name.Equals(QBTimeEntry.TxnDate.ToString()))
							{
								try
								{
									System.DateTime timeEntryEdited = System.Convert.ToDateTime(node.InnerText);
									if (country == "United States")
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("MM/dd/yyyy");
									}
									else
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("dd/MM/yyyy");
									}

								}
								catch
								{
									timeEntryList.TxnDate = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.EntityRef.ToString()))
							{
								foreach (XmlNode entity in node.ChildNodes)
								{
									if (entity.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.EntityFullName = entity.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.CustomerRef.ToString()))
							{
								foreach (XmlNode customer in node.ChildNodes)
								{
									if (customer.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.CustomerFullName = customer.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.ItemServiceRef.ToString()))
							{
								foreach (XmlNode itemService in node.ChildNodes)
								{
									if (itemService.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ItemServiceFullName = itemService.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Duration.ToString()))
							{
								try
								{
									string[] delimiters = new string[] { "PT", "H", "M" };
									string[] words = node.InnerText.Split(delimiters, StringSplitOptions.None);
									// For example PT3H15M gives (180 + 15) / 60 = 3.25;
									// Convert.ToString with the invariant culture then prints
									// "3.25".
									Decimal duration = ((Convert.ToDecimal(words[1]) * 60) + Convert.ToDecimal(words[2])) / 60;
									string strDuration = Convert.ToString(duration, CultureInfo.InvariantCulture);
									if (!strDuration.Contains("."))
									{
										timeEntryList.Duration = strDuration + ".0";
									}
									else
									{
										timeEntryList.Duration = strDuration;
									}
								}
								catch
								{
									timeEntryList.Duration = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.ClassRef.ToString()))
							{
								foreach (XmlNode classFullName in node.ChildNodes)
								{
									if (classFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ClassFullName = classFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.PayrollItemWageRef.ToString()))
							{
								foreach (XmlNode payrollItemWageFullName in node.ChildNodes)
								{
									if (payrollItemWageFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.PayrollItemWageFullName = payrollItemWageFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Notes.ToString()))
							{
								timeEntryList.Notes = node.InnerText;
							}


							if (node.Name.Equals(QBTimeEntry.BillableStatus.ToString()))
							{
								timeEntryList.BillableStatus = node.InnerText;
							}

							// Price assignment needs a non-empty item name; records with no
							// ItemServiceRef keep their default ServiceItemPrice.
							if (!string.IsNullOrEmpty(timeEntryList.ItemServiceFullName))
							{
								string strItemPrice = string.Empty;
								if (!hashItemPrice.ContainsKey(timeEntryList.ItemServiceFullName))
								{
									strItemPrice = QBCommonUtilities.GetPriceFromItemSerivceQuery(QBFileName, timeEntryList.ItemServiceFullName);
									hashItemPrice.Add(timeEntryList.ItemServiceFullName, strItemPrice);
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);

								}
								else
								{
									strItemPrice = hashItemPrice[timeEntryList.ItemServiceFullName].ToString();
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);
								}
							}
						}
						Add(timeEntryList);
					}
					else
					{
						// Stops at the first record seen after cancellation is requested and
						// returns null.
						return null;
					}
				}
				xmldoc.RemoveAll();
			}
			// Returns this instance with the new records after any from earlier calls.
			return this;

		}
		/// <summary>
		/// Date-range overload without an entity filter; GetListFromQuickBook gets fromDate and
		/// toDate as DateTime values.
		/// </summary>
		public Collection<TimeEntryList> populateTimeEntryList(string QBFileName, DateTime fromDate, DateTime toDate)
		{
			string strResult = string.Empty;
			strResult = QBCommonUtilities.GetListFromQuickBook("TimeTrackingQueryRq", QBFileName, fromDate, toDate);
			TimeEntryList timeEntryList;

			// The importer form is located by name on each call; it must be open.
			TransactionImporter.TransactionImporter st = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
			BackgroundWorker bgWorker = st.backgroundWorkerQBItemLoader;

			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			string country = string.Empty;
			country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
			// Parsing happens only for a non-empty response; otherwise nothing changes.
			if (strResult != string.Empty)
			{
				xmldoc.LoadXml(strResult);
				XmlFileData = strResult;
				Hashtable hashItemPrice = new Hashtable();
				XmlNodeList converterReturns = xmldoc.GetElementsByTagName(QBTimeEntry.TimeTrackingRet.ToString());
				foreach (XmlNode converterReturn in converterReturns)
				{
					// A pending cancellation returns null; the work done so far is kept in the
					// collection.
					if (!bgWorker.CancellationPending)
					{
						timeEntryList = new TimeEntryList();
						foreach (XmlNode node in converterReturn.ChildNodes)
						{
							if (node.Name.Equals(QBTimeEntry.TxnID.ToString()))
							{
								timeEntryList.TxnID = node.InnerText;
							}
							if (node.Name.Equals(QBTimeEntry.TxnNumber.ToString()))
							{
								timeEntryList.TxnNumber = node.InnerText;
							}

							if (node.Name.Equals(QBTimeEntry.TxnDate.ToString()))
							{
								try
								{
									System.DateTime timeEntryEdited = System.Convert.ToDateTime(node.InnerText);
									if (country == "United States")
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("MM/dd/yyyy");
									}
									else
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("dd/MM/yyyy");
									}
								}
								catch
								{
									timeEntryList.TxnDate = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.EntityRef.ToString()))
							{
								foreach (XmlNode entity in node.ChildNodes)
								{
									if (entity.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.EntityFullName = entity.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.CustomerRef.ToString()))
							{
								foreach (XmlNode customer in node.ChildNodes)
								{
									if (customer.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.CustomerFullName = customer.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.ItemServiceRef.ToString()))
							{
								foreach (XmlNode itemService in node.ChildNodes)
								{
									if (itemService.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ItemServiceFullName = itemService.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Duration.ToString()))
							{
								try
								{
									string[] delimiters = new string[] { "PT", "H", "M" };
									string[] words = node.InnerText.Split(delimiters, StringSplitOptions.None);
									// PT1H20M gives 80 / 60, a repeating decimal that prints with
									// many digits after the point, so no ".0" is appended.
									Decimal duration = ((Convert.ToDecimal(words[1]) * 60) + Convert.ToDecimal(words[2])) / 60;
									string strDuration = Convert.ToString(duration, CultureInfo.InvariantCulture);
									if (!strDuration.Contains("."))
									{
										timeEntryList.Duration = strDuration + ".0";
									}
									else
									{
										timeEntryList.Duration = strDuration;
									}
								}
								catch
								{
									timeEntryList.Duration = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.ClassRef.ToString()))
							{
								foreach (XmlNode classFullName in node.ChildNodes)
								{
									if (classFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ClassFullName = classFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.PayrollItemWageRef.ToString()))
							{
								foreach (XmlNode payrollItemWageFullName in node.ChildNodes)
								{
									if (payrollItemWageFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.PayrollItemWageFullName = payrollItemWageFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Notes.ToString()))
							{
								timeEntryList.Notes = node.InnerText;
							}


							if (node.Name.Equals(QBTimeEntry.BillableStatus.ToString()))
							{
								timeEntryList.BillableStatus = node.InnerText;
							}

							// The cache means a record with many children after ItemServiceRef
							// triggers one query at most, however often this block runs.
							if (!string.IsNullOrEmpty(timeEntryList.ItemServiceFullName))
							{
								string strItemPrice = string.Empty;
								if (!hashItemPrice.ContainsKey(timeEntryList.ItemServiceFullName))
								{
									strItemPrice = QBCommonUtilities.GetPriceFromItemSerivceQuery(QBFileName, timeEntryList.ItemServiceFullName);
									hashItemPrice.Add(timeEntryList.ItemServiceFullName, strItemPrice);
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);

								}
								else
								{
									strItemPrice = hashItemPrice[timeEntryList.ItemServiceFullName].ToString();
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);
								}
							}
						}
						Add(timeEntryList);
					}
					else
					{
						return null;
					}
				}
				xmldoc.RemoveAll();
			}
			// Same instance returned, carrying every record added so far.
			return this;

		}

		/// <summary>
		/// Calls ModifiedGetListFromQuickBook with a DateTime start, a string end and an entity
		/// filter. The toDate text is passed through unchanged; record parsing matches the other
		/// populate methods.
		/// </summary>
		public Collection<TimeEntryList> ModifiedpopulateTimeEntryList(string QBFileName, DateTime fromDate, string toDate, string entityFilter)
		{
			string strResult = string.Empty;
			strResult = QBCommonUtilities.ModifiedGetListFromQuickBook("TimeTrackingQueryRq", QBFileName, fromDate, toDate, entityFilter);
			TimeEntryList timeEntryList;

			// Needs the TransactionImporter form open so its worker can be read.
			TransactionImporter.TransactionImporter st = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
			BackgroundWorker bgWorker = st.backgroundWorkerQBItemLoader;

			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			string country = string.Empty;
			country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
			// An empty response returns the collection as is and keeps the previous XmlFileData.
			if (strResult != string.Empty)
			{
				xmldoc.LoadXml(strResult);
				XmlFileData = strResult;
				Hashtable hashItemPrice = new Hashtable();
				XmlNodeList converterReturns = xmldoc.GetElementsByTagName(QBTimeEntry.TimeTrackingRet.ToString());
				foreach (XmlNode converterReturn in converterReturns)
				{
					// Returns null as soon as cancellation is pending; earlier records remain
					// added.
					if (!bgWorker.CancellationPending)
					{
						timeEntryList = new TimeEntryList();
						foreach (XmlNode node in converterReturn.ChildNodes)
						{
							if (node.Name.Equals(QBTimeEntry.TxnID.ToString()))
							{
								timeEntryList.TxnID = node.InnerText;
							}
							if (node.Name.Equals(QBTimeEntry.TxnNumber.ToString()))
							{
								timeEntryList.TxnNumber = node.InnerText;
							}

							if (node.Name.Equals(QBTimeEntry.TxnDate.ToString()))
							{
								try
								{
									System.DateTime timeEntryEdited = System.Convert.ToDateTime(node.InnerText);
									if (country == "United States")
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("MM/dd/yyyy");
									}
									else
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("dd/MM/yyyy");
									}

								}
								catch
								{
									timeEntryList.TxnDate = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.EntityRef.ToString()))
							{
								foreach (XmlNode entity in node.ChildNodes)
								{
									if (entity.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.EntityFullName = entity.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.CustomerRef.ToString()))
							{
								foreach (XmlNode customer in node.ChildNodes)
								{
									if (customer.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.CustomerFullName = customer.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.ItemServiceRef.ToString()))
							{
								foreach (XmlNode itemService in node.ChildNodes)
								{
									if (itemService.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ItemServiceFullName = itemService.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Duration.ToString()))
							{
								try
								{
									string[] delimiters = new string[] { "PT", "H", "M" };
									string[] words = node.InnerText.Split(delimiters, StringSplitOptions.None);
									// Hours and minutes come from the two pieces between PT, H and
									// M; any piece after M, such as seconds, is ignored.
									Decimal duration = ((Convert.ToDecimal(words[1]) * 60) + Convert.ToDecimal(words[2])) / 60;
									string strDuration = Convert.ToString(duration, CultureInfo.InvariantCulture);
									if (!strDuration.Contains("."))
									{
										timeEntryList.Duration = strDuration + ".0";
									}
									else
									{
										timeEntryList.Duration = strDuration;
									}
								}
								catch
								{
									timeEntryList.Duration = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.ClassRef.ToString()))
							{
								foreach (XmlNode classFullName in node.ChildNodes)
								{
									if (classFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ClassFullName = classFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.PayrollItemWageRef.ToString()))
							{
								foreach (XmlNode payrollItemWageFullName in node.ChildNodes)
								{
									if (payrollItemWageFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.PayrollItemWageFullName = payrollItemWageFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Notes.ToString()))
							{
								timeEntryList.Notes = node.InnerText;
							}


							if (node.Name.Equals(QBTimeEntry.BillableStatus.ToString()))
							{
								timeEntryList.BillableStatus = node.InnerText;
							}

							// The price is fetched by item name only after the ItemServiceRef
							// child has been read for this record.
							if (!string.IsNullOrEmpty(timeEntryList.ItemServiceFullName))
							{
								string strItemPrice = string.Empty;
								if (!hashItemPrice.ContainsKey(timeEntryList.ItemServiceFullName))
								{
									strItemPrice = QBCommonUtilities.GetPriceFromItemSerivceQuery(QBFileName, timeEntryList.ItemServiceFullName);
									hashItemPrice.Add(timeEntryList.ItemServiceFullName, strItemPrice);
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);

								}
								else
								{
									strItemPrice = hashItemPrice[timeEntryList.ItemServiceFullName].ToString();
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);
								}
							}
						}
						Add(timeEntryList);
					}
					else
					{
						return null;
					}
				}
				xmldoc.RemoveAll();
			}
			// Returns this collection, now holding the records from this response after any
			// earlier ones.
			return this;
		}

		/// <summary>
		/// Calls ModifiedGetListFromQuickBook with DateTime start and end plus the entity filter;
		/// the rest follows the shared parse.
		/// </summary>
		public Collection<TimeEntryList> ModifiedpopulateTimeEntryList(string QBFileName, DateTime fromDate, DateTime toDate, string entityFilter)
		{
			string strResult = string.Empty;
			strResult = QBCommonUtilities.ModifiedGetListFromQuickBook("TimeTrackingQueryRq", QBFileName, fromDate, toDate, entityFilter);
			TimeEntryList timeEntryList;

			// The worker comes from the named importer form, which must be open for this call to
			// proceed.
			TransactionImporter.TransactionImporter st = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
			BackgroundWorker bgWorker = st.backgroundWorkerQBItemLoader;

			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			string country = string.Empty;
			country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
			// No parse and no XmlFileData update for an empty response.
			if (strResult != string.Empty)
			{
				xmldoc.LoadXml(strResult);
				XmlFileData = strResult;
				Hashtable hashItemPrice = new Hashtable();
				XmlNodeList converterReturns = xmldoc.GetElementsByTagName(QBTimeEntry.TimeTrackingRet.ToString());
				foreach (XmlNode converterReturn in converterReturns)
				{
					// A cancellation seen here ends the load with a null result.
					if (!bgWorker.CancellationPending)
					{
						timeEntryList = new TimeEntryList();
						foreach (XmlNode node in converterReturn.ChildNodes)
						{
							if (node.Name.Equals(QBTimeEntry.TxnID.ToString()))
							{
								timeEntryList.TxnID = node.InnerText;
							}
							if (node.Name.Equals(QBTimeEntry.TxnNumber.ToString()))
							{
								timeEntryList.TxnNumber = node.InnerText;
							}

							if (node.Name.Equals(QBTimeEntry.TxnDate.ToString()))
							{
								try
								{
									System.DateTime timeEntryEdited = System.Convert.ToDateTime(node.InnerText);
									if (country == "United States")
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("MM/dd/yyyy");
									}
									else
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("dd/MM/yyyy");
									}
								}
								catch
								{
									timeEntryList.TxnDate = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.EntityRef.ToString()))
							{
								foreach (XmlNode entity in node.ChildNodes)
								{
									if (entity.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.EntityFullName = entity.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.CustomerRef.ToString()))
							{
								foreach (XmlNode customer in node.ChildNodes)
								{
									if (customer.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.CustomerFullName = customer.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.ItemServiceRef.ToString()))
							{
								foreach (XmlNode itemService in node.ChildNodes)
								{
									if (itemService.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ItemServiceFullName = itemService.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Duration.ToString()))
							{
								try
								{
									string[] delimiters = new string[] { "PT", "H", "M" };
									string[] words = node.InnerText.Split(delimiters, StringSplitOptions.None);
									// PT0H6M gives 6 / 60 = 0.1, printed as "0.1".
									Decimal duration = ((Convert.ToDecimal(words[1]) * 60) + Convert.ToDecimal(words[2])) / 60;
									string strDuration = Convert.ToString(duration, CultureInfo.InvariantCulture);
									if (!strDuration.Contains("."))
									{
										timeEntryList.Duration = strDuration + ".0";
									}
									else
									{
										timeEntryList.Duration = strDuration;
									}
								}
								catch
								{
									timeEntryList.Duration = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.ClassRef.ToString()))
							{
								foreach (XmlNode classFullName in node.ChildNodes)
								{
									if (classFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ClassFullName = classFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.PayrollItemWageRef.ToString()))
							{
								foreach (XmlNode payrollItemWageFullName in node.ChildNodes)
								{
									if (payrollItemWageFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.PayrollItemWageFullName = payrollItemWageFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Notes.ToString()))
							{
								timeEntryList.Notes = node.InnerText;
							}


							if (node.Name.Equals(QBTimeEntry.BillableStatus.ToString()))
							{
								timeEntryList.BillableStatus = node.InnerText;
							}

							// Each distinct item name triggers one price query per call; repeats
							// reuse the cached string.
							if (!string.IsNullOrEmpty(timeEntryList.ItemServiceFullName))
							{
								string strItemPrice = string.Empty;
								if (!hashItemPrice.ContainsKey(timeEntryList.ItemServiceFullName))
								{
									strItemPrice = QBCommonUtilities.GetPriceFromItemSerivceQuery(QBFileName, timeEntryList.ItemServiceFullName);
									hashItemPrice.Add(timeEntryList.ItemServiceFullName, strItemPrice);
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);

								}
								else
								{
									strItemPrice = hashItemPrice[timeEntryList.ItemServiceFullName].ToString();
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);
								}
							}
						}
						Add(timeEntryList);
					}
					else
					{
						return null;
					}
				}
				xmldoc.RemoveAll();
			}
			// Returns this instance with the appended records.
			return this;

		}

		/// <summary>
		/// ModifiedGetListFromQuickBook overload with a DateTime start and a string end and no
		/// entity filter; parsing is unchanged.
		/// </summary>
		public Collection<TimeEntryList> ModifiedpopulateTimeEntryList(string QBFileName, DateTime fromDate, string toDate)
		{
			string strResult = string.Empty;
			strResult = QBCommonUtilities.ModifiedGetListFromQuickBook("TimeTrackingQueryRq", QBFileName, fromDate, toDate);
			TimeEntryList timeEntryList;

			// Fails on the next line if the TransactionImporter form is not open.
			TransactionImporter.TransactionImporter st = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
			BackgroundWorker bgWorker = st.backgroundWorkerQBItemLoader;

			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			string country = string.Empty;
			country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
			// Skips parsing when the response is empty.
			if (strResult != string.Empty)
			{
				xmldoc.LoadXml(strResult);
				XmlFileData = strResult;
				Hashtable hashItemPrice = new Hashtable();
				XmlNodeList converterReturns = xmldoc.GetElementsByTagName(QBTimeEntry.TimeTrackingRet.ToString());
				foreach (XmlNode converterReturn in converterReturns)
				{
					// Null is returned on cancellation, leaving the partial results in place.
					if (!bgWorker.CancellationPending)
					{
						timeEntryList = new TimeEntryList();
						foreach (XmlNode node in converterReturn.ChildNodes)
						{
							if (node.Name.Equals(QBTimeEntry.TxnID.ToString()))
							{
								timeEntryList.TxnID = node.InnerText;
							}
							if (node.Name.Equals(QBTimeEntry.TxnNumber.ToString()))
							{
								timeEntryList.TxnNumber = node.InnerText;
							}

							if (node.Name.Equals(QBTimeEntry.TxnDate.ToString()))
							{
								try
								{
									System.DateTime timeEntryEdited = System.Convert.ToDateTime(node.InnerText);
									if (country == "United States")
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("MM/dd/yyyy");
									}
									else
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("dd/MM/yyyy");
									}
								}
								catch
								{
									timeEntryList.TxnDate = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.EntityRef.ToString()))
							{
								foreach (XmlNode entity in node.ChildNodes)
								{
									if (entity.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.EntityFullName = entity.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.CustomerRef.ToString()))
							{
								foreach (XmlNode customer in node.ChildNodes)
								{
									if (customer.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.CustomerFullName = customer.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.ItemServiceRef.ToString()))
							{
								foreach (XmlNode itemService in node.ChildNodes)
								{
									if (itemService.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ItemServiceFullName = itemService.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Duration.ToString()))
							{
								try
								{
									string[] delimiters = new string[] { "PT", "H", "M" };
									string[] words = node.InnerText.Split(delimiters, StringSplitOptions.None);
									// PT10H0M gives 600 / 60 = 10, which prints as "10" and
									// becomes "10.0" below.
									Decimal duration = ((Convert.ToDecimal(words[1]) * 60) + Convert.ToDecimal(words[2])) / 60;
									string strDuration = Convert.ToString(duration, CultureInfo.InvariantCulture);
									if (!strDuration.Contains("."))
									{
										timeEntryList.Duration = strDuration + ".0";
									}
									else
									{
										timeEntryList.Duration = strDuration;
									}
								}
								catch
								{
									timeEntryList.Duration = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.ClassRef.ToString()))
							{
								foreach (XmlNode classFullName in node.ChildNodes)
								{
									if (classFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ClassFullName = classFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.PayrollItemWageRef.ToString()))
							{
								foreach (XmlNode payrollItemWageFullName in node.ChildNodes)
								{
									if (payrollItemWageFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.PayrollItemWageFullName = payrollItemWageFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Notes.ToString()))
							{
								timeEntryList.Notes = node.InnerText;
							}


							if (node.Name.Equals(QBTimeEntry.BillableStatus.ToString()))
							{
								timeEntryList.BillableStatus = node.InnerText;
							}

							// Both the first lookup and a cache hit parse the price with the
							// invariant culture.
							if (!string.IsNullOrEmpty(timeEntryList.ItemServiceFullName))
							{
								string strItemPrice = string.Empty;
								if (!hashItemPrice.ContainsKey(timeEntryList.ItemServiceFullName))
								{
									strItemPrice = QBCommonUtilities.GetPriceFromItemSerivceQuery(QBFileName, timeEntryList.ItemServiceFullName);
									hashItemPrice.Add(timeEntryList.ItemServiceFullName, strItemPrice);
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);

								}
								else
								{
									strItemPrice = hashItemPrice[timeEntryList.ItemServiceFullName].ToString();
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);
								}
							}
						}
						Add(timeEntryList);
					}
					else
					{
						return null;
					}
				}
				xmldoc.RemoveAll();
			}
			// Returns the accumulated collection.
			return this;

		}
		/// <summary>
		/// ModifiedGetListFromQuickBook overload with DateTime start and end and no filter; the
		/// record parse matches the others.
		/// </summary>
		public Collection<TimeEntryList> ModifiedpopulateTimeEntryList(string QBFileName, DateTime fromDate, DateTime toDate)
		{
			string strResult = string.Empty;
			strResult = QBCommonUtilities.ModifiedGetListFromQuickBook("TimeTrackingQueryRq", QBFileName, fromDate, toDate);
			TimeEntryList timeEntryList;

			// The importer form must be open; its item-loader worker supplies the cancellation
			// flag.
			TransactionImporter.TransactionImporter st = (TransactionImporter.TransactionImporter)System.Windows.Forms.Application.OpenForms["TransactionImporter"];
			BackgroundWorker bgWorker = st.backgroundWorkerQBItemLoader;

			XmlDocument xmldoc = new XmlDocument();
			xmldoc.XmlResolver = null;
			string country = string.Empty;
			country = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
			// An empty response leaves both the collection and XmlFileData unchanged.
			if (strResult != string.Empty)
			{
				xmldoc.LoadXml(strResult);
				XmlFileData = strResult;
				Hashtable hashItemPrice = new Hashtable();
				XmlNodeList converterReturns = xmldoc.GetElementsByTagName(QBTimeEntry.TimeTrackingRet.ToString());
				foreach (XmlNode converterReturn in converterReturns)
				{
					// Checked once per record; a pending cancellation returns null.
					if (!bgWorker.CancellationPending)
					{
						timeEntryList = new TimeEntryList();
						foreach (XmlNode node in converterReturn.ChildNodes)
						{
							if (node.Name.Equals(QBTimeEntry.TxnID.ToString()))
							{
								timeEntryList.TxnID = node.InnerText;
							}
							if (node.Name.Equals(QBTimeEntry.TxnNumber.ToString()))
							{
								timeEntryList.TxnNumber = node.InnerText;
							}

							if (node.Name.Equals(QBTimeEntry.TxnDate.ToString()))
							{
								try
								{
									System.DateTime timeEntryEdited = System.Convert.ToDateTime(node.InnerText);
									if (country == "United States")
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("MM/dd/yyyy");
									}
									else
									{
										timeEntryList.TxnDate = timeEntryEdited.ToString("dd/MM/yyyy");
									}
								}
								catch
								{
									timeEntryList.TxnDate = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.EntityRef.ToString()))
							{
								foreach (XmlNode entity in node.ChildNodes)
								{
									if (entity.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.EntityFullName = entity.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.CustomerRef.ToString()))
							{
								foreach (XmlNode customer in node.ChildNodes)
								{
									if (customer.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.CustomerFullName = customer.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.ItemServiceRef.ToString()))
							{
								foreach (XmlNode itemService in node.ChildNodes)
								{
									if (itemService.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ItemServiceFullName = itemService.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Duration.ToString()))
							{
								try
								{
									string[] delimiters = new string[] { "PT", "H", "M" };
									string[] words = node.InnerText.Split(delimiters, StringSplitOptions.None);
									// PT2H45M gives (120 + 45) / 60 = 2.75.
									Decimal duration = ((Convert.ToDecimal(words[1]) * 60) + Convert.ToDecimal(words[2])) / 60;
									string strDuration = Convert.ToString(duration, CultureInfo.InvariantCulture);
									if (!strDuration.Contains("."))
									{
										timeEntryList.Duration = strDuration + ".0";
									}
									else
									{
										timeEntryList.Duration = strDuration;
									}
								}
								catch
								{
									timeEntryList.Duration = node.InnerText;
								}
							}

							if (node.Name.Equals(QBTimeEntry.ClassRef.ToString()))
							{
								foreach (XmlNode classFullName in node.ChildNodes)
								{
									if (classFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.ClassFullName = classFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.PayrollItemWageRef.ToString()))
							{
								foreach (XmlNode payrollItemWageFullName in node.ChildNodes)
								{
									if (payrollItemWageFullName.Name.Equals(QBTimeEntry.FullName.ToString()))
									{
										timeEntryList.PayrollItemWageFullName = payrollItemWageFullName.InnerText;
									}
								}
							}

							if (node.Name.Equals(QBTimeEntry.Notes.ToString()))
							{
								timeEntryList.Notes = node.InnerText;
							}


							if (node.Name.Equals(QBTimeEntry.BillableStatus.ToString()))
							{
								timeEntryList.BillableStatus = node.InnerText;
							}

							// Once the item name is set, the cached price is reapplied after each
							// remaining child.
							if (!string.IsNullOrEmpty(timeEntryList.ItemServiceFullName))
							{
								string strItemPrice = string.Empty;
								if (!hashItemPrice.ContainsKey(timeEntryList.ItemServiceFullName))
								{
									strItemPrice = QBCommonUtilities.GetPriceFromItemSerivceQuery(QBFileName, timeEntryList.ItemServiceFullName);
									hashItemPrice.Add(timeEntryList.ItemServiceFullName, strItemPrice);
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);

								}
								else
								{
									strItemPrice = hashItemPrice[timeEntryList.ItemServiceFullName].ToString();
									timeEntryList.ServiceItemPrice = Convert.ToDecimal(strItemPrice, CultureInfo.InvariantCulture);
								}
							}
						}
						Add(timeEntryList);
					}
					else
					{
						return null;
					}
				}
				xmldoc.RemoveAll();
			}
			// Returns this instance with every record added so far.
			return this;

		}
		/// <summary>
		/// Returns the raw XML of the last non-empty response read by any populate method on this
		/// instance, or an empty string if there has been none.
		/// </summary>
		public string GetXmlFileData()
		{
			return XmlFileData;
		}
	}
}
