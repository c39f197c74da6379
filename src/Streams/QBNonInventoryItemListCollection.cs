/*
 * Reads item query responses into this collection of non-inventory items, then writes those items
 * out as a pipe-delimited ISM file. Each PopulateNonInventoryItemList overload fetches an XML
 * response and keeps its raw text in XmlFileData for GetXmlFileData. It then turns each
 * ItemNonInventoryRet element into one QBNonInventoryItemList and appends it here. The overloads
 * differ only in the helper they call and the date arguments they pass to it. Parsing polls the
 * cancel flag of a background worker on the open TransactionImporter form, so that form must be
 * open while loading. GenerateISISFileFormat writes the items collected so far, in the order they
 * were added.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using BriveVel;

namespace Streams
{

    /// <summary>
    /// Holds the non-inventory items parsed from query responses. Each populate call appends to the
    /// items already held and never clears them, so populating twice from the same response holds
    /// every item twice. GenerateISISFileFormat reads this same list afterwards.
    /// </summary>
    public class QBNonInventoryItemListCollection : Collection<QBNonInventoryItemList>
    {
        /// <summary>
        /// Raw response text from the most recent populate call whose response was non-empty and
        /// parsed without error. It stays empty until then and is handed out unchanged by
        /// GetXmlFileData.
        /// </summary>
        private string XmlFileData = string.Empty;

        /// <summary>
        /// Fetches items for a date range whose end is given as text, parses them and appends them
        /// to this collection. It returns this same collection object, including when the response
        /// is empty and nothing is added. It returns null if the loader is cancelled part way
        /// through.
        /// </summary>
        public Collection<QBNonInventoryItemList> PopulateNonInventoryItemList(string QBFileName, DateTime FromDate, string ToDate)
        {
            // Slot index for the current item's DataExtRet elements. It is reset to 0 before each
            // item and advanced once per DataExtRet element.
            int n;
            string resp = string.Empty;
            // Both dates are passed straight to the helper. An empty string back means there is
            // nothing to parse.
            resp = QBCommonUtilities.GetListFromQuickBookByDate("ItemNonInventoryQueryRq", QBFileName, FromDate, ToDate);
            // The TransactionImporter form must be open: the lookup returns null otherwise, and
            // reading its worker on the next line then throws.
            TransactionImporter.TransactionImporter frm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];

            // This is read before the response check, so the form is needed even when the response
            // is empty. The worker's cancel flag is what stops parsing between items.
            System.ComponentModel.BackgroundWorker backWorker = frm.backgroundWorkerQBItemLoader;

            // With an empty response no items are added, and XmlFileData keeps its previous value.
            if (resp != string.Empty)
            {
                QBNonInventoryItemList qBNonInventoryItemList;
                XmlDocument outputXMLDoc = new XmlDocument();
                // Malformed response text makes LoadXml throw here, before XmlFileData is updated,
                // and the exception leaves this method.
                outputXMLDoc.LoadXml(resp);

                // Kept only for GetXmlFileData. The parsing below works from the loaded document,
                // not from this copy.
                XmlFileData = resp;

                // GetElementsByTagName matches at any depth and in document order. The name is
                // compared exactly, so the element names in the response must equal the enum
                // member names, case included.
                XmlNodeList itemNonInventoryRetNodeList = outputXMLDoc.GetElementsByTagName(QBXmlNonInventoryItemList.ItemNonInventoryRet.ToString());
                foreach (XmlNode node in itemNonInventoryRetNodeList)
                {
                    // Starting each item at slot 0 keeps its custom fields from carrying on after
                    // the previous item's slots.
                    n = 0;
                    // Cancellation is checked once per item, not inside the mapping. An item
                    // already being parsed is finished and added before the flag is seen again.
                    if (!backWorker.CancellationPending)
                    {
                        // Fields with no matching element keep whatever default
                        // QBNonInventoryItemList gives them.
                        qBNonInventoryItemList = new QBNonInventoryItemList();
                        // Only direct children are walked. The tests are separate ifs, not
                        // else-ifs, so every child is compared against every name. If the same
                        // element occurs twice, the later one overwrites the field.
                        foreach (XmlNode outerNode in node.ChildNodes)
                        {
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.Name.ToString()))
                            {
                                // Values are stored as the raw element text, with no trimming or
                                // conversion.
                                qBNonInventoryItemList.Name = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.ListID.ToString()))
                            {
                                qBNonInventoryItemList.ListID = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.TimeCreated.ToString()))
                            {
                                qBNonInventoryItemList.TimeCreated = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.TimeModified.ToString()))
                            {
                                qBNonInventoryItemList.TimeModified = outerNode.InnerText;
                            }
                            // At this level FullName is the item's own. The same name inside the
                            // Ref elements below goes to the matching RefFullName field instead,
                            // so nesting level decides the target.
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                            {
                                qBNonInventoryItemList.FullName = outerNode.InnerText;
                            }
                            // Of each Ref element only its FullName child is read; any other
                            // children are ignored.
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.ParentRef.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                    {
                                        qBNonInventoryItemList.ParentRefFullName = innerNode.InnerText;
                                    }
                                }
                            }
                            // Sublevel, and below Price, SalesPrice and PurchaseCost, are kept as
                            // text. GenerateISISFileFormat is the first place where SalesPrice is
                            // checked as a number.
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.Sublevel.ToString()))
                            {
                                qBNonInventoryItemList.Sublevel = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.ManufacturerPartNumber.ToString()))
                            {
                                qBNonInventoryItemList.ManufacturerPartNumber = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.UnitOfMeasureSetRef.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                    {
                                        qBNonInventoryItemList.UnitOfMeasureSetRefFullName = innerNode.InnerText;
                                    }
                                }
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                    {
                                        qBNonInventoryItemList.SalesTaxCodeRefFullName = innerNode.InnerText;
                                    }
                                }
                            }
                            // SalesOrPurchase fills Desc, Price and AccountRefFullName.
                            // SalesAndPurchase below fills the separate sales, purchase, income,
                            // expense and vendor fields. An item carrying only one of the two
                            // blocks leaves the other block's fields at their defaults.
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.SalesOrPurchase.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.Desc.ToString()))
                                    {
                                        qBNonInventoryItemList.Desc = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.Price.ToString()))
                                    {
                                        qBNonInventoryItemList.Price = innerNode.InnerText;
                                    }
                                    // AccountRef is a grandchild of the item element, so its
                                    // FullName is read one level deeper than the Ref elements
                                    // above.
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode innerMost in innerNode.ChildNodes)
                                        {
                                            if (innerMost.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                            {
                                                qBNonInventoryItemList.AccountRefFullName = innerMost.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                            // Sales and purchase children of this block are matched in one pass
                            // over its children, in whatever order they appear.
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.SalesAndPurchase.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.SalesDesc.ToString()))
                                    {
                                        qBNonInventoryItemList.SalesDesc = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.SalesPrice.ToString()))
                                    {
                                        qBNonInventoryItemList.SalesPrice = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.IncomeAccountRef.ToString()))
                                    {
                                        foreach (XmlNode innerMost in innerNode.ChildNodes)
                                        {
                                            if (innerMost.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                            {
                                                qBNonInventoryItemList.IncomeAccountRefFullName = innerMost.InnerText;
                                            }
                                        }
                                    }

                                    // The purchase fields come from the same SalesAndPurchase
                                    // block as the sales fields above. They are not taken from a
                                    // separate element.
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.PurchaseDesc.ToString()))
                                    {
                                        qBNonInventoryItemList.PurchaseDesc = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.PurchaseCost.ToString()))
                                    {
                                        qBNonInventoryItemList.PurchaseCost = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.ExpenseAccountRef.ToString()))
                                    {
                                        foreach (XmlNode innerMost in innerNode.ChildNodes)
                                        {
                                            if (innerMost.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                            {
                                                qBNonInventoryItemList.ExpenseAccountRefFullName = innerMost.InnerText;
                                            }
                                        }
                                    }
                                    // Like the other Refs, only the vendor's FullName is kept.
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.PrefVendorRef.ToString()))
                                    {
                                        foreach (XmlNode innerMost in innerNode.ChildNodes)
                                        {
                                            if (innerMost.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                            {
                                                qBNonInventoryItemList.PrefVendorRefFullName = innerMost.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                            // This test uses the QBXmlItemList names rather than
                            // QBXmlNonInventoryItemList. n moves on for every DataExtRet, named or
                            // not, so slot numbers follow element position. For example, with
                            // three DataExtRet elements whose second has an empty name, slots 0
                            // and 2 are filled and slot 1 keeps its default.
                            if (outerNode.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                            {
                                // Each DataExtRet must have a DataExtName child. SelectSingleNode
                                // returns null otherwise, and reading InnerText then throws.
                                if (!string.IsNullOrEmpty(outerNode.SelectSingleNode("./DataExtName").InnerText))
                                {
                                    // The item must provide at least as many name and value slots
                                    // as it has DataExtRet elements.
                                    qBNonInventoryItemList.DataExtName[n] = outerNode.SelectSingleNode("./DataExtName").InnerText;
                                    // DataExtValue is looked up only when the name is non-empty,
                                    // and then it must be present too. An empty value fills the
                                    // name slot but leaves the value slot as it was.
                                    if (!string.IsNullOrEmpty(outerNode.SelectSingleNode("./DataExtValue").InnerText))
                                    {
                                        qBNonInventoryItemList.DataExtValue[n] = outerNode.SelectSingleNode("./DataExtValue").InnerText;
                                    }
                                }
                                n++;
                            }
                        }
                        // Added even if none of the children matched, so an empty
                        // ItemNonInventoryRet still gives an item with default fields.
                        this.Add(qBNonInventoryItemList);
                    }
                    else
                    {
                        // Cancelling returns null at once. The items added before this point stay
                        // in the collection, and the document is not cleared.
                        return null;
                    }
                }
                // Clears the parsed nodes once all items are read; the raw text stays in
                // XmlFileData.
                outputXMLDoc.RemoveAll();
            }
            // Returns this instance, so the caller's result and the list GenerateISISFileFormat
            // reads are the same object.
            return this;
        }

        /// <summary>
        /// Same parsing as the date-range overloads, but no dates are passed to the query.
        /// </summary>
        public Collection<QBNonInventoryItemList> PopulateNonInventoryItemList(string QBFileName)
        {
            int n;
            string resp = string.Empty;
            // Only the request name and file name go to the helper here. An empty result leaves
            // this collection as it was.
            resp = QBCommonUtilities.GetListFromQuickBook("ItemNonInventoryQueryRq", QBFileName);
            // As in the other overloads, the TransactionImporter form must be open, or reading the
            // worker on the next line throws.
            TransactionImporter.TransactionImporter frm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];

            System.ComponentModel.BackgroundWorker backWorker = frm.backgroundWorkerQBItemLoader;

            if (resp != string.Empty)
            {
                QBNonInventoryItemList qBNonInventoryItemList;
                XmlDocument outputXMLDoc = new XmlDocument();
                // Malformed text throws here, and XmlFileData then keeps the text from any earlier
                // call.
                outputXMLDoc.LoadXml(resp);

                // Overwrites the text kept by any earlier populate call, whichever overload made
                // it.
                XmlFileData = resp;

                XmlNodeList itemNonInventoryRetNodeList = outputXMLDoc.GetElementsByTagName(QBXmlNonInventoryItemList.ItemNonInventoryRet.ToString());
                foreach (XmlNode node in itemNonInventoryRetNodeList)
                {
                    // Reset per item, so each item's custom fields start at slot 0 here too.
                    n = 0;
                    // On cancellation this overload also returns null and leaves any items already
                    // added in place.
                    if (!backWorker.CancellationPending)
                    {
                        qBNonInventoryItemList = new QBNonInventoryItemList();
                        foreach (XmlNode outerNode in node.ChildNodes)
                        {
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.Name.ToString()))
                            {
                                qBNonInventoryItemList.Name = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.ListID.ToString()))
                            {
                                qBNonInventoryItemList.ListID = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.TimeCreated.ToString()))
                            {
                                qBNonInventoryItemList.TimeCreated = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.TimeModified.ToString()))
                            {
                                qBNonInventoryItemList.TimeModified = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                            {
                                qBNonInventoryItemList.FullName = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.ParentRef.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                    {
                                        qBNonInventoryItemList.ParentRefFullName = innerNode.InnerText;
                                    }
                                }
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.Sublevel.ToString()))
                            {
                                qBNonInventoryItemList.Sublevel = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.ManufacturerPartNumber.ToString()))
                            {
                                qBNonInventoryItemList.ManufacturerPartNumber = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.UnitOfMeasureSetRef.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                    {
                                        qBNonInventoryItemList.UnitOfMeasureSetRefFullName = innerNode.InnerText;
                                    }
                                }
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                    {
                                        qBNonInventoryItemList.SalesTaxCodeRefFullName = innerNode.InnerText;
                                    }
                                }
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.SalesOrPurchase.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.Desc.ToString()))
                                    {
                                        qBNonInventoryItemList.Desc = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.Price.ToString()))
                                    {
                                        qBNonInventoryItemList.Price = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode innerMost in innerNode.ChildNodes)
                                        {
                                            if (innerMost.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                            {
                                                qBNonInventoryItemList.AccountRefFullName = innerMost.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.SalesAndPurchase.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.SalesDesc.ToString()))
                                    {
                                        qBNonInventoryItemList.SalesDesc = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.SalesPrice.ToString()))
                                    {
                                        qBNonInventoryItemList.SalesPrice = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.IncomeAccountRef.ToString()))
                                    {
                                        foreach (XmlNode innerMost in innerNode.ChildNodes)
                                        {
                                            if (innerMost.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                            {
                                                qBNonInventoryItemList.IncomeAccountRefFullName = innerMost.InnerText;
                                            }
                                        }
                                    }

                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.PurchaseDesc.ToString()))
                                    {
                                        qBNonInventoryItemList.PurchaseDesc = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.PurchaseCost.ToString()))
                                    {
                                        qBNonInventoryItemList.PurchaseCost = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.ExpenseAccountRef.ToString()))
                                    {
                                        foreach (XmlNode innerMost in innerNode.ChildNodes)
                                        {
                                            if (innerMost.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                            {
                                                qBNonInventoryItemList.ExpenseAccountRefFullName = innerMost.InnerText;
                                            }
                                        }
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.PrefVendorRef.ToString()))
                                    {
                                        foreach (XmlNode innerMost in innerNode.ChildNodes)
                                        {
                                            if (innerMost.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                            {
                                                qBNonInventoryItemList.PrefVendorRefFullName = innerMost.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                            // Same slot rule as the first overload: n advances for every
                            // DataExtRet, so an empty name leaves a gap at its slot.
                            if (outerNode.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                            {
                                if (!string.IsNullOrEmpty(outerNode.SelectSingleNode("./DataExtName").InnerText))
                                {
                                    qBNonInventoryItemList.DataExtName[n] = outerNode.SelectSingleNode("./DataExtName").InnerText;
                                    if (!string.IsNullOrEmpty(outerNode.SelectSingleNode("./DataExtValue").InnerText))
                                    {
                                        qBNonInventoryItemList.DataExtValue[n] = outerNode.SelectSingleNode("./DataExtValue").InnerText;
                                    }
                                }
                                n++;
                            }
                        }
                        // Appended after earlier items, so the results of several populate calls
                        // line up one after another in Items.
                        this.Add(qBNonInventoryItemList);
                    }
                    else
                    {
                       return null;
                    }
                }
                outputXMLDoc.RemoveAll();
            }
            // Returns this same collection, whether or not the response held any items.
            return this;
        }

        /// <summary>
        /// Same as the first overload, except that the end of the range is a DateTime. Both dates
        /// go to GetListFromQuickBookByDate unchanged.
        /// </summary>
        public Collection<QBNonInventoryItemList> PopulateNonInventoryItemList(string QBFileName, DateTime FromDate, DateTime ToDate)
        {
            int n;
            string resp = string.Empty;
            resp = QBCommonUtilities.GetListFromQuickBookByDate("ItemNonInventoryQueryRq", QBFileName, FromDate, ToDate);
            // The form must be open here as well; otherwise the next line throws.
            TransactionImporter.TransactionImporter frm = (TransactionImporter.TransactionImporter)Application.OpenForms["TransactionImporter"];

            System.ComponentModel.BackgroundWorker backWorker = frm.backgroundWorkerQBItemLoader;

            if (resp != string.Empty)
            {
                QBNonInventoryItemList qBNonInventoryItemList;
                XmlDocument outputXMLDoc = new XmlDocument();
                // Malformed text throws before XmlFileData is replaced.
                outputXMLDoc.LoadXml(resp);

                XmlFileData = resp;

                XmlNodeList itemNonInventoryRetNodeList = outputXMLDoc.GetElementsByTagName(QBXmlNonInventoryItemList.ItemNonInventoryRet.ToString());
                foreach (XmlNode node in itemNonInventoryRetNodeList)
                {
                    // Each item's custom field slots start again at 0.
                    n = 0;
                    // Checked once per item. A cancel seen here returns null, and items added so
                    // far remain.
                    if (!backWorker.CancellationPending)
                    {
                        qBNonInventoryItemList = new QBNonInventoryItemList();
                        foreach (XmlNode outerNode in node.ChildNodes)
                        {
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.Name.ToString()))
                            {
                                qBNonInventoryItemList.Name = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.ListID.ToString()))
                            {
                                qBNonInventoryItemList.ListID = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.TimeCreated.ToString()))
                            {
                                qBNonInventoryItemList.TimeCreated = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.TimeModified.ToString()))
                            {
                                qBNonInventoryItemList.TimeModified = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                            {
                                qBNonInventoryItemList.FullName = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.ParentRef.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                    {
                                        qBNonInventoryItemList.ParentRefFullName = innerNode.InnerText;
                                    }
                                }
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.Sublevel.ToString()))
                            {
                                qBNonInventoryItemList.Sublevel = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.ManufacturerPartNumber.ToString()))
                            {
                                qBNonInventoryItemList.ManufacturerPartNumber = outerNode.InnerText;
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.UnitOfMeasureSetRef.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                    {
                                        qBNonInventoryItemList.UnitOfMeasureSetRefFullName = innerNode.InnerText;
                                    }
                                }
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.SalesTaxCodeRef.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                    {
                                        qBNonInventoryItemList.SalesTaxCodeRefFullName = innerNode.InnerText;
                                    }
                                }
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.SalesOrPurchase.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.Desc.ToString()))
                                    {
                                        qBNonInventoryItemList.Desc = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.Price.ToString()))
                                    {
                                        qBNonInventoryItemList.Price = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.AccountRef.ToString()))
                                    {
                                        foreach (XmlNode innerMost in innerNode.ChildNodes)
                                        {
                                            if (innerMost.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                            {
                                                qBNonInventoryItemList.AccountRefFullName = innerMost.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                            if (outerNode.Name.Equals(QBXmlNonInventoryItemList.SalesAndPurchase.ToString()))
                            {
                                foreach (XmlNode innerNode in outerNode.ChildNodes)
                                {
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.SalesDesc.ToString()))
                                    {
                                        qBNonInventoryItemList.SalesDesc = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.SalesPrice.ToString()))
                                    {
                                        qBNonInventoryItemList.SalesPrice = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.IncomeAccountRef.ToString()))
                                    {
                                        foreach (XmlNode innerMost in innerNode.ChildNodes)
                                        {
                                            if (innerMost.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                            {
                                                qBNonInventoryItemList.IncomeAccountRefFullName = innerMost.InnerText;
                                            }
                                        }
                                    }

                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.PurchaseDesc.ToString()))
                                    {
                                        qBNonInventoryItemList.PurchaseDesc = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.PurchaseCost.ToString()))
                                    {
                                        qBNonInventoryItemList.PurchaseCost = innerNode.InnerText;
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.ExpenseAccountRef.ToString()))
                                    {
                                        foreach (XmlNode innerMost in innerNode.ChildNodes)
                                        {
                                            if (innerMost.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                            {
                                                qBNonInventoryItemList.ExpenseAccountRefFullName = innerMost.InnerText;
                                            }
                                        }
                                    }
                                    if (innerNode.Name.Equals(QBXmlNonInventoryItemList.PrefVendorRef.ToString()))
                                    {
                                        foreach (XmlNode innerMost in innerNode.ChildNodes)
                                        {
                                            if (innerMost.Name.Equals(QBXmlNonInventoryItemList.FullName.ToString()))
                                            {
                                                qBNonInventoryItemList.PrefVendorRefFullName = innerMost.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                            // Slots follow the position of each DataExtRet among the item's
                            // children, as in the other overloads.
                            if (outerNode.Name.Equals(QBXmlItemList.DataExtRet.ToString()))
                            {
                                if (!string.IsNullOrEmpty(outerNode.SelectSingleNode("./DataExtName").InnerText))
                                {
                                    qBNonInventoryItemList.DataExtName[n] = outerNode.SelectSingleNode("./DataExtName").InnerText;
                                    if (!string.IsNullOrEmpty(outerNode.SelectSingleNode("./DataExtValue").InnerText))
                                    {
                                        qBNonInventoryItemList.DataExtValue[n] = outerNode.SelectSingleNode("./DataExtValue").InnerText;
                                    }
                                }
                                n++;
                            }
                        }
                        // Each parsed element becomes one item, appended after any items already
                        // held.
                        this.Add(qBNonInventoryItemList);
                    }
                    else
                    {
                        // A null result means the load was cancelled. The collection itself may
                        // already hold part of this response.
                        return null;
                    }
                }
                outputXMLDoc.RemoveAll();
            }
            // Returns this instance, which GenerateISISFileFormat later reads as Items.
            return this;
        }
        /// <summary>
        /// This method is used to generate ISIS File which keep track of ADD and Update operations of Items.
        /// * IT at the header represents Items
        /// * IT|U at Item Records indicates that it will Add or Update.
        /// </summary>
        public string GenerateISISFileFormat(string clientID, string filePath)
        {
            try
            {
                // The name is IT, then the local time as yyyyMMddHHmmss, then .ism, joined to
                // filePath with a backslash. A filePath that already ends in a backslash gives a
                // doubled one.
                string filename = filePath + "\\IT" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".ism";
                // Two calls within the same second build the same name, and the earlier file is
                // then deleted and replaced. Either branch leaves a new empty file.
                if (!File.Exists(filename))
                {
                    var outputFilestream = File.Create(filename);
                    outputFilestream.Close();
                }
                else
                {
                    File.Delete(filename);
                    var outputFilestream = File.Create(filename);
                    outputFilestream.Close();
                }
                // Opened in append mode, but the file was just created empty, so writing starts at
                // its beginning.
                var wr = new StreamWriter(filename, true);
                // One header line precedes the item records. It is written even when no items are
                // held, giving a file with only the header.
                wr.WriteLine("HD" + "|" + clientID + "|" + "IT"); //Writing the Header
                // Items is the underlying list of this collection, in the order the populate calls
                // appended them. Each record ends with the joined custom values. For example,
                // slots A, null, B, null, null join as A||B|| and TrimEnd leaves A||B, so gaps
                // before the last value are kept.
                foreach (QBNonInventoryItemList item in Items)
                {
                    // Only a non-empty SalesPrice is checked. An empty one is written as an empty
                    // field with no prompt.
                    if (!string.IsNullOrEmpty(item.SalesPrice))
                    {
                        decimal s = 0;
                        // decimal.TryParse uses the current culture's number format, so whether a
                        // given price text passes depends on that culture.
                        if (!decimal.TryParse(item.SalesPrice, out s))
                        {
                            string confirmation = "This Sales Price (" + item.SalesPrice + ") is not valid for ISM Message.If you press cancel this record will not be added to ISM Message.If Ignore it will proceed.";
                            // The prompt waits for the user's answer, once for each record with an
                            // invalid price.
                            DialogResult dr = CommonUtilities.ShowMessage(confirmation, MessageBoxIcon.Warning);
                            // The answer is compared by its enum name. Only Cancel skips the
                            // record; any other answer writes it with the price text exactly as
                            // stored.
                            if (Convert.ToString(dr) == "Cancel")
                            {
                                continue;
                            }
                        }
                    }
                    // Record layout is
                    // IT|U|FullName|SalesDesc|PurchaseDesc|SalesPrice|UnitOfMeasureSetRefFullName|DataExtValue,
                    // the custom field values in their slot order, without the unused slots after them.
                    // Fields are not escaped, so a | inside a value adds an extra field.
                    wr.WriteLine("IT" + "|"
                        + "U" + "|"
                        + item.FullName + "|"
                        + item.SalesDesc + "|"
                        + item.PurchaseDesc + "|"
                        + item.SalesPrice + "|"
                        + item.UnitOfMeasureSetRefFullName + "|"
                        + string.Join("|", item.DataExtValue).TrimEnd('|'));
                }
                // Closing flushes the buffered records to the file before its path is returned to
                // the caller.
                wr.Close();
                return filename;
            }
            catch (Exception ex)
            {
                // Any failure, including the file operations above, is rethrown as a plain
                // Exception carrying only the original message. Callers therefore cannot tell an
                // I/O error from other errors by exception type.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the raw response kept by the last populate call that got a non-empty,
        /// well-formed response, or an empty string if none has.
        /// </summary>
        public string GetXmlFileData()
        {
            return this.XmlFileData;
        }
    }
}
