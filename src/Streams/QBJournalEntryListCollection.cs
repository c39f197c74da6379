/*
 * Queries journal entries through QBCommonUtilities, parses the returned XML and appends one
 * JournalEntryList per JournalEntryRet element to this collection, which each population method
 * then returns. The seven population methods differ only in which query helper they call and which
 * date or reference-number bounds they pass. The walk over the XML after the query is the same in
 * each. Each method looks up the open TransactionImporter form and polls its background worker for
 * a cancel before every entry, and returns null once a cancel is pending. The raw text of the
 * latest non-empty response is kept for GetXmlFileData. Entries accumulate across calls because
 * nothing clears the collection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Streams
{
    /// <summary>
    /// Deriving from Collection&lt;JournalEntryList&gt; lets each population method add entries
    /// with Add and hand back the instance itself. Example: calls that yield two and then three
    /// entries leave Count at five. Both calls return this same object, so a reference kept from
    /// the first call also shows the later entries. Callers that want one query's results alone
    /// need a new instance per call.
    /// </summary>
    public class QBJournalEntryListCollection : System.Collections.ObjectModel.Collection<JournalEntryList>
    {
        /// <summary>
        /// Holds the raw response text of the latest query that returned a non-empty string.
        /// GetXmlFileData is its only reader, and the population methods are its only writers. A
        /// fresh instance starts with string.Empty, so GetXmlFileData returns an empty string
        /// before any population call, or when every call so far got an empty response.
        /// </summary>
        string XmlFileData = string.Empty;
        /// <summary>
        /// Queries journal entries between two transaction dates through GetListFromQuickBook and
        /// appends one entry per JournalEntryRet in the response. Returns this when the loop ends,
        /// including when the response is empty and nothing is added. Returns null when a cancel is
        /// pending as the next entry is reached, although the entries added before that stay in
        /// this instance. Errors from the query helper, from LoadXml, from a missing
        /// TransactionImporter form or from the exchange-rate parse are not caught and reach the
        /// caller.
        /// </summary>
        public System.Collections.ObjectModel.Collection<JournalEntryList> PopulateJournalEntryList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string strRespose = string.Empty;
            // The query runs first, before the form and worker lookup below, so it has already run
            // when a missing form makes the lookup fail. The response string is the only input
            // that the parsing steps read.
            strRespose = QBCommonUtilities.GetListFromQuickBook("JournalEntryQueryRq", QBFileName, FromDate, ToDate);

            JournalEntryList ObjListJournalEntry;
            // OpenForms indexed by name yields null when no open form has that name, and casting
            // null succeeds. A missing form therefore surfaces only on the next line, as a
            // NullReferenceException. A form with that name but of another type makes this cast
            // throw InvalidCastException. The method therefore needs the TransactionImporter form
            // to be open when it is called.
            TransactionImporter.TransactionImporter TransactionImporterInstance = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker, once per entry, and nothing is
            // reported back through it. The reference is taken once, so the loop polls this same
            // worker object for the rest of the call.
            System.ComponentModel.BackgroundWorker dataLoadingBGWorker = TransactionImporterInstance.backgroundWorkerQBItemLoader;
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            string dtFormat = string.Empty;
            // The region's English name is read once per call and later compared with the literal
            // "United States" to choose the order of TxnDate. It is read even when the response
            // turns out to be empty.
            dtFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // Only the exact empty string skips parsing and leads straight to returning this
            // unchanged. Whitespace-only text is not empty, so it reaches LoadXml, which throws
            // because there is no root element.
            if (strRespose != string.Empty)
            {
                xmldoc.LoadXml(strRespose);
                // Assigned after LoadXml has succeeded and before any entry is read. Text that is
                // not well-formed never reaches the field. A response that parses keeps its place
                // here even if a cancel later returns null or the exchange-rate parse throws.
                XmlFileData = strRespose;
                // GetElementsByTagName matches by element name at any depth and in document order,
                // so every JournalEntryRet in the response becomes one entry, whatever wraps it.
                // The tag name comes from the ToString of the QBJournalEntry member. With zero
                // matches the loop body never runs, the cancel flag is never read, and this is
                // returned as it was.
                System.Xml.XmlNodeList JournalEntryNodeList = xmldoc.GetElementsByTagName(BriveVel.QBJournalEntry.JournalEntryRet.ToString());
                foreach (System.Xml.XmlNode jeNode in JournalEntryNodeList)
                {
                    // The check happens before any field of the entry is read, so an entry once
                    // begun is always finished and added. A cancel raised after the last entry has
                    // passed this check has no effect, and the method returns this normally.
                    if (!dataLoadingBGWorker.CancellationPending)
                    {
                        // Debit and credit counters restart at zero for each entry and advance
                        // independently. DLine index 0 is this entry's first debit line and CLine
                        // index 0 is its first credit line, and the two describe unrelated lines.
                        int debitLine = 0;
                        int creditLine = 0;
                        ObjListJournalEntry = new JournalEntryList();
                        // Each line array is sized to the entry's direct child count. That count
                        // bounds both counters, because every debit or credit line is one of those
                        // children. Example: an entry with TxnID, TxnDate, RefNumber, two debit
                        // lines and one credit line has six children, so each array has six slots.
                        // Debit arrays fill indices 0 and 1, credit arrays fill index 0, and the
                        // other slots stay null. Array length is therefore not the line count.
                        ObjListJournalEntry.CLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineTxnLineId = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineTxnLineId = new string[jeNode.ChildNodes.Count];

                        // Each child is tested against every field name with separate ifs rather
                        // than else-if, and a child that matches none of them is skipped. A field
                        // that appears twice in one entry ends up with the later value. Header
                        // fields missing from the XML keep whatever a new JournalEntryList holds.
                        foreach (System.Xml.XmlNode node in jeNode.ChildNodes)
                        {
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnID.ToString()))
                            {
                                ObjListJournalEntry.TxnID = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnNumber.ToString()))
                            {
                                ObjListJournalEntry.TxnNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnDate.ToString()))
                            {
                                try
                                {
                                    // Convert.ToDateTime parses with the current culture. The
                                    // result is then rewritten as month-first only when the region
                                    // English name is exactly "United States", and as day-first
                                    // otherwise. The fifth of March gives 03/05 followed by the
                                    // year in the first case and 05/03 followed by the year in the
                                    // second. The "/" in a custom format is replaced by the
                                    // current culture's date separator.
                                    DateTime txnDate = Convert.ToDateTime(node.InnerText);
                                    if (dtFormat == "United States")
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // Text that Convert.ToDateTime rejects is kept verbatim.
                                    // TxnDate therefore holds either a reformatted date or the
                                    // response's own text, and readers of the field cannot rely on
                                    // one layout.
                                    ObjListJournalEntry.TxnDate = node.InnerText;
                                }
                            }
                            // RefNumber and the three flag fields below are copied as raw text.
                            // The flags stay strings and are never converted to bool here, so
                            // whatever spelling the response carries passes through unchanged.
                            if (node.Name.Equals(BriveVel.QBJournalEntry.RefNumber.ToString()))
                            {
                                ObjListJournalEntry.RefNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsHomeCurrencyAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsHomeCurrencyAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAmountEnteredInHomeCurrecny.ToString()))
                            {
                                ObjListJournalEntry.IsAmountEnteredInHomeCurrency = node.InnerText;
                            }
                            // CurrencyRef is matched by a literal element name rather than a
                            // QBJournalEntry member. Only its FullName child is copied and other
                            // children are skipped. A CurrencyRef with no FullName leaves
                            // CurrencyFullName unset, and if there are several FullName children
                            // the last one is kept.
                            if (node.Name.Equals("CurrencyRef"))
                            {
                                foreach (System.Xml.XmlNode CNode in node.ChildNodes)
                                {
                                    if (CNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                    {
                                        ObjListJournalEntry.CurrencyFullName = CNode.InnerText;
                                    }
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.ExchangeRate.ToString()))
                            {
                                // The exchange rate is parsed without a guard. A value
                                // Convert.ToDecimal rejects throws out of the method, and entries
                                // added before it stay in the collection. Parsing uses the invariant
                                // culture.
                                ObjListJournalEntry.ExchangeRate = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // The debit counter advances once per JournalDebitLine, after all of
                            // that line's children are read, so every field of one line lands at
                            // the same index even when some are absent. Example: if the first
                            // debit line has Amount but no Memo, DLineAmount[0] is set and
                            // DLineMemo[0] stays null. The second line's memo then goes to
                            // DLineMemo[1].
                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalDebitLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode dNode in node.ChildNodes)
                                {
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        // IDs longer than 36 characters keep only their first 36,
                                        // which are then trimmed at both ends. IDs of 36 or fewer
                                        // characters are stored as they are, untrimmed. Example:
                                        // for a 40-character ID, characters 0 through 35 are kept,
                                        // and if the last of those is a space the stored value has
                                        // 35 characters. Length is counted after XML decoding, so
                                        // an escaped ampersand counts as one character.
                                        if (dNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText.Remove(36, dNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText;
                                        }
                                    }
                                    // The four reference elements of a debit line (account,
                                    // entity, class and item sales tax) are read alike. Only a
                                    // FullName child is copied to the current debit index,
                                    // anything else inside is skipped, and if there are several
                                    // FullName children the last one is kept.
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineAccountFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        // A debit amount that fails to parse is swallowed, leaving
                                        // DLineAmount at this index null, the same as when Amount
                                        // is absent; a zero never stands in for it. The invariant
                                        // culture makes "1234.56" read as 1234.56 whatever the
                                        // machine's own number format.
                                        try
                                        {
                                            ObjListJournalEntry.DLineAmount[debitLine] = Convert.ToDecimal(dNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    // Memo takes InnerText, which joins the text of any nested
                                    // elements, and is kept at full length without trimming.
                                    // TxnLineID is the only line field that gets cut.
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.DLineMemo[debitLine] = dNode.InnerText;
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineEntityFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineClassFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineItemSalesTaxRefFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    // BillableStatus is kept as raw text at the current debit
                                    // index. It is not compared against any set of allowed values
                                    // here.
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.DLineBillableStatus[debitLine] = dNode.InnerText;
                                    }
                                }

                                // Incrementing after the inner loop, not per field, keeps the
                                // eight debit arrays aligned. Moving the increment inside the loop
                                // would spread one line's fields over several indices.
                                debitLine += 1;
                            }

                            // Credit lines use the same fields and rules as debit lines, with
                            // their own counter. Credit lines keep their order among themselves,
                            // but their place relative to debit lines is not recorded. Example:
                            // children in the order debit, credit, debit give DLine indices 0 and
                            // 1 and CLine index 0.
                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalCreditLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode cNode in node.ChildNodes)
                                {
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        // Credit IDs are cut at 36 characters exactly as debit IDs
                                        // are, so two IDs that share their first 36 characters are
                                        // stored as the same string.
                                        if (cNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText.Remove(36, cNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText;
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineAccountFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        // As with debits, a failed parse leaves the slot null.
                                        // Under the invariant culture a leading minus sign and
                                        // comma group separators are accepted, so "-1,250.00"
                                        // becomes -1250.00.
                                        try
                                        {
                                            ObjListJournalEntry.CLineAmount[creditLine] = Convert.ToDecimal(cNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.CLineMemo[creditLine] = cNode.InnerText;
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineEntityFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineClassFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineItemSalesTaxRefFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.CLineBillableStatus[creditLine] = cNode.InnerText;
                                    }
                                }
                                // The credit index advances once per JournalCreditLine, after its
                                // children, mirroring the debit counter. The two counters never
                                // affect each other.
                                creditLine += 1;
                            }
                        }
                        // The entry is added only after all its children are processed, so a
                        // normal pass never leaves a half-filled entry in the collection. When the
                        // exchange-rate parse throws, the entry being read is not added, but
                        // earlier ones stay.
                        this.Add(ObjListJournalEntry);
                    }
                    else
                    {
                        // The null result hides only the reference. Entries added before the
                        // cancel remain in this instance, XmlFileData already holds the new
                        // response, and RemoveAll below is skipped.
                        return null;
                    }
                }
                // Runs only when the loop finishes without a cancel. The entries keep strings and
                // numbers taken from InnerText, not nodes, so emptying the document does not
                // change them.
                xmldoc.RemoveAll();
            }
            // The return value and the instance are the same object, so adding to or clearing the
            // result changes this collection too.
            return this;
        }
        /// <summary>
        /// Builds entries the same way as the DateTime range PopulateJournalEntryList, but fetches
        /// through ModifiedGetListFromQuickBook. It takes the upper bound as a string that is
        /// handed to that helper without conversion. Past that call the body matches the other
        /// overloads field for field, so a change to how entries are read has to be repeated in
        /// each overload for their results to stay consistent. Returns null on a pending cancel and
        /// this otherwise.
        /// </summary>
        public System.Collections.ObjectModel.Collection<JournalEntryList> ModifiedPopulateJournalEntryList(string QBFileName, DateTime FromDate, string ToDate)
        {
            string strRespose = string.Empty;
            // How FromDate and the string ToDate shape the request is decided inside
            // ModifiedGetListFromQuickBook. From here on, only the returned text matters.
            strRespose = QBCommonUtilities.ModifiedGetListFromQuickBook("JournalEntryQueryRq", QBFileName, FromDate, ToDate);

            JournalEntryList ObjListJournalEntry;
            // Same name lookup as in the other overloads. By the time a missing form causes a
            // NullReferenceException on the next line, the query above has already run, and its
            // result is discarded with the local.
            TransactionImporter.TransactionImporter TransactionImporterInstance = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker dataLoadingBGWorker = TransactionImporterInstance.backgroundWorkerQBItemLoader;
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            string dtFormat = string.Empty;
            dtFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            // A null response is not equal to string.Empty, so this test lets it through to
            // LoadXml. Only the exact empty string counts as no data.
            if (strRespose != string.Empty)
            {
                xmldoc.LoadXml(strRespose);
                XmlFileData = strRespose;
                System.Xml.XmlNodeList JournalEntryNodeList = xmldoc.GetElementsByTagName(BriveVel.QBJournalEntry.JournalEntryRet.ToString());
                foreach (System.Xml.XmlNode jeNode in JournalEntryNodeList)
                {
                    // Cancel trace: five entries are in the response and a cancel is requested
                    // while the third is being read. The third still finishes and is added, and
                    // the check before the fourth returns null. This instance now holds three more
                    // entries than before the call.
                    if (!dataLoadingBGWorker.CancellationPending)
                    {
                        int debitLine = 0;
                        int creditLine = 0;
                        ObjListJournalEntry = new JournalEntryList();
                        // All sixteen line arrays share one length. That lets index i across the
                        // eight CLine arrays describe one credit line, and index i across the
                        // eight DLine arrays describe one debit line.
                        ObjListJournalEntry.CLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineTxnLineId = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineTxnLineId = new string[jeNode.ChildNodes.Count];

                        // Children are visited in document order, and that order is the order
                        // lines take in the arrays. Nothing is sorted afterwards.
                        foreach (System.Xml.XmlNode node in jeNode.ChildNodes)
                        {
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnID.ToString()))
                            {
                                ObjListJournalEntry.TxnID = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnNumber.ToString()))
                            {
                                ObjListJournalEntry.TxnNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime txnDate = Convert.ToDateTime(node.InnerText);
                                    // Month-first only for the exact English name "United States",
                                    // day-first for any other region. A date that fails to parse
                                    // is kept as raw text below.
                                    if (dtFormat == "United States")
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    ObjListJournalEntry.TxnDate = node.InnerText;
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.RefNumber.ToString()))
                            {
                                ObjListJournalEntry.RefNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsHomeCurrencyAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsHomeCurrencyAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAmountEnteredInHomeCurrecny.ToString()))
                            {
                                ObjListJournalEntry.IsAmountEnteredInHomeCurrency = node.InnerText;
                            }
                            // Only FullName is read from the currency reference. CurrencyFullName
                            // keeps its default for an entry that has no CurrencyRef child.
                            if (node.Name.Equals("CurrencyRef"))
                            {
                                foreach (System.Xml.XmlNode CNode in node.ChildNodes)
                                {
                                    if (CNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                    {
                                        ObjListJournalEntry.CurrencyFullName = CNode.InnerText;
                                    }
                                }
                            }
                            // This is the only numeric parse in the entry loop with no try around
                            // it. Example: with four entries where the third carries an exchange
                            // rate that Convert.ToDecimal rejects, the first two are added and the
                            // exception leaves during the third. Neither the third nor the fourth
                            // entry is added.
                            if (node.Name.Equals(BriveVel.QBJournalEntry.ExchangeRate.ToString()))
                            {
                                ObjListJournalEntry.ExchangeRate = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            // A JournalDebitLine still takes an index when none of its children
                            // match the names below, leaving nulls across all eight debit arrays
                            // at that index. Unknown children of a line are skipped without error.
                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalDebitLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode dNode in node.ChildNodes)
                                {
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        if (dNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText.Remove(36, dNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText;
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineAccountFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    // An Amount element with empty text is rejected by
                                    // Convert.ToDecimal, so its slot stays null just as if the
                                    // element were missing.
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        try
                                        {
                                            ObjListJournalEntry.DLineAmount[debitLine] = Convert.ToDecimal(dNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.DLineMemo[debitLine] = dNode.InnerText;
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineEntityFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineClassFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineItemSalesTaxRefFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.DLineBillableStatus[debitLine] = dNode.InnerText;
                                    }
                                }

                                debitLine += 1;
                            }

                            // Credit lines are read in the same pass as debit lines, so a single
                            // walk over the entry's children fills both sets of arrays.
                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalCreditLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode cNode in node.ChildNodes)
                                {
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        if (cNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText.Remove(36, cNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText;
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineAccountFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        try
                                        {
                                            ObjListJournalEntry.CLineAmount[creditLine] = Convert.ToDecimal(cNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.CLineMemo[creditLine] = cNode.InnerText;
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineEntityFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineClassFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineItemSalesTaxRefFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.CLineBillableStatus[creditLine] = cNode.InnerText;
                                    }
                                }
                                creditLine += 1;
                            }
                        }
                        // Appends to whatever this instance already holds. An entry with the same
                        // TxnID as one added earlier is added again, so running one query twice on
                        // one instance doubles its entries.
                        this.Add(ObjListJournalEntry);
                    }
                    else
                    {
                        // Returning null leaves the partial results inside this instance. A caller
                        // that keeps the instance can still reach them through it even though the
                        // return value is null.
                        return null;
                    }
                }
                // Skipped on the cancel path. It is reached only after every JournalEntryRet has
                // been turned into an entry.
                xmldoc.RemoveAll();
            }
            // Returned even when the response was empty, in which case the collection is exactly
            // what it was before the call.
            return this;
        }
        /// <summary>
        /// Takes both bounds as DateTime, like the first overload, but fetches through
        /// ModifiedGetListFromQuickBook. The parsing, the cancel check and the return rules are the
        /// same as in the other population methods.
        /// </summary>
        public System.Collections.ObjectModel.Collection<JournalEntryList> ModifiedPopulateJournalEntryList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            string strRespose = string.Empty;
            // ToDate here is a DateTime, whereas the other two-bound modified overload passes a
            // string. Which helper overload runs follows from these argument types at compile
            // time.
            strRespose = QBCommonUtilities.ModifiedGetListFromQuickBook("JournalEntryQueryRq", QBFileName, FromDate, ToDate);

            JournalEntryList ObjListJournalEntry;
            // The form must be open when this method is called. The cast yields null for a missing
            // form, and the member access on the next line then throws.
            TransactionImporter.TransactionImporter TransactionImporterInstance = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker dataLoadingBGWorker = TransactionImporterInstance.backgroundWorkerQBItemLoader;
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            string dtFormat = string.Empty;
            // The region name is fixed for the whole call, so every TxnDate in one result uses the
            // same order. Results from calls made under different regions can show one date in
            // opposite orders.
            dtFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            if (strRespose != string.Empty)
            {
                xmldoc.LoadXml(strRespose);
                XmlFileData = strRespose;
                // Entries are found by name anywhere in the document, so the wrapping elements of
                // the response need not be known here. Each match is parsed on its own.
                System.Xml.XmlNodeList JournalEntryNodeList = xmldoc.GetElementsByTagName(BriveVel.QBJournalEntry.JournalEntryRet.ToString());
                foreach (System.Xml.XmlNode jeNode in JournalEntryNodeList)
                {
                    if (!dataLoadingBGWorker.CancellationPending)
                    {
                        int debitLine = 0;
                        int creditLine = 0;
                        ObjListJournalEntry = new JournalEntryList();
                        // An entry with no children gets zero-length arrays and no fields set, and
                        // is still added to the collection.
                        ObjListJournalEntry.CLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineTxnLineId = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineTxnLineId = new string[jeNode.ChildNodes.Count];

                        // Header fields and line elements can appear in any order among the
                        // children, and each is handled as it is met. A line's index depends only
                        // on how many lines of its kind came before it.
                        foreach (System.Xml.XmlNode node in jeNode.ChildNodes)
                        {
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnID.ToString()))
                            {
                                ObjListJournalEntry.TxnID = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnNumber.ToString()))
                            {
                                ObjListJournalEntry.TxnNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime txnDate = Convert.ToDateTime(node.InnerText);
                                    // The exact string "United States" selects month-first.
                                    // Everything else gets day-first.
                                    if (dtFormat == "United States")
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    ObjListJournalEntry.TxnDate = node.InnerText;
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.RefNumber.ToString()))
                            {
                                ObjListJournalEntry.RefNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsHomeCurrencyAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsHomeCurrencyAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAmountEnteredInHomeCurrecny.ToString()))
                            {
                                ObjListJournalEntry.IsAmountEnteredInHomeCurrency = node.InnerText;
                            }
                            if (node.Name.Equals("CurrencyRef"))
                            {
                                foreach (System.Xml.XmlNode CNode in node.ChildNodes)
                                {
                                    if (CNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                    {
                                        ObjListJournalEntry.CurrencyFullName = CNode.InnerText;
                                    }
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.ExchangeRate.ToString()))
                            {
                                ObjListJournalEntry.ExchangeRate = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalDebitLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode dNode in node.ChildNodes)
                                {
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        // Example of the cut: an ID of exactly 36 characters goes
                                        // to the else branch unchanged. An ID of 37 characters
                                        // loses its last character and is then trimmed, so a
                                        // leading space on that ID is also removed.
                                        if (dNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText.Remove(36, dNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText;
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineAccountFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // The parsed decimal keeps the response's scale, so
                                            // "100.00" is stored as 100.00, not 100, and prints
                                            // with two decimals.
                                            ObjListJournalEntry.DLineAmount[debitLine] = Convert.ToDecimal(dNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.DLineMemo[debitLine] = dNode.InnerText;
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineEntityFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineClassFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineItemSalesTaxRefFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.DLineBillableStatus[debitLine] = dNode.InnerText;
                                    }
                                }

                                debitLine += 1;
                            }

                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalCreditLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode cNode in node.ChildNodes)
                                {
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        if (cNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText.Remove(36, cNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText;
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineAccountFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // Credit amounts keep whatever sign the response
                                            // writes, because the sign is not changed here. Which
                                            // array a value sits in is what tells debit from
                                            // credit.
                                            ObjListJournalEntry.CLineAmount[creditLine] = Convert.ToDecimal(cNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.CLineMemo[creditLine] = cNode.InnerText;
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineEntityFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineClassFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineItemSalesTaxRefFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.CLineBillableStatus[creditLine] = cNode.InnerText;
                                    }
                                }
                                creditLine += 1;
                            }
                        }
                        // Each Add appends at the end, so entries appear in the order of their
                        // JournalEntryRet elements in the response, after any entries from earlier
                        // calls.
                        this.Add(ObjListJournalEntry);
                    }
                    else
                    {
                        return null;
                    }
                }
                xmldoc.RemoveAll();
            }
            // Both the normal path and the empty-response path return this. Null comes only from
            // the cancel branch above.
            return this;
        }
        /// <summary>
        /// Queries by a reference-number range instead of dates, through GetListFromQuickBook with
        /// the two strings. Every step after the query matches the date-range overloads.
        /// </summary>
        public System.Collections.ObjectModel.Collection<JournalEntryList> PopulateJournalEntryList(string QBFileName, string FromRefnum, string ToRefnum)
        {
            string strRespose = string.Empty;
            // FromRefnum and ToRefnum go to the helper as given. They are not checked, trimmed or
            // ordered here.
            strRespose = QBCommonUtilities.GetListFromQuickBook("JournalEntryQueryRq", QBFileName, FromRefnum, ToRefnum);

            JournalEntryList ObjListJournalEntry;
            TransactionImporter.TransactionImporter TransactionImporterInstance = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker dataLoadingBGWorker = TransactionImporterInstance.backgroundWorkerQBItemLoader;
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            string dtFormat = string.Empty;
            dtFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            if (strRespose != string.Empty)
            {
                xmldoc.LoadXml(strRespose);
                XmlFileData = strRespose;
                System.Xml.XmlNodeList JournalEntryNodeList = xmldoc.GetElementsByTagName(BriveVel.QBJournalEntry.JournalEntryRet.ToString());
                foreach (System.Xml.XmlNode jeNode in JournalEntryNodeList)
                {
                    if (!dataLoadingBGWorker.CancellationPending)
                    {
                        int debitLine = 0;
                        int creditLine = 0;
                        ObjListJournalEntry = new JournalEntryList();
                        ObjListJournalEntry.CLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineTxnLineId = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineTxnLineId = new string[jeNode.ChildNodes.Count];

                        // The counters for this entry were reset above, so line indices never
                        // carry over from one entry to the next.
                        foreach (System.Xml.XmlNode node in jeNode.ChildNodes)
                        {
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnID.ToString()))
                            {
                                ObjListJournalEntry.TxnID = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnNumber.ToString()))
                            {
                                ObjListJournalEntry.TxnNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime txnDate = Convert.ToDateTime(node.InnerText);
                                    // Region English name "United States" gives month-first. Any
                                    // other gives day-first, and unparseable text is kept raw.
                                    if (dtFormat == "United States")
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    // When parsing fails the response text is stored as it is,
                                    // with no region-based reordering, so a value in this field
                                    // may not follow the order the region implies.
                                    ObjListJournalEntry.TxnDate = node.InnerText;
                                }
                            }
                            // RefNumber is stored as raw text, not converted to a number, even
                            // though this overload queries by a reference-number range.
                            if (node.Name.Equals(BriveVel.QBJournalEntry.RefNumber.ToString()))
                            {
                                ObjListJournalEntry.RefNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsHomeCurrencyAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsHomeCurrencyAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAmountEnteredInHomeCurrecny.ToString()))
                            {
                                ObjListJournalEntry.IsAmountEnteredInHomeCurrency = node.InnerText;
                            }
                            if (node.Name.Equals("CurrencyRef"))
                            {
                                foreach (System.Xml.XmlNode CNode in node.ChildNodes)
                                {
                                    if (CNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                    {
                                        ObjListJournalEntry.CurrencyFullName = CNode.InnerText;
                                    }
                                }
                            }
                            // ExchangeRate is read with the invariant culture, so "1.25" gives
                            // 1.25 regardless of the machine's decimal separator.
                            if (node.Name.Equals(BriveVel.QBJournalEntry.ExchangeRate.ToString()))
                            {
                                ObjListJournalEntry.ExchangeRate = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalDebitLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode dNode in node.ChildNodes)
                                {
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        // Remove from index 36 to the end has the same effect as
                                        // taking the first 36 characters. The Trim that follows
                                        // applies only on this branch.
                                        if (dNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText.Remove(36, dNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText;
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineAccountFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        try
                                        {
                                            ObjListJournalEntry.DLineAmount[debitLine] = Convert.ToDecimal(dNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.DLineMemo[debitLine] = dNode.InnerText;
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineEntityFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineClassFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineItemSalesTaxRefFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.DLineBillableStatus[debitLine] = dNode.InnerText;
                                    }
                                }

                                debitLine += 1;
                            }

                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalCreditLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode cNode in node.ChildNodes)
                                {
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        if (cNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText.Remove(36, cNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText;
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineAccountFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        try
                                        {
                                            ObjListJournalEntry.CLineAmount[creditLine] = Convert.ToDecimal(cNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.CLineMemo[creditLine] = cNode.InnerText;
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineEntityFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineClassFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineItemSalesTaxRefFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.CLineBillableStatus[creditLine] = cNode.InnerText;
                                    }
                                }
                                creditLine += 1;
                            }
                        }
                        this.Add(ObjListJournalEntry);
                    }
                    else
                    {
                        // A cancel during a reference-number query behaves as in the date
                        // overloads: null is returned and the entries already parsed stay in this
                        // instance.
                        return null;
                    }
                }
                xmldoc.RemoveAll();
            }
            return this;
        }
        /// <summary>
        /// Queries with only the company file name and passes no date or reference bounds from
        /// here, so any limits on the result come from GetListFromQuickBook. Parsing and return
        /// rules match the other population methods.
        /// </summary>
        public System.Collections.ObjectModel.Collection<JournalEntryList> PopulateJournalEntryList(string QBFileName)
        {
            string strRespose = string.Empty;
            strRespose = QBCommonUtilities.GetListFromQuickBook("JournalEntryQueryRq", QBFileName);

            JournalEntryList ObjListJournalEntry;
            // The form lookup happens on every call, and the worker reference is not kept in a
            // field. Each call therefore polls whichever worker the form holds at that moment.
            TransactionImporter.TransactionImporter TransactionImporterInstance = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker dataLoadingBGWorker = TransactionImporterInstance.backgroundWorkerQBItemLoader;
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            string dtFormat = string.Empty;
            dtFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            if (strRespose != string.Empty)
            {
                xmldoc.LoadXml(strRespose);
                XmlFileData = strRespose;
                System.Xml.XmlNodeList JournalEntryNodeList = xmldoc.GetElementsByTagName(BriveVel.QBJournalEntry.JournalEntryRet.ToString());
                foreach (System.Xml.XmlNode jeNode in JournalEntryNodeList)
                {
                    if (!dataLoadingBGWorker.CancellationPending)
                    {
                        int debitLine = 0;
                        int creditLine = 0;
                        // A new JournalEntryList is created for each entry, so no field value
                        // leaks from one entry to the next. Only the collection persists across
                        // entries.
                        ObjListJournalEntry = new JournalEntryList();
                        // ChildNodes counts every child node, including comments. Comment nodes
                        // inside an entry therefore enlarge the arrays without ever filling a
                        // slot; a comment is named #comment and matches no branch.
                        ObjListJournalEntry.CLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineTxnLineId = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineTxnLineId = new string[jeNode.ChildNodes.Count];

                        foreach (System.Xml.XmlNode node in jeNode.ChildNodes)
                        {
                            // Names are compared with string.Equals, which is ordinal and
                            // case-sensitive. An element spelled in another case matches nothing
                            // and is skipped. So does one carrying a namespace prefix, because
                            // Name then includes the prefix.
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnID.ToString()))
                            {
                                ObjListJournalEntry.TxnID = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnNumber.ToString()))
                            {
                                ObjListJournalEntry.TxnNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime txnDate = Convert.ToDateTime(node.InnerText);
                                    // The MM and dd specifiers pad to two digits and yyyy gives
                                    // four. The time part of the parsed value is dropped from the
                                    // output string.
                                    if (dtFormat == "United States")
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    ObjListJournalEntry.TxnDate = node.InnerText;
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.RefNumber.ToString()))
                            {
                                ObjListJournalEntry.RefNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsHomeCurrencyAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsHomeCurrencyAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAmountEnteredInHomeCurrecny.ToString()))
                            {
                                ObjListJournalEntry.IsAmountEnteredInHomeCurrency = node.InnerText;
                            }
                            if (node.Name.Equals("CurrencyRef"))
                            {
                                foreach (System.Xml.XmlNode CNode in node.ChildNodes)
                                {
                                    if (CNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                    {
                                        ObjListJournalEntry.CurrencyFullName = CNode.InnerText;
                                    }
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.ExchangeRate.ToString()))
                            {
                                ObjListJournalEntry.ExchangeRate = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalDebitLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode dNode in node.ChildNodes)
                                {
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        if (dNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText.Remove(36, dNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText;
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            // FullName text is stored untrimmed, so surrounding
                                            // whitespace in the response survives into the account
                                            // name at this index.
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineAccountFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        try
                                        {
                                            ObjListJournalEntry.DLineAmount[debitLine] = Convert.ToDecimal(dNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        // An empty Memo element yields an empty string, while a
                                        // missing one leaves null, so the two cases stay
                                        // distinguishable in DLineMemo.
                                        ObjListJournalEntry.DLineMemo[debitLine] = dNode.InnerText;
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineEntityFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineClassFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineItemSalesTaxRefFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.DLineBillableStatus[debitLine] = dNode.InnerText;
                                    }
                                }

                                debitLine += 1;
                            }

                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalCreditLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode cNode in node.ChildNodes)
                                {
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        if (cNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText.Remove(36, cNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText;
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineAccountFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // Number parsing also allows whitespace around the
                                            // digits, so " 12.50 " parses to 12.50 rather than
                                            // leaving the slot null.
                                            ObjListJournalEntry.CLineAmount[creditLine] = Convert.ToDecimal(cNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.CLineMemo[creditLine] = cNode.InnerText;
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineEntityFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineClassFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineItemSalesTaxRefFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.CLineBillableStatus[creditLine] = cNode.InnerText;
                                    }
                                }
                                creditLine += 1;
                            }
                        }
                        this.Add(ObjListJournalEntry);
                    }
                    else
                    {
                        return null;
                    }
                }
                xmldoc.RemoveAll();
            }
            return this;
        }
        /// <summary>
        /// Passes both the date range and the reference-number range to GetListFromQuickBook in one
        /// query, and the helper decides how the two are combined. The entry loop and return rules
        /// match the other population methods.
        /// </summary>
        public System.Collections.ObjectModel.Collection<JournalEntryList> PopulateJournalEntryList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            string strRespose = string.Empty;
            strRespose = QBCommonUtilities.GetListFromQuickBook("JournalEntryQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);

            JournalEntryList ObjListJournalEntry;
            TransactionImporter.TransactionImporter TransactionImporterInstance = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker dataLoadingBGWorker = TransactionImporterInstance.backgroundWorkerQBItemLoader;
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            string dtFormat = string.Empty;
            dtFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            if (strRespose != string.Empty)
            {
                xmldoc.LoadXml(strRespose);
                // Stored even when the response holds no JournalEntryRet elements, so
                // GetXmlFileData can return text for a call that added nothing.
                XmlFileData = strRespose;
                System.Xml.XmlNodeList JournalEntryNodeList = xmldoc.GetElementsByTagName(BriveVel.QBJournalEntry.JournalEntryRet.ToString());
                foreach (System.Xml.XmlNode jeNode in JournalEntryNodeList)
                {
                    if (!dataLoadingBGWorker.CancellationPending)
                    {
                        int debitLine = 0;
                        int creditLine = 0;
                        ObjListJournalEntry = new JournalEntryList();
                        ObjListJournalEntry.CLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineTxnLineId = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineTxnLineId = new string[jeNode.ChildNodes.Count];

                        foreach (System.Xml.XmlNode node in jeNode.ChildNodes)
                        {
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnID.ToString()))
                            {
                                // TxnID is copied verbatim with no length cut. Only TxnLineID
                                // values on the lines are limited to 36 characters.
                                ObjListJournalEntry.TxnID = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnNumber.ToString()))
                            {
                                ObjListJournalEntry.TxnNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime txnDate = Convert.ToDateTime(node.InnerText);
                                    if (dtFormat == "United States")
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    ObjListJournalEntry.TxnDate = node.InnerText;
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.RefNumber.ToString()))
                            {
                                ObjListJournalEntry.RefNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsHomeCurrencyAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsHomeCurrencyAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAmountEnteredInHomeCurrecny.ToString()))
                            {
                                ObjListJournalEntry.IsAmountEnteredInHomeCurrency = node.InnerText;
                            }
                            if (node.Name.Equals("CurrencyRef"))
                            {
                                foreach (System.Xml.XmlNode CNode in node.ChildNodes)
                                {
                                    if (CNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                    {
                                        ObjListJournalEntry.CurrencyFullName = CNode.InnerText;
                                    }
                                }
                            }
                            // An exception from this parse leaves the method with the current
                            // entry unfinished and not added. XmlFileData already holds the new
                            // response, and the document is not emptied.
                            if (node.Name.Equals(BriveVel.QBJournalEntry.ExchangeRate.ToString()))
                            {
                                ObjListJournalEntry.ExchangeRate = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalDebitLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode dNode in node.ChildNodes)
                                {
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        if (dNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText.Remove(36, dNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText;
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineAccountFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        try
                                        {
                                            // A value outside the decimal range makes
                                            // Convert.ToDecimal throw OverflowException. That
                                            // exception is swallowed here like a format error,
                                            // leaving the slot null.
                                            ObjListJournalEntry.DLineAmount[debitLine] = Convert.ToDecimal(dNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.DLineMemo[debitLine] = dNode.InnerText;
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineEntityFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineClassFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineItemSalesTaxRefFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.DLineBillableStatus[debitLine] = dNode.InnerText;
                                    }
                                }

                                debitLine += 1;
                            }

                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalCreditLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode cNode in node.ChildNodes)
                                {
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        if (cNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText.Remove(36, cNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText;
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineAccountFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        try
                                        {
                                            ObjListJournalEntry.CLineAmount[creditLine] = Convert.ToDecimal(cNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.CLineMemo[creditLine] = cNode.InnerText;
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineEntityFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineClassFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineItemSalesTaxRefFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.CLineBillableStatus[creditLine] = cNode.InnerText;
                                    }
                                }
                                creditLine += 1;
                            }
                        }
                        this.Add(ObjListJournalEntry);
                    }
                    else
                    {
                        return null;
                    }
                }
                xmldoc.RemoveAll();
            }
            return this;
        }
        /// <summary>
        /// The modified-helper counterpart of the previous overload: dates and reference numbers
        /// together, fetched through ModifiedGetListFromQuickBook. Everything after the query
        /// matches the other population methods.
        /// </summary>
        public System.Collections.ObjectModel.Collection<JournalEntryList> ModifiedPopulateJournalEntryList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            string strRespose = string.Empty;
            strRespose = QBCommonUtilities.ModifiedGetListFromQuickBook("JournalEntryQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);

            JournalEntryList ObjListJournalEntry;
            TransactionImporter.TransactionImporter TransactionImporterInstance = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            System.ComponentModel.BackgroundWorker dataLoadingBGWorker = TransactionImporterInstance.backgroundWorkerQBItemLoader;
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            string dtFormat = string.Empty;
            dtFormat = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            if (strRespose != string.Empty)
            {
                xmldoc.LoadXml(strRespose);
                XmlFileData = strRespose;
                System.Xml.XmlNodeList JournalEntryNodeList = xmldoc.GetElementsByTagName(BriveVel.QBJournalEntry.JournalEntryRet.ToString());
                foreach (System.Xml.XmlNode jeNode in JournalEntryNodeList)
                {
                    // A pending cancel returns null even before the first entry. In that case this
                    // call adds nothing, though XmlFileData has already changed.
                    if (!dataLoadingBGWorker.CancellationPending)
                    {
                        int debitLine = 0;
                        int creditLine = 0;
                        ObjListJournalEntry = new JournalEntryList();
                        ObjListJournalEntry.CLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.CLineTxnLineId = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAccountFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineAmount = new decimal?[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineBillableStatus = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineClassFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineEntityFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineItemSalesTaxRefFullName = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineMemo = new string[jeNode.ChildNodes.Count];
                        ObjListJournalEntry.DLineTxnLineId = new string[jeNode.ChildNodes.Count];

                        foreach (System.Xml.XmlNode node in jeNode.ChildNodes)
                        {
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnID.ToString()))
                            {
                                ObjListJournalEntry.TxnID = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnNumber.ToString()))
                            {
                                ObjListJournalEntry.TxnNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.TxnDate.ToString()))
                            {
                                try
                                {
                                    DateTime txnDate = Convert.ToDateTime(node.InnerText);
                                    // Month-first only for the exact English name "United States".
                                    if (dtFormat == "United States")
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("MM/dd/yyyy");
                                    }
                                    else
                                    {
                                        ObjListJournalEntry.TxnDate = txnDate.ToString("dd/MM/yyyy");
                                    }
                                }
                                catch
                                {
                                    ObjListJournalEntry.TxnDate = node.InnerText;
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.RefNumber.ToString()))
                            {
                                ObjListJournalEntry.RefNumber = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsHomeCurrencyAdjustment.ToString()))
                            {
                                ObjListJournalEntry.IsHomeCurrencyAdjustment = node.InnerText;
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.IsAmountEnteredInHomeCurrecny.ToString()))
                            {
                                ObjListJournalEntry.IsAmountEnteredInHomeCurrency = node.InnerText;
                            }
                            if (node.Name.Equals("CurrencyRef"))
                            {
                                foreach (System.Xml.XmlNode CNode in node.ChildNodes)
                                {
                                    if (CNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                    {
                                        ObjListJournalEntry.CurrencyFullName = CNode.InnerText;
                                    }
                                }
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.ExchangeRate.ToString()))
                            {
                                // Overflow as well as bad format escapes from this call, because
                                // unlike the line amounts it has no try. Either one ends the
                                // method with this entry not added.
                                ObjListJournalEntry.ExchangeRate = Convert.ToDecimal(node.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalDebitLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode dNode in node.ChildNodes)
                                {
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        if (dNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText.Remove(36, dNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.DLineTxnLineId[debitLine] = dNode.InnerText;
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineAccountFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        try
                                        {
                                            ObjListJournalEntry.DLineAmount[debitLine] = Convert.ToDecimal(dNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.DLineMemo[debitLine] = dNode.InnerText;
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineEntityFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineClassFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode dCNode in dNode.ChildNodes)
                                        {
                                            if (dCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.DLineItemSalesTaxRefFullName[debitLine] = dCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (dNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.DLineBillableStatus[debitLine] = dNode.InnerText;
                                    }
                                }

                                debitLine += 1;
                            }

                            if (node.Name.Equals(BriveVel.QBJournalEntry.JournalCreditLine.ToString()))
                            {
                                foreach (System.Xml.XmlNode cNode in node.ChildNodes)
                                {
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.TxnLineID.ToString()))
                                    {
                                        if (cNode.InnerText.Length > 36)
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText.Remove(36, cNode.InnerText.Length - 36).Trim();
                                        }
                                        else
                                        {
                                            ObjListJournalEntry.CLineTxnLineId[creditLine] = cNode.InnerText;
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.AccountRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineAccountFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Amount.ToString()))
                                    {
                                        try
                                        {
                                            ObjListJournalEntry.CLineAmount[creditLine] = Convert.ToDecimal(cNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                        }
                                        catch
                                        { }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.Memo.ToString()))
                                    {
                                        ObjListJournalEntry.CLineMemo[creditLine] = cNode.InnerText;
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.EntityRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineEntityFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ClassRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineClassFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.ItemSalesTaxRef.ToString()))
                                    {
                                        foreach (System.Xml.XmlNode cCNode in cNode.ChildNodes)
                                        {
                                            if (cCNode.Name.Equals(BriveVel.QBJournalEntry.FullName.ToString()))
                                            {
                                                ObjListJournalEntry.CLineItemSalesTaxRefFullName[creditLine] = cCNode.InnerText;
                                            }
                                        }
                                    }
                                    if (cNode.Name.Equals(BriveVel.QBJournalEntry.BillableStatus.ToString()))
                                    {
                                        ObjListJournalEntry.CLineBillableStatus[creditLine] = cNode.InnerText;
                                    }
                                }
                                creditLine += 1;
                            }
                        }
                        this.Add(ObjListJournalEntry);
                    }
                    else
                    {
                        return null;
                    }
                }
                xmldoc.RemoveAll();
            }
            return this;
        }
        /// <summary>
        /// Returns the raw response text stored by the latest population call that got a non-empty
        /// response, or string.Empty if there has been none. Example: a call with a non-empty
        /// response followed by one with an empty response leaves the first call's text here. The
        /// text is set before the entry loop, so after a cancelled call it is the full response
        /// even though only some entries were added.
        /// </summary>
        public string GetXmlFileData()
        {
            return XmlFileData;
        }
    }
}
