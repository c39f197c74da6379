/*
 * Turns QuickBooks transfer-inventory query responses into QBTransferInventoryList objects held by
 * this collection. Each population method asks a QBCommonUtilities helper for a
 * TransferInventoryQueryRq response string and parses it with XmlDocument. It stores the raw text
 * in XmlFileData for GetXmlFileData, then walks every TransferInventoryRet element, copying header
 * fields, site references and line item names into a new object appended to this. The methods
 * differ in the helper called and the filter arguments; the parsing loop has the same shape in
 * each. Results accumulate across calls because nothing here clears the collection, and every call
 * reads a cancellation flag from the open TransactionImporter form.
 */
using System;

using System.Xml;
using BriveVel;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Streams
{
    /// <summary>
    /// As a Collection&lt;T&gt; subclass, the population methods fill this instance and return it.
    /// The reference handed back is this object itself, so results from a second call on the same
    /// instance are appended after the first call's entries rather than replacing them.
    /// </summary>
    public class QBTransferInventoryListCollection : Collection<QBTransferInventoryList>
    {
        /// <summary>
        /// Raw response text from the most recent call that reached the point of storing it,
        /// starting as string.Empty. The first two overloads set it only after LoadXml succeeds.
        /// The later ones set it only when the helper returned a non-empty string, so an empty
        /// response there leaves the previous call's text in place.
        /// </summary>
        private string XmlFileData = string.Empty;

        /// <summary>
        /// Queries by a DateTime start and an end date passed as a string, through
        /// GetListFromQuickBookByDate. This overload and the next have no check for an empty
        /// response. LoadXml throws XmlException on an empty or malformed string, and nothing here
        /// catches it, so the exception leaves the method with XmlFileData and the collection as
        /// they were.
        /// </summary>
        public Collection<QBTransferInventoryList> PopulateTransferInventoryList(string QBFileName, DateTime FromDate, string ToDate)
        {
            // FromDate goes to the helper as a DateTime and ToDate as the caller's raw string; any
            // parsing or formatting of that string happens inside the helper.
            string _resposeData = QBCommonUtilities.GetListFromQuickBookByDate("TransferInventoryQueryRq", QBFileName, FromDate, ToDate);
            XmlDocument _responseXmlDoc = new XmlDocument();
            // Parsing comes before the assignment below, so in this overload XmlFileData only ever
            // receives text that loaded as XML.
            _responseXmlDoc.LoadXml(_resposeData);
            XmlFileData = _resposeData;

            // Application.OpenForms finds the form by its Name. If no form named
            // TransactionImporter is open, the indexer yields null and reading
            // backgroundWorkerQBItemLoader on the next line throws NullReferenceException, so this
            // method has to run while that form exists.
            TransactionImporter.TransactionImporter _transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            // Only CancellationPending is read from this worker; the method reports no progress
            // through it.
            BackgroundWorker _bgWorker = _transactionImporter.backgroundWorkerQBItemLoader;

            // GetElementsByTagName matches TransferInventoryRet elements at any depth, in document
            // order, so the wrapper elements of the response need no navigation. A response with
            // none gives an empty list, and the method returns the collection unchanged.
            XmlNodeList itemTransferinventoryQueryResponseNodeList = _responseXmlDoc.GetElementsByTagName("TransferInventoryRet");

            //Get Item
            foreach (XmlNode itemNode in itemTransferinventoryQueryResponseNodeList)
            {
                // Cancellation is checked once per transaction, before it is built. Once the flag
                // is set, this and every later transaction are skipped, but the loop still visits
                // them without adding anything. A transaction already being parsed when
                // cancellation arrives is finished and added.
                if (!_bgWorker.CancellationPending)
                {
                    // Per-transaction line counter. It restarts at 0 for each
                    // TransferInventoryRet, selects the ItemRefFullName slot for the current line,
                    // and rises by one after each TransferInventoryLineRet. TxnID is written at
                    // the same index, so it lands in slot 0 when it precedes the lines and in a
                    // later slot if it follows any.
                    int itemTxnIndex = 0;
                    QBTransferInventoryList qbTransferInventoryList = new QBTransferInventoryList();
                    // Each direct child is tested against every name below in turn. ChildNodes
                    // also holds text and comment nodes, whose names such as #text match nothing,
                    // and unlisted elements are ignored too. Comparisons are ordinal and
                    // case-sensitive on the qualified name, and a repeated scalar element
                    // overwrites the earlier value.
                    foreach (XmlNode ItemveryNode in itemNode.ChildNodes)
                    {
                        //Retrieving TxnID
                        if (ItemveryNode.Name.Equals("TxnID"))
                        {
                            // Example: with TxnID as the first child, itemTxnIndex is still 0, so
                            // the id goes into TxnID[0].
                            qbTransferInventoryList.TxnID[itemTxnIndex] = ItemveryNode.InnerText;
                        }

                        if (ItemveryNode.Name.Equals("TxnNumber"))
                        {
                            // TxnNumber, TxnDate and RefNumber are copied as raw InnerText.
                            // TxnDate is not parsed into a DateTime, so its format is whatever the
                            // response carries.
                            qbTransferInventoryList.TxnNumber = ItemveryNode.InnerText;
                        }

                        if (ItemveryNode.Name.Equals("TxnDate"))
                        {
                            qbTransferInventoryList.TxnDate = ItemveryNode.InnerText;
                        }

                        if (ItemveryNode.Name.Equals("RefNumber"))
                        {
                            qbTransferInventoryList.RefNumber = ItemveryNode.InnerText;
                        }

                        // Reads ListID and FullName from the direct children of the source site
                        // reference; a missing child leaves the matching property as the new
                        // object had it.
                        if (ItemveryNode.Name.Equals("FromInventorySiteRef"))
                        {

                            foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                            {
                                if (inventorySiteRefNode.Name.Equals("ListID"))
                                {
                                    qbTransferInventoryList.FromInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                }
                                if (inventorySiteRefNode.Name.Equals("FullName"))
                                {
                                    qbTransferInventoryList.FromInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                }

                            }
                        }

                        // Same two-field copy as the From branch, into the To properties. The
                        // branches are independent, so a transfer lacking one site reference still
                        // gets the other filled.
                        if (ItemveryNode.Name.Equals("ToInventorySiteRef"))
                        {

                            foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                            {
                                if (inventorySiteRefNode.Name.Equals("ListID"))
                                {
                                    qbTransferInventoryList.ToInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                }
                                if (inventorySiteRefNode.Name.Equals("FullName"))
                                {
                                    qbTransferInventoryList.ToInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                }
                            }
                        }

                        // Example with lines for items A, B and C: their names go into slots 0, 1
                        // and 2, and the counter ends at 3. The increment sits outside the ItemRef
                        // test, so a line without ItemRef or FullName still uses up a slot that
                        // stays unwritten, and later lines stay aligned with their position.
                        if (ItemveryNode.Name.Equals("TransferInventoryLineRet"))
                        {
                            // Only direct children of one line are examined, and only ItemRef
                            // among them is matched; quantities and other line elements are not
                            // read.
                            foreach (XmlNode TransferInventoryLineRetNode in ItemveryNode.ChildNodes)
                            {
                                if (TransferInventoryLineRetNode.Name.Equals("ItemRef"))
                                {

                                    foreach (XmlNode itemRefNode in TransferInventoryLineRetNode.ChildNodes)
                                    {

                                        if (itemRefNode.Name.Equals("FullName"))
                                        {
                                            // Writes the slot for the current line. If an ItemRef
                                            // held two FullName children, the second would
                                            // overwrite the first in the same slot.
                                            qbTransferInventoryList.ItemRefFullName[itemTxnIndex] = itemRefNode.InnerText;
                                        }

                                    }

                                }
                            }
                            itemTxnIndex++;
                        }

                        // Memo is picked up wherever it appears among the children; for scalar
                        // fields the order relative to the lines makes no difference.
                        if (ItemveryNode.Name.Equals("Memo"))
                        {
                            qbTransferInventoryList.Memo = ItemveryNode.InnerText;
                        }

                    }
                    // Added even when none of the listed elements were found, so an empty
                    // TransferInventoryRet still produces an entry.
                    this.Add(qbTransferInventoryList);
                }
            }
            // Returns this same instance, so a caller holding the result also sees entries added
            // by later calls.
            return this;
        }
        /// <summary>
        /// Queries by a DateTime range through GetListFromQuickBook. Apart from the helper and the
        /// type of ToDate, the body follows the string end-date overload, including having no check
        /// for an empty response before LoadXml.
        /// </summary>
        public Collection<QBTransferInventoryList> PopulateTransferInventoryList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {   
            string _resposeData = QBCommonUtilities.GetListFromQuickBook("TransferInventoryQueryRq", QBFileName, FromDate, ToDate);
            XmlDocument _responseXmlDoc = new XmlDocument();
            // An empty or malformed response throws XmlException here, before XmlFileData changes.
            _responseXmlDoc.LoadXml(_resposeData);
            XmlFileData = _resposeData;

            // Same requirement as above: the TransactionImporter form must be open or the next
            // line throws.
            TransactionImporter.TransactionImporter _transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker _bgWorker = _transactionImporter.backgroundWorkerQBItemLoader;

            // All TransferInventoryRet elements, wherever they sit in the response, are collected
            // in document order.
            XmlNodeList itemTransferinventoryQueryResponseNodeList = _responseXmlDoc.GetElementsByTagName("TransferInventoryRet");

            //Get Item
            foreach (XmlNode itemNode in itemTransferinventoryQueryResponseNodeList)
            {
                // Skips the remaining transactions once cancellation is requested, without leaving
                // the loop early.
                if (!_bgWorker.CancellationPending)
                {
                    QBTransferInventoryList qbTransferInventoryList = new QBTransferInventoryList();
                    // Here the object is created before the counter is reset; both are
                    // per-transaction, so the order changes nothing.
                    int itemTxnIndex = 0;
                    foreach (XmlNode ItemveryNode in itemNode.ChildNodes)
                    {
                        //Retrieving TxnID
                        if (ItemveryNode.Name.Equals("TxnID"))
                        {
                            // TxnID goes into the slot given by the line counter, which is 0
                            // unless a TransferInventoryLineRet came before it.
                            qbTransferInventoryList.TxnID[itemTxnIndex] = ItemveryNode.InnerText;
                        }

                        if (ItemveryNode.Name.Equals("TxnNumber"))
                        {
                            qbTransferInventoryList.TxnNumber = ItemveryNode.InnerText;
                        }

                        if (ItemveryNode.Name.Equals("TxnDate"))
                        {
                            qbTransferInventoryList.TxnDate = ItemveryNode.InnerText;
                        }

                        if (ItemveryNode.Name.Equals("RefNumber"))
                        {
                            qbTransferInventoryList.RefNumber = ItemveryNode.InnerText;
                        }

                        // Source site reference: ListID and FullName are taken only from direct
                        // children.
                        if (ItemveryNode.Name.Equals("FromInventorySiteRef"))
                        {

                            foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                            {
                                if (inventorySiteRefNode.Name.Equals("ListID"))
                                {
                                    qbTransferInventoryList.FromInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                }
                                if (inventorySiteRefNode.Name.Equals("FullName"))
                                {
                                    qbTransferInventoryList.FromInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                }

                            }
                        }

                        // Destination site reference, read the same way into the To properties.
                        if (ItemveryNode.Name.Equals("ToInventorySiteRef"))
                        {

                            foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                            {
                                if (inventorySiteRefNode.Name.Equals("ListID"))
                                {
                                    qbTransferInventoryList.ToInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                }
                                if (inventorySiteRefNode.Name.Equals("FullName"))
                                {
                                    qbTransferInventoryList.ToInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                }
                            }
                        }

                        // Each TransferInventoryLineRet claims the next slot whether or not it
                        // carries an item name.
                        if (ItemveryNode.Name.Equals("TransferInventoryLineRet"))
                        {
                            foreach (XmlNode TransferInventoryLineRetNode in ItemveryNode.ChildNodes)
                            {
                                if (TransferInventoryLineRetNode.Name.Equals("ItemRef"))
                                {

                                    foreach (XmlNode itemRefNode in TransferInventoryLineRetNode.ChildNodes)
                                    {

                                        if (itemRefNode.Name.Equals("FullName"))
                                        {
                                            // Stores the line's item FullName; ItemRef's ListID is
                                            // not kept.
                                            qbTransferInventoryList.ItemRefFullName[itemTxnIndex] = itemRefNode.InnerText;
                                        }
                                    }
                                }
                            }
                            // Advancing here, once per line element, is what keeps slot n matched
                            // to the nth line.
                            itemTxnIndex++;
                        }

                        if (ItemveryNode.Name.Equals("Memo"))
                        {
                            qbTransferInventoryList.Memo = ItemveryNode.InnerText;
                        }

                    }
                    // Appended to this collection after all children are processed, in the order
                    // the transactions appear in the response.
                    this.Add(qbTransferInventoryList);
                }
            }
            // The returned collection includes entries from any earlier calls on this instance.
            return this;
        }
        /// <summary>
        /// Returns the raw XML last stored by a population method, or string.Empty if none has
        /// stored any. It holds only the most recent stored response, not every response behind the
        /// accumulated entries.
        /// </summary>
        public string GetXmlFileData()
        {
            return XmlFileData;
        }

        /// <summary>
        /// Same string end-date filter as the first overload, fetched through
        /// ModifiedGetListFromQuickBook. From this overload on, an empty response is checked for
        /// first: it skips parsing, leaves XmlFileData and the collection untouched, and returns
        /// this.
        /// </summary>
        public Collection<QBTransferInventoryList> ModifiedPopulateTransferInventoryList(string QBFileName, DateTime FromDate, string ToDate)
        {
            string xmlResponseData = string.Empty;

            xmlResponseData = QBCommonUtilities.ModifiedGetListFromQuickBook("TransferInventoryQueryRq", QBFileName, FromDate, ToDate);

            // The form lookup happens before the empty-response check, so even an empty response
            // needs TransactionImporter open.
            TransactionImporter.TransactionImporter _transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker _bgWorker = _transactionImporter.backgroundWorkerQBItemLoader;

            XmlDocument itemTransferinventoryQueryResponseXmlDoc = new XmlDocument();
            string str = string.Empty;
            string regionName = RegionInfo.CurrentRegion.DisplayName;
            // Only a response of exactly string.Empty is skipped. A whitespace-only or malformed
            // one still reaches LoadXml, which throws XmlException.
            if (xmlResponseData != string.Empty)
            {
                itemTransferinventoryQueryResponseXmlDoc.LoadXml(xmlResponseData);
                // Stored only after a successful parse, inside the non-empty branch.
                XmlFileData = xmlResponseData;

                // Every TransferInventoryRet in the document, in order, whatever it is nested
                // under.
                XmlNodeList itemTransferinventoryQueryResponseNodeList = itemTransferinventoryQueryResponseXmlDoc.GetElementsByTagName("TransferInventoryRet");

                //Get Item
                foreach (XmlNode itemNode in itemTransferinventoryQueryResponseNodeList)
                {
                    // Checked per transaction; after cancellation the loop continues but adds
                    // nothing further.
                    if (!_bgWorker.CancellationPending)
                    {
                        QBTransferInventoryList qbTransferInventoryList = new QBTransferInventoryList();
                        // Counter restarts for each transaction, so line slots never carry over
                        // between entries.
                        int itemTxnIndex = 0;
                        foreach (XmlNode ItemveryNode in itemNode.ChildNodes)
                        {
                            //Retrieving TxnID
                            if (ItemveryNode.Name.Equals("TxnID"))
                            {
                                // Example: TxnID before any line gives TxnID[0]; if it followed
                                // two lines it would go into TxnID[2].
                                qbTransferInventoryList.TxnID[itemTxnIndex] = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("TxnNumber"))
                            {
                                qbTransferInventoryList.TxnNumber = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("TxnDate"))
                            {
                                qbTransferInventoryList.TxnDate = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("RefNumber"))
                            {
                                qbTransferInventoryList.RefNumber = ItemveryNode.InnerText;
                            }

                            // Copies the source site's ListID and FullName from direct children
                            // only.
                            if (ItemveryNode.Name.Equals("FromInventorySiteRef"))
                            {

                                foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                                {
                                    if (inventorySiteRefNode.Name.Equals("ListID"))
                                    {
                                        qbTransferInventoryList.FromInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                    }
                                    if (inventorySiteRefNode.Name.Equals("FullName"))
                                    {
                                        qbTransferInventoryList.FromInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                    }

                                }
                            }

                            // Copies the destination site's ListID and FullName the same way.
                            if (ItemveryNode.Name.Equals("ToInventorySiteRef"))
                            {

                                foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                                {
                                    if (inventorySiteRefNode.Name.Equals("ListID"))
                                    {
                                        qbTransferInventoryList.ToInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                    }
                                    if (inventorySiteRefNode.Name.Equals("FullName"))
                                    {
                                        qbTransferInventoryList.ToInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                    }
                                }
                            }

                            // One pass per line element; the counter moves after it even when no
                            // FullName was found.
                            if (ItemveryNode.Name.Equals("TransferInventoryLineRet"))
                            {
                                foreach (XmlNode TransferInventoryLineRetNode in ItemveryNode.ChildNodes)
                                {
                                    if (TransferInventoryLineRetNode.Name.Equals("ItemRef"))
                                    {

                                        foreach (XmlNode itemRefNode in TransferInventoryLineRetNode.ChildNodes)
                                        {

                                            if (itemRefNode.Name.Equals("FullName"))
                                            {
                                                // The item FullName for the current line slot; a
                                                // second FullName under the same ItemRef would
                                                // overwrite it.
                                                qbTransferInventoryList.ItemRefFullName[itemTxnIndex] = itemRefNode.InnerText;
                                            }

                                        }

                                    }
                                }
                                // Example: two lines leave itemTxnIndex at 2, with names in slots
                                // 0 and 1.
                                itemTxnIndex++;
                            }

                            if (ItemveryNode.Name.Equals("Memo"))
                            {
                                qbTransferInventoryList.Memo = ItemveryNode.InnerText;
                            }

                        }
                        // The entry is added even if it received no values, so the entry count
                        // equals the number of TransferInventoryRet elements processed before
                        // cancellation.
                        this.Add(qbTransferInventoryList);
                    }
                }
            }
            // Also reached directly when the response was empty, returning the collection as it
            // stood before the call.
            return this;
        }

        /// <summary>
        /// Date range plus reference-number range, passed together to ModifiedGetListFromQuickBook;
        /// how the two filters combine is decided inside that helper. After the fetch it follows
        /// the same guarded parse as the previous overload.
        /// </summary>
        public Collection<QBTransferInventoryList> ModifiedPopulateTransferInventoryList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            string xmlResponseData = string.Empty;

            xmlResponseData = QBCommonUtilities.ModifiedGetListFromQuickBook("TransferInventoryQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);

            // Requires the TransactionImporter form regardless of what the helper returned.
            TransactionImporter.TransactionImporter _transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker _bgWorker = _transactionImporter.backgroundWorkerQBItemLoader;

            XmlDocument itemTransferinventoryQueryResponseXmlDoc = new XmlDocument();
            string str = string.Empty;
            string regionName = RegionInfo.CurrentRegion.DisplayName;
            // Exactly empty responses bypass parsing; anything else must be well-formed XML or
            // LoadXml throws.
            if (xmlResponseData != string.Empty)
            {
                itemTransferinventoryQueryResponseXmlDoc.LoadXml(xmlResponseData);
                // Only text that parsed is kept for GetXmlFileData.
                XmlFileData = xmlResponseData;

                XmlNodeList itemTransferinventoryQueryResponseNodeList = itemTransferinventoryQueryResponseXmlDoc.GetElementsByTagName("TransferInventoryRet");

                //Get Item
                foreach (XmlNode itemNode in itemTransferinventoryQueryResponseNodeList)
                {
                    // Transactions after a cancellation request are visited but not built.
                    if (!_bgWorker.CancellationPending)
                    {
                        QBTransferInventoryList qbTransferInventoryList = new QBTransferInventoryList();
                        // Fresh line counter for this transaction.
                        int itemTxnIndex = 0;
                        foreach (XmlNode ItemveryNode in itemNode.ChildNodes)
                        {
                            //Retrieving TxnID
                            if (ItemveryNode.Name.Equals("TxnID"))
                            {
                                // The slot depends on how many lines have been seen so far,
                                // normally 0.
                                qbTransferInventoryList.TxnID[itemTxnIndex] = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("TxnNumber"))
                            {
                                qbTransferInventoryList.TxnNumber = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("TxnDate"))
                            {
                                qbTransferInventoryList.TxnDate = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("RefNumber"))
                            {
                                qbTransferInventoryList.RefNumber = ItemveryNode.InnerText;
                            }

                            // Source site: ListID and FullName from direct children.
                            if (ItemveryNode.Name.Equals("FromInventorySiteRef"))
                            {

                                foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                                {
                                    if (inventorySiteRefNode.Name.Equals("ListID"))
                                    {
                                        qbTransferInventoryList.FromInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                    }
                                    if (inventorySiteRefNode.Name.Equals("FullName"))
                                    {
                                        qbTransferInventoryList.FromInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                    }

                                }
                            }

                            // Destination site, same extraction into the To properties.
                            if (ItemveryNode.Name.Equals("ToInventorySiteRef"))
                            {

                                foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                                {
                                    if (inventorySiteRefNode.Name.Equals("ListID"))
                                    {
                                        qbTransferInventoryList.ToInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                    }
                                    if (inventorySiteRefNode.Name.Equals("FullName"))
                                    {
                                        qbTransferInventoryList.ToInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                    }
                                }
                            }

                            // Each line element advances the slot below even if it has no ItemRef.
                            if (ItemveryNode.Name.Equals("TransferInventoryLineRet"))
                            {
                                foreach (XmlNode TransferInventoryLineRetNode in ItemveryNode.ChildNodes)
                                {
                                    if (TransferInventoryLineRetNode.Name.Equals("ItemRef"))
                                    {

                                        foreach (XmlNode itemRefNode in TransferInventoryLineRetNode.ChildNodes)
                                        {

                                            if (itemRefNode.Name.Equals("FullName"))
                                            {
                                                // Item FullName for the current line slot.
                                                qbTransferInventoryList.ItemRefFullName[itemTxnIndex] = itemRefNode.InnerText;
                                            }

                                        }

                                    }
                                }
                                itemTxnIndex++;
                            }

                            if (ItemveryNode.Name.Equals("Memo"))
                            {
                                qbTransferInventoryList.Memo = ItemveryNode.InnerText;
                            }

                        }
                        // Appended in response order after all children of the transaction are
                        // read.
                        this.Add(qbTransferInventoryList);
                    }
                }
            }
            return this;
        }
        /// <summary>
        /// Reference-number range only, through the GetListFromQuickBook overload that takes two
        /// strings; parsing is the guarded loop used by the Modified overloads.
        /// </summary>
        public Collection<QBTransferInventoryList> PopulateTransferInventoryList(string QBFileName, string FromRefnum, string ToRefnum)
        {
            string xmlResponseData = string.Empty;

            xmlResponseData = QBCommonUtilities.GetListFromQuickBook("TransferInventoryQueryRq", QBFileName, FromRefnum, ToRefnum);

            // The lookup needs the TransactionImporter form open, even when no data comes back.
            TransactionImporter.TransactionImporter _transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker _bgWorker = _transactionImporter.backgroundWorkerQBItemLoader;

            XmlDocument itemTransferinventoryQueryResponseXmlDoc = new XmlDocument();
            string str = string.Empty;
            string regionName = RegionInfo.CurrentRegion.DisplayName;
            // An exactly empty response returns the collection unchanged and keeps the previous
            // XmlFileData.
            if (xmlResponseData != string.Empty)
            {
                itemTransferinventoryQueryResponseXmlDoc.LoadXml(xmlResponseData);
                // Set after LoadXml, so only well-formed text is stored.
                XmlFileData = xmlResponseData;

                XmlNodeList itemTransferinventoryQueryResponseNodeList = itemTransferinventoryQueryResponseXmlDoc.GetElementsByTagName("TransferInventoryRet");

                //Get Item
                foreach (XmlNode itemNode in itemTransferinventoryQueryResponseNodeList)
                {
                    // Once cancellation is requested, no further transactions are added.
                    if (!_bgWorker.CancellationPending)
                    {
                        QBTransferInventoryList qbTransferInventoryList = new QBTransferInventoryList();
                        // Counter reset per transaction so each entry's line slots start at 0.
                        int itemTxnIndex = 0;
                        foreach (XmlNode ItemveryNode in itemNode.ChildNodes)
                        {
                            //Retrieving TxnID
                            if (ItemveryNode.Name.Equals("TxnID"))
                            {
                                // Normally slot 0, since TxnID usually precedes the lines.
                                qbTransferInventoryList.TxnID[itemTxnIndex] = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("TxnNumber"))
                            {
                                qbTransferInventoryList.TxnNumber = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("TxnDate"))
                            {
                                qbTransferInventoryList.TxnDate = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("RefNumber"))
                            {
                                qbTransferInventoryList.RefNumber = ItemveryNode.InnerText;
                            }

                            // Source site reference read from its direct ListID and FullName
                            // children.
                            if (ItemveryNode.Name.Equals("FromInventorySiteRef"))
                            {

                                foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                                {
                                    if (inventorySiteRefNode.Name.Equals("ListID"))
                                    {
                                        qbTransferInventoryList.FromInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                    }
                                    if (inventorySiteRefNode.Name.Equals("FullName"))
                                    {
                                        qbTransferInventoryList.FromInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                    }

                                }
                            }

                            // Destination site reference read the same way.
                            if (ItemveryNode.Name.Equals("ToInventorySiteRef"))
                            {

                                foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                                {
                                    if (inventorySiteRefNode.Name.Equals("ListID"))
                                    {
                                        qbTransferInventoryList.ToInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                    }
                                    if (inventorySiteRefNode.Name.Equals("FullName"))
                                    {
                                        qbTransferInventoryList.ToInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                    }
                                }
                            }

                            // Every line element consumes a slot, keeping names aligned with line
                            // positions.
                            if (ItemveryNode.Name.Equals("TransferInventoryLineRet"))
                            {
                                foreach (XmlNode TransferInventoryLineRetNode in ItemveryNode.ChildNodes)
                                {
                                    if (TransferInventoryLineRetNode.Name.Equals("ItemRef"))
                                    {

                                        foreach (XmlNode itemRefNode in TransferInventoryLineRetNode.ChildNodes)
                                        {

                                            if (itemRefNode.Name.Equals("FullName"))
                                            {
                                                // Stores the line's item FullName at the current
                                                // slot.
                                                qbTransferInventoryList.ItemRefFullName[itemTxnIndex] = itemRefNode.InnerText;
                                            }

                                        }

                                    }
                                }
                                itemTxnIndex++;
                            }

                            if (ItemveryNode.Name.Equals("Memo"))
                            {
                                qbTransferInventoryList.Memo = ItemveryNode.InnerText;
                            }

                        }
                        // The entry joins whatever earlier calls already put in this collection.
                        this.Add(qbTransferInventoryList);
                    }
                }
            }
            return this;
        }
            /// <summary>
            /// Sends no filter beyond the file name, so every TransferInventoryRet the helper
            /// returns is mapped. Parsing follows the same guarded loop.
            /// </summary>
            public Collection<QBTransferInventoryList> PopulateTransferInventoryList(string QBFileName)
        {
            string xmlResponseData = string.Empty;

            xmlResponseData = QBCommonUtilities.GetListFromQuickBook("TransferInventoryQueryRq", QBFileName);

            // TransactionImporter must be open, or the next line throws NullReferenceException.
            TransactionImporter.TransactionImporter _transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker _bgWorker = _transactionImporter.backgroundWorkerQBItemLoader;

            XmlDocument itemTransferinventoryQueryResponseXmlDoc = new XmlDocument();
            string str = string.Empty;
            string regionName = RegionInfo.CurrentRegion.DisplayName;
            // An exactly empty response skips all parsing and returns this.
            if (xmlResponseData != string.Empty)
            {
                itemTransferinventoryQueryResponseXmlDoc.LoadXml(xmlResponseData);
                // Overwrites any response stored by an earlier call on this instance.
                XmlFileData = xmlResponseData;

                XmlNodeList itemTransferinventoryQueryResponseNodeList = itemTransferinventoryQueryResponseXmlDoc.GetElementsByTagName("TransferInventoryRet");

                //Get Item
                foreach (XmlNode itemNode in itemTransferinventoryQueryResponseNodeList)
                {
                    // Per-transaction cancellation check; skipped transactions are not added.
                    if (!_bgWorker.CancellationPending)
                    {
                        QBTransferInventoryList qbTransferInventoryList = new QBTransferInventoryList();
                        // Line slots restart at 0 for this transaction.
                        int itemTxnIndex = 0;
                        foreach (XmlNode ItemveryNode in itemNode.ChildNodes)
                        {
                            //Retrieving TxnID
                            if (ItemveryNode.Name.Equals("TxnID"))
                            {
                                // Written at the current line slot, normally 0.
                                qbTransferInventoryList.TxnID[itemTxnIndex] = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("TxnNumber"))
                            {
                                qbTransferInventoryList.TxnNumber = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("TxnDate"))
                            {
                                qbTransferInventoryList.TxnDate = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("RefNumber"))
                            {
                                qbTransferInventoryList.RefNumber = ItemveryNode.InnerText;
                            }

                            // Source site's ListID and FullName, from direct children.
                            if (ItemveryNode.Name.Equals("FromInventorySiteRef"))
                            {

                                foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                                {
                                    if (inventorySiteRefNode.Name.Equals("ListID"))
                                    {
                                        qbTransferInventoryList.FromInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                    }
                                    if (inventorySiteRefNode.Name.Equals("FullName"))
                                    {
                                        qbTransferInventoryList.FromInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                    }

                                }
                            }

                            // Destination site's ListID and FullName, from direct children.
                            if (ItemveryNode.Name.Equals("ToInventorySiteRef"))
                            {

                                foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                                {
                                    if (inventorySiteRefNode.Name.Equals("ListID"))
                                    {
                                        qbTransferInventoryList.ToInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                    }
                                    if (inventorySiteRefNode.Name.Equals("FullName"))
                                    {
                                        qbTransferInventoryList.ToInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                    }
                                }
                            }

                            // One slot per line element, used or not.
                            if (ItemveryNode.Name.Equals("TransferInventoryLineRet"))
                            {
                                foreach (XmlNode TransferInventoryLineRetNode in ItemveryNode.ChildNodes)
                                {
                                    if (TransferInventoryLineRetNode.Name.Equals("ItemRef"))
                                    {

                                        foreach (XmlNode itemRefNode in TransferInventoryLineRetNode.ChildNodes)
                                        {

                                            if (itemRefNode.Name.Equals("FullName"))
                                            {
                                                // Item FullName for this line's slot.
                                                qbTransferInventoryList.ItemRefFullName[itemTxnIndex] = itemRefNode.InnerText;
                                            }

                                        }

                                    }
                                }
                                // Moves to the next slot after each line.
                                itemTxnIndex++;
                            }

                            if (ItemveryNode.Name.Equals("Memo"))
                            {
                                qbTransferInventoryList.Memo = ItemveryNode.InnerText;
                            }

                        }
                        // Added even if the transaction yielded no matching elements.
                        this.Add(qbTransferInventoryList);
                    }
                }
            }
            return this;
        }
        /// <summary>
        /// Date and reference-number filters, sent through GetListFromQuickBook instead of
        /// ModifiedGetListFromQuickBook. Otherwise it matches the Modified overload with the same
        /// parameters, including the empty-response guard.
        /// </summary>
        public Collection<QBTransferInventoryList> PopulateTransferInventoryList(string QBFileName, DateTime FromDate, DateTime ToDate, string FromRefnum, string ToRefnum)
        {
            string xmlResponseData = string.Empty;

            xmlResponseData = QBCommonUtilities.GetListFromQuickBook("TransferInventoryQueryRq", QBFileName, FromDate, ToDate, FromRefnum, ToRefnum);
            // The form lookup follows the fetch directly, so the query has already run when a
            // missing form causes the throw on the next line.
            TransactionImporter.TransactionImporter _transactionImporter = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];
            BackgroundWorker _bgWorker = _transactionImporter.backgroundWorkerQBItemLoader;

            XmlDocument itemTransferinventoryQueryResponseXmlDoc = new XmlDocument();
            string str = string.Empty;
            string regionName = RegionInfo.CurrentRegion.DisplayName;
            // Parsing and storage happen only for a non-empty response.
            if (xmlResponseData != string.Empty)
            {
                itemTransferinventoryQueryResponseXmlDoc.LoadXml(xmlResponseData);
                // Replaces the text kept from any earlier call.
                XmlFileData = xmlResponseData;

                XmlNodeList itemTransferinventoryQueryResponseNodeList = itemTransferinventoryQueryResponseXmlDoc.GetElementsByTagName("TransferInventoryRet");
                //Get Item
                foreach (XmlNode itemNode in itemTransferinventoryQueryResponseNodeList)
                {
                    // Cancellation is rechecked before each transaction is built.
                    if (!_bgWorker.CancellationPending)
                    {
                        QBTransferInventoryList qbTransferInventoryList = new QBTransferInventoryList();
                        // Counter reset so this entry's line slots begin at 0.
                        int itemTxnIndex = 0;
                        foreach (XmlNode ItemveryNode in itemNode.ChildNodes)
                        {
                            //Retrieving TxnID
                            if (ItemveryNode.Name.Equals("TxnID"))
                            {
                                // TxnID slot follows the line counter, 0 when TxnID comes first.
                                qbTransferInventoryList.TxnID[itemTxnIndex] = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("TxnNumber"))
                            {
                                qbTransferInventoryList.TxnNumber = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("TxnDate"))
                            {
                                qbTransferInventoryList.TxnDate = ItemveryNode.InnerText;
                            }

                            if (ItemveryNode.Name.Equals("RefNumber"))
                            {
                                qbTransferInventoryList.RefNumber = ItemveryNode.InnerText;
                            }

                            // Source site reference fields from direct children.
                            if (ItemveryNode.Name.Equals("FromInventorySiteRef"))
                            {

                                foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                                {
                                    if (inventorySiteRefNode.Name.Equals("ListID"))
                                    {
                                        qbTransferInventoryList.FromInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                    }
                                    if (inventorySiteRefNode.Name.Equals("FullName"))
                                    {
                                        qbTransferInventoryList.FromInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                    }

                                }
                            }

                            // Destination site reference fields from direct children.
                            if (ItemveryNode.Name.Equals("ToInventorySiteRef"))
                            {

                                foreach (XmlNode inventorySiteRefNode in ItemveryNode.ChildNodes)
                                {
                                    if (inventorySiteRefNode.Name.Equals("ListID"))
                                    {
                                        qbTransferInventoryList.ToInventorySiteRefListID = inventorySiteRefNode.InnerText;
                                    }
                                    if (inventorySiteRefNode.Name.Equals("FullName"))
                                    {
                                        qbTransferInventoryList.ToInventorySiteRefFullName = inventorySiteRefNode.InnerText;
                                    }
                                }
                            }

                            // Each line element advances the slot afterward, whether or not a name
                            // was stored.
                            if (ItemveryNode.Name.Equals("TransferInventoryLineRet"))
                            {
                                foreach (XmlNode TransferInventoryLineRetNode in ItemveryNode.ChildNodes)
                                {
                                    if (TransferInventoryLineRetNode.Name.Equals("ItemRef"))
                                    {

                                        foreach (XmlNode itemRefNode in TransferInventoryLineRetNode.ChildNodes)
                                        {

                                            if (itemRefNode.Name.Equals("FullName"))
                                            {
                                                // Item FullName for the current line.
                                                qbTransferInventoryList.ItemRefFullName[itemTxnIndex] = itemRefNode.InnerText;
                                            }

                                        }

                                    }
                                }
                                itemTxnIndex++;
                            }

                            if (ItemveryNode.Name.Equals("Memo"))
                            {
                                qbTransferInventoryList.Memo = ItemveryNode.InnerText;
                            }

                        }
                        // Appended after the transaction's children are all read.
                        this.Add(qbTransferInventoryList);
                    }
                }
            }
            // Returns this instance with any earlier entries still in front of the new ones.
            return this;
        }

    }
}
