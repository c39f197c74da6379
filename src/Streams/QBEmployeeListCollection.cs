/*
 * Fetches employee records through QBCommonUtilities with an EmployeeQueryRq request, parses the
 * XML reply, and either returns distinct employee names or turns each EmployeeRet element into an
 * EmployeeList that is appended to this collection. The three PopulateEmployeeList overloads
 * differ only in the request they send: unfiltered, a DateTime range, or a DateTime start with a
 * string end. After that they map elements the same way. Each method that loads a non-empty reply
 * keeps its raw text in XmlFileData for GetXmlFileData. The four fetch methods poll the open
 * TransactionImporter form's background worker for cancellation once per employee, and nothing
 * here clears the collection between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using BriveVel;

namespace Streams
{
    /// <summary>
    /// Derives from Collection&lt;EmployeeList&gt;, so the Populate methods append records with the
    /// inherited Add and then return this same instance. Callers therefore hold a view that grows
    /// with every call, not a fresh list per call.
    /// </summary>
    public class QBEmployeeListCollection : Collection<EmployeeList>
    {
        /// <summary>
        /// Raw text of the most recent reply that loaded as XML, shared by all four fetch methods.
        /// It starts as string.Empty. Each method writes it only after LoadXml has succeeded, so a
        /// malformed reply leaves the earlier value in place.
        /// </summary>
        String XmlFileData = string.Empty;
        /// <summary>
        /// Returns the distinct Name values of the EmployeeRet elements from an unfiltered query,
        /// in first-seen order. It reads this collection's contents into nothing and adds nothing
        /// to them. An empty reply yields an empty list, not null.
        /// </summary>
        public List<String> GetAllEmployeeList(String QBFileName)
        {
            String StrRequestXML = String.Empty;
            // Uses the same unfiltered request as the single-argument PopulateEmployeeList, so
            // names come from every employee in the reply rather than from a date range.
            StrRequestXML = QBCommonUtilities.GetListFromQuickBook("EmployeeQueryRq", QBFileName);
            List<String> Temp = new List<string>();
            // Only an exactly empty string counts as no data. Any other text, even whitespace,
            // goes to LoadXml.
            if (StrRequestXML == string.Empty)
                return Temp;
            XmlDocument xmldocGetList = new XmlDocument();
            // LoadXml throws XmlException on text that is not well-formed XML. The exception
            // leaves the method before XmlFileData is touched.
            xmldocGetList.LoadXml(StrRequestXML);
            // Storing happens before the cancellation loop, so the reply is kept even if the user
            // cancels while names are being gathered.
            XmlFileData = StrRequestXML;
            // Application.OpenForms looks the form up by name and yields null when no open form
            // has that name, so the next line needs that form to be open. The cast also requires
            // that form to really be a TransactionImporter.
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bgWorker = transactionImporter.backgroundWorkerQBItemLoader;
            // GetElementsByTagName searches the whole document at any depth, so every EmployeeRet
            // counts no matter how deeply the response wraps it.
            XmlNodeList xnodelst = xmldocGetList.GetElementsByTagName(QBEmployeeList.EmployeeRet.ToString());
            
            foreach (XmlNode xnode in xnodelst)
            {
                // Cancellation is checked once per employee. When it is pending, the loop keeps
                // iterating but adds nothing, so the method returns the names gathered so far.
                // That is a partial list, whereas the Populate methods return null in the same
                // case.
                if (!bgWorker.CancellationPending)
                {
                    // Only direct children of EmployeeRet are scanned, so a Name element nested
                    // inside some child block is not collected.
                    foreach (XmlNode xchildNode in xnode.ChildNodes)
                    {
                        if (xchildNode.Name.Equals(QBEmployeeList.Name.ToString()))
                        {
                            // List.Contains uses the default ordinal, case-sensitive string
                            // comparison, so "Emp1" and "emp1" are both kept while a second "Emp1"
                            // is skipped. The linear check makes gathering quadratic in the number
                            // of distinct names.
                            if (!Temp.Contains(xchildNode.InnerText))
                                Temp.Add(xchildNode.InnerText);
                        }
                    }
                }
            }
            return Temp;
        }

        /// <summary>
        /// Builds one EmployeeList per EmployeeRet from a date-filtered query and appends each one
        /// to this collection, then returns the collection itself. The range end is a string, so
        /// its format is whatever the caller passes. If cancellation is seen, the method returns
        /// null, but the records already added stay in the collection.
        /// </summary>
        public Collection<EmployeeList> PopulateEmployeeList(String QBFileName, DateTime FromDate, string ToDate)
        {
            string StrRequestXML = string.Empty;

            // FromDate and the string ToDate go unchanged to GetListFromQuickBookByDate. How the
            // range filters employees is decided inside that helper.
            StrRequestXML = QBCommonUtilities.GetListFromQuickBookByDate("EmployeeQueryRq", QBFileName, FromDate, ToDate);
            EmployeeList EmpList;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bgWorker = transactionImporter.backgroundWorkerQBItemLoader;
            // j is the slot index into DataExtName and DataExtValue for the employee being built.
            // It is reset at the top of each EmployeeRet, so every record's custom fields start at
            // slot 0.
            int j = 0;
            XmlDocument xmldocGetList = new XmlDocument();
            string CountryName = string.Empty;
            // Read once per call, so every date in one reply is formatted in the same day and
            // month order even if the region changes while the loop runs.
            CountryName = RegionInfo.CurrentRegion.EnglishName;
          
            // An empty reply skips parsing entirely and returns the collection as it was. That can
            // still include records from earlier calls.
            if (StrRequestXML != string.Empty)
            {
                // A malformed reply throws here, before any record from it is added and before
                // XmlFileData changes.
                xmldocGetList.LoadXml(StrRequestXML);

                XmlFileData = StrRequestXML;
                #region " Building Collection "
                // EmployeeRet elements are visited in document order, so records are appended in
                // the same order the reply lists them.
                XmlNodeList xnodelst = xmldocGetList.GetElementsByTagName(QBEmployeeList.EmployeeRet.ToString());
				foreach (XmlNode xnode in xnodelst)
				{ 
                    j = 0;
                    // Checked before each record is started. When pending, the method returns null
                    // at once, and the records added for earlier EmployeeRet elements remain in
                    // this collection. A caller that ignores the null can still read that partial
                    // set.
                    if (!bgWorker.CancellationPending)
                    {
                        // A new object per employee, so a field missing from one EmployeeRet keeps
                        // whatever EmployeeList gives it initially rather than the previous
                        // employee's value.
                        EmpList = new EmployeeList();
                        // Each direct child is tested against every known element name with
                        // independent if statements, and a name that matches none is ignored. If a
                        // child name appears twice, the later element overwrites the earlier
                        // value.
                        foreach (XmlNode xchildNode in xnode.ChildNodes)
						{
                            // Only slot 0 of the indexed ListID member is written. Other slots are
                            // left as EmployeeList sets them.
                            if (xchildNode.Name.Equals(QBEmployeeList.ListID.ToString()))
                                EmpList.ListID[0] = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Name.ToString()))
                                EmpList.Name = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.IsActive.ToString()))
                                EmpList.IsActive = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Salutation.ToString()))
                                EmpList.Salutation = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.FirstName.ToString()))
                                EmpList.FirstName = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.MiddleName.ToString()))
                                EmpList.MiddleName = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.LastName.ToString()))
                                EmpList.LastName = xchildNode.InnerText;
                            // Address parts are matched only one level down inside this block. For
                            // example, City is never tested among the direct children of
                            // EmployeeRet.
                            if (xchildNode.Name.Equals(QBEmployeeList.EmployeeAddress.ToString()))
                            {
                                foreach (XmlNode xchildNode1 in xchildNode.ChildNodes)
                                {
                                    if (xchildNode1.Name.Equals(QBEmployeeList.Addr1.ToString()))
                                        EmpList.Addr1 = xchildNode1.InnerText;
                                    if (xchildNode1.Name.Equals(QBEmployeeList.Addr2.ToString()))
                                        EmpList.Addr2 = xchildNode1.InnerText;
                                    if (xchildNode1.Name.Equals(QBEmployeeList.City.ToString()))
                                        EmpList.City = xchildNode1.InnerText;
                                    if (xchildNode1.Name.Equals(QBEmployeeList.State.ToString()))
                                        EmpList.State = xchildNode1.InnerText;
                                    if (xchildNode1.Name.Equals(QBEmployeeList.PostalCode.ToString()))
                                        EmpList.PostalCode = xchildNode1.InnerText;
                                }
                            }
                            if (xchildNode.Name.Equals(QBEmployeeList.PrintAs.ToString()))
                                EmpList.PrintAs = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Phone.ToString()))
                                EmpList.Phone = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Mobile.ToString()))
                                EmpList.Mobile = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Pager.ToString()))
                                EmpList.Pager = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.PagerPin.ToString()))
                                EmpList.PagerPin = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.AltPhone.ToString()))
                                EmpList.AltPhone = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Fax.ToString()))
                                EmpList.Fax = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.SSN.ToString()))
                                EmpList.SSN = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Email.ToString()))
                                EmpList.Email = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.EmployeeType.ToString()))
                                EmpList.EmployeeType = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Gender.ToString()))
                                EmpList.Gender = xchildNode.InnerText;
                            // USED TO CONVERT THE DATE TIME CRITERIA BASED ON COUNTRY..
                            if (xchildNode.Name.Equals(QBEmployeeList.HiredDate.ToString()))
                            {
                                // Convert.ToDateTime parses with the current culture. A reply
                                // value in ISO form such as 2015-03-07 reads the same in every
                                // culture, while a slashed value would be read by the local day
                                // and month order.
                                try
                                {
                                    DateTime ConvertedDate = Convert.ToDateTime(xchildNode.InnerText);
                                    // Only the exact English name "United States" selects
                                    // month-first. Every other region gets day-first. Example:
                                    // 2015-03-07 becomes 03/07/2015 for "United States" and
                                    // 07/03/2015 otherwise.
                                    if (CountryName == "United States")
                                    {
                                        EmpList.HiredDate = ConvertedDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        // In a custom format the / stands for the current
                                        // culture's date separator, so the output can differ from
                                        // the pattern's look. Under a culture whose separator is a
                                        // dot, 2015-03-07 becomes 07.03.2015. The time of day is
                                        // dropped in both branches.
                                        EmpList.HiredDate = ConvertedDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Any conversion failure, such as a FormatException for text
                                    // that is not a date or is empty, stores the element text
                                    // unchanged. So the field is set whenever the element is
                                    // present.
                                    EmpList.HiredDate = xchildNode.InnerText;
                                }

                            }

                            // Follows the same parse, region-dependent format and raw-text
                            // fallback as HiredDate.
                            if (xchildNode.Name.Equals(QBEmployeeList.ReleasedDate.ToString()))
                            {
                                try
                                {
                                    DateTime ConvertedDate = Convert.ToDateTime(xchildNode.InnerText);
                                    if (CountryName == "United States")
                                    {
                                        EmpList.ReleasedDate = ConvertedDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        EmpList.ReleasedDate = ConvertedDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    EmpList.ReleasedDate = xchildNode.InnerText;
                                }

                            }
                            // The same conversion rules again. These three dates are the only
                            // values in a record that are reformatted.
                            if (xchildNode.Name.Equals(QBEmployeeList.BirthDate.ToString()))
                            {
                                try
                                {
                                    DateTime ConvertedDate = Convert.ToDateTime(xchildNode.InnerText);
                                    if (CountryName == "United States")
                                    {
                                        EmpList.BirthDate = ConvertedDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        EmpList.BirthDate = ConvertedDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    EmpList.BirthDate = xchildNode.InnerText;
                                }
                            }
                            if (xchildNode.Name.Equals(QBEmployeeList.AccountNumber.ToString()))
                                EmpList.AccountNumber = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Notes.ToString()))
                                EmpList.Notes = xchildNode.InnerText;
                            // Only FullName is taken from the billing rate reference. Any other
                            // child of BillingRateRef is ignored.
                            if (xchildNode.Name.Equals(QBEmployeeList.BillingRateRef.ToString()))
                            {
                                foreach (XmlNode xchildNode1 in xchildNode.ChildNodes)
                                {
                                    if (xchildNode1.Name.Equals(QBEmployeeList.FullName.ToString()))
                                    {
                                        EmpList.BillingRateFullName = xchildNode1.InnerText;
                                    }
                                }
                            }
                            // Payroll data is nested one to three levels below
                            // EmployeePayrollInfo, and the FullName element name recurs at
                            // different depths. The enclosing block, not the element name, decides
                            // whether a FullName goes to ClassFullName or PayrollItemWageFullName.
                            if (xchildNode.Name.Equals(QBEmployeeList.EmployeePayrollInfo.ToString()))
                            {
                                foreach (XmlNode xchildNode1 in xchildNode.ChildNodes)
                                {
                                    if (xchildNode1.Name.Equals(QBEmployeeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode xchildNode2 in xchildNode1.ChildNodes)
                                        {
                                            if (xchildNode2.Name.Equals(QBEmployeeList.FullName.ToString()))
                                            {
                                                EmpList.ClassFullName = xchildNode2.InnerText;
                                            }
                                        }
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.PayPeriod.ToString()))
                                    {
                                        EmpList.PayPeriod = xchildNode1.InnerText;
                                    }
                                    // The field is a single string overwritten on each match. If
                                    // Earnings holds two PayrollItemWageRef entries, only the
                                    // FullName of the second survives.
                                    if (xchildNode1.Name.Equals(QBEmployeeList.Earnings.ToString()))
                                    {
                                        foreach (XmlNode xchildNode2 in xchildNode1.ChildNodes)
                                        {
                                            if (xchildNode2.Name.Equals(QBEmployeeList.PayrollItemWageRef.ToString()))
                                            {
                                                foreach (XmlNode xchildNode3 in xchildNode2.ChildNodes)
                                                {
                                                    if (xchildNode3.Name.Equals(QBEmployeeList.FullName.ToString()))
                                                    {
                                                        EmpList.PayrollItemWageFullName = xchildNode3.InnerText;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if(xchildNode1.Name.Equals(QBEmployeeList.ClearEarnings.ToString()))
                                    {
                                        EmpList.ClearEarnings = xchildNode1.InnerText;                                        
                                    }
                                    // Rate is the only payroll value turned into a number. Every
                                    // other payroll field keeps the raw element text.
                                    if (xchildNode1.Name.Equals(QBEmployeeList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // Converted with the invariant culture's number format.
                                            // If conversion fails, Rate keeps its previous value
                                            // and the record is still added.
                                            EmpList.Rate = System.Convert.ToDecimal(xchildNode1.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.IsUsingTimeDataToCreatePaychecks.ToString()))
                                    {
                                        EmpList.IsUsingTimeDataToCreatePaychecks = xchildNode1.InnerText;                                        
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.UseTimeDataToCreatePaychecks.ToString()))
                                    {
                                        EmpList.UseTimeDataToCreatePaychecks = xchildNode1.InnerText;                                                                                
                                    }
                                    // Sick and vacation blocks share child element names, so the
                                    // enclosing block decides which group of fields receives each
                                    // value. AccrualStartDate stays raw text here and does not get
                                    // the region-based date formatting.
                                    if (xchildNode1.Name.Equals(QBEmployeeList.SickHours.ToString()))
                                    {
                                        foreach (XmlNode xchildNode2 in xchildNode1.ChildNodes)
                                        {
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursAvailable.ToString()))
                                                EmpList.SickHoursAvailable = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.AccrualPeriod.ToString()))
                                                EmpList.SickAccrualPeriod = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursAccrued.ToString()))
                                                EmpList.SickHoursAccrued = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.MaximumHours.ToString()))
                                                EmpList.SickMaximumHours = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.IsResettingHoursEachNewYear.ToString()))
                                                EmpList.SickIsResettingHoursEachNewYear = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursUsed.ToString()))
                                                EmpList.SickHoursUsed = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.AccrualStartDate.ToString()))
                                                EmpList.SickAccrualStartDate = xchildNode2.InnerText;
                                        }
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.VacationHours.ToString()))
                                    {
                                        foreach (XmlNode xchildNode2 in xchildNode1.ChildNodes)
                                        {
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursAvailable.ToString()))
                                                EmpList.VacationHoursAvailable = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.AccrualPeriod.ToString()))
                                                EmpList.VacationAccrualPeriod = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursAccrued.ToString()))
                                                EmpList.VacationHoursAccrued = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.MaximumHours.ToString()))
                                                EmpList.VacationMaximumHours = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.IsResettingHoursEachNewYear.ToString()))
                                                EmpList.VacationIsResettingHoursEachNewYear = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursUsed.ToString()))
                                                EmpList.VacationHoursUsed = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.AccrualStartDate.ToString()))
                                                EmpList.VacationAccrualStartDate = xchildNode2.InnerText;
                                        }
                                    }
                                }
                            }
                            if (xchildNode.Name.Equals(QBEmployeeList.ExternalGUID.ToString()))
                                EmpList.ExternalGUID = xchildNode.InnerText;
                            // The element name to match comes from QBXmlCustomerList rather than
                            // QBEmployeeList, so that type's member text decides which child is
                            // treated as custom data.
                            if (xchildNode.Name.Equals(QBXmlCustomerList.DataExtRet.ToString()))
                            {
                                // SelectSingleNode returns null when the child is absent, so this
                                // read relies on every DataExtRet having a DataExtName child. A
                                // present but empty name stores nothing for this entry.
                                if (!string.IsNullOrEmpty(xchildNode.SelectSingleNode(@"./DataExtName").InnerText))
                                {
                                    EmpList.DataExtName[j] = xchildNode.SelectSingleNode(@"./DataExtName").InnerText;
                                    // A value is stored only when both the name and the value are
                                    // non-empty. A named entry with an empty value keeps its
                                    // DataExtValue slot as initialized.
                                    if (!string.IsNullOrEmpty(xchildNode.SelectSingleNode(@"./DataExtValue").InnerText))
                                    {
                                        EmpList.DataExtValue[j] = xchildNode.SelectSingleNode(@"./DataExtValue").InnerText;
                                    }
                                }
                                // j advances for every DataExtRet, even when nothing was stored,
                                // so slot numbers follow element order. For example, three entries
                                // whose second name is empty fill slots 0 and 2 and leave slot 1
                                // untouched.
                                j++;
                            }
                        }
                        // Appends at the end through the inherited Add. No check looks for a
                        // record with the same ListID, so running Populate twice on one instance
                        // lists each employee twice.
                        Add(EmpList);
                    }
                    else
                        return null;
                }
                #endregion
                // RemoveAll drops the parsed nodes once the records are built. The reply text
                // itself is still held in XmlFileData.
                xmldocGetList.RemoveAll();
            }
            // The same instance is returned, so the result includes any records left by earlier
            // calls on this object.
            return this;
            
        }
        /// <summary>
        /// Overloaded Function
        /// </summary>
        /// <param name="QBFileName"></param>
        /// <returns></returns>
        public Collection<EmployeeList> PopulateEmployeeList(String QBFileName)
        {
            // This unfiltered variant fetches with GetListFromQuickBook, the same request
            // GetAllEmployeeList sends. It then builds full records by the same element rules as
            // the date-range overload above.
            string StrRequestXML = string.Empty;

            StrRequestXML = QBCommonUtilities.GetListFromQuickBook("EmployeeQueryRq", QBFileName);
            EmployeeList EmpList;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bgWorker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument xmldocGetList = new XmlDocument();
            int j = 0;
            string CountryName = string.Empty;
            // The region name is captured before the reply is parsed. All HiredDate, ReleasedDate
            // and BirthDate values in this call use that one value.
            CountryName = RegionInfo.CurrentRegion.EnglishName;
            if (StrRequestXML != string.Empty)
            {
                xmldocGetList.LoadXml(StrRequestXML);
                // Set before any record is built, so even a call that ends by returning null after
                // cancellation has already replaced XmlFileData with this reply.
                XmlFileData = StrRequestXML;
                #region " Building Collection "
                XmlNodeList xnodelst = xmldocGetList.GetElementsByTagName(QBEmployeeList.EmployeeRet.ToString());

                foreach (XmlNode xnode in xnodelst)
                {
                    j = 0;
                    // The check sits only at the top of each iteration. Cancellation therefore
                    // never stops an employee midway; a record that has been started is always
                    // finished and added.
                    if (!bgWorker.CancellationPending)
                    {
                        EmpList = new EmployeeList();
                        foreach (XmlNode xchildNode in xnode.ChildNodes)
                        {
                            if (xchildNode.Name.Equals(QBEmployeeList.ListID.ToString()))
                                EmpList.ListID[0] = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Name.ToString()))
                                EmpList.Name = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.IsActive.ToString()))
                                EmpList.IsActive = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Salutation.ToString()))
                                EmpList.Salutation = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.FirstName.ToString()))
                                EmpList.FirstName = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.MiddleName.ToString()))
                                EmpList.MiddleName = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.LastName.ToString()))
                                EmpList.LastName = xchildNode.InnerText;
                            // Only the five address parts below are read. Any other child of
                            // EmployeeAddress is skipped without error.
                            if (xchildNode.Name.Equals(QBEmployeeList.EmployeeAddress.ToString()))
                            {
                                foreach (XmlNode xchildNode1 in xchildNode.ChildNodes)
                                {
                                    if (xchildNode1.Name.Equals(QBEmployeeList.Addr1.ToString()))
                                        EmpList.Addr1 = xchildNode1.InnerText;
                                    if (xchildNode1.Name.Equals(QBEmployeeList.Addr2.ToString()))
                                        EmpList.Addr2 = xchildNode1.InnerText;
                                    if (xchildNode1.Name.Equals(QBEmployeeList.City.ToString()))
                                        EmpList.City = xchildNode1.InnerText;
                                    if (xchildNode1.Name.Equals(QBEmployeeList.State.ToString()))
                                        EmpList.State = xchildNode1.InnerText;
                                    if (xchildNode1.Name.Equals(QBEmployeeList.PostalCode.ToString()))
                                        EmpList.PostalCode = xchildNode1.InnerText;
                                }
                            }
                            if (xchildNode.Name.Equals(QBEmployeeList.PrintAs.ToString()))
                                EmpList.PrintAs = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Phone.ToString()))
                                EmpList.Phone = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Mobile.ToString()))
                                EmpList.Mobile = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Pager.ToString()))
                                EmpList.Pager = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.PagerPin.ToString()))
                                EmpList.PagerPin = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.AltPhone.ToString()))
                                EmpList.AltPhone = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Fax.ToString()))
                                EmpList.Fax = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.SSN.ToString()))
                                EmpList.SSN = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Email.ToString()))
                                EmpList.Email = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.EmployeeType.ToString()))
                                EmpList.EmployeeType = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Gender.ToString()))
                                EmpList.Gender = xchildNode.InnerText;
                            // USED TO CONVERT THE DATE TIME CRITERIA BASED ON COUNTRY..
                            if (xchildNode.Name.Equals(QBEmployeeList.HiredDate.ToString()))
                            {
                                try
                                {
                                    // The formatted result is a string, so later code receives
                                    // text in one of two day and month orders instead of a
                                    // DateTime. Consumers must know which region produced it.
                                    DateTime ConvertedDate = Convert.ToDateTime(xchildNode.InnerText);
                                    if (CountryName == "United States")
                                    {
                                        EmpList.HiredDate = ConvertedDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        EmpList.HiredDate = ConvertedDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    EmpList.HiredDate = xchildNode.InnerText;
                                }

                            }

                            if (xchildNode.Name.Equals(QBEmployeeList.ReleasedDate.ToString()))
                            {
                                try
                                {
                                    DateTime ConvertedDate = Convert.ToDateTime(xchildNode.InnerText);
                                    if (CountryName == "United States")
                                    {
                                        EmpList.ReleasedDate = ConvertedDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        EmpList.ReleasedDate = ConvertedDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    EmpList.ReleasedDate = xchildNode.InnerText;
                                }

                            }
                            if (xchildNode.Name.Equals(QBEmployeeList.BirthDate.ToString()))
                            {
                                try
                                {
                                    DateTime ConvertedDate = Convert.ToDateTime(xchildNode.InnerText);
                                    if (CountryName == "United States")
                                    {
                                        EmpList.BirthDate = ConvertedDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        EmpList.BirthDate = ConvertedDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    EmpList.BirthDate = xchildNode.InnerText;
                                }
                            }
                            
                            if (xchildNode.Name.Equals(QBEmployeeList.AccountNumber.ToString()))
                                EmpList.AccountNumber = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Notes.ToString()))
                                EmpList.Notes = xchildNode.InnerText;
                            // As in the other overloads, the last FullName child of BillingRateRef
                            // wins when more than one is present.
                            if (xchildNode.Name.Equals(QBEmployeeList.BillingRateRef.ToString()))
                            {
                                foreach (XmlNode xchildNode1 in xchildNode.ChildNodes)
                                {
                                    if (xchildNode1.Name.Equals(QBEmployeeList.FullName.ToString()))
                                    {
                                        EmpList.BillingRateFullName = xchildNode1.InnerText;
                                    }
                                }
                            }
                            // A record without EmployeePayrollInfo leaves every payroll, sick and
                            // vacation field as EmployeeList initializes it.
                            if (xchildNode.Name.Equals(QBEmployeeList.EmployeePayrollInfo.ToString()))
                            {
                                foreach (XmlNode xchildNode1 in xchildNode.ChildNodes)
                                {
                                    if (xchildNode1.Name.Equals(QBEmployeeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode xchildNode2 in xchildNode1.ChildNodes)
                                        {
                                            if (xchildNode2.Name.Equals(QBEmployeeList.FullName.ToString()))
                                            {
                                                EmpList.ClassFullName = xchildNode2.InnerText;
                                            }
                                        }
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.PayPeriod.ToString()))
                                    {
                                        EmpList.PayPeriod = xchildNode1.InnerText;
                                    }
                                    // PayrollItemWageRef may appear at any position among the
                                    // children of Earnings, and each one found is scanned for
                                    // FullName.
                                    if (xchildNode1.Name.Equals(QBEmployeeList.Earnings.ToString()))
                                    {
                                        foreach (XmlNode xchildNode2 in xchildNode1.ChildNodes)
                                        {
                                            if (xchildNode2.Name.Equals(QBEmployeeList.PayrollItemWageRef.ToString()))
                                            {
                                                foreach (XmlNode xchildNode3 in xchildNode2.ChildNodes)
                                                {
                                                    if (xchildNode3.Name.Equals(QBEmployeeList.FullName.ToString()))
                                                    {
                                                        EmpList.PayrollItemWageFullName = xchildNode3.InnerText;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.ClearEarnings.ToString()))
                                    {
                                        EmpList.ClearEarnings = xchildNode1.InnerText;
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // The invariant format reads a dot as the decimal mark
                                            // under every current culture. For example, "15.75"
                                            // becomes 15.75m even when the local culture writes
                                            // decimals with a comma.
                                            EmpList.Rate = System.Convert.ToDecimal(xchildNode1.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.IsUsingTimeDataToCreatePaychecks.ToString()))
                                    {
                                        EmpList.IsUsingTimeDataToCreatePaychecks = xchildNode1.InnerText;
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.UseTimeDataToCreatePaychecks.ToString()))
                                    {
                                        EmpList.UseTimeDataToCreatePaychecks = xchildNode1.InnerText;
                                    }
                                    // Sick-hour values stay exactly as the reply wrote them, with
                                    // no numeric or date conversion.
                                    if (xchildNode1.Name.Equals(QBEmployeeList.SickHours.ToString()))
                                    {
                                        foreach (XmlNode xchildNode2 in xchildNode1.ChildNodes)
                                        {
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursAvailable.ToString()))
                                                EmpList.SickHoursAvailable = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.AccrualPeriod.ToString()))
                                                EmpList.SickAccrualPeriod = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursAccrued.ToString()))
                                                EmpList.SickHoursAccrued = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.MaximumHours.ToString()))
                                                EmpList.SickMaximumHours = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.IsResettingHoursEachNewYear.ToString()))
                                                EmpList.SickIsResettingHoursEachNewYear = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursUsed.ToString()))
                                                EmpList.SickHoursUsed = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.AccrualStartDate.ToString()))
                                                EmpList.SickAccrualStartDate = xchildNode2.InnerText;
                                        }
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.VacationHours.ToString()))
                                    {
                                        foreach (XmlNode xchildNode2 in xchildNode1.ChildNodes)
                                        {
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursAvailable.ToString()))
                                                EmpList.VacationHoursAvailable = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.AccrualPeriod.ToString()))
                                                EmpList.VacationAccrualPeriod = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursAccrued.ToString()))
                                                EmpList.VacationHoursAccrued = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.MaximumHours.ToString()))
                                                EmpList.VacationMaximumHours = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.IsResettingHoursEachNewYear.ToString()))
                                                EmpList.VacationIsResettingHoursEachNewYear = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursUsed.ToString()))
                                                EmpList.VacationHoursUsed = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.AccrualStartDate.ToString()))
                                                EmpList.VacationAccrualStartDate = xchildNode2.InnerText;
                                        }
                                    }
                                }
                            }
                            if (xchildNode.Name.Equals(QBEmployeeList.ExternalGUID.ToString()))
                                EmpList.ExternalGUID = xchildNode.InnerText;
                            // Custom data rows are matched only as direct children of EmployeeRet.
                            // Rows nested anywhere else are not read.
                            if (xchildNode.Name.Equals(QBXmlCustomerList.DataExtRet.ToString()))
                            {
                                if (!string.IsNullOrEmpty(xchildNode.SelectSingleNode(@"./DataExtName").InnerText))
                                {
                                    EmpList.DataExtName[j] = xchildNode.SelectSingleNode(@"./DataExtName").InnerText;
                                    if (!string.IsNullOrEmpty(xchildNode.SelectSingleNode(@"./DataExtValue").InnerText))
                                    {
                                        EmpList.DataExtValue[j] = xchildNode.SelectSingleNode(@"./DataExtValue").InnerText;
                                    }
                                }
                                // Because the counter is per employee, a record with four custom
                                // entries uses slots 0 through 3 regardless of how many entries
                                // the previous employee had.
                                j++;
                            }
                        }
                        // Records come out in reply order, appended after whatever the collection
                        // already held.
                        Add(EmpList);
                    }
                    else
                        return null;
                }
                #endregion
                // After the loop the document is emptied. If the loop exits by returning null,
                // this line does not run.
                xmldocGetList.RemoveAll();
            }
            return this;
            
        }

        /// <summary>
        /// Overloaded Function
        /// </summary>
        /// <param name="QBFileName"></param>
        /// <returns></returns>
        public Collection<EmployeeList> PopulateEmployeeList(String QBFileName, DateTime FromDate, DateTime ToDate)
        {
            // This overload is identical to the first one except that ToDate is a DateTime. C#
            // picks between the two date overloads by the compile-time type of the last argument:
            // a DateTime variable lands here, a string in the first.
            string StrRequestXML = string.Empty;

            // Both range ends are typed values here, so their conversion into the request is left
            // to GetListFromQuickBookByDate.
            StrRequestXML = QBCommonUtilities.GetListFromQuickBookByDate("EmployeeQueryRq", QBFileName, FromDate, ToDate);
            EmployeeList EmpList;
            TransactionImporter.TransactionImporter transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker bgWorker = transactionImporter.backgroundWorkerQBItemLoader;
            XmlDocument xmldocGetList = new XmlDocument();
            // Declared once but reset for each employee inside the loop, so a single counter
            // serves every record.
            int j = 0;
            string CountryName = string.Empty;
            CountryName = RegionInfo.CurrentRegion.EnglishName;
            if (StrRequestXML != string.Empty)
            {
                xmldocGetList.LoadXml(StrRequestXML);

                XmlFileData = StrRequestXML;
                #region " Building Collection "
                XmlNodeList xnodelst = xmldocGetList.GetElementsByTagName(QBEmployeeList.EmployeeRet.ToString());
                // An empty node list, meaning a reply with no EmployeeRet at all, adds nothing and
                // still returns the collection.
                foreach (XmlNode xnode in xnodelst)
                {
                    j = 0;
                    // A null return means the user cancelled. Anything appended before that point
                    // is still in this collection.
                    if (!bgWorker.CancellationPending)
                    {
                        EmpList = new EmployeeList();
                        // Child order within an EmployeeRet does not matter. Each child is matched
                        // by name wherever it appears among its siblings.
                        foreach (XmlNode xchildNode in xnode.ChildNodes)
                        {
                            if (xchildNode.Name.Equals(QBEmployeeList.ListID.ToString()))
                                EmpList.ListID[0] = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Name.ToString()))
                                EmpList.Name = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.IsActive.ToString()))
                                EmpList.IsActive = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Salutation.ToString()))
                                EmpList.Salutation = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.FirstName.ToString()))
                                EmpList.FirstName = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.MiddleName.ToString()))
                                EmpList.MiddleName = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.LastName.ToString()))
                                EmpList.LastName = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.EmployeeAddress.ToString()))
                            {
                                foreach (XmlNode xchildNode1 in xchildNode.ChildNodes)
                                {
                                    if (xchildNode1.Name.Equals(QBEmployeeList.Addr1.ToString()))
                                        EmpList.Addr1 = xchildNode1.InnerText;
                                    if (xchildNode1.Name.Equals(QBEmployeeList.Addr2.ToString()))
                                        EmpList.Addr2 = xchildNode1.InnerText;
                                    if (xchildNode1.Name.Equals(QBEmployeeList.City.ToString()))
                                        EmpList.City = xchildNode1.InnerText;
                                    if (xchildNode1.Name.Equals(QBEmployeeList.State.ToString()))
                                        EmpList.State = xchildNode1.InnerText;
                                    if (xchildNode1.Name.Equals(QBEmployeeList.PostalCode.ToString()))
                                        EmpList.PostalCode = xchildNode1.InnerText;
                                }
                            }
                            if (xchildNode.Name.Equals(QBEmployeeList.PrintAs.ToString()))
                                EmpList.PrintAs = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Phone.ToString()))
                                EmpList.Phone = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Mobile.ToString()))
                                EmpList.Mobile = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Pager.ToString()))
                                EmpList.Pager = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.PagerPin.ToString()))
                                EmpList.PagerPin = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.AltPhone.ToString()))
                                EmpList.AltPhone = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Fax.ToString()))
                                EmpList.Fax = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.SSN.ToString()))
                                EmpList.SSN = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Email.ToString()))
                                EmpList.Email = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.EmployeeType.ToString()))
                                EmpList.EmployeeType = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Gender.ToString()))
                                EmpList.Gender = xchildNode.InnerText;
                            // USED TO CONVERT THE DATE TIME CRITERIA BASED ON COUNTRY..
                            if (xchildNode.Name.Equals(QBEmployeeList.HiredDate.ToString()))
                            {
                                try
                                {
                                    // A value that fails to parse falls through to the catch and
                                    // is stored verbatim, so one bad date never prevents the
                                    // record from being added.
                                    DateTime ConvertedDate = Convert.ToDateTime(xchildNode.InnerText);
                                    if (CountryName == "United States")
                                    {
                                        EmpList.HiredDate = ConvertedDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        EmpList.HiredDate = ConvertedDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    EmpList.HiredDate = xchildNode.InnerText;
                                }

                            }

                            if (xchildNode.Name.Equals(QBEmployeeList.ReleasedDate.ToString()))
                            {
                                try
                                {
                                    DateTime ConvertedDate = Convert.ToDateTime(xchildNode.InnerText);
                                    if (CountryName == "United States")
                                    {
                                        EmpList.ReleasedDate = ConvertedDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        EmpList.ReleasedDate = ConvertedDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    EmpList.ReleasedDate = xchildNode.InnerText;
                                }

                            }
                            if (xchildNode.Name.Equals(QBEmployeeList.BirthDate.ToString()))
                            {
                                try
                                {
                                    DateTime ConvertedDate = Convert.ToDateTime(xchildNode.InnerText);
                                    if (CountryName == "United States")
                                    {
                                        EmpList.BirthDate = ConvertedDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        EmpList.BirthDate = ConvertedDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    EmpList.BirthDate = xchildNode.InnerText;
                                }
                            }
                            if (xchildNode.Name.Equals(QBEmployeeList.AccountNumber.ToString()))
                                EmpList.AccountNumber = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.Notes.ToString()))
                                EmpList.Notes = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBEmployeeList.BillingRateRef.ToString()))
                            {
                                foreach (XmlNode xchildNode1 in xchildNode.ChildNodes)
                                {
                                    if (xchildNode1.Name.Equals(QBEmployeeList.FullName.ToString()))
                                    {
                                        EmpList.BillingRateFullName = xchildNode1.InnerText;
                                    }
                                }
                            }
                            // The nested payroll loops read only the element names listed. Unknown
                            // children at any level are ignored rather than rejected.
                            if (xchildNode.Name.Equals(QBEmployeeList.EmployeePayrollInfo.ToString()))
                            {
                                foreach (XmlNode xchildNode1 in xchildNode.ChildNodes)
                                {
                                    if (xchildNode1.Name.Equals(QBEmployeeList.ClassRef.ToString()))
                                    {
                                        foreach (XmlNode xchildNode2 in xchildNode1.ChildNodes)
                                        {
                                            if (xchildNode2.Name.Equals(QBEmployeeList.FullName.ToString()))
                                            {
                                                EmpList.ClassFullName = xchildNode2.InnerText;
                                            }
                                        }
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.PayPeriod.ToString()))
                                    {
                                        EmpList.PayPeriod = xchildNode1.InnerText;
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.Earnings.ToString()))
                                    {
                                        foreach (XmlNode xchildNode2 in xchildNode1.ChildNodes)
                                        {
                                            if (xchildNode2.Name.Equals(QBEmployeeList.PayrollItemWageRef.ToString()))
                                            {
                                                foreach (XmlNode xchildNode3 in xchildNode2.ChildNodes)
                                                {
                                                    if (xchildNode3.Name.Equals(QBEmployeeList.FullName.ToString()))
                                                    {
                                                        EmpList.PayrollItemWageFullName = xchildNode3.InnerText;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.ClearEarnings.ToString()))
                                    {
                                        EmpList.ClearEarnings = xchildNode1.InnerText;
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.Rate.ToString()))
                                    {
                                        try
                                        {
                                            // On a conversion failure the empty catch leaves Rate
                                            // unchanged and parsing continues with the next
                                            // payroll child.
                                            EmpList.Rate = System.Convert.ToDecimal(xchildNode1.InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.IsUsingTimeDataToCreatePaychecks.ToString()))
                                    {
                                        EmpList.IsUsingTimeDataToCreatePaychecks = xchildNode1.InnerText;
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.UseTimeDataToCreatePaychecks.ToString()))
                                    {
                                        EmpList.UseTimeDataToCreatePaychecks = xchildNode1.InnerText;
                                    }
                                    if (xchildNode1.Name.Equals(QBEmployeeList.SickHours.ToString()))
                                    {
                                        foreach (XmlNode xchildNode2 in xchildNode1.ChildNodes)
                                        {
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursAvailable.ToString()))
                                                EmpList.SickHoursAvailable = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.AccrualPeriod.ToString()))
                                                EmpList.SickAccrualPeriod = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursAccrued.ToString()))
                                                EmpList.SickHoursAccrued = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.MaximumHours.ToString()))
                                                EmpList.SickMaximumHours = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.IsResettingHoursEachNewYear.ToString()))
                                                EmpList.SickIsResettingHoursEachNewYear = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursUsed.ToString()))
                                                EmpList.SickHoursUsed = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.AccrualStartDate.ToString()))
                                                EmpList.SickAccrualStartDate = xchildNode2.InnerText;
                                        }
                                    }
                                    // Vacation values, like sick values, are overwritten by any
                                    // later element of the same name within the block.
                                    if (xchildNode1.Name.Equals(QBEmployeeList.VacationHours.ToString()))
                                    {
                                        foreach (XmlNode xchildNode2 in xchildNode1.ChildNodes)
                                        {
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursAvailable.ToString()))
                                                EmpList.VacationHoursAvailable = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.AccrualPeriod.ToString()))
                                                EmpList.VacationAccrualPeriod = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursAccrued.ToString()))
                                                EmpList.VacationHoursAccrued = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.MaximumHours.ToString()))
                                                EmpList.VacationMaximumHours = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.IsResettingHoursEachNewYear.ToString()))
                                                EmpList.VacationIsResettingHoursEachNewYear = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.HoursUsed.ToString()))
                                                EmpList.VacationHoursUsed = xchildNode2.InnerText;
                                            if (xchildNode2.Name.Equals(QBEmployeeList.AccrualStartDate.ToString()))
                                                EmpList.VacationAccrualStartDate = xchildNode2.InnerText;
                                        }
                                    }
                                }
                            }
                            if (xchildNode.Name.Equals(QBEmployeeList.ExternalGUID.ToString()))
                                EmpList.ExternalGUID = xchildNode.InnerText;
                            if (xchildNode.Name.Equals(QBXmlCustomerList.DataExtRet.ToString()))
                            {
                                // A DataExtRet whose DataExtName is empty still consumes a slot,
                                // because the counter below advances regardless.
                                if (!string.IsNullOrEmpty(xchildNode.SelectSingleNode(@"./DataExtName").InnerText))
                                {
                                    EmpList.DataExtName[j] = xchildNode.SelectSingleNode(@"./DataExtName").InnerText;
                                    if (!string.IsNullOrEmpty(xchildNode.SelectSingleNode(@"./DataExtValue").InnerText))
                                    {
                                        EmpList.DataExtValue[j] = xchildNode.SelectSingleNode(@"./DataExtValue").InnerText;
                                    }
                                }
                                j++;
                            }
                        }
                        // Each employee is added only after all of its children have been read, so
                        // a record never enters the collection half-built during normal parsing.
                        Add(EmpList);
                    }
                    else
                        return null;
                }
                #endregion
                // The document is cleared only on the success path, after every EmployeeRet has
                // been processed.
                xmldocGetList.RemoveAll();
            }
            // The returned reference is this collection, shared with every other Populate call on
            // the same object.
            return this;
            
        }

        /// <summary>
        /// Returns the raw reply of the most recent fetch method that loaded a non-empty response,
        /// or string.Empty if none has. A Populate call that returned null after cancellation has
        /// already stored its reply here.
        /// </summary>
        public string GetXmlFileData()
        {
            return XmlFileData;
        }
    }
}
