/*
 * Turns purchase order and customer collections into flat DataTable objects whose columns are all
 * typed as string, building a new named table on each call. The purchase order method walks each
 * order twice, first over its line slots and then over its group slots, and writes a row for every
 * non-null slot with the order's header values repeated on it. The customer method writes at most
 * one row per customer, replaces most missing fixed values with empty strings, and adds a column
 * each time it meets a new custom data field name. Neither method reads or writes any field, so
 * the calls do not depend on one another.
 */
using System;
using Streams;
using System.Data;

namespace BriveVel
{
    public partial class GenerateExportData
    {
        /// <summary>
        /// Builds the flat purchase order table: one row per non-null entry in TxnLineID and one or
        /// more rows per non-null group slot. Every row repeats the order's header fields, so a
        /// single order becomes several rows that share TxnID. An empty collection gives a table
        /// with all columns and no rows.
        /// </summary>
        public DataTable CreatePurchaseOrderDataTable(QBPurchaseOrderCollection QPurchaseOrderListColl)
        {
            // Columns are added by name only, so each one is typed as string and every value
            // assigned below is stored as text. Rows are filled by column name, so renaming a
            // column here means renaming it in every assignment below as well.
            DataTable dt = new DataTable();
            // Columns keep the order in which they are added, so this list sets each column's
            // ordinal position: order header columns first, then plain line columns, then group
            // columns. Adding a name that is already present throws DuplicateNameException, so
            // each name may appear only once.
            dt.Columns.Add("TxnID");
            dt.Columns.Add("TxnNumber");
            dt.Columns.Add("VendorListID");
            dt.Columns.Add("VendorRefFullName");
            dt.Columns.Add("ClassRefFullName");
            dt.Columns.Add("InventorySiteRefFullName");
            dt.Columns.Add("ShipToEntityRefFullName");
            dt.Columns.Add("TemplateRefFullName");
            dt.Columns.Add("TxnDate");
            dt.Columns.Add("RefNumber");
            dt.Columns.Add("Addr1");
            dt.Columns.Add("Addr2");
            dt.Columns.Add("Addr3");
            dt.Columns.Add("City");
            dt.Columns.Add("State");
            dt.Columns.Add("PostalCode");
            dt.Columns.Add("Country");
            dt.Columns.Add("Note");
            dt.Columns.Add("ShipAddr1");
            dt.Columns.Add("ShipAddr2");
            dt.Columns.Add("ShipAddr3");
            dt.Columns.Add("ShipCity");
            dt.Columns.Add("ShipState");
            dt.Columns.Add("ShipPostalCode");
            dt.Columns.Add("ShipCountry");
            dt.Columns.Add("TermsRefFullName");
            dt.Columns.Add("DueDate");
            dt.Columns.Add("ExpectedDate");
            dt.Columns.Add("ShipMethodRefFullName");
            dt.Columns.Add("TotalAmount");
            dt.Columns.Add("CurrencyRefFullName");
            dt.Columns.Add("ExchangeRate");
            dt.Columns.Add("TotalAmountInHomeCurrency");
            dt.Columns.Add("IsManuallyClosed");
            dt.Columns.Add("IsFullyReceived");
            dt.Columns.Add("Memo");
            dt.Columns.Add("VendorMsg");
            dt.Columns.Add("IsToBePrinted");
            dt.Columns.Add("IsToBeEmailed");
            dt.Columns.Add("Other1");
            dt.Columns.Add("Other2");
            dt.Columns.Add("FOB");
            dt.Columns.Add("LinkedTxnID");
            // From here the columns hold line values. ItemRefFullName through Amount, and
            // ManufacturerPartNumber through LineOther2, are filled only on rows made from
            // TxnLineID slots.
            dt.Columns.Add("ItemRefFullName");
            dt.Columns.Add("Desc");
            dt.Columns.Add("Quantity");
            dt.Columns.Add("UnitOfMeasure");
            dt.Columns.Add("OverrideUOMFullName");
            dt.Columns.Add("Rate");
            dt.Columns.Add("Amount");
            dt.Columns.Add("CustomerRefFullName");
            // TxnLineIDOther1 and TxnLineIDOther2 are assigned only on group rows. On line rows
            // they keep the DBNull every new row starts with, not an empty string.
            dt.Columns.Add("TxnLineIDOther1");
            dt.Columns.Add("TxnLineIDOther2");
            dt.Columns.Add("ManufacturerPartNumber");
            dt.Columns.Add("ServiceDate");
            dt.Columns.Add("ReceivedQuantity");
            dt.Columns.Add("LineClass");
            dt.Columns.Add("LineIsManuallyClosed");
            dt.Columns.Add("LineOther1");
            dt.Columns.Add("LineOther2");
            // The ten group columns are assigned only on rows made from GroupTxnLineID slots, so
            // on line rows they hold DBNull while missing line values there hold empty strings.
            dt.Columns.Add("GroupItemFullName");
            dt.Columns.Add("GroupDesc");
            dt.Columns.Add("GroupQuantity");
            dt.Columns.Add("GroupLineItemFullName");
            dt.Columns.Add("GroupLineDesc");
            dt.Columns.Add("GroupLineQuantity");
            dt.Columns.Add("GroupLineUOM");
            dt.Columns.Add("GroupLineOverrideUOM");
            dt.Columns.Add("GroupLineRate");
            dt.Columns.Add("GroupLineAmount");
            // Orders are visited in the collection's enumeration order. All rows for one order are
            // added before the next order starts, with line rows first and group rows after them.
            // A null collection makes the foreach throw NullReferenceException before any row is
            // built.
            foreach (QBPurchaseOrderList QbPurchaseOrderList in QPurchaseOrderListColl)
            {
                // i walks the line slots in step with k, and j walks the group slots in step with
                // Count. Both restart at zero for each order, so one order's indexes never carry
                // over into the next.
                int i = 0, j = 0;
                // TxnLineID.Length sets how many line slots are visited. QBItemsDetails and each
                // per-line array read below are indexed by the same position, so they must be at
                // least that long.
                for (int k = 0; k < QbPurchaseOrderList.TxnLineID.Length; k++)
                {
                    // Null slots produce no row, but i still advances below, so later slots keep
                    // their positions in the parallel arrays.
                    if (QbPurchaseOrderList.TxnLineID[i] != null)
                    {
                        // NewRow gives a detached row that already has every column defined above,
                        // each holding DBNull until assigned, and the row is not in dt.Rows until
                        // the Add call at the end of this block. Example: an order with TxnLineID
                        // [a, null, c] reaches here twice, for positions 0 and 2, and gives two
                        // line rows.
                        DataRow dr = dt.NewRow();
                        // Each string index must match a column added above exactly. A name that
                        // is not in dt.Columns makes the indexer throw ArgumentException while the
                        // row is being filled. Header values are copied with no null check, unlike
                        // the line values further down.
                        dr["TxnID"] = QbPurchaseOrderList.TxnID;
                        dr["TxnNumber"] = QbPurchaseOrderList.TxnNumber;
                        dr["VendorListID"] = QbPurchaseOrderList.VendorListID;
                        dr["VendorRefFullName"] = QbPurchaseOrderList.VendorRefFullName;
                        dr["ClassRefFullName"] = QbPurchaseOrderList.ClassRefFullName;
                        dr["InventorySiteRefFullName"] = QbPurchaseOrderList.InventorySiteRefFullName;
                        dr["ShipToEntityRefFullName"] = QbPurchaseOrderList.ShipToEntityRefFullName;
                        dr["TemplateRefFullName"] = QbPurchaseOrderList.TemplateRefFullName;
                        // TxnDate, DueDate and ExpectedDate go into string columns, so the table
                        // sorts and compares them as text, not as dates.
                        dr["TxnDate"] = QbPurchaseOrderList.TxnDate;
                        dr["RefNumber"] = QbPurchaseOrderList.RefNumber;
                        // The vendor address properties fill the plain Addr1 to Note columns and
                        // the ship-to address fills the Ship-prefixed ones. The column names drop
                        // the Vendor prefix that the properties carry.
                        dr["Addr1"] = QbPurchaseOrderList.VendorAddress1;
                        dr["Addr2"] = QbPurchaseOrderList.VendorAddress2;
                        dr["Addr3"] = QbPurchaseOrderList.VendorAddress3;
                        dr["City"] = QbPurchaseOrderList.VendorCity;
                        dr["State"] = QbPurchaseOrderList.VendorState;
                        dr["PostalCode"] = QbPurchaseOrderList.VendorPostalCode;
                        dr["Country"] = QbPurchaseOrderList.VendorCountry;
                        dr["Note"] = QbPurchaseOrderList.VendorNote;
                        dr["ShipAddr1"] = QbPurchaseOrderList.ShipAddress1;
                        dr["ShipAddr2"] = QbPurchaseOrderList.ShipAddress2;
                        dr["ShipAddr3"] = QbPurchaseOrderList.ShipAddress3;
                        dr["ShipCity"] = QbPurchaseOrderList.ShipCity;
                        dr["ShipState"] = QbPurchaseOrderList.ShipState;
                        dr["ShipPostalCode"] = QbPurchaseOrderList.ShipPostalCode;
                        dr["ShipCountry"] = QbPurchaseOrderList.ShipCountry;
                        dr["TermsRefFullName"] = QbPurchaseOrderList.TermsRefFullName;
                        dr["DueDate"] = QbPurchaseOrderList.DueDate;
                        dr["ExpectedDate"] = QbPurchaseOrderList.ExpectedDate;
                        dr["ShipMethodRefFullName"] = QbPurchaseOrderList.ShipMethodRefFullName;
                        // TotalAmount, ExchangeRate and TotalAmountInHomeCurrency are order-level
                        // figures repeated on every row of the order, so summing TotalAmount over
                        // the table counts each order once per row. For example, an order of
                        // 100.00 with two line rows and one group row adds 300.00.
                        dr["TotalAmount"] = QbPurchaseOrderList.TotalAmount;
                        dr["CurrencyRefFullName"] = QbPurchaseOrderList.CurrencyRefFullName;
                        dr["ExchangeRate"] = QbPurchaseOrderList.ExchangeRate;
                        dr["TotalAmountInHomeCurrency"] = QbPurchaseOrderList.TotalAmountInHomeCurrency;
                        // IsManuallyClosed and IsFullyReceived are order-level flags, so every row
                        // of the order shows the same two values whichever line or group it
                        // describes.
                        dr["IsManuallyClosed"] = QbPurchaseOrderList.IsManuallyClosed;
                        dr["IsFullyReceived"] = QbPurchaseOrderList.IsFullyReceived;
                        dr["Memo"] = QbPurchaseOrderList.Memo;
                        // The VendorMsg column takes VendorMsgFullName, and LinkedTxnID below
                        // takes LinkedTxn, so these two column names differ from the properties
                        // they read.
                        dr["VendorMsg"] = QbPurchaseOrderList.VendorMsgFullName;
                        dr["IsToBePrinted"] = QbPurchaseOrderList.IsToBePrinted;
                        dr["IsToBeEmailed"] = QbPurchaseOrderList.IsToBeEmailed;
                        dr["Other1"] = QbPurchaseOrderList.Other1;
                        dr["Other2"] = QbPurchaseOrderList.Other2;
                        dr["FOB"] = QbPurchaseOrderList.FOB;
                        dr["LinkedTxnID"] = QbPurchaseOrderList.LinkedTxn;
                        // A missing line value is written as an empty string, so the export shows
                        // a blank cell for it. The same pattern repeats for every line field
                        // below.
                        if (QbPurchaseOrderList.QBItemsDetails[i].ItemFullName[i] == null)
                        {
                            dr["ItemRefFullName"] = string.Empty;
                        }
                        else
                        {
                            // The read takes element i of the array held by the detail at position
                            // i, so for line slot 2 it reads QBItemsDetails[2].ItemFullName[2].
                            // Both the detail list and that inner array must have more than i
                            // entries. If they do not, the read throws, the exception leaves the
                            // method and no table is returned.
                            dr["ItemRefFullName"] = QbPurchaseOrderList.QBItemsDetails[i].ItemFullName[i];
                        }
                        if (QbPurchaseOrderList.QBItemsDetails[i].Desc[i] == null)
                        {
                            dr["Desc"] = string.Empty;
                        }
                        else
                        {
                            dr["Desc"] = QbPurchaseOrderList.QBItemsDetails[i].Desc[i];
                        }
                        // Only null is replaced, so an empty or whitespace value is stored as it
                        // is. Quantity, Rate and Amount are held as text like every other cell, so
                        // anything that sorts or sums them must convert them first.
                        if (QbPurchaseOrderList.QBItemsDetails[i].Quantity[i] == null)
                        {
                            dr["Quantity"] = string.Empty;
                        }
                        else
                        {
                            dr["Quantity"] = QbPurchaseOrderList.QBItemsDetails[i].Quantity[i];
                        }
                        if (QbPurchaseOrderList.QBItemsDetails[i].UOM[i] == null)
                        {
                            dr["UnitOfMeasure"] = string.Empty;
                        }
                        else
                        {
                            dr["UnitOfMeasure"] = QbPurchaseOrderList.QBItemsDetails[i].UOM[i];
                        }
                        // OverrideUOMFullName fills a column of the same name, while the UOM value
                        // above fills UnitOfMeasure.
                        if (QbPurchaseOrderList.QBItemsDetails[i].OverrideUOMFullName[i] == null)
                        {
                            dr["OverrideUOMFullName"] = string.Empty;
                        }
                        else
                        {
                            dr["OverrideUOMFullName"] = QbPurchaseOrderList.QBItemsDetails[i].OverrideUOMFullName[i];
                        }
                        if (QbPurchaseOrderList.QBItemsDetails[i].Rate[i] == null)
                        {
                            dr["Rate"] = string.Empty;
                        }
                        else
                        {
                            dr["Rate"] = QbPurchaseOrderList.QBItemsDetails[i].Rate[i];
                        }
                        if (QbPurchaseOrderList.QBItemsDetails[i].Amount[i] == null)
                        {
                            dr["Amount"] = string.Empty;
                        }
                        else
                        {
                            dr["Amount"] = QbPurchaseOrderList.QBItemsDetails[i].Amount[i];
                        }
                        // These line fields are filled only when the matching order-level property
                        // is non-null. Otherwise they are written as empty strings.
                        if (QbPurchaseOrderList.ManufacturerPartNumber == null)
                        {
                            dr["ManufacturerPartNumber"] = string.Empty;
                        }
                        else
                        {
                            // This branch runs when the order-level ManufacturerPartNumber is
                            // non-null, and it reads the per-line value at position i without
                            // checking that value. An order whose property is null therefore gets
                            // an empty cell on every line row, whatever its per-line arrays hold.
                            dr["ManufacturerPartNumber"] = QbPurchaseOrderList.QBItemsDetails[i].ManufacturerPartNumber[i];
                        }
                        if (QbPurchaseOrderList.LineClass == null)
                        {
                            dr["LineClass"] = string.Empty;
                        }
                        else
                        {
                            // LineClass follows the same rule. The order-level LineClass decides
                            // whether to read, and the stored value comes from
                            // QBItemsDetails[i].LineClass[i].
                            dr["LineClass"] = QbPurchaseOrderList.QBItemsDetails[i].LineClass[i];
                        }
                        if (QbPurchaseOrderList.ServiceDate == null)
                        {
                            dr["ServiceDate"] = string.Empty;
                        }
                        else
                        {
                            // ServiceDate uses the same gate and, like the header dates, is stored
                            // as text.
                            dr["ServiceDate"] = QbPurchaseOrderList.QBItemsDetails[i].ServiceDate[i];
                        }
                        if (QbPurchaseOrderList.ReceivedQuantity == null)
                        {
                            dr["ReceivedQuantity"] = string.Empty;
                        }
                        else
                        {
                            dr["ReceivedQuantity"] = QbPurchaseOrderList.QBItemsDetails[i].ReceivedQuantity[i];
                        }
                        if (QbPurchaseOrderList.LineIsManuallyClosed == null)
                        {
                            dr["LineIsManuallyClosed"] = string.Empty;
                        }
                        else
                        {
                            // LineIsManuallyClosed is the per-line value and sits in its own
                            // column, separate from the order-level IsManuallyClosed that every
                            // row also carries.
                            dr["LineIsManuallyClosed"] = QbPurchaseOrderList.QBItemsDetails[i].LineIsManuallyClosed[i];
                        }
                        if (QbPurchaseOrderList.LineOther1 == null)
                        {
                            dr["LineOther1"] = string.Empty;
                        }
                        else
                        {
                            // On line rows the per-line LineOther1 and LineOther2 values fill the
                            // LineOther1 and LineOther2 columns. Group rows put values from the
                            // same arrays into the TxnLineIDOther columns, so a reader wanting
                            // these values must look at both column pairs.
                            dr["LineOther1"] = QbPurchaseOrderList.QBItemsDetails[i].LineOther1[i];
                        }
                        if (QbPurchaseOrderList.LineOther2 == null)
                        {
                            dr["LineOther2"] = string.Empty;
                        }
                        else
                        {
                            dr["LineOther2"] = QbPurchaseOrderList.QBItemsDetails[i].LineOther2[i];
                        }
                        // The row joins the table only after every header and line column is set.
                        // Columns that are never assigned here, such as the group columns, stay
                        // empty on line rows.
                        dt.Rows.Add(dr);
                    }
                    // This step sits outside the null check, so skipped slots still move the index
                    // forward.
                    i++;
                }
                // Group rows: for each non-null group slot j, the inner loop emits one row for
                // the slot k equal to j, taking the group header values from j and the group line
                // values from k. The reader keeps each group's values in the GroupLine arrays at
                // the group's own slot, so two non-null slots give 2 group rows for the order.
                for (int Count = 0; Count < QbPurchaseOrderList.GroupTxnLineID.Length; Count++)
                {
                    // k restarts for each group slot and only the slot equal to j gives a row,
                    // so no group is paired with another group's values.
                    int k = 0;
                    // Both loops are bounded by GroupTxnLineID.Length, so QBItemsDetails and the
                    // group arrays must cover that many positions.
                    if (QbPurchaseOrderList.GroupTxnLineID[j] != null)
                    {
                        // For each non-null group slot this loop runs GroupTxnLineID.Length times,
                        // but only the pass where k reaches j produces a row. With four group
                        // slots of which two are non-null, it makes eight passes and adds two
                        // rows, one per non-null slot.
                        for (int l = 0; l < QbPurchaseOrderList.GroupTxnLineID.Length; l++)
                        {
                            // Slot j was checked non-null just above, so this condition holds
                            // exactly when k equals j. The group header values read at j and the
                            // group line values read at k therefore come from the same position on
                            // every group row. For GroupTxnLineID [null, g] that position is 1.
                            if (QbPurchaseOrderList.GroupTxnLineID[k] != null && k == j)
                            {
                                // Group rows carry the same header values as line rows, so rows
                                // for one order can be grouped by TxnID whether they come from
                                // lines or groups.
                                DataRow dr = dt.NewRow();
                                // This header block copies the same properties as the line-row
                                // block. A header column added or renamed in one block has to be
                                // changed in the other as well, or group rows and line rows for
                                // the same order will differ.
                                dr["TxnID"] = QbPurchaseOrderList.TxnID;
                                dr["TxnNumber"] = QbPurchaseOrderList.TxnNumber;
                                dr["VendorListID"] = QbPurchaseOrderList.VendorListID;
                                dr["VendorRefFullName"] = QbPurchaseOrderList.VendorRefFullName;
                                dr["ClassRefFullName"] = QbPurchaseOrderList.ClassRefFullName;
                                dr["InventorySiteRefFullName"] = QbPurchaseOrderList.InventorySiteRefFullName;
                                dr["ShipToEntityRefFullName"] = QbPurchaseOrderList.ShipToEntityRefFullName;
                                dr["TemplateRefFullName"] = QbPurchaseOrderList.TemplateRefFullName;
                                dr["TxnDate"] = QbPurchaseOrderList.TxnDate;
                                dr["RefNumber"] = QbPurchaseOrderList.RefNumber;
                                dr["Addr1"] = QbPurchaseOrderList.VendorAddress1;
                                dr["Addr2"] = QbPurchaseOrderList.VendorAddress2;
                                dr["Addr3"] = QbPurchaseOrderList.VendorAddress3;
                                dr["City"] = QbPurchaseOrderList.VendorCity;
                                dr["State"] = QbPurchaseOrderList.VendorState;
                                dr["PostalCode"] = QbPurchaseOrderList.VendorPostalCode;
                                dr["Country"] = QbPurchaseOrderList.VendorCountry;
                                dr["Note"] = QbPurchaseOrderList.VendorNote;
                                dr["ShipAddr1"] = QbPurchaseOrderList.ShipAddress1;
                                dr["ShipAddr2"] = QbPurchaseOrderList.ShipAddress2;
                                dr["ShipAddr3"] = QbPurchaseOrderList.ShipAddress3;
                                dr["ShipCity"] = QbPurchaseOrderList.ShipCity;
                                dr["ShipState"] = QbPurchaseOrderList.ShipState;
                                dr["ShipPostalCode"] = QbPurchaseOrderList.ShipPostalCode;
                                dr["ShipCountry"] = QbPurchaseOrderList.ShipCountry;
                                dr["TermsRefFullName"] = QbPurchaseOrderList.TermsRefFullName;
                                dr["DueDate"] = QbPurchaseOrderList.DueDate;
                                dr["ExpectedDate"] = QbPurchaseOrderList.ExpectedDate;
                                dr["ShipMethodRefFullName"] = QbPurchaseOrderList.ShipMethodRefFullName;
                                dr["TotalAmount"] = QbPurchaseOrderList.TotalAmount;
                                dr["CurrencyRefFullName"] = QbPurchaseOrderList.CurrencyRefFullName;
                                dr["ExchangeRate"] = QbPurchaseOrderList.ExchangeRate;
                                dr["TotalAmountInHomeCurrency"] = QbPurchaseOrderList.TotalAmountInHomeCurrency;
                                dr["IsManuallyClosed"] = QbPurchaseOrderList.IsManuallyClosed;
                                dr["IsFullyReceived"] = QbPurchaseOrderList.IsFullyReceived;
                                dr["Memo"] = QbPurchaseOrderList.Memo;
                                dr["VendorMsg"] = QbPurchaseOrderList.VendorMsgFullName;
                                dr["IsToBePrinted"] = QbPurchaseOrderList.IsToBePrinted;
                                dr["IsToBeEmailed"] = QbPurchaseOrderList.IsToBeEmailed;
                                dr["Other1"] = QbPurchaseOrderList.Other1;
                                dr["Other2"] = QbPurchaseOrderList.Other2;
                                dr["FOB"] = QbPurchaseOrderList.FOB;
                                dr["LinkedTxnID"] = QbPurchaseOrderList.LinkedTxn;
                                // The group header columns come from position j, so they repeat
                                // unchanged across all rows produced for the same group slot.
                                if (QbPurchaseOrderList.QBItemsDetails[j].ItemGroupFullName[j] == null)
                                {
                                    dr["GroupItemFullName"] = string.Empty;
                                }
                                else
                                { 
                                    // As with line values, ItemGroupFullName is read as element j
                                    // of the detail at position j. Both the detail list and its
                                    // inner array need more than j entries for every non-null
                                    // group slot.
                                    dr["GroupItemFullName"] = QbPurchaseOrderList.QBItemsDetails[j].ItemGroupFullName[j]; 
                                }
                                if (QbPurchaseOrderList.QBItemsDetails[j].GroupDesc[j] == null)
                                {
                                    dr["GroupDesc"] = string.Empty;
                                }
                                else
                                { 
                                    dr["GroupDesc"] = QbPurchaseOrderList.QBItemsDetails[j].GroupDesc[j]; 
                                }
                                if (QbPurchaseOrderList.QBItemsDetails[j].GroupQuantity[j] == null)
                                {
                                    dr["GroupQuantity"] = string.Empty;
                                }
                                else
                                { 
                                    // GroupQuantity is held as text, the same as the line-row
                                    // Quantity.
                                    dr["GroupQuantity"] = QbPurchaseOrderList.QBItemsDetails[j].GroupQuantity[j]; 
                                }
                                // The group line columns come from position k and change from row
                                // to row within one group slot.
                                if (QbPurchaseOrderList.QBItemsDetails[k].GroupLineItemFullName[k] == null)
                                {
                                    dr["GroupLineItemFullName"] = string.Empty;
                                }
                                else
                                { 
                                    dr["GroupLineItemFullName"] = QbPurchaseOrderList.QBItemsDetails[k].GroupLineItemFullName[k]; 
                                }
                                if (QbPurchaseOrderList.QBItemsDetails[k].GroupLineDesc[k] == null)
                                {
                                    dr["GroupLineDesc"] = string.Empty;
                                }
                                else
                                { 
                                    dr["GroupLineDesc"] = QbPurchaseOrderList.QBItemsDetails[k].GroupLineDesc[k]; 
                                }
                                // GroupLineQuantity is read at position k, which equals j on every
                                // group row, so it comes from the same detail as GroupQuantity
                                // above.
                                if (QbPurchaseOrderList.QBItemsDetails[k].GroupLineQuantity[k] == null)
                                {
                                    dr["GroupLineQuantity"] = string.Empty;
                                }
                                else 
                                {
                                    dr["GroupLineQuantity"] = QbPurchaseOrderList.QBItemsDetails[k].GroupLineQuantity[k];
                                }
                                if (QbPurchaseOrderList.QBItemsDetails[k].GroupLineUOM[k] == null)
                                {
                                    dr["GroupLineUOM"] = string.Empty;
                                }
                                else
                                { 
                                    dr["GroupLineUOM"] = QbPurchaseOrderList.QBItemsDetails[k].GroupLineUOM[k]; 
                                }
                                if (QbPurchaseOrderList.QBItemsDetails[k].GroupLineOverrideUOM[k] == null)
                                {
                                    dr["GroupLineOverrideUOM"] = string.Empty;
                                }
                                else
                                { 
                                    dr["GroupLineOverrideUOM"] = QbPurchaseOrderList.QBItemsDetails[k].GroupLineOverrideUOM[k]; 
                                }
                                if (QbPurchaseOrderList.QBItemsDetails[k].GroupLineRate[k] == null)
                                {
                                    dr["GroupLineRate"] = string.Empty;
                                }
                                else
                                { 
                                    dr["GroupLineRate"] = QbPurchaseOrderList.QBItemsDetails[k].GroupLineRate[k]; 
                                }
                                if (QbPurchaseOrderList.QBItemsDetails[k].GroupLineAmount[k] == null)
                                {
                                    dr["GroupLineAmount"] = string.Empty;
                                }
                                else
                                { 
                                    // GroupLineRate and GroupLineAmount are stored as text, the
                                    // same as the line-row Rate and Amount.
                                    dr["GroupLineAmount"] = QbPurchaseOrderList.QBItemsDetails[k].GroupLineAmount[k]; 
                                }
                                // On group rows, the per-line LineOther1 and LineOther2 values go
                                // into the TxnLineIDOther1 and TxnLineIDOther2 columns, not the
                                // LineOther columns used by plain line rows.
                                if (QbPurchaseOrderList.QBItemsDetails[k].LineOther1[k] == null)
                                {
                                    dr["TxnLineIDOther1"] = string.Empty;
                                }
                                else
                                {
                                    // The line-row LineOther checks are gated by the order-level
                                    // properties, but these test the per-line values themselves,
                                    // so a null per-line value always becomes an empty string
                                    // here.
                                    dr["TxnLineIDOther1"] = QbPurchaseOrderList.QBItemsDetails[k].LineOther1[k];
                                }
                                if (QbPurchaseOrderList.QBItemsDetails[k].LineOther2[k] == null)
                                {
                                    dr["TxnLineIDOther2"] = string.Empty;
                                }
                                else
                                {
                                    dr["TxnLineIDOther2"] = QbPurchaseOrderList.QBItemsDetails[k].LineOther2[k];
                                }
                                // Item columns such as ItemRefFullName are never set on group
                                // rows, so they stay empty and group rows can be told apart from
                                // line rows.
                                dt.Rows.Add(dr);
                            }
                            // This step sits outside the null check, so null slots are skipped
                            // without shifting the positions of later group lines.
                            k++;
                        }
                    }
                    // This step sits outside the null check, so the next group slot is read from
                    // its own position even when this one was null.
                    j++;
                }
            }
            // The table name labels the exported sheet or section. Code that looks the table up by
            // name depends on this exact text.
            dt.TableName = "Purchase Order";
            // Each call builds a new table and hands it to the caller. The method keeps no
            // reference to it, so later calls start from an empty table.
            return dt;
        }

        /// <summary>
        /// Builds the customer table with one row per customer. Each custom data field name becomes
        /// an extra column the first time any customer carries it, so the column set depends on the
        /// input. An empty collection gives only the fixed columns.
        /// </summary>
        public DataTable CreateCustomerDataTable(QBCustomerListCollection QbCustomerListColl)
        {
            // The fixed columns are added by name only, so they are typed as string. The extra
            // data field columns added later use the same default type.
            DataTable dt = new DataTable();
            // Columns are added in this order, so it sets their ordinal positions. Data field
            // columns added later always come after these fixed ones. Note and Notes are two
            // separate columns fed by two separate properties.
            dt.Columns.Add("CustomerListID");
            dt.Columns.Add("CustomerName");
            dt.Columns.Add("CustomerFullName");
            dt.Columns.Add("CustomerIsActive");
            dt.Columns.Add("ParentRefFullName");
            dt.Columns.Add("Sublevel");
            dt.Columns.Add("CompanyName");
            dt.Columns.Add("Salutation");
            dt.Columns.Add("FirstName");
            dt.Columns.Add("MiddleName");
            dt.Columns.Add("LastName");
            // Addr1 and Addr2 come from BillAddr1 and BillAddr2, and Addr3 comes from
            // AddressLine3, so these column names drop the Bill prefix. The ship-to side has
            // ShipAddr1 and ShipAddr2 but no third ship address column.
            dt.Columns.Add("Addr1");
            dt.Columns.Add("Addr2");
            dt.Columns.Add("Addr3");
            dt.Columns.Add("ShipAddr1");
            dt.Columns.Add("ShipAddr2");
            dt.Columns.Add("ShipCity");
            dt.Columns.Add("ShipState");
            dt.Columns.Add("ShipPostalCode");
            dt.Columns.Add("ShipCountry");
            dt.Columns.Add("City");
            dt.Columns.Add("State");
            dt.Columns.Add("PostalCode");
            dt.Columns.Add("Country");
            dt.Columns.Add("Note");
            dt.Columns.Add("Phone");
            dt.Columns.Add("Contact");
            dt.Columns.Add("CustomerTypeRefFullName");
            dt.Columns.Add("TermsRefFullName");
            dt.Columns.Add("SalesRepRefFullName");
            dt.Columns.Add("Balance");
            dt.Columns.Add("TotalBalance");
            dt.Columns.Add("SalesTaxCodeRefFullName");
            dt.Columns.Add("ItemSalesTaxRefFullName");
            dt.Columns.Add("JobStatus");
            dt.Columns.Add("JobStartDate");
            dt.Columns.Add("JobProjectedEndDate");
            dt.Columns.Add("JobEndDate");
            dt.Columns.Add("JobTypeRefFullName");
            dt.Columns.Add("Notes");
            dt.Columns.Add("PriceLevelRefFullName");
            dt.Columns.Add("CurrencyRefFullName");
            dt.Columns.Add("AltPhone");
            dt.Columns.Add("Fax");
            dt.Columns.Add("Email");
            dt.Columns.Add("AltContact");
            dt.Columns.Add("ResaleNumber");
            dt.Columns.Add("AccountNumber");
            dt.Columns.Add("CreditLimit");
            dt.Columns.Add("PreferredPaymentMethodRefFullName");
            // Each pass adds at most one row, so the row count never exceeds the number of entries
            // the collection enumerates. A null collection makes the foreach throw
            // NullReferenceException before any row is built.
            foreach (QBCustomerList customerList in QbCustomerListColl)
            {
                int i = 0;

                // Only a non-null entry produces a row. With i set to zero just above, this check
                // always reads the collection's first entry.
                if (QbCustomerListColl[i] != null)
                {
                    // At this point the detached row already has every column in dt, including
                    // data field columns added for earlier customers. Any of those that this
                    // customer does not assign stays DBNull.
                    DataRow dr = dt.NewRow();
                    // These direct copies fill every fixed column. The null checks that follow
                    // then replace missing values with empty strings. Phone and Contact have no
                    // such check, so they keep exactly what is assigned here.
                    dr["CustomerListID"] = customerList.ListId;
                    dr["CustomerName"] = customerList.Name;
                    dr["CustomerFullName"] = customerList.FullName;
                    dr["CustomerIsActive"] = customerList.CustomerIsActive;
                    dr["ParentRefFullName"] = customerList.ParentRefFullName;
                    dr["Sublevel"] = customerList.Sublevel;
                    // CompanyName is read from the property ComapanyName, spelled as it is on the
                    // customer type.
                    dr["CompanyName"] = customerList.ComapanyName;
                    dr["Salutation"] = customerList.Salutation;
                    dr["FirstName"] = customerList.FirstName;
                    dr["MiddleName"] = customerList.MiddleName;
                    dr["LastName"] = customerList.LastName;
                    dr["Addr1"] = customerList.BillAddr1;
                    dr["Addr2"] = customerList.BillAddr2;
                    dr["Addr3"] = customerList.AddressLine3;
                    dr["ShipAddr1"] = customerList.ShipAddr1;
                    dr["ShipAddr2"] = customerList.ShipAddr2;
                    dr["ShipCity"] = customerList.ShipCity;
                    dr["ShipState"] = customerList.ShipState;
                    dr["ShipPostalCode"] = customerList.ShipPostalCode;
                    dr["ShipCountry"] = customerList.ShipCountry;
                    dr["City"] = customerList.City;
                    dr["State"] = customerList.State;
                    dr["PostalCode"] = customerList.PostalCode;
                    dr["Country"] = customerList.Country;
                    dr["Note"] = customerList.Note;
                    dr["Phone"] = customerList.Phone;
                    dr["Contact"] = customerList.Contact;
                    dr["CustomerTypeRefFullName"] = customerList.CustomerTypeRefFullName;
                    dr["TermsRefFullName"] = customerList.TermsRefFullName;
                    dr["SalesRepRefFullName"] = customerList.SalesRepRefFullName;
                    // Balance, TotalBalance and CreditLimit land in string columns, so anything
                    // that needs them as numbers has to convert them back.
                    dr["Balance"] = customerList.Balance;
                    dr["TotalBalance"] = customerList.TotalBalance;
                    dr["SalesTaxCodeRefFullName"] = customerList.SalesTaxCodeRefFullName;
                    dr["ItemSalesTaxRefFullName"] = customerList.ItemSalesTaxRefFullName;
                    dr["JobStatus"] = customerList.JobStatus;
                    dr["JobStartDate"] = customerList.JobStartDate;
                    dr["JobProjectedEndDate"] = customerList.JobProjectedEndDate;
                    dr["JobEndDate"] = customerList.JobEndDate;
                    dr["JobTypeRefFullName"] = customerList.JobTypeRefFullName;
                    dr["Notes"] = customerList.Notes;
                    dr["PriceLevelRefFullName"] = customerList.PriceLevelRefFullName;
                    dr["CurrencyRefFullName"] = customerList.CurrencyRefFullName;
                    dr["AltPhone"] = customerList.AltPhone;
                    dr["Fax"] = customerList.Fax;
                    dr["Email"] = customerList.Email;
                    dr["AltContact"] = customerList.AltContact;
                    dr["ResaleNumber"] = customerList.ResaleNumber;
                    dr["AccountNumber"] = customerList.AccountNumber;
                    dr["CreditLimit"] = customerList.CreditLimit;
                    dr["PreferredPaymentMethodRefFullName"] = customerList.PreferredPaymentMethodRefFullName;
                    // Each missing value becomes an empty string, so the exported cell is blank
                    // rather than absent. The pattern repeats for each checked field below.
                    if (customerList.ListId == null)
                    {
                        dr["CustomerListID"] = string.Empty;
                    }
                    else
                    {
                        // The else branch assigns the value the direct copy already stored, so a
                        // non-null field's cell does not change and only the null branch alters
                        // the row. Each check below has this same shape.
                        dr["CustomerListID"] = customerList.ListId;
                    }

                    if (customerList.CustomerIsActive == null)
                    {
                        dr["CustomerIsActive"] = string.Empty;
                    }
                    else
                    {
                        dr["CustomerIsActive"] = customerList.CustomerIsActive;
                    }

                    if (customerList.ParentRefFullName == null)
                    {
                        dr["ParentRefFullName"] = string.Empty;
                    }
                    else
                    {
                        dr["ParentRefFullName"] = customerList.ParentRefFullName;
                    }

                    if (customerList.Sublevel == null)
                    {
                        dr["Sublevel"] = string.Empty;
                    }
                    else
                    {
                        dr["Sublevel"] = customerList.Sublevel;
                    }

                    if (customerList.ComapanyName == null)
                    {
                        dr["CompanyName"] = string.Empty;
                    }
                    else
                    {
                        dr["CompanyName"] = customerList.ComapanyName;
                    }

                    if (customerList.Salutation == null)
                    {
                        dr["Salutation"] = string.Empty;
                    }
                    else
                    {
                        dr["Salutation"] = customerList.Salutation;
                    }

                    if (customerList.FirstName == null)
                    {
                        dr["FirstName"] = string.Empty;
                    }
                    else
                    {
                        dr["FirstName"] = customerList.FirstName;
                    }

                    if (customerList.MiddleName == null)
                    {
                        dr["MiddleName"] = string.Empty;
                    }
                    else
                    {
                        dr["MiddleName"] = customerList.MiddleName;
                    }

                    if (customerList.LastName == null)
                    {
                        dr["LastName"] = string.Empty;
                    }
                    else
                    {
                        dr["LastName"] = customerList.LastName;
                    }

                    if (customerList.BillAddr1 == null)
                    {
                        dr["Addr1"] = string.Empty;
                    }
                    else
                    {
                        dr["Addr1"] = customerList.BillAddr1;
                    }

                    if (customerList.BillAddr2 == null)
                    {
                        dr["Addr2"] = string.Empty;
                    }
                    else
                    {
                        dr["Addr2"] = customerList.BillAddr2;
                    }

                    if (customerList.AddressLine3 == null)
                    {
                        dr["Addr3"] = string.Empty;
                    }
                    else
                    {
                        dr["Addr3"] = customerList.AddressLine3;
                    }

                    if (customerList.ShipAddr1 == null)
                    {
                        dr["ShipAddr1"] = string.Empty;
                    }
                    else
                    {
                        dr["ShipAddr1"] = customerList.ShipAddr1;
                    }

                    if (customerList.ShipAddr2 == null)
                    {
                        dr["ShipAddr2"] = string.Empty;
                    }
                    else
                    {
                        dr["ShipAddr2"] = customerList.ShipAddr2;
                    }

                    if (customerList.ShipCity == null)
                    {
                        dr["ShipCity"] = string.Empty;
                    }
                    else
                    {
                        dr["ShipCity"] = customerList.ShipCity;
                    }

                    if (customerList.ShipState == null)
                    {
                        dr["ShipState"] = string.Empty;
                    }
                    else
                    {
                        dr["ShipState"] = customerList.ShipState;
                    }

                    if (customerList.ShipPostalCode == null)
                    {
                        dr["ShipPostalCode"] = string.Empty;
                    }
                    else
                    {
                        dr["ShipPostalCode"] = customerList.ShipPostalCode;
                    }

                    if (customerList.ShipCountry == null)
                    {
                        dr["ShipCountry"] = string.Empty;
                    }
                    else
                    {
                        dr["ShipCountry"] = customerList.ShipCountry;
                    }

                    if (customerList.City == null)
                    {
                        dr["City"] = string.Empty;
                    }
                    else
                    {
                        dr["City"] = customerList.City;
                    }

                    if (customerList.State == null)
                    {
                        dr["State"] = string.Empty;
                    }
                    else
                    {
                        dr["State"] = customerList.State;
                    }

                    if (customerList.PostalCode == null)
                    {
                        dr["PostalCode"] = string.Empty;
                    }
                    else
                    {
                        dr["PostalCode"] = customerList.PostalCode;
                    }

                    if (customerList.Country == null)
                    {
                        dr["Country"] = string.Empty;
                    }
                    else
                    {
                        dr["Country"] = customerList.Country;
                    }

                    if (customerList.Note == null)
                    {
                        dr["Note"] = string.Empty;
                    }
                    else
                    {
                        dr["Note"] = customerList.Note;
                    }

                    if (customerList.CustomerTypeRefFullName == null)
                    {
                        dr["CustomerTypeRefFullName"] = string.Empty;
                    }
                    else
                    {
                        dr["CustomerTypeRefFullName"] = customerList.CustomerTypeRefFullName;
                    }

                    if (customerList.TermsRefFullName == null)
                    {
                        dr["TermsRefFullName"] = string.Empty;
                    }
                    else
                    {
                        dr["TermsRefFullName"] = customerList.TermsRefFullName;
                    }

                    if (customerList.SalesRepRefFullName == null)
                    {
                        dr["SalesRepRefFullName"] = string.Empty;
                    }
                    else
                    {
                        dr["SalesRepRefFullName"] = customerList.SalesRepRefFullName;
                    }

                    // A null Balance becomes an empty string, not zero, so a blank cell in the
                    // output is distinct from a cell holding a zero value.
                    if (customerList.Balance == null)
                    {
                        dr["Balance"] = string.Empty;
                    }
                    else
                    {
                        dr["Balance"] = customerList.Balance;
                    }

                    if (customerList.TotalBalance == null)
                    {
                        dr["TotalBalance"] = string.Empty;
                    }
                    else
                    {
                        dr["TotalBalance"] = customerList.TotalBalance;
                    }

                    if (customerList.SalesTaxCodeRefFullName == null)
                    {
                        dr["SalesTaxCodeRefFullName"] = string.Empty;
                    }
                    else
                    {
                        dr["SalesTaxCodeRefFullName"] = customerList.SalesTaxCodeRefFullName;
                    }

                    if (customerList.ItemSalesTaxRefFullName == null)
                    {
                        dr["ItemSalesTaxRefFullName"] = string.Empty;
                    }
                    else
                    {
                        dr["ItemSalesTaxRefFullName"] = customerList.ItemSalesTaxRefFullName;
                    }

                    if (customerList.JobStatus == null)
                    {
                        dr["JobStatus"] = string.Empty;
                    }
                    else
                    {
                        dr["JobStatus"] = customerList.JobStatus;
                    }

                    // The job dates end up as text like everything else, and a null date becomes
                    // an empty string.
                    if (customerList.JobStartDate == null)
                    {
                        dr["JobStartDate"] = string.Empty;
                    }
                    else
                    {
                        dr["JobStartDate"] = customerList.JobStartDate;
                    }

                    if (customerList.JobProjectedEndDate == null)
                    {
                        dr["JobProjectedEndDate"] = string.Empty;
                    }
                    else
                    {
                        dr["JobProjectedEndDate"] = customerList.JobProjectedEndDate;
                    }

                    if (customerList.JobEndDate == null)
                    {
                        dr["JobEndDate"] = string.Empty;
                    }
                    else
                    {
                        dr["JobEndDate"] = customerList.JobEndDate;
                    }

                    if (customerList.JobTypeRefFullName == null)
                    {
                        dr["JobTypeRefFullName"] = string.Empty;
                    }
                    else
                    {
                        dr["JobTypeRefFullName"] = customerList.JobTypeRefFullName;
                    }

                    if (customerList.Notes == null)
                    {
                        dr["Notes"] = string.Empty;
                    }
                    else
                    {
                        dr["Notes"] = customerList.Notes;
                    }

                    if (customerList.PriceLevelRefFullName == null)
                    {
                        dr["PriceLevelRefFullName"] = string.Empty;
                    }
                    else
                    {
                        dr["PriceLevelRefFullName"] = customerList.PriceLevelRefFullName;
                    }

                    if (customerList.CurrencyRefFullName == null)
                    {
                        dr["CurrencyRefFullName"] = string.Empty;
                    }
                    else
                    {
                        dr["CurrencyRefFullName"] = customerList.CurrencyRefFullName;
                    }

                    if (customerList.AltPhone == null)
                    {
                        dr["AltPhone"] = string.Empty;
                    }
                    else
                    {
                        dr["AltPhone"] = customerList.AltPhone;
                    }

                    if (customerList.Fax == null)
                    {
                        dr["Fax"] = string.Empty;
                    }
                    else
                    {
                        dr["Fax"] = customerList.Fax;
                    }

                    if (customerList.Email == null)
                    {
                        dr["Email"] = string.Empty;
                    }
                    else
                    {
                        dr["Email"] = customerList.Email;
                    }

                    if (customerList.AltContact == null)
                    {
                        dr["AltContact"] = string.Empty;
                    }
                    else
                    {
                        dr["AltContact"] = customerList.AltContact;
                    }

                    if (customerList.ResaleNumber == null)
                    {
                        dr["ResaleNumber"] = string.Empty;
                    }
                    else
                    {
                        dr["ResaleNumber"] = customerList.ResaleNumber;
                    }

                    if (customerList.AccountNumber == null)
                    {
                        dr["AccountNumber"] = string.Empty;
                    }
                    else
                    {
                        dr["AccountNumber"] = customerList.AccountNumber;
                    }

                    // A null CreditLimit becomes an empty string, so it shows as a blank cell
                    // rather than as zero.
                    if (customerList.CreditLimit == null)
                    {
                        dr["CreditLimit"] = string.Empty;
                    }
                    else
                    {
                        dr["CreditLimit"] = customerList.CreditLimit;
                    }

                    if (customerList.PreferredPaymentMethodRefFullName == null)
                    {
                        dr["PreferredPaymentMethodRefFullName"] = string.Empty;
                    }
                    else
                    {
                        // After this last fixed check, every checked fixed column holds either the
                        // customer's value or an empty string, and only then are the data field
                        // columns written.
                        dr["PreferredPaymentMethodRefFullName"] = customerList.PreferredPaymentMethodRefFullName;
                    }

                    // DataExtName and DataExtValue are read as parallel arrays, so DataExtValue
                    // must have at least as many entries as DataExtName.
                    for (int j = 0; j < customerList.DataExtName.Length; j++)
                    {
                        // Entries with a null or empty name are skipped, so they never create a
                        // column or a value.
                        if (!string.IsNullOrEmpty(customerList.DataExtName[j]))
                        {
                            // A data field column is created only when it is first seen. Customers
                            // added earlier leave that column empty, and later customers reuse it.
                            // If one customer lists the same name twice, the later value
                            // overwrites the earlier one in the same cell.
                            if (!dt.Columns.Contains(customerList.DataExtName[j]))
                            {
                                // A data field name that matches a fixed column name adds no new
                                // column. Its value then overwrites the fixed value already stored
                                // in that column.
                                dt.Columns.Add(customerList.DataExtName[j]);
                            }
                            // The value is written without a null check, so unlike the fixed
                            // columns it is stored exactly as found in DataExtValue at the same
                            // position. Example: customer A has names [Region] and customer B has
                            // [Region, Tier]. Region is added while A is processed and Tier while
                            // B is, so A's row holds DBNull under Tier and B's row fills both. A
                            // null DataExtName array makes the loop's Length read throw
                            // NullReferenceException.
                            dr[customerList.DataExtName[j]] = customerList.DataExtValue[j];
                        }
                    }
                    // The row is added only after its data field columns exist and are filled, so
                    // each row holds its custom values when it joins the table.
                    dt.Rows.Add(dr);
                }
                i++;
            }
            // The table name labels the exported sheet or section. Code that looks the table up by
            // name depends on this exact text.
            dt.TableName = "Customer";
            // The column set depends on the input, so two calls with different customers can
            // return tables with different columns. Reading a data field column that is absent
            // makes the row indexer throw ArgumentException, so a reader should check dt.Columns
            // first.
            return dt;
        }
    }
}
