/*
 * Turns three kinds of collected item records into System.Data tables so the export can work with
 * tabular data. Each method builds its own set of string-typed columns and fills rows from the
 * elements of its collection. Each row is filled in two passes, and the second pass replaces null
 * properties with empty strings. Any extension fields a record carries are then added as extra
 * columns, created the first time they are needed. The methods share no state, since each call
 * starts from a new DataTable, so they can be called in any order; the first two tables are both
 * named Item and the third Item Service.
 */
#region Using directives

using System;
using System.Data;
using Streams;

#endregion

namespace BriveVel
{
    public partial class GenerateExportData
    {
        /// <summary>
        /// Builds the Item table from a QBItemListCollection. Each row is filled twice over the
        /// same fixed columns and then widened with extension columns. If one element of three
        /// carries an extension named Color, the result has the 24 fixed columns plus Color. Rows
        /// without that extension hold DBNull in Color.
        /// </summary>
        public DataTable CreateItemDataTable(QBItemListCollection QbItemListColl)
        {
            // Columns.Add with only a name creates a string-typed column, so every value assigned
            // below is stored as text. The order of these calls is the column order of the
            // returned table.
            DataTable dtDOM = new DataTable();
            dtDOM.Columns.Add("ListId");
            dtDOM.Columns.Add("Name");
            dtDOM.Columns.Add("TimeCreated");
            dtDOM.Columns.Add("TimeModified");
            dtDOM.Columns.Add("FullName");
            dtDOM.Columns.Add("SalesDesc");
            dtDOM.Columns.Add("SalesPrice");
            dtDOM.Columns.Add("PurchaseDesc");
            dtDOM.Columns.Add("Sublevel");
            dtDOM.Columns.Add("ManufacturerPartNumber");
            dtDOM.Columns.Add("PurchaseCost");
            dtDOM.Columns.Add("ReorderPoint");
            dtDOM.Columns.Add("QuantityOnHand");
            dtDOM.Columns.Add("AverageCost");
            dtDOM.Columns.Add("QuantityOnOrder");
            dtDOM.Columns.Add("QuantityOnSalesOrder");
            dtDOM.Columns.Add("UnitOfMeasureSetRefFullName");
            dtDOM.Columns.Add("ParentRefFullName");
            dtDOM.Columns.Add("SalesTaxCodeRefFullName");
            dtDOM.Columns.Add("IncomeAccountRefFullName");
            dtDOM.Columns.Add("COGSAccountRefFullName");
            dtDOM.Columns.Add("PrefVendorRefFullName");
            dtDOM.Columns.Add("AssetAccountRefFullName");
            dtDOM.Columns.Add("IsActive");
            // k indexes the paired extension arrays of the current item and is reused for each
            // item.
            int i = 0;
            DataRow myNewROW2;
            int k;
            // An empty collection skips the loop, so the table comes back with its 24 fixed
            // columns and no rows.
            foreach (QBItemList itemList in QbItemListColl)
            {
                i = 0;
                if (QbItemListColl[i] != null)
                {
                    // Add values into the Data Table
                    myNewROW2 = dtDOM.NewRow();
                    // This first pass copies each property straight into its column. The
                    // null-checked pass further down assigns every one of these columns again, so
                    // the value finally stored is decided there.
                    myNewROW2["ListId"] = itemList.ListId;
                    myNewROW2["Name"] = itemList.Name;
                    myNewROW2["TimeCreated"] = itemList.TimeCreated;
                    myNewROW2["TimeModified"] = itemList.TimeModified;
                    myNewROW2["FullName"] = itemList.FullName;
                    myNewROW2["SalesDesc"] = itemList.SalesDesc;
                    myNewROW2["SalesPrice"] = itemList.SalesPrice;
                    myNewROW2["PurchaseDesc"] = itemList.PurchaseDesc;
                    // The Sublevel column is filled from the SublevelFullName property, here and
                    // in the null check below.
                    myNewROW2["Sublevel"] = itemList.SublevelFullName;
                    myNewROW2["ManufacturerPartNumber"] = itemList.ManufacturerPartNumber;
                    myNewROW2["PurchaseCost"] = itemList.PurchaseCost;
                    myNewROW2["ReorderPoint"] = itemList.ReorderPoint;
                    myNewROW2["QuantityOnHand"] = itemList.QuantityOnHand;
                    myNewROW2["AverageCost"] = itemList.AverageCost;
                    myNewROW2["QuantityOnOrder"] = itemList.QuantityOnOrder;
                    myNewROW2["QuantityOnSalesOrder"] = itemList.QuantityOnSalesOrder;
                    myNewROW2["UnitOfMeasureSetRefFullName"] = itemList.UnitOfMeasureSetRefFullName;
                    myNewROW2["ParentRefFullName"] = itemList.ParentRefFullName;
                    myNewROW2["SalesTaxCodeRefFullName"] = itemList.SalesTaxCodeRefFullName;
                    myNewROW2["IncomeAccountRefFullName"] = itemList.IncomeAccountRefFullName;
                    myNewROW2["COGSAccountRefFullName"] = itemList.COGSAccountRefFullName;
                    myNewROW2["PrefVendorRefFullName"] = itemList.PrefVendorRefFullName;
                    myNewROW2["AssetAccountRefFullName"] = itemList.AssetAccountRefFullName;
                    myNewROW2["IsActive"] = itemList.IsActive;

                    // After this pass each fixed column holds either the property value or an
                    // empty string. For example, an item whose SalesDesc is null ends up with ""
                    // in SalesDesc, while a non-null SalesDesc is written as it is.
                    if (itemList.ListId == null)
                        myNewROW2["ListId"] = string.Empty;
                    else
                        myNewROW2["ListId"] = itemList.ListId;
                    if (itemList.Name == null)
                        myNewROW2["Name"] = string.Empty;
                    else
                        myNewROW2["Name"] = itemList.Name;
                    if (itemList.TimeCreated == null)
                        myNewROW2["TimeCreated"] = string.Empty;
                    else
                        myNewROW2["TimeCreated"] = itemList.TimeCreated;
                    if (itemList.TimeModified == null)
                        myNewROW2["TimeModified"] = string.Empty;
                    else
                        myNewROW2["TimeModified"] = itemList.TimeModified;
                    if (itemList.FullName == null)
                        myNewROW2["FullName"] = string.Empty;
                    else
                        myNewROW2["FullName"] = itemList.FullName;
                    if (itemList.SalesDesc == null)
                        myNewROW2["SalesDesc"] = string.Empty;
                    else
                        myNewROW2["SalesDesc"] = itemList.SalesDesc;
                    if (itemList.SalesPrice == null)
                        myNewROW2["SalesPrice"] = string.Empty;
                    else
                        myNewROW2["SalesPrice"] = itemList.SalesPrice;
                    if (itemList.PurchaseDesc == null)
                        myNewROW2["PurchaseDesc"] = string.Empty;
                    else
                        myNewROW2["PurchaseDesc"] = itemList.PurchaseDesc;
                    if (itemList.SublevelFullName == null)
                        myNewROW2["Sublevel"] = string.Empty;
                    else
                        myNewROW2["Sublevel"] = itemList.SublevelFullName;
                    if (itemList.ManufacturerPartNumber == null)
                        myNewROW2["ManufacturerPartNumber"] = string.Empty;
                    else
                        myNewROW2["ManufacturerPartNumber"] = itemList.ManufacturerPartNumber;
                    if (itemList.PurchaseCost == null)
                        myNewROW2["PurchaseCost"] = string.Empty;
                    else
                        myNewROW2["PurchaseCost"] = itemList.PurchaseCost;
                    if (itemList.ReorderPoint == null)
                        myNewROW2["ReorderPoint"] = string.Empty;
                    else
                        myNewROW2["ReorderPoint"] = itemList.ReorderPoint;
                    if (itemList.QuantityOnHand == null)
                        myNewROW2["QuantityOnHand"] = string.Empty;
                    else
                        myNewROW2["QuantityOnHand"] = itemList.QuantityOnHand;
                    if (itemList.AverageCost == null)
                        myNewROW2["AverageCost"] = string.Empty;
                    else
                        myNewROW2["AverageCost"] = itemList.AverageCost;
                    if (itemList.QuantityOnOrder == null)
                        myNewROW2["QuantityOnOrder"] = string.Empty;
                    else
                        myNewROW2["QuantityOnOrder"] = itemList.QuantityOnOrder;
                    if (itemList.QuantityOnSalesOrder == null)
                        myNewROW2["QuantityOnSalesOrder"] = string.Empty;
                    else
                        myNewROW2["QuantityOnSalesOrder"] = itemList.QuantityOnSalesOrder;
                    if (itemList.UnitOfMeasureSetRefFullName == null)
                        myNewROW2["UnitOfMeasureSetRefFullName"] = string.Empty;
                    else
                        myNewROW2["UnitOfMeasureSetRefFullName"] = itemList.UnitOfMeasureSetRefFullName;
                    if (itemList.ParentRefFullName == null)
                        myNewROW2["ParentRefFullName"] = string.Empty;
                    else
                        myNewROW2["ParentRefFullName"] = itemList.ParentRefFullName;
                    if (itemList.SalesTaxCodeRefFullName == null)
                        myNewROW2["SalesTaxCodeRefFullName"] = string.Empty;
                    else
                        myNewROW2["SalesTaxCodeRefFullName"] = itemList.SalesTaxCodeRefFullName;
                    if (itemList.IncomeAccountRefFullName == null)
                        myNewROW2["IncomeAccountRefFullName"] = string.Empty;
                    else
                        myNewROW2["IncomeAccountRefFullName"] = itemList.IncomeAccountRefFullName;
                    if (itemList.COGSAccountRefFullName == null)
                        myNewROW2["COGSAccountRefFullName"] = string.Empty;
                    else
                        myNewROW2["COGSAccountRefFullName"] = itemList.COGSAccountRefFullName;
                    if (itemList.PrefVendorRefFullName == null)
                        myNewROW2["PrefVendorRefFullName"] = string.Empty;
                    else
                        myNewROW2["PrefVendorRefFullName"] = itemList.PrefVendorRefFullName;
                    if (itemList.AssetAccountRefFullName == null)
                        myNewROW2["AssetAccountRefFullName"] = string.Empty;
                    else
                        myNewROW2["AssetAccountRefFullName"] = itemList.AssetAccountRefFullName;
                    // IsActive gets the same treatment as the text fields: null becomes an empty
                    // string, and any other value is stored as text in the string-typed column.
                    if (itemList.IsActive == null)
                        myNewROW2["IsActive"] = string.Empty;
                    else
                        myNewROW2["IsActive"] = itemList.IsActive;

                    // Extension fields come as two parallel arrays matched by index. Names
                    // ["Color", "", "Size"] with values ["Red", "x", "M"] give Color = Red and
                    // Size = M, while the empty name and its value are skipped. DataExtName must
                    // be non-null, and DataExtValue needs an entry at every index whose name is
                    // non-empty, or the indexing throws.
                    for (k = 0; k < itemList.DataExtName.Length; k++)
                    {
                        if (!string.IsNullOrEmpty(itemList.DataExtName[k]))
                        {
                            // The column is created the first time any item uses that name, and
                            // rows already in the table hold DBNull in it because no default value
                            // is set. Contains falls back to a case-insensitive match when there
                            // is no exact one, so Color and color share one column.
                            if (!dtDOM.Columns.Contains(itemList.DataExtName[k]))
                            {
                                dtDOM.Columns.Add(itemList.DataExtName[k]);
                            }
                            // Assignment goes through the column name. An extension named like a
                            // fixed column, for example Name, therefore overwrites the value set
                            // above. When one item repeats a name, the later index wins.
                            myNewROW2[itemList.DataExtName[k]] = itemList.DataExtValue[k];
                        }
                    }
                    // The row joins the table only after all of its columns, fixed and extension,
                    // have been filled.
                    dtDOM.Rows.Add(myNewROW2);

                }
                i++;
            }
            // The name is set after filling, and it is the same Item name that
            // CreateNonInventoryItemDataTable gives its table.
            dtDOM.TableName = "Item";
            return dtDOM;
        }

        /// <summary>
        /// Builds a table for a QBNonInventoryItemListCollection with the same two-pass fill,
        /// null-to-empty rule and extension columns as CreateItemDataTable. Its fixed columns
        /// differ from that table's. It has no reorder, quantity, average-cost, COGS, asset or
        /// IsActive columns, and it adds Desc, Price, AccountRefFullName and
        /// ExpenseAccountRefFullName.
        /// </summary>
        public DataTable CreateNonInventoryItemDataTable(QBNonInventoryItemListCollection QBNonInventoryItemListColl)
        {
            // Twenty fixed string-typed columns. The identifier column is named ListID here, while
            // CreateItemDataTable names it ListId.
            DataTable dtDOM = new DataTable();
            dtDOM.Columns.Add("ListID");
            dtDOM.Columns.Add("TimeCreated");
            dtDOM.Columns.Add("TimeModified");
            dtDOM.Columns.Add("Name");
            dtDOM.Columns.Add("FullName");
            dtDOM.Columns.Add("ParentRefFullName");
            dtDOM.Columns.Add("Sublevel");
            dtDOM.Columns.Add("ManufacturerPartNumber");
            dtDOM.Columns.Add("UnitOfMeasureSetRefFullName");
            dtDOM.Columns.Add("SalesTaxCodeRefFullName");
            dtDOM.Columns.Add("Desc");
            dtDOM.Columns.Add("Price");
            dtDOM.Columns.Add("AccountRefFullName");
            dtDOM.Columns.Add("SalesDesc");
            dtDOM.Columns.Add("SalesPrice");
            dtDOM.Columns.Add("IncomeAccountRefFullName");
            dtDOM.Columns.Add("PurchaseDesc");
            dtDOM.Columns.Add("PurchaseCost");
            dtDOM.Columns.Add("ExpenseAccountRefFullName");
            dtDOM.Columns.Add("PrefVendorRefFullName");
            int i = 0;
            DataRow myNewROW2;
            int k;
            // Each visited element gives one row, and an empty collection yields the 20 columns
            // with no rows.
            foreach (QBNonInventoryItemList itemList in QBNonInventoryItemListColl)
            {
                i = 0;
                if (QBNonInventoryItemListColl[i] != null)
                {
                    // Add values into the Data Table
                    myNewROW2 = dtDOM.NewRow();
                    // First pass of raw property values, as in CreateItemDataTable; the Data Load
                    // region assigns each of these columns again.
                    myNewROW2["ListID"] = itemList.ListID;
                    myNewROW2["TimeCreated"] = itemList.TimeCreated;
                    myNewROW2["TimeModified"] = itemList.TimeModified;
                    myNewROW2["Name"] = itemList.Name;
                    myNewROW2["FullName"] = itemList.FullName;
                    myNewROW2["ParentRefFullName"] = itemList.ParentRefFullName;
                    myNewROW2["Sublevel"] = itemList.Sublevel;
                    myNewROW2["ManufacturerPartNumber"] = itemList.ManufacturerPartNumber;
                    myNewROW2["UnitOfMeasureSetRefFullName"] = itemList.UnitOfMeasureSetRefFullName;
                    myNewROW2["SalesTaxCodeRefFullName"] = itemList.SalesTaxCodeRefFullName;
                    // Desc starts out with SalesDesc and Price with PurchaseCost. The Data Load
                    // region below replaces both with the Desc and Price properties, or with empty
                    // strings when those are null.
                    myNewROW2["Desc"] = itemList.SalesDesc;
                    myNewROW2["Price"] = itemList.PurchaseCost;
                    myNewROW2["AccountRefFullName"] = itemList.AccountRefFullName;
                    myNewROW2["SalesDesc"] = itemList.SalesDesc;
                    myNewROW2["SalesPrice"] = itemList.SalesPrice;
                    myNewROW2["IncomeAccountRefFullName"] = itemList.IncomeAccountRefFullName;
                    myNewROW2["PurchaseDesc"] = itemList.PurchaseDesc;
                    myNewROW2["PurchaseCost"] = itemList.PurchaseCost;
                    myNewROW2["ExpenseAccountRefFullName"] = itemList.ExpenseAccountRefFullName;
                    myNewROW2["PrefVendorRefFullName"] = itemList.PrefVendorRefFullName;

                    #region Data Load
                    // Each column gets its final value from here on. The non-null branch writes
                    // through the name ListId, and the row resolves that name to the ListID column
                    // because column lookup falls back to a case-insensitive match when no column
                    // has the exact name.
                    if (itemList.ListID == null)
                        myNewROW2["ListID"] = string.Empty;
                    else
                        myNewROW2["ListId"] = itemList.ListID;
                    if (itemList.TimeCreated == null)
                        myNewROW2["TimeCreated"] = string.Empty;
                    else
                        myNewROW2["TimeCreated"] = itemList.TimeCreated;
                    if (itemList.TimeModified == null)
                        myNewROW2["TimeModified"] = string.Empty;
                    else
                        myNewROW2["TimeModified"] = itemList.TimeModified;
                    if (itemList.Name == null)
                        myNewROW2["Name"] = string.Empty;
                    else
                        myNewROW2["Name"] = itemList.Name;
                    if (itemList.FullName == null)
                        myNewROW2["FullName"] = string.Empty;
                    else
                        myNewROW2["FullName"] = itemList.FullName;
                    if (itemList.ParentRefFullName == null)
                        myNewROW2["ParentRefFullName"] = string.Empty;
                    else
                        myNewROW2["ParentRefFullName"] = itemList.ParentRefFullName;
                    if (itemList.Sublevel == null)
                        myNewROW2["Sublevel"] = string.Empty;
                    else
                        myNewROW2["Sublevel"] = itemList.Sublevel;
                    if (itemList.ManufacturerPartNumber == null)
                        myNewROW2["ManufacturerPartNumber"] = string.Empty;
                    else
                        myNewROW2["ManufacturerPartNumber"] = itemList.ManufacturerPartNumber;
                    if (itemList.UnitOfMeasureSetRefFullName == null)
                        myNewROW2["UnitOfMeasureSetRefFullName"] = string.Empty;
                    else
                        myNewROW2["UnitOfMeasureSetRefFullName"] = itemList.UnitOfMeasureSetRefFullName;
                    if (itemList.SalesTaxCodeRefFullName == null)
                        myNewROW2["SalesTaxCodeRefFullName"] = string.Empty;
                    else
                        myNewROW2["SalesTaxCodeRefFullName"] = itemList.SalesTaxCodeRefFullName;
                    // Here Desc is taken from the Desc property. An element with Desc null and
                    // SalesDesc set therefore ends with an empty Desc column, even though the
                    // first pass had put SalesDesc there.
                    if (itemList.Desc == null)
                        myNewROW2["Desc"] = string.Empty;
                    else
                        myNewROW2["Desc"] = itemList.Desc;
                    // Likewise Price now comes from the Price property, so a null Price leaves an
                    // empty cell even when PurchaseCost has a value.
                    if (itemList.Price == null)
                        myNewROW2["Price"] = string.Empty;
                    else
                        myNewROW2["Price"] = itemList.Price;
                    if (itemList.AccountRefFullName == null)
                        myNewROW2["AccountRefFullName"] = string.Empty;
                    else
                        myNewROW2["AccountRefFullName"] = itemList.AccountRefFullName;
                    if (itemList.SalesDesc == null)
                        myNewROW2["SalesDesc"] = string.Empty;
                    else
                        myNewROW2["SalesDesc"] = itemList.SalesDesc;
                    if (itemList.SalesPrice == null)
                        myNewROW2["SalesPrice"] = string.Empty;
                    else
                        myNewROW2["SalesPrice"] = itemList.SalesPrice;
                    if (itemList.IncomeAccountRefFullName == null)
                        myNewROW2["IncomeAccountRefFullName"] = string.Empty;
                    else
                        myNewROW2["IncomeAccountRefFullName"] = itemList.IncomeAccountRefFullName;
                    if (itemList.PurchaseDesc == null)
                        myNewROW2["PurchaseDesc"] = string.Empty;
                    else
                        myNewROW2["PurchaseDesc"] = itemList.PurchaseDesc;
                    if (itemList.PurchaseCost == null)
                        myNewROW2["PurchaseCost"] = string.Empty;
                    else
                        myNewROW2["PurchaseCost"] = itemList.PurchaseCost;
                    if (itemList.ExpenseAccountRefFullName == null)
                        myNewROW2["ExpenseAccountRefFullName"] = string.Empty;
                    else
                        myNewROW2["ExpenseAccountRefFullName"] = itemList.ExpenseAccountRefFullName;
                    if (itemList.PrefVendorRefFullName == null)
                        myNewROW2["PrefVendorRefFullName"] = string.Empty;
                    else
                        myNewROW2["PrefVendorRefFullName"] = itemList.PrefVendorRefFullName;
                    #endregion

                    // Extension columns are added as in CreateItemDataTable, with the same
                    // requirement that DataExtValue covers every index whose name is non-empty.
                    for (k = 0; k < itemList.DataExtName.Length; k++)
                    {
                        if (!string.IsNullOrEmpty(itemList.DataExtName[k]))
                        {
                            if (!dtDOM.Columns.Contains(itemList.DataExtName[k]))
                            {
                                dtDOM.Columns.Add(itemList.DataExtName[k]);
                            }
                            myNewROW2[itemList.DataExtName[k]] = itemList.DataExtValue[k];
                        }
                    }
                    // The row is added only after its extension values are written, so it enters
                    // the table with them.
                    dtDOM.Rows.Add(myNewROW2);

                }
                i++;
            }
            // Named Item, the same name CreateItemDataTable uses, although the column sets of the
            // two tables differ.
            dtDOM.TableName = "Item";
            return dtDOM;
        }

        /// <summary>
        /// Builds a table for a QBItemServiceListCollection in the same way as the two methods
        /// above, with the same null-to-empty rule and extension columns. Compared with the
        /// non-inventory table, it drops ManufacturerPartNumber and adds PricePercentage and
        /// PurchaseTaxCodeRefFullName. The table is named Item Service.
        /// </summary>
        public DataTable CreateItemServiceDataTable(QBItemServiceListCollection QBItemServiceListColl)
        {
            // Twenty-one string-typed columns, and their order here is the column order of the
            // returned table.
            DataTable dtDOM = new DataTable();
            dtDOM.Columns.Add("ListID");
            dtDOM.Columns.Add("TimeCreated");
            dtDOM.Columns.Add("TimeModified");
            dtDOM.Columns.Add("Name");
            dtDOM.Columns.Add("FullName");
            dtDOM.Columns.Add("ParentRefFullName");
            dtDOM.Columns.Add("Sublevel");
            dtDOM.Columns.Add("UnitOfMeasureSetRefFullName");
            dtDOM.Columns.Add("SalesTaxCodeRefFullName");
            dtDOM.Columns.Add("Desc");
            dtDOM.Columns.Add("Price");
            dtDOM.Columns.Add("PricePercentage");
            dtDOM.Columns.Add("AccountRefFullName");
            dtDOM.Columns.Add("SalesDesc");
            dtDOM.Columns.Add("SalesPrice");
            dtDOM.Columns.Add("IncomeAccountRefFullName");
            dtDOM.Columns.Add("PurchaseDesc");
            dtDOM.Columns.Add("PurchaseCost");
            dtDOM.Columns.Add("PurchaseTaxCodeRefFullName");
            dtDOM.Columns.Add("ExpenseAccountRefFullName");
            dtDOM.Columns.Add("PrefVendorRefFullName");
            int i = 0;
            DataRow myNewROW2;
            int k;
            // Each visited element gives one row, and an empty collection gives the 21 columns and
            // no rows.
            foreach (QBItemServiceList itemList in QBItemServiceListColl)
            {
                i = 0;
                if (QBItemServiceListColl[i] != null)
                {
                    // Add values into the Data Table
                    myNewROW2 = dtDOM.NewRow();
                    myNewROW2["ListID"] = itemList.ListID;
                    myNewROW2["TimeCreated"] = itemList.TimeCreated;
                    myNewROW2["TimeModified"] = itemList.TimeModified;
                    myNewROW2["Name"] = itemList.Name;
                    myNewROW2["FullName"] = itemList.FullName;
                    myNewROW2["ParentRefFullName"] = itemList.ParentRefFullName;
                    myNewROW2["Sublevel"] = itemList.Sublevel;
                    myNewROW2["UnitOfMeasureSetRefFullName"] = itemList.UnitOfMeasureSetRefFullName;
                    myNewROW2["SalesTaxCodeRefFullName"] = itemList.SalesTaxCodeRefFullName;
                    // Desc first takes SalesDesc, but the Data Load region below overwrites it
                    // with the Desc property or an empty string. Price is taken from the Price
                    // property in both passes.
                    myNewROW2["Desc"] = itemList.SalesDesc;
                    myNewROW2["Price"] = itemList.Price;
                    // PricePercentage has no property of the same name; it is filled from
                    // SalesPricePercentage here and again in the null check below.
                    myNewROW2["PricePercentage"] = itemList.SalesPricePercentage;
                    myNewROW2["AccountRefFullName"] = itemList.AccountRefFullName;
                    myNewROW2["SalesDesc"] = itemList.SalesDesc;
                    myNewROW2["SalesPrice"] = itemList.SalesPrice;
                    myNewROW2["IncomeAccountRefFullName"] = itemList.IncomeAccountRefFullName;
                    myNewROW2["PurchaseDesc"] = itemList.PurchaseDesc;
                    myNewROW2["PurchaseCost"] = itemList.PurchaseCost;
                    myNewROW2["PurchaseTaxCodeRefFullName"] = itemList.PurchaseTaxCodeRefFullName;
                    myNewROW2["ExpenseAccountRefFullName"] = itemList.ExpenseAccountRefFullName;
                    myNewROW2["PrefVendorRefFullName"] = itemList.PrefVendorRefFullName;

                    #region Data Load
                    // Final values are set in this region. As in the non-inventory table, the
                    // ListId name in the non-null branch reaches the ListID column through the
                    // case-insensitive fallback of the column lookup.
                    if (itemList.ListID == null)
                        myNewROW2["ListID"] = string.Empty;
                    else
                        myNewROW2["ListId"] = itemList.ListID;
                    if (itemList.TimeCreated == null)
                        myNewROW2["TimeCreated"] = string.Empty;
                    else
                        myNewROW2["TimeCreated"] = itemList.TimeCreated;
                    if (itemList.TimeModified == null)
                        myNewROW2["TimeModified"] = string.Empty;
                    else
                        myNewROW2["TimeModified"] = itemList.TimeModified;
                    if (itemList.Name == null)
                        myNewROW2["Name"] = string.Empty;
                    else
                        myNewROW2["Name"] = itemList.Name;
                    if (itemList.FullName == null)
                        myNewROW2["FullName"] = string.Empty;
                    else
                        myNewROW2["FullName"] = itemList.FullName;
                    if (itemList.ParentRefFullName == null)
                        myNewROW2["ParentRefFullName"] = string.Empty;
                    else
                        myNewROW2["ParentRefFullName"] = itemList.ParentRefFullName;
                    if (itemList.Sublevel == null)
                        myNewROW2["Sublevel"] = string.Empty;
                    else
                        myNewROW2["Sublevel"] = itemList.Sublevel;
                    if (itemList.UnitOfMeasureSetRefFullName == null)
                        myNewROW2["UnitOfMeasureSetRefFullName"] = string.Empty;
                    else
                        myNewROW2["UnitOfMeasureSetRefFullName"] = itemList.UnitOfMeasureSetRefFullName;
                    if (itemList.SalesTaxCodeRefFullName == null)
                        myNewROW2["SalesTaxCodeRefFullName"] = string.Empty;
                    else
                        myNewROW2["SalesTaxCodeRefFullName"] = itemList.SalesTaxCodeRefFullName;
                    if (itemList.Desc == null)
                        myNewROW2["Desc"] = string.Empty;
                    else
                        myNewROW2["Desc"] = itemList.Desc;
                    if (itemList.Price == null)
                        myNewROW2["Price"] = string.Empty;
                    else
                        myNewROW2["Price"] = itemList.Price;
                    // A null SalesPricePercentage becomes an empty PricePercentage cell, whatever
                    // Price holds for the same service.
                    if (itemList.SalesPricePercentage == null)
                        myNewROW2["PricePercentage"] = string.Empty;
                    else
                        myNewROW2["PricePercentage"] = itemList.SalesPricePercentage;
                    if (itemList.AccountRefFullName == null)
                        myNewROW2["AccountRefFullName"] = string.Empty;
                    else
                        myNewROW2["AccountRefFullName"] = itemList.AccountRefFullName;
                    if (itemList.SalesDesc == null)
                        myNewROW2["SalesDesc"] = string.Empty;
                    else
                        myNewROW2["SalesDesc"] = itemList.SalesDesc;
                    if (itemList.SalesPrice == null)
                        myNewROW2["SalesPrice"] = string.Empty;
                    else
                        myNewROW2["SalesPrice"] = itemList.SalesPrice;
                    if (itemList.IncomeAccountRefFullName == null)
                        myNewROW2["IncomeAccountRefFullName"] = string.Empty;
                    else
                        myNewROW2["IncomeAccountRefFullName"] = itemList.IncomeAccountRefFullName;
                    if (itemList.PurchaseDesc == null)
                        myNewROW2["PurchaseDesc"] = string.Empty;
                    else
                        myNewROW2["PurchaseDesc"] = itemList.PurchaseDesc;
                    if (itemList.PurchaseCost == null)
                        myNewROW2["PurchaseCost"] = string.Empty;
                    else
                        myNewROW2["PurchaseCost"] = itemList.PurchaseCost;
                    if (itemList.PurchaseTaxCodeRefFullName == null)
                        myNewROW2["PurchaseTaxCodeRefFullName"] = string.Empty;
                    else
                        myNewROW2["PurchaseTaxCodeRefFullName"] = itemList.PurchaseTaxCodeRefFullName;
                    if (itemList.ExpenseAccountRefFullName == null)
                        myNewROW2["ExpenseAccountRefFullName"] = string.Empty;
                    else
                        myNewROW2["ExpenseAccountRefFullName"] = itemList.ExpenseAccountRefFullName;
                    if (itemList.PrefVendorRefFullName == null)
                        myNewROW2["PrefVendorRefFullName"] = string.Empty;
                    else
                        myNewROW2["PrefVendorRefFullName"] = itemList.PrefVendorRefFullName;
                    #endregion

                    // Same extension handling as the other two methods: the arrays are paired by
                    // index, empty names are skipped, and columns are created on first use and
                    // matched without regard to case.
                    for (k = 0; k < itemList.DataExtName.Length; k++)
                    {
                        if (!string.IsNullOrEmpty(itemList.DataExtName[k]))
                        {
                            if (!dtDOM.Columns.Contains(itemList.DataExtName[k]))
                            {
                                dtDOM.Columns.Add(itemList.DataExtName[k]);
                            }
                            myNewROW2[itemList.DataExtName[k]] = itemList.DataExtValue[k];
                        }
                    }
                    // The row is attached last, after its fixed and extension columns are filled.
                    dtDOM.Rows.Add(myNewROW2);

                }
                i++;
            }
            // This is the only one of the three tables not named Item.
            dtDOM.TableName = "Item Service";
            return dtDOM;
        }
    }
}
