/*
 * Turns three kinds of records into flat DataTables of string columns, one method per kind: Other
 * entries, sales receipts with their item and group lines, and price levels. Each record keeps its
 * per-line values in parallel arrays, where one index picks the same line in every array and a
 * null slot in the ID array marks a missing line. Each method adds its fixed columns, walks the
 * collection in order, and copies the record's header fields onto every row it builds. It then
 * names the table and returns it. The methods share no state, and each call returns a new table.
 */
using System;
using System.Data;
using Streams;


namespace BriveVel
{
    /// <summary>
    /// This class generates the data table passed as input from the Quickbook procedures.
    /// </summary>
    public partial class GenerateExportData
    {             
        #region Other

        /// <summary>
        /// Builds one row per non-null ListID slot of each contact in the collection. An empty
        /// collection gives a table that has the fixed columns and no rows.
        /// </summary>
        public DataTable CreateOtherDataTable(QBOtherListCollection QbOtherListColl)
        {
            // dr is reassigned by NewRow for each written slot, so every row is a separate object
            // even though the variable is shared.
            DataRow dr;
            // Columns.Add with only a name creates a column of type string; this holds for every
            // column in this table, extension columns included.
            DataTable outTable = new DataTable();


            // These fixed columns come first, in this order. Extension columns are appended after
            // them as they are found.
            outTable.Columns.Add("ListID");        
            // Name and every field after it are copied unchanged onto each row of a contact; only
            // ListID changes from row to row.
            outTable.Columns.Add("Name");

            outTable.Columns.Add("IsActive");
            outTable.Columns.Add("CompanyName");
            outTable.Columns.Add("Salutation");
            outTable.Columns.Add("FirstName");
            outTable.Columns.Add("MiddleName");
            outTable.Columns.Add("LastName");
            // Addr1 to Addr5 are the only address lines this table carries.
            outTable.Columns.Add("Addr1");
            outTable.Columns.Add("Addr2");
            outTable.Columns.Add("Addr3");
            outTable.Columns.Add("Addr4");
            outTable.Columns.Add("Addr5");
            outTable.Columns.Add("City");
            outTable.Columns.Add("State");
            outTable.Columns.Add("PostalCode");
            outTable.Columns.Add("Country");
            // Note and Notes are separate columns, each filled from its own property of the same
            // name.
            outTable.Columns.Add("Note");
            outTable.Columns.Add("Phone");
            outTable.Columns.Add("AltPhone");
            outTable.Columns.Add("Fax");
            outTable.Columns.Add("Email");
            outTable.Columns.Add("Contact");
            outTable.Columns.Add("AltContact");
            outTable.Columns.Add("AccountNumber");
            outTable.Columns.Add("Notes");
            outTable.Columns.Add("ExternalGUID");
            // OwnerID is the last fixed column. Extension columns follow in the order their names
            // are first met. For example, a first contact with Region and then a second with Tier
            // and Region gives ..., OwnerID, Region, Tier.
            outTable.Columns.Add("OwnerID");


            // An empty collection skips this loop and the table with only its fixed columns is
            // returned; a null collection makes the foreach throw NullReferenceException.
            foreach (OtherList other in QbOtherListColl)
            {
                // n always equals r here; it is the index into ListID.
                int n = 0;
                // Every contact is scanned across a fixed 200 slots, so ListID must hold at least
                // 200 entries. Each non-null slot produces one row that repeats all of the
                // contact's other fields.
                for (int r = 0; r < 200; r++)
                {
                    // A null slot writes nothing, but the slot index still moves on. For example,
                    // a contact whose only non-null slots are 0 and 3 gives two rows, one holding
                    // ListID[0] and one holding ListID[3], with all other fields the same.
                    if (other.ListID[n] != null)
                    {
                        // NewRow gives a detached row shaped by the columns the table has at this
                        // moment; it joins the table only at Rows.Add below.
                        dr = outTable.NewRow();

                        dr["ListID"] = other.ListID[n];
                        dr["Name"] = other.Name;
                        // IsActive is copied like any other field and nothing is filtered on it,
                        // so an inactive contact still produces rows.
                        dr["IsActive"] = other.IsActive;
                        dr["CompanyName"] = other.CompanyName;
                        dr["Salutation"] = other.Salutation;
                        dr["FirstName"] = other.FirstName;
                        dr["MiddleName"] = other.MiddleName;
                        dr["LastName"] = other.LastName;
                        dr["Addr1"] = other.Addr1;
                        dr["Addr2"] = other.Addr2;
                        dr["Addr3"] = other.Addr3;
                        dr["Addr4"] = other.Addr4;
                        dr["Addr5"] = other.Addr5;
                        dr["City"] = other.City;
                        dr["State"] = other.State;
                        dr["PostalCode"] = other.PostalCode;
                        dr["Country"] = other.Country;
                        dr["Note"] = other.Note;
                        dr["Phone"] = other.Phone;
                        dr["AltPhone"] = other.AltPhone;
                        dr["Fax"] = other.Fax;
                        dr["Email"] = other.Email;
                        dr["Contact"] = other.Contact;
                        dr["AltContact"] = other.AltContact;
                        dr["AccountNumber"] = other.AccountNumber;
                        dr["Notes"] = other.Notes;
                        dr["ExternalGUID"] = other.ExternalGUID;
                        dr["OwnerID"] = other.OwnerID;
                        //Dynamically add the Data Extensions
                        for (int p = 0; p < other.DataExtName.Length; p++)
                        {
                            // Null or empty extension names are skipped, since a column cannot be
                            // created without a name.
                            if (!String.IsNullOrEmpty(other.DataExtName[p]))
                            {
                                // The Contains check stops a second contact with the same
                                // extension name from adding that column twice. Adding a column
                                // name that already exists would throw.
                                if (!outTable.Columns.Contains(other.DataExtName[p]))
                                {
                                    // Rows already in the table get DBNull in the new column, so
                                    // an earlier contact without that extension shows no value
                                    // there. If an extension name matches a fixed column, such as
                                    // Notes, Contains finds it and no column is added. The
                                    // extension value then replaces what was set above.
                                    outTable.Columns.Add(other.DataExtName[p]);
                                }
                                // DataExtValue is read at the same index p, so it must be at least
                                // as long as DataExtName. Because this loop runs inside the slot
                                // loop, the same extension values are written on every row of the
                                // contact.
                                dr[other.DataExtName[p]] = other.DataExtValue[p];
                            }
                        }

                        // Only here does the row enter the table; before this it holds values but
                        // is not part of Rows.
                        outTable.Rows.Add(dr);
                    }
                    n++;
                }
            }
            // The table name is what the export step sees for this table.
            outTable.TableName = "Other";

            // Rows come out grouped by contact in collection order and, within a contact, in slot
            // order.
            return outTable;
        }

        #endregion

        #region Sales Receipt

        /// <summary>
        /// Builds one table holding two kinds of rows for each receipt. Item rows fill the line
        /// columns and leave the Group columns null. Group rows fill the Group and GroupLine
        /// columns and leave the plain line columns null. Every row repeats the receipt header.
        /// </summary>
        public DataTable CreateSalesReceiptDataTable(QBSalesReceiptListCollection QbSalesReceiptListColl)
        {
            // dr builds the item-line rows and dro builds the group-line rows; each written row is
            // a fresh NewRow.
            DataRow dr;
            DataRow dro;
            // The table is created and filled only inside this call; no other code holds it until
            // it is returned.
            DataTable outTable = new DataTable();

            // TxnID through DepositToAccountRefFullName, plus Other, are the receipt header
            // columns that both row kinds fill in the same way.
            outTable.Columns.Add("TxnID");
            outTable.Columns.Add("TxnNumber");
            outTable.Columns.Add("CustomerRefFullName");
            outTable.Columns.Add("ClassRefFullName");
            outTable.Columns.Add("TemplateRefFullName");
            outTable.Columns.Add("TxnDate");
            outTable.Columns.Add("RefNumber");
            outTable.Columns.Add("Addr1");
            outTable.Columns.Add("Addr2");
            outTable.Columns.Add("City");
            outTable.Columns.Add("State");
            outTable.Columns.Add("PostalCode");
            outTable.Columns.Add("Country");
            outTable.Columns.Add("ShipAddr1");
            outTable.Columns.Add("ShipAddr2");
            outTable.Columns.Add("ShipCity");
            outTable.Columns.Add("ShipState");
            outTable.Columns.Add("ShipPostalCode");
            outTable.Columns.Add("ShipCountry");
            outTable.Columns.Add("IsPending");
            outTable.Columns.Add("CheckNumber");
            outTable.Columns.Add("PaymentMethodRefFullName");
            outTable.Columns.Add("DueDate");
            outTable.Columns.Add("SalesRepRefFullName");
            outTable.Columns.Add("ShipDate");
            outTable.Columns.Add("ShipMethodRefFullName");
            outTable.Columns.Add("FOB");
            outTable.Columns.Add("ItemSalesTaxRefFullName");
            outTable.Columns.Add("SalesTaxPercentage");
            outTable.Columns.Add("TotalAmount");
            outTable.Columns.Add("CurrencyFullName");
            outTable.Columns.Add("Memo");
            outTable.Columns.Add("CustomerMsgFullName");
            outTable.Columns.Add("IsToBePrinted");
            outTable.Columns.Add("IsToBeEmailed");
            outTable.Columns.Add("IsTaxIncluded");
            outTable.Columns.Add("CustomerSalesTaxcodeFullName");
            outTable.Columns.Add("DepositToAccountRefFullName");
            // TxnLineID through SalesTaxCodeFullName are item-line columns that only item rows
            // fill. Other1 and Other2 are filled by both row kinds, from different arrays.
            outTable.Columns.Add("TxnLineID");
            outTable.Columns.Add("ItemRefFullName");
            outTable.Columns.Add("Desc");
            outTable.Columns.Add("Quantity");
            outTable.Columns.Add("UOM");
            outTable.Columns.Add("OverrideUOMFullName");
            outTable.Columns.Add("Rate");
            outTable.Columns.Add("LineClassRefFullName");
            outTable.Columns.Add("Amount");
            outTable.Columns.Add("InventorySiteRefFullName");
            outTable.Columns.Add("ServiceDate");
            outTable.Columns.Add("SalesTaxCodeFullName");
            outTable.Columns.Add("Other");
            outTable.Columns.Add("Other1");
            outTable.Columns.Add("Other2");
            // GroupTxnLineID through IsPrintItemsInGroup take values indexed by the group slot.
            outTable.Columns.Add("GroupTxnLineID");
            outTable.Columns.Add("GroupItemFullName");
            outTable.Columns.Add("GroupDesc");
            outTable.Columns.Add("GroupQuantity");
            outTable.Columns.Add("IsPrintItemsInGroup");
            // GroupLineTxnLineID onward take values indexed by the group-line slot.
            outTable.Columns.Add("GroupLineTxnLineID");
            outTable.Columns.Add("GroupLineItemFullName");
            outTable.Columns.Add("GroupLineDesc");
            outTable.Columns.Add("GroupLineQuantity");
            outTable.Columns.Add("GroupLineUOM");
            outTable.Columns.Add("GroupLineOverrideUOM");
            outTable.Columns.Add("GroupLineRate");
            outTable.Columns.Add("GroupLineAmount");
            outTable.Columns.Add("GroupLineServiceDate");
            // No columns are added after this point, so the column layout is the same on every
            // call whatever the receipts hold.
            outTable.Columns.Add("GroupLineSalesTaxCodeFullName");

            // Receipts are written in collection order, and each receipt's rows sit together in
            // the table.
            foreach (SalesReceiptList sr in QbSalesReceiptListColl)
            {
                // Both counters are reset for each receipt because the line arrays belong to that
                // receipt.
                int invCount = 0;
                // groupCount is both the index into the group arrays and the value compared with
                // GroupLineGroupIndex, so the match below works only while it stays equal to r1.
                int groupCount = 0;
                // Item lines are read while r runs over TxnLineID. invCount always equals r, and a
                // null TxnLineID slot produces no row. ItemFullName, Desc, Quantity and the other
                // per-line arrays are indexed the same way, so each must be at least as long as
                // TxnLineID.
                for (int r = 0; r < sr.TxnLineID.Length; r++)
                {
                    // Example: TxnLineID {L1, null, L3} gives two item rows, built from index 0
                    // and index 2 of every item-line array. Nothing is read from the other arrays
                    // at index 1.
                    if (sr.TxnLineID[invCount] != null)
                    {
                        dr = outTable.NewRow();

                        // This header copy is repeated for group rows further down; a header
                        // column added to the table needs its assignment in both places.
                        dr["TxnID"] = sr.TxnID;
                        dr["TxnNumber"] = sr.TxnNumber;
                        dr["CustomerRefFullName"] = sr.CustomerRefFullName;
                        dr["ClassRefFullName"] = sr.ClassRefFullName;
                        dr["TemplateRefFullName"] = sr.TemplateRefFullName;
                        dr["TxnDate"] = sr.TxnDate;
                        dr["RefNumber"] = sr.RefNumber;
                        dr["Addr1"] = sr.Addr1;
                        dr["Addr2"] = sr.Addr2;
                        dr["City"] = sr.City;
                        dr["State"] = sr.State;
                        dr["PostalCode"] = sr.PostalCode;
                        dr["Country"] = sr.Country;
                        dr["ShipAddr1"] = sr.ShipAddr1;
                        dr["ShipAddr2"] = sr.ShipAddr2;
                        dr["ShipCity"] = sr.ShipCity;
                        dr["ShipState"] = sr.ShipState;
                        dr["ShipPostalCode"] = sr.ShipPostalCode;
                        dr["ShipCountry"] = sr.ShipCountry;
                        dr["IsPending"] = sr.IsPending;
                        dr["CheckNumber"] = sr.CheckNumber;
                        dr["PaymentMethodRefFullName"] = sr.PaymentMethodRefFullName;
                        dr["DueDate"] = sr.DueDate;
                        dr["SalesRepRefFullName"] = sr.SalesRepRefFullName;
                        dr["ShipDate"] = sr.ShipDate;
                        dr["ShipMethodRefFullName"] = sr.ShipMethodRefFullName;
                        dr["FOB"] = sr.FOB;
                        // The column name and the source property differ here, as they also do for
                        // the last two header columns below.
                        dr["ItemSalesTaxRefFullName"] = sr.ItemSalesTaxFullName;
                        dr["SalesTaxPercentage"] = sr.SalesTaxPercentage;
                        dr["TotalAmount"] = sr.TotalAmount;
                        dr["CurrencyFullName"] = sr.CurrencyFullName;
                        dr["Memo"] = sr.Memo;
                        dr["CustomerMsgFullName"] = sr.CustomerMsgFullName;
                        dr["IsToBePrinted"] = sr.IsToBePrinted;
                        dr["IsToBeEmailed"] = sr.IsToBeEmailed;
                        dr["IsTaxIncluded"] = sr.IsTaxIncluded;
                        dr["CustomerSalesTaxcodeFullName"] = sr.CustomerSalesTaxFullName;
                        // Other is set after this header block, but its column was added among the
                        // item-line columns, so it sits between SalesTaxCodeFullName and Other1 in
                        // the layout.
                        dr["DepositToAccountRefFullName"] = sr.DepositToAccountFullName;
                        // Other is a receipt-level value, so it is repeated on every row. Other1
                        // and Other2 are per-line values.
                        dr["Other"] = sr.Other;

                        // Inside this block TxnLineID is never null, so the empty-string branch is
                        // not taken. The fields after it map null to an empty string so the cell
                        // holds "" rather than null.
                        if (sr.TxnLineID[invCount] == null)
                        {
                            dr["TxnLineID"] = string.Empty;
                        }
                        else
                        {
                            dr["TxnLineID"] = sr.TxnLineID[invCount];
                        }
                        // Each item-line array from here on is read at invCount without a length
                        // check, so an array shorter than TxnLineID throws
                        // IndexOutOfRangeException at the first slot past its end.
                        if (sr.ItemFullName[invCount] == null)
                        {
                            dr["ItemRefFullName"] = string.Empty;
                        }
                        else
                        {
                            dr["ItemRefFullName"] = sr.ItemFullName[invCount];
                        }
                        if (sr.Desc[invCount] == null)
                        {
                            dr["Desc"] = string.Empty;
                        }
                        else
                        {
                            dr["Desc"] = sr.Desc[invCount];
                        }
                        // The quantity is stored as given when present; no number check or
                        // formatting is applied here.
                        if (sr.Quantity[invCount] == null)
                        {
                            dr["Quantity"] = string.Empty;
                        }
                        else
                        {
                            dr["Quantity"] = sr.Quantity[invCount];
                        }
                        if (sr.UOM[invCount] == null)
                        {
                            dr["UOM"] = string.Empty;
                        }
                        else
                        {
                            dr["UOM"] = sr.UOM[invCount];
                        }
                        if (sr.OverrideUOMFullName[invCount] == null)
                        {
                            dr["OverrideUOMFullName"] = string.Empty;
                        }
                        else
                        {
                            dr["OverrideUOMFullName"] = sr.OverrideUOMFullName[invCount];
                        }
                        if (sr.Rate[invCount] == null)
                        {
                            dr["Rate"] = string.Empty;
                        }
                        else
                        {
                            dr["Rate"] = sr.Rate[invCount];
                        }
                        if (sr.LineClassRefFullName[invCount] == null)
                        {
                            dr["LineClassRefFullName"] = string.Empty;
                        }
                        else
                        {
                            dr["LineClassRefFullName"] = sr.LineClassRefFullName[invCount];
                        }
                        if (sr.Amount[invCount] == null)
                        {
                            dr["Amount"] = string.Empty;
                        }
                        else
                        {
                            dr["Amount"] = sr.Amount[invCount];
                        }
                        if (sr.InventorySiteRefFullName[invCount] == null)
                        {
                            dr["InventorySiteRefFullName"] = string.Empty;
                        }
                        else
                        {
                            dr["InventorySiteRefFullName"] = sr.InventorySiteRefFullName[invCount];
                        }
                        if (sr.ServiceDate[invCount] == null)
                        {
                            dr["ServiceDate"] = string.Empty;
                        }
                        else
                        {
                            dr["ServiceDate"] = sr.ServiceDate[invCount];
                        }
                        if (sr.SalesTaxCodeFullName[invCount] == null)
                        {
                            dr["SalesTaxCodeFullName"] = string.Empty;
                        }
                        else
                        {
                            dr["SalesTaxCodeFullName"] = sr.SalesTaxCodeFullName[invCount];
                        }
                        if (sr.Other1[invCount] == null)
                        {
                            dr["Other1"] = string.Empty;
                        }
                        else
                        {
                            dr["Other1"] = sr.Other1[invCount];
                        }
                        if (sr.Other2[invCount] == null)
                        {
                            dr["Other2"] = string.Empty;
                        }
                        else
                        {
                            dr["Other2"] = sr.Other2[invCount];
                        }

                        // Rows.Add appends at the end, so a receipt's item rows appear in slot
                        // order.
                        outTable.Rows.Add(dr);
                    }
                    invCount++;
                }
                // Group rows are written only after all of the receipt's item rows. As a result, a
                // receipt's item rows always come before its group rows in the table.
                for (int r1 = 0; r1 < sr.GroupTxnLineID.Length; r1++)
                {
                    // groupLineCount is reset for each group, so the scan of GroupLineTxnLineID
                    // starts at slot 0 every time. Only the non-null group lines that
                    // GroupLineGroupIndex puts in this group are written under it.
                    int groupLineCount = 0;
                    // A null group slot is skipped without scanning its lines. groupCount still
                    // advances, so it stays equal to r1.
                    if (sr.GroupTxnLineID[groupCount] != null)
                    {
                        // The per-group-line arrays (GroupLineItemFullName, GroupLineDesc and the
                        // rest) are indexed by groupLineCount. Each must be at least as long as
                        // GroupLineTxnLineID.
                        for (int r2 = 0; r2 < sr.GroupLineTxnLineID.Length; r2++)
                        {
                            if (sr.GroupLineTxnLineID[groupLineCount] != null && sr.GroupLineGroupIndex[groupLineCount] == groupCount)
                            {
                                // Group rows leave the item-line columns TxnLineID through
                                // SalesTaxCodeFullName unset, so those cells hold DBNull.
                                dro = outTable.NewRow();

                                // The group rows copy the same header values as the item rows, so
                                // every row of a receipt carries the same header.
                                dro["TxnID"] = sr.TxnID;
                                dro["TxnNumber"] = sr.TxnNumber;
                                dro["CustomerRefFullName"] = sr.CustomerRefFullName;
                                dro["ClassRefFullName"] = sr.ClassRefFullName;
                                dro["TemplateRefFullName"] = sr.TemplateRefFullName;
                                dro["TxnDate"] = sr.TxnDate;
                                dro["RefNumber"] = sr.RefNumber;
                                dro["Addr1"] = sr.Addr1;
                                dro["Addr2"] = sr.Addr2;
                                dro["City"] = sr.City;
                                dro["State"] = sr.State;
                                dro["PostalCode"] = sr.PostalCode;
                                dro["Country"] = sr.Country;
                                dro["ShipAddr1"] = sr.ShipAddr1;
                                dro["ShipAddr2"] = sr.ShipAddr2;
                                dro["ShipCity"] = sr.ShipCity;
                                dro["ShipState"] = sr.ShipState;
                                dro["ShipPostalCode"] = sr.ShipPostalCode;
                                dro["ShipCountry"] = sr.ShipCountry;
                                dro["IsPending"] = sr.IsPending;
                                dro["CheckNumber"] = sr.CheckNumber;
                                dro["PaymentMethodRefFullName"] = sr.PaymentMethodRefFullName;
                                dro["DueDate"] = sr.DueDate;
                                dro["SalesRepRefFullName"] = sr.SalesRepRefFullName;
                                dro["ShipDate"] = sr.ShipDate;
                                dro["ShipMethodRefFullName"] = sr.ShipMethodRefFullName;
                                dro["FOB"] = sr.FOB;
                                dro["ItemSalesTaxRefFullName"] = sr.ItemSalesTaxFullName;
                                dro["SalesTaxPercentage"] = sr.SalesTaxPercentage;
                                dro["TotalAmount"] = sr.TotalAmount;
                                dro["CurrencyFullName"] = sr.CurrencyFullName;
                                dro["Memo"] = sr.Memo;
                                dro["CustomerMsgFullName"] = sr.CustomerMsgFullName;
                                dro["IsToBePrinted"] = sr.IsToBePrinted;
                                dro["IsToBeEmailed"] = sr.IsToBeEmailed;
                                dro["IsTaxIncluded"] = sr.IsTaxIncluded;
                                dro["CustomerSalesTaxcodeFullName"] = sr.CustomerSalesTaxFullName;
                                dro["DepositToAccountRefFullName"] = sr.DepositToAccountFullName;
                                dro["Other"] = sr.Other;

                                // The enclosing check already made this group slot non-null, so
                                // the empty-string branch here is never taken.
                                if (sr.GroupTxnLineID[groupCount] == null)
                                {
                                    dro["GroupTxnLineID"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupTxnLineID"] = sr.GroupTxnLineID[groupCount];
                                }
                                // ItemGroupFullName, GroupDesc, GroupQuantity and
                                // IsPrintItemsInGroup are read at groupCount, so each must reach
                                // every non-null slot of GroupTxnLineID. All rows of one group
                                // carry the same group values.
                                if (sr.ItemGroupFullName[groupCount] == null)
                                {
                                    dro["GroupItemFullName"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupItemFullName"] = sr.ItemGroupFullName[groupCount];
                                }
                                if (sr.GroupDesc[groupCount] == null)
                                {
                                    dro["GroupDesc"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupDesc"] = sr.GroupDesc[groupCount];
                                }
                                if (sr.GroupQuantity[groupCount] == null)
                                {
                                    dro["GroupQuantity"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupQuantity"] = sr.GroupQuantity[groupCount];
                                }
                                if (sr.IsPrintItemsInGroup[groupCount] == null)
                                {
                                    dro["IsPrintItemsInGroup"] = string.Empty;
                                }
                                else
                                {
                                    dro["IsPrintItemsInGroup"] = sr.IsPrintItemsInGroup[groupCount];
                                }

                                // The match condition already excludes null line IDs, so this
                                // check always takes the else branch.
                                if (sr.GroupLineTxnLineID[groupLineCount] == null)
                                {
                                    dro["GroupLineTxnLineID"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupLineTxnLineID"] = sr.GroupLineTxnLineID[groupLineCount];
                                }
                                if (sr.GroupLineItemFullName[groupLineCount] == null)
                                {
                                    dro["GroupLineItemFullName"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupLineItemFullName"] = sr.GroupLineItemFullName[groupLineCount];
                                }
                                if (sr.GroupLineDesc[groupLineCount] == null)
                                {
                                    dro["GroupLineDesc"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupLineDesc"] = sr.GroupLineDesc[groupLineCount];
                                }
                                if (sr.GroupLineQuantity[groupLineCount] == null)
                                {
                                    dro["GroupLineQuantity"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupLineQuantity"] = sr.GroupLineQuantity[groupLineCount];
                                }
                                if (sr.GroupLineUOM[groupLineCount] == null)
                                {
                                    dro["GroupLineUOM"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupLineUOM"] = sr.GroupLineUOM[groupLineCount];
                                }
                                if (sr.GroupLineOverrideUOM[groupLineCount] == null)
                                {
                                    dro["GroupLineOverrideUOM"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupLineOverrideUOM"] = sr.GroupLineOverrideUOM[groupLineCount];
                                }
                                if (sr.GroupLineRate[groupLineCount] == null)
                                {
                                    dro["GroupLineRate"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupLineRate"] = sr.GroupLineRate[groupLineCount];
                                }
                                if (sr.GroupLineAmount[groupLineCount] == null)
                                {
                                    dro["GroupLineAmount"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupLineAmount"] = sr.GroupLineAmount[groupLineCount];
                                }
                                if (sr.GroupLineServiceDate[groupLineCount] == null)
                                {
                                    dro["GroupLineServiceDate"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupLineServiceDate"] = sr.GroupLineServiceDate[groupLineCount];
                                }
                                if (sr.GroupLineSalesTaxCodeFullName[groupLineCount] == null)
                                {
                                    dro["GroupLineSalesTaxCodeFullName"] = string.Empty;
                                }
                                else
                                {
                                    dro["GroupLineSalesTaxCodeFullName"] = sr.GroupLineSalesTaxCodeFullName[groupLineCount];
                                }
                                // The group line's Other1 and Other2 come from the GroupLine
                                // arrays, indexed by groupLineCount.
                                dro["Other1"] = sr.GroupLineOther1[groupLineCount];
                                // Unlike the fields above, Other1 and Other2 are set directly,
                                // without the null-to-empty mapping. GroupLineOther1 and
                                // GroupLineOther2 must reach every matched slot.
                                dro["Other2"] = sr.GroupLineOther2[groupLineCount];

                                // Group rows are appended after the receipt's item rows, ordered
                                // by group slot and then by line slot.
                                outTable.Rows.Add(dro);
                            }
                            // Advances for every line slot, matched or not, so it stays equal to
                            // r2 during this group's scan.
                            groupLineCount++;
                        }
                    }
                    // Each non-null group rescans every group-line slot, so a receipt with 3
                    // groups and 10 line slots makes 30 checks.
                    groupCount++;
                }

                
            }
            // The table name is what the export step sees for this table.
            outTable.TableName = "Sales Receipt";            

            // An empty collection returns the columns alone with no rows.
            return outTable;
        }
        #endregion        

        #region Price Level

        /// <summary>
        /// Builds one row per item entry of each price level. A level with no items still gets one
        /// header-only row.
        /// </summary>
        public DataTable CreatePriceLevelDataTable(PriceLevelListCollection QbPriceLevelListColl)
        {
            // dr builds one row per item entry; drows builds the single placeholder row for a
            // level with no items.
            DataRow dr;
            DataRow drows;
            DataTable outTable = new DataTable();

            // Every price level row repeats ListID through PriceLevelFixedPercentage and
            // CurrencyRef; only ItemRefFullName, CustomPrice and CustomPricePercent change from
            // row to row.
            outTable.Columns.Add("ListID");
            outTable.Columns.Add("TimeCreated");
            outTable.Columns.Add("TimeModified");
            outTable.Columns.Add("EditSequence");
            outTable.Columns.Add("Name");
            outTable.Columns.Add("IsActive");
            outTable.Columns.Add("PriceLevelType");
            outTable.Columns.Add("PriceLevelFixedPercentage");
            outTable.Columns.Add("ItemRefFullName");
            outTable.Columns.Add("CustomPrice");
            outTable.Columns.Add("CustomPricePercent");
            // CurrencyRef is the last column even though it is set before the item cells; column
            // order, not assignment order, fixes the layout.
            outTable.Columns.Add("CurrencyRef");

            // Levels are written in collection order, each with its item rows or its placeholder
            // row.
            foreach (PriceLevelList pricelvl in QbPriceLevelListColl)
            {
                // n indexes ItemRef, CustomPrice and CustomPricePercent together.
                int n = 0;
                // countEmpty only ever holds 0 or 1. It is reset for each level, so one level's
                // items never hide another level's placeholder.
                int countEmpty = 0;
                // Example: ItemRef {A, B, null} gives two rows, for A and B, and the loop stops at
                // the null. ItemRef must not be null, since its Length is read.
                for (int r = 0; r < pricelvl.ItemRef.Length; r++)
                {
                    // Item entries are read up to the first null slot only; any non-null entries
                    // after a gap are never written. Each item that is read becomes its own row.
                    if (pricelvl.ItemRef[n] == null)
                    {
                        // break leaves only the item loop; the placeholder check below still runs
                        // for this level.
                        break;
                    }
                    else
                    {
                        dr = outTable.NewRow();
                        // This marks that at least one item row was written, so the placeholder
                        // row below is skipped for this level.
                        countEmpty = 1;
                        // These header assignments are repeated for the placeholder row below; a
                        // header column added to the table needs both.
                        dr["ListID"] = pricelvl.ListID;
                        dr["TimeCreated"] = pricelvl.TimeCreated;
                        dr["TimeModified"] = pricelvl.TimeModified;
                        dr["EditSequence"] = pricelvl.EditSequence;
                        dr["Name"] = pricelvl.Name;
                        dr["IsActive"] = pricelvl.IsActive;
                        dr["PriceLevelType"] = pricelvl.PriceLevelType;
                        dr["PriceLevelFixedPercentage"] = pricelvl.PriceLevelFixedPercentage;
                        dr["CurrencyRef"] = pricelvl.CurrencyRef;

                        // ItemRef[n] is already known to be non-null here, so the whole block
                        // always runs.
                        if (pricelvl.ItemRef[n] != null)
                        {
                            // With ItemRef[n] non-null, this inner check always takes the else
                            // branch.
                            if (pricelvl.ItemRef[n] == null)
                            {
                                dr["ItemRefFullName"] = string.Empty;
                            }
                            else
                            {
                                dr["ItemRefFullName"] = pricelvl.ItemRef[n];
                            }

                            // CustomPrice and CustomPricePercent are indexed in step with ItemRef,
                            // so both must be at least as long as ItemRef up to its first null.
                            if (pricelvl.CustomPrice[n] == null)
                            {
                                // A null custom price is stored as an empty string, as is a null
                                // percent below, so a row may have one, both or neither filled.
                                dr["CustomPrice"] = string.Empty;
                            }
                            else
                            {
                                dr["CustomPrice"] = pricelvl.CustomPrice[n];
                            }
                            if (pricelvl.CustomPricePercent[n] == null)
                            {
                                dr["CustomPricePercent"] = string.Empty;
                            }
                            else
                            {
                                dr["CustomPricePercent"] = pricelvl.CustomPricePercent[n];
                            }
                        }
                        outTable.Rows.Add(dr);
                        // Here n always equals r because the loop breaks instead of skipping. The
                        // item arrays are read by this same index.
                        n++;
                    }
                }
                // When the level has no item entries (the first ItemRef slot is null, or the array
                // is empty), one row is still written so the price level appears in the export.
                // Its item columns are left unset.
                if (countEmpty != 1)
                {
                    // The placeholder's item columns hold DBNull, unlike the empty strings an item
                    // row gets for a missing price, so the two cases stay distinct in the output.
                    drows = outTable.NewRow();
                    drows["ListID"] = pricelvl.ListID;
                    drows["TimeCreated"] = pricelvl.TimeCreated;
                    drows["TimeModified"] = pricelvl.TimeModified;
                    drows["EditSequence"] = pricelvl.EditSequence;
                    drows["Name"] = pricelvl.Name;
                    drows["IsActive"] = pricelvl.IsActive;
                    drows["PriceLevelType"] = pricelvl.PriceLevelType;
                    drows["PriceLevelFixedPercentage"] = pricelvl.PriceLevelFixedPercentage;
                    drows["CurrencyRef"] = pricelvl.CurrencyRef;
                    // This row is added only when the item loop wrote nothing, so a level gets
                    // either item rows or this one row, never both.
                    outTable.Rows.Add(drows);
                }
            }
            // The table name is what the export step sees for this table.
            outTable.TableName = "Price Level";

            
            // An empty collection gives the twelve columns and no rows; otherwise every level
            // yields at least one row.
            return outTable;
        }
        #endregion
    }

    
}
