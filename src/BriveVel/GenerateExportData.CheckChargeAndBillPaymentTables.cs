/*
 * Flattens check, credit card charge and two kinds of bill payment collections into DataTables,
 * with one row per transaction line and the transaction's header fields repeated beside that
 * line's values. Each kind of line is held on the list object as a set of parallel arrays sharing
 * one index: a slot whose ID entry is null is skipped, and other null per-line values are written
 * as empty strings. The check and credit card charge methods build one wide table whose expense,
 * item and group-line column blocks are filled only by rows of that kind. The two bill payment
 * methods are overloads of one name and emit one row per applied-to transaction entry. Each call
 * builds a new table and names it before returning it.
 */
using System.Data;
using Streams;
namespace BriveVel
{
  public partial class GenerateExportData
    {

      #region 

      /// <summary>
      /// This function Creates the Data Table for Check Record
      /// </summary>
      /// <param name="QbCheckListColl"></param>
      /// <returns></returns>
      public DataTable CreateCheckDataTable(QBCheckListCollection QbCheckListColl)
      {
          // Columns added by name alone are string-typed. The first block holds the check's header
          // fields, which every row repeats. The Exp, Item and GroupLine blocks each belong to one
          // kind of line, and a row produced below fills the header plus only its own block, so
          // the other blocks keep the DBNull that NewRow starts each column with.
          DataTable tbl = new DataTable();
          tbl.Columns.Add("TxnID");
          tbl.Columns.Add("AccountFullName");
          tbl.Columns.Add("PayeeEntityFullName");
          tbl.Columns.Add("RefNumber");
          tbl.Columns.Add("TxnDate");
          tbl.Columns.Add("DueDate");
          tbl.Columns.Add("Amount");
          tbl.Columns.Add("CurrencyFullName");
          tbl.Columns.Add("ExchangeRate");
          tbl.Columns.Add("AmountInHomeCurrency"); 
          tbl.Columns.Add("Memo");
          tbl.Columns.Add("Address1");
          tbl.Columns.Add("Address2");
          tbl.Columns.Add("Address3");
          tbl.Columns.Add("Address4");
          tbl.Columns.Add("Address5");
          tbl.Columns.Add("IsToBePrinted");
          tbl.Columns.Add("IsTaxIncluded");
          tbl.Columns.Add("LinkedTxnID");
          tbl.Columns.Add("LinkedRefNumber");

          // Expense-line columns. Only rows built in the expense loop write these, using the
          // check's Exp arrays at the current expense index.
          tbl.Columns.Add("ExpAccountFullName");
          tbl.Columns.Add("ExpAmount");
          tbl.Columns.Add("ExpMemo");
          tbl.Columns.Add("ExpCustomerFullName");
          tbl.Columns.Add("ExpClassFullName");
          tbl.Columns.Add("ExpSalesTaxCodeFullName");
          tbl.Columns.Add("ExpBillableStatus");

          // Item-line columns. Only rows built in the item loop write these. The property that
          // feeds ItemSalesTaxFullName is ItemSalesTaxCodeFullName, so the column name and
          // property name differ.
          tbl.Columns.Add("ItemFullName");
          tbl.Columns.Add("Desc");
          tbl.Columns.Add("Quantity");
          tbl.Columns.Add("UOM");
          tbl.Columns.Add("Cost");
          tbl.Columns.Add("ItemAmount");
          tbl.Columns.Add("ItemCustomerFullName");
          tbl.Columns.Add("ItemClassFullName");
          tbl.Columns.Add("ItemSalesTaxFullName");
          tbl.Columns.Add("ItemBillableStatus");

          // Group columns. ItemGroupFullName is taken from the group itself and repeats on every
          // row of that group. The GroupLine columns come from the one group line that the row
          // stands for.
          tbl.Columns.Add("ItemGroupFullName");
          tbl.Columns.Add("GroupLineItemFullName");
          tbl.Columns.Add("GroupLineDesc");
          tbl.Columns.Add("GroupLineQuantity");
          tbl.Columns.Add("GroupLineUOM");
          tbl.Columns.Add("GroupLineCost");
          tbl.Columns.Add("GroupLineAmount");
          tbl.Columns.Add("GroupLineCustomerFullName");
          tbl.Columns.Add("GroupLineClassFullName");
          tbl.Columns.Add("GroupLineSalesTaxFullName");
          tbl.Columns.Add("GroupLineBillableStatus");
          // Rows for one check are appended in a fixed order: all expense lines, then all item
          // lines, then the group lines group by group. For example, with ExpTxnLineID = [e0,
          // null], ItemTxnLineID = [t0], one group with two matching lines, the check yields 1 + 1
          // + 2 = 4 rows, each repeating TxnID, RefNumber and the other header values. A check
          // whose ID arrays hold only nulls, or are empty, adds no row at all.
          foreach (CheckList li in QbCheckListColl)
          {
              // Each counter starts at 0 for every check and is incremented on every pass of its
              // loop, so it always equals that loop's own variable (rowExpense == i, rowItem == j,
              // rowGroup == k). The counters, not the loop variables, are what index the parallel
              // arrays.
              int rowExpense = 0;
              int rowItem = 0;
              int rowGroup = 0;
             
              // The loop bound comes from ExpTxnLineID alone. Every other Exp array read below is
              // indexed by the same position, so each must be at least as long as ExpTxnLineID or
              // an IndexOutOfRangeException stops the whole table build.
              for (int i = 0; i < li.ExpTxnLineID.Length; i++)
              {
                  // A null line ID marks a slot with no expense line. No row is made for it, but
                  // the counter is still advanced after the if, so later slots stay aligned.
                  if (li.ExpTxnLineID[rowExpense] != null)
                  {
                      // NewRow gives a row matching the table's columns, with every cell DBNull
                      // until set. The row is not part of the table until Rows.Add below.
                      DataRow dr = tbl.NewRow();
                      // Header values are copied as they are, with no null check, onto every
                      // expense row of the check.
                      dr["TxnID"] = li.TxnID;
                      dr["AccountFullName"] = li.AccountFullName;
                      dr["PayeeEntityFullName"] = li.PayeeEntityFullName;
                      dr["RefNumber"] = li.RefNumber;
                      dr["TxnDate"] = li.TxnDate;
                      dr["Amount"] = li.Amount;
                      dr["CurrencyFullName"] = li.CurrencyFullName;
                      dr["ExchangeRate"] = li.ExchangeRate;
                      dr["AmountInHomeCurrency"] = li.AmountInHomeCurrency;                     
                      dr["Memo"] = li.Memo;
                      dr["Address1"] = li.Address1;
                      dr["Address2"] = li.Address2;                      
                      dr["Address3"] = li.Address3;
                      dr["Address4"] = li.Address4;
                      dr["Address5"] = li.Address5;
                      dr["IsToBePrinted"] = li.IsToBePrinted;
                      dr["IsTaxIncluded"] = li.IsTaxIncluded;
                      dr["LinkedTxnID"] = li.LinkedTxnID;
                      dr["LinkedRefNumber"] = li.LinkedRefNumber;

                      // Each per-line value that is null is stored as an empty string instead, so
                      // a present expense line shows "" in the missing cells while item and group
                      // cells stay DBNull. The same pattern repeats for every per-line field
                      // below.
                      if (li.ExpAccountfullName[rowExpense] == null)
                      {
                          dr["ExpAccountFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpAccountFullName"] = li.ExpAccountfullName[rowExpense];
                      }
                      if (li.ExpAmount[rowExpense] == null)
                      {
                          dr["ExpAmount"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpAmount"] = li.ExpAmount[rowExpense];
                      }
                      if (li.ExpMemo[rowExpense] == null)
                      {
                          dr["ExpMemo"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpMemo"] = li.ExpMemo[rowExpense];
                      }
                      if (li.ExpCustomerFullName[rowExpense] == null)
                      {
                          dr["ExpCustomerFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpCustomerFullName"] = li.ExpCustomerFullName[rowExpense];
                      }

                      // The class value is read from ExpClassName but written to the
                      // ExpClassFullName column.
                      if (li.ExpClassName[rowExpense] == null)
                      {
                          dr["ExpClassFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpClassFullName"] = li.ExpClassName[rowExpense];
                      }
                      if (li.ExpSalesTaxCodefullName[rowExpense] == null)
                      {
                          dr["ExpSalesTaxCodeFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpSalesTaxCodeFullName"] = li.ExpSalesTaxCodefullName[rowExpense];
                      }

                      if (li.ExpBillableStatus[rowExpense] == null)
                      {
                          dr["ExpBillableStatus"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpBillableStatus"] = li.ExpBillableStatus[rowExpense];
                      }
                     
                      // Only rows that pass the null-ID check reach the table.
                      tbl.Rows.Add(dr);
                  }
                  // Advanced outside the if so the index moves past null slots too; moving it
                  // inside would make later lines read the wrong array positions.
                  rowExpense++;
              }

              // Item lines follow the same scheme as expenses, bounded by ItemTxnLineID.Length.
              // Item, Desc, Quantity, UOM, Cost and the other Item arrays are indexed by rowItem
              // and must be at least that long.
              for (int j = 0; j < li.ItemTxnLineID.Length; j++)
              {

                  // A null item line ID skips the slot; rowItem still advances below.
                  if (li.ItemTxnLineID[rowItem] != null)
                  {
                      DataRow dr = tbl.NewRow();
                      dr["TxnID"] = li.TxnID;
                      dr["AccountFullName"] = li.AccountFullName;
                      dr["PayeeEntityFullName"] = li.PayeeEntityFullName;
                      dr["RefNumber"] = li.RefNumber;
                      dr["TxnDate"] = li.TxnDate;
                      dr["Amount"] = li.Amount;
                      dr["CurrencyFullName"] = li.CurrencyFullName;
                      dr["ExchangeRate"] = li.ExchangeRate;
                      dr["AmountInHomeCurrency"] = li.AmountInHomeCurrency;                    
                      dr["Memo"] = li.Memo;
                      dr["Address1"] = li.Address1;
                      dr["Address2"] = li.Address2;                     
                      dr["Address3"] = li.Address3;
                      dr["Address4"] = li.Address4;
                      dr["Address5"] = li.Address5;
                      dr["IsToBePrinted"] = li.IsToBePrinted;
                      dr["IsTaxIncluded"] = li.IsTaxIncluded;
                      dr["LinkedTxnID"] = li.LinkedTxnID;
                      dr["LinkedRefNumber"] = li.LinkedRefNumber;

                      // Item fields go into the Item block only; the Exp and group columns of this
                      // row remain DBNull.
                      if (li.ItemFullName[rowItem] == null)
                      {
                          dr["ItemFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ItemFullName"] = li.ItemFullName[rowItem];
                      }
                      if (li.Desc[rowItem] == null)
                      {
                          dr["Desc"] = string.Empty;
                      }
                      else
                      {
                          dr["Desc"] = li.Desc[rowItem];
                      }
                      if (li.Quantity[rowItem] == null)
                      {
                          dr["Quantity"] = string.Empty;
                      }
                      else
                      {
                          dr["Quantity"] = li.Quantity[rowItem];
                      }
                      if (li.UOM[rowItem] == null)
                      {
                          dr["UOM"] = string.Empty;
                      }
                      else
                      {
                          dr["UOM"] = li.UOM[rowItem];
                      }

                      if (li.Cost[rowItem] == null)
                      {
                          dr["Cost"] = string.Empty;
                      }
                      else
                      {
                          dr["Cost"] = li.Cost[rowItem];
                      }
                      if (li.ItemAmount[rowItem] == null)
                      {
                          dr["ItemAmount"] = string.Empty;
                      }
                      else
                      {
                          dr["ItemAmount"] = li.ItemAmount[rowItem];
                      }
                      if (li.ItemCustomerFullName[rowItem] == null)
                      {
                          dr["ItemCustomerFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ItemCustomerFullName"] = li.ItemCustomerFullName[rowItem];
                      }
                      if (li.ItemClassFullName[rowItem] == null)
                      {
                          dr["ItemClassFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ItemClassFullName"] = li.ItemClassFullName[rowItem];
                      }
                      // ItemSalesTaxCodeFullName is written under the shorter column name
                      // ItemSalesTaxFullName, the name readers of the table see.
                      if (li.ItemSalesTaxCodeFullName[rowItem] == null)
                      {
                          dr["ItemSalesTaxFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ItemSalesTaxFullName"] = li.ItemSalesTaxCodeFullName[rowItem];
                      }
                      if (li.ItemBillableStatus[rowItem] == null)
                      {
                          dr["ItemBillableStatus"] = string.Empty;
                      }
                      else
                      {
                          dr["ItemBillableStatus"] = li.ItemBillableStatus[rowItem];
                      }
                     
                      // Item rows land after all of this check's expense rows because the expense
                      // loop runs to completion first.
                      tbl.Rows.Add(dr);
                  }
                  rowItem++;
              }
              // One pass per group slot, bounded by GroupTxnLineID.Length. ItemGroupFullName is
              // indexed by rowGroup, so it must be at least as long as GroupTxnLineID.
              for (int k = 0; k < li.GroupTxnLineID.Length; k++)
              {
                  // Reset for every group, so each group scans the group-line arrays from position
                  // 0.
                  int rowGroupLine = 0;
                  // A null group ID skips the group and every line assigned to it, since its lines
                  // are only reached from inside this branch.
                  if (li.GroupTxnLineID[rowGroup] != null)
                  {
                      // Every group with a non-null ID walks the whole GroupLineTxnLineID array of
                      // the transaction. Each non-null group line of this group becomes a row
                      // under it, so each line is written once, under its own group.
                      for (int l = 0; l < li.GroupLineTxnLineID.Length; l++)
                      {
                          // Worked example: GroupTxnLineID = [g0, g1], GroupLineTxnLineID = [a, b,
                          // c], GroupLineGroupIndex = [0, 1, 0]. Group 0 writes rows for a then c,
                          // and group 1 writes b, so the table order is a, c, b. If g1 were null,
                          // line b would produce no row. All GroupLine arrays, GroupLineGroupIndex
                          // included, must be at least as long as GroupLineTxnLineID.
                          if (li.GroupLineTxnLineID[rowGroupLine] != null && li.GroupLineGroupIndex[rowGroupLine] == rowGroup)
                          {
                              DataRow dr = tbl.NewRow();
                              dr["TxnID"] = li.TxnID;
                              dr["AccountFullName"] = li.AccountFullName;
                              dr["PayeeEntityFullName"] = li.PayeeEntityFullName;
                              dr["RefNumber"] = li.RefNumber;
                              dr["TxnDate"] = li.TxnDate;
                              dr["Amount"] = li.Amount;
                              dr["CurrencyFullName"] = li.CurrencyFullName;
                              dr["ExchangeRate"] = li.ExchangeRate;
                              dr["AmountInHomeCurrency"] = li.AmountInHomeCurrency;                            
                              dr["Memo"] = li.Memo;
                              dr["Address1"] = li.Address1;
                              dr["Address2"] = li.Address2;                            
                              dr["Address3"] = li.Address3;
                              dr["Address4"] = li.Address4;
                              dr["Address5"] = li.Address5;
                              dr["IsToBePrinted"] = li.IsToBePrinted;
                              dr["IsTaxIncluded"] = li.IsTaxIncluded;
                              dr["LinkedTxnID"] = li.LinkedTxnID;
                              dr["LinkedRefNumber"] = li.LinkedRefNumber;


                              // The group name is looked up by the group index rowGroup, not by
                              // the line index, so every line row of one group carries the same
                              // ItemGroupFullName.
                              if (li.ItemGroupFullName[rowGroup] == null)
                              {
                                  dr["ItemGroupFullName"] = string.Empty;
                              }
                              else
                              {
                                  dr["ItemGroupFullName"] = li.ItemGroupFullName[rowGroup];
                              }

                              if (li.GroupLineItemFullName[rowGroupLine] == null)
                              {
                                  dr["GroupLineItemFullName"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineItemFullName"] = li.GroupLineItemFullName[rowGroupLine];
                              }
                              if (li.GroupLineDesc[rowGroupLine] == null)
                              {
                                  dr["GroupLineDesc"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineDesc"] = li.GroupLineDesc[rowGroupLine];
                              }
                              if (li.GroupLineQuantity[rowGroupLine] == null)
                              {
                                  dr["GroupLineQuantity"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineQuantity"] = li.GroupLineQuantity[rowGroupLine];
                              }
                              if (li.GroupLineUOM[rowGroupLine] == null)
                              {
                                  dr["GroupLineUOM"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineUOM"] = li.GroupLineUOM[rowGroupLine];
                              }
                              if (li.GroupLineCost[rowGroupLine] == null)
                              {
                                  dr["GroupLineCost"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineCost"] = li.GroupLineCost[rowGroupLine];
                              }
                              if (li.GroupLineAmount[rowGroupLine] == null)
                              {
                                  dr["GroupLineAmount"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineAmount"] = li.GroupLineAmount[rowGroupLine];
                              }
                              if (li.GroupLineCustomerFullName[rowGroupLine] == null)
                              {
                                  dr["GroupLineCustomerFullName"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineCustomerFullName"] = li.GroupLineCustomerFullName[rowGroupLine];
                              }
                              if (li.GroupLineClassFullName[rowGroupLine] == null)
                              {
                                  dr["GroupLineClassFullName"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineClassFullName"] = li.GroupLineClassFullName[rowGroupLine];
                              }
                              // GroupLineSalesTaxCodeFullName is written under the
                              // GroupLineSalesTaxFullName column.
                              if (li.GroupLineSalesTaxCodeFullName[rowGroupLine] == null)
                              {
                                  dr["GroupLineSalesTaxFullName"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineSalesTaxFullName"] = li.GroupLineSalesTaxCodeFullName[rowGroupLine];
                              }
                              if (li.GroupLineBillableStatus[rowGroupLine] == null)
                              {
                                  dr["GroupLineBillableStatus"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineBillableStatus"] = li.GroupLineBillableStatus[rowGroupLine];
                              }
                              
                              tbl.Rows.Add(dr);
                          }
                          // Advanced for every scanned slot, matched or not, so rowGroupLine
                          // equals l on each pass.
                          rowGroupLine++;
                      }
                  }
                  // Kept in step with k; lines whose GroupLineGroupIndex equals this value are the
                  // ones matched on the next pass.
                  rowGroup++;
              }
          }
          // The table is named only after all rows are added; callers that look it up by name
          // depend on this exact string.
          tbl.TableName = "Check";
          return tbl;
      }
      /// <summary>
      /// This function Creates the Data Table for Credit Card Charge Record
      /// </summary>
      /// <param name="QbCreditCardChargeList"></param>
      /// <returns></returns>
      public DataTable CreateCreditCardChargeDataTable(QBCreditCardChargeListCollection QbCreditCardChargeList)
      {
          // Same layout as the check table except the header block. It has no DueDate, address,
          // IsToBePrinted or linked-transaction columns, and it adds a header-level
          // SalesTaxCodeFullName.
          DataTable tbl = new DataTable();
          tbl.Columns.Add("TxnID");
          tbl.Columns.Add("AccountFullName");
          tbl.Columns.Add("PayeeEntityFullName");
          tbl.Columns.Add("TxnDate");
          tbl.Columns.Add("Amount");
          tbl.Columns.Add("CurrencyFullName");
          tbl.Columns.Add("ExchangeRate");
          tbl.Columns.Add("AmountInHomeCurrency");
          tbl.Columns.Add("RefNumber");
          tbl.Columns.Add("Memo");
          tbl.Columns.Add("IsTaxIncluded");
          tbl.Columns.Add("SalesTaxCodeFullName");

          tbl.Columns.Add("ExpAccountFullName");
          tbl.Columns.Add("ExpAmount");
          tbl.Columns.Add("ExpMemo");
          tbl.Columns.Add("ExpCustomerFullName");
          tbl.Columns.Add("ExpClassFullName");
          tbl.Columns.Add("ExpSalesTaxCodeFullName");
          tbl.Columns.Add("ExpBillableStatus");


          tbl.Columns.Add("ItemFullName");
          tbl.Columns.Add("Desc");
          tbl.Columns.Add("Quantity");
          tbl.Columns.Add("UOM");
          tbl.Columns.Add("Cost");
          tbl.Columns.Add("ItemAmount");
          tbl.Columns.Add("ItemCustomerFullName");
          tbl.Columns.Add("ItemClassFullName");
          tbl.Columns.Add("ItemSalesTaxFullName");
          tbl.Columns.Add("ItemBillableStatus");

          tbl.Columns.Add("ItemGroupFullName");
          tbl.Columns.Add("GroupLineItemFullName");
          tbl.Columns.Add("GroupLineDesc");
          tbl.Columns.Add("GroupLineQuantity");
          tbl.Columns.Add("GroupLineUOM");
          tbl.Columns.Add("GroupLineCost");
          tbl.Columns.Add("GroupLineAmount");
          tbl.Columns.Add("GroupLineCustomerFullName");
          tbl.Columns.Add("GroupLineClassFullName");
          tbl.Columns.Add("GroupLineSalesTaxFullName");
          tbl.Columns.Add("GroupLineBillableStatus");

          // Each charge yields its expense rows, then item rows, then group-line rows, exactly as
          // for checks, and a charge with no non-null line IDs contributes nothing.
          foreach (CreditCardChargeList li in QbCreditCardChargeList)
          {
              // Reset per charge; each counter tracks its loop variable and indexes the matching
              // parallel arrays.
              int rowExpense = 0;
              int rowItem = 0;
              int rowGroup = 0;
              // The Exp arrays of the charge must be at least as long as ExpTxnLineID, since they
              // share rowExpense.
              for (int i = 0; i < li.ExpTxnLineID.Length; i++)
              {
                  // Null expense IDs skip their slot without making a row.
                  if (li.ExpTxnLineID[rowExpense] != null)
                  {
                      DataRow dr = tbl.NewRow();
                      dr["TxnID"] = li.TxnID;
                      dr["AccountFullName"] = li.AccountFullName;
                      dr["PayeeEntityFullName"] = li.PayeeEntityFullName;
                      dr["TxnDate"] = li.TxnDate;
                      dr["Amount"] = li.Amount;
                      dr["CurrencyFullName"] = li.CurrencyFullName;
                      dr["ExchangeRate"] = li.ExchangeRate;
                      dr["AmountInHomeCurrency"] = li.AmountInHomeCurrency;
                      dr["RefNumber"] = li.RefNumber;
                      dr["Memo"] = li.Memo;
                      dr["IsTaxIncluded"] = li.IsTaxIncluded;
                      // The header-level sales tax code is repeated on every row of the charge,
                      // beside the per-line codes in ExpSalesTaxCodeFullName or
                      // ItemSalesTaxFullName.
                      dr["SalesTaxCodeFullName"] = li.SalesTaxCodeFullName;
                     

                      // Null per-line values become empty strings, while columns of the other line
                      // kinds stay DBNull.
                      if (li.ExpAccountfullName[rowExpense] == null)
                      {
                          dr["ExpAccountFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpAccountFullName"] = li.ExpAccountfullName[rowExpense];
                      }
                      if (li.ExpAmount[rowExpense] == null)
                      {
                          dr["ExpAmount"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpAmount"] = li.ExpAmount[rowExpense];
                      }
                      if (li.ExpMemo[rowExpense] == null)
                      {
                          dr["ExpMemo"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpMemo"] = li.ExpMemo[rowExpense];
                      }
                      if (li.ExpCustomerFullName[rowExpense] == null)
                      {
                          dr["ExpCustomerFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpCustomerFullName"] = li.ExpCustomerFullName[rowExpense];
                      }

                      if (li.ExpClassName[rowExpense] == null)
                      {
                          dr["ExpClassFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpClassFullName"] = li.ExpClassName[rowExpense];
                      }
                      if (li.ExpSalesTaxCodefullName[rowExpense] == null)
                      {
                          dr["ExpSalesTaxCodeFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpSalesTaxCodeFullName"] = li.ExpSalesTaxCodefullName[rowExpense];
                      }

                      if (li.ExpBillableStatus[rowExpense] == null)
                      {
                          dr["ExpBillableStatus"] = string.Empty;
                      }
                      else
                      {
                          dr["ExpBillableStatus"] = li.ExpBillableStatus[rowExpense];
                      }
                      
                      tbl.Rows.Add(dr);
                  }
                  // Incremented whether or not a row was made, to keep the index aligned with i.
                  rowExpense++;
              }

              // Item rows are bounded by ItemTxnLineID.Length; the Item arrays share rowItem and
              // must be at least that long.
              for (int j = 0; j < li.ItemTxnLineID.Length; j++)
              {

                  if (li.ItemTxnLineID[rowItem] != null)
                  {
                      DataRow dr = tbl.NewRow();
                      dr["TxnID"] = li.TxnID;
                      dr["AccountFullName"] = li.AccountFullName;
                      dr["PayeeEntityFullName"] = li.PayeeEntityFullName;
                      dr["TxnDate"] = li.TxnDate;
                      dr["Amount"] = li.Amount;
                      dr["CurrencyFullName"] = li.CurrencyFullName;
                      dr["ExchangeRate"] = li.ExchangeRate;
                      dr["AmountInHomeCurrency"] = li.AmountInHomeCurrency;
                      dr["RefNumber"] = li.RefNumber;
                      dr["Memo"] = li.Memo;
                      dr["IsTaxIncluded"] = li.IsTaxIncluded;
                      dr["SalesTaxCodeFullName"] = li.SalesTaxCodeFullName;
                    

                      // Only the Item block and the header are written for this row.
                      if (li.ItemFullName[rowItem] == null)
                      {
                          dr["ItemFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ItemFullName"] = li.ItemFullName[rowItem];
                      }
                      if (li.Desc[rowItem] == null)
                      {
                          dr["Desc"] = string.Empty;
                      }
                      else
                      {
                          dr["Desc"] = li.Desc[rowItem];
                      }
                      if (li.Quantity[rowItem] == null)
                      {
                          dr["Quantity"] = string.Empty;
                      }
                      else
                      {
                          dr["Quantity"] = li.Quantity[rowItem];
                      }
                      if (li.UOM[rowItem] == null)
                      {
                          dr["UOM"] = string.Empty;
                      }
                      else
                      {
                          dr["UOM"] = li.UOM[rowItem];
                      }

                      if (li.Cost[rowItem] == null)
                      {
                          dr["Cost"] = string.Empty;
                      }
                      else
                      {
                          dr["Cost"] = li.Cost[rowItem];
                      }
                      if (li.ItemAmount[rowItem] == null)
                      {
                          dr["ItemAmount"] = string.Empty;
                      }
                      else
                      {
                          dr["ItemAmount"] = li.ItemAmount[rowItem];
                      }
                      if (li.ItemCustomerFullName[rowItem] == null)
                      {
                          dr["ItemCustomerFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ItemCustomerFullName"] = li.ItemCustomerFullName[rowItem];
                      }
                      if (li.ItemClassFullName[rowItem] == null)
                      {
                          dr["ItemClassFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ItemClassFullName"] = li.ItemClassFullName[rowItem];
                      }
                      if (li.ItemSalesTaxCodeFullName[rowItem] == null)
                      {
                          dr["ItemSalesTaxFullName"] = string.Empty;
                      }
                      else
                      {
                          dr["ItemSalesTaxFullName"] = li.ItemSalesTaxCodeFullName[rowItem];
                      }
                      if (li.ItemBillableStatus[rowItem] == null)
                      {
                          dr["ItemBillableStatus"] = string.Empty;
                      }
                      else
                      {
                          dr["ItemBillableStatus"] = li.ItemBillableStatus[rowItem];
                      }
                     
                      tbl.Rows.Add(dr);
                  }
                  // Advanced for skipped slots too, so rowItem stays equal to j.
                  rowItem++;
              }
              // Each group with a non-null ID pairs with the non-null entries of the transaction's
              // GroupLineTxnLineID array that belong to it.
              for (int k = 0; k < li.GroupTxnLineID.Length; k++)
              {
                  // Reset per group so every group starts its scan of the group lines at position
                  // 0.
                  int rowGroupLine = 0;
                  // Group lines of a group whose ID is null are never reached, so they produce no
                  // rows.
                  if (li.GroupTxnLineID[rowGroup] != null)
                  {
                      for (int l = 0; l < li.GroupLineTxnLineID.Length; l++)
                      {
                          if (li.GroupLineTxnLineID[rowGroupLine] != null && li.GroupLineGroupIndex[rowGroupLine] == rowGroup)
                          {
                              DataRow dr = tbl.NewRow();
                              dr["TxnID"] = li.TxnID;
                              dr["AccountFullName"] = li.AccountFullName;
                              dr["PayeeEntityFullName"] = li.PayeeEntityFullName;
                              dr["TxnDate"] = li.TxnDate;
                              dr["Amount"] = li.Amount;
                              dr["CurrencyFullName"] = li.CurrencyFullName;
                              dr["ExchangeRate"] = li.ExchangeRate;
                              dr["AmountInHomeCurrency"] = li.AmountInHomeCurrency;
                              dr["RefNumber"] = li.RefNumber;
                              dr["Memo"] = li.Memo;
                              dr["IsTaxIncluded"] = li.IsTaxIncluded;
                              dr["SalesTaxCodeFullName"] = li.SalesTaxCodeFullName;


                              // The group name comes from the group index, so it repeats on each
                              // of the group's line rows.
                              if (li.ItemGroupFullName[rowGroup] == null)
                              {
                                  dr["ItemGroupFullName"] = string.Empty;
                              }
                              else
                              {
                                  dr["ItemGroupFullName"] = li.ItemGroupFullName[rowGroup];
                              }

                              if (li.GroupLineItemFullName[rowGroupLine] == null)
                              {
                                  dr["GroupLineItemFullName"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineItemFullName"] = li.GroupLineItemFullName[rowGroupLine];
                              }
                              if (li.GroupLineDesc[rowGroupLine] == null)
                              {
                                  dr["GroupLineDesc"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineDesc"] = li.GroupLineDesc[rowGroupLine];
                              }
                              if (li.GroupLineQuantity[rowGroupLine] == null)
                              {
                                  dr["GroupLineQuantity"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineQuantity"] = li.GroupLineQuantity[rowGroupLine];
                              }
                              if (li.GroupLineUOM[rowGroupLine] == null)
                              {
                                  dr["GroupLineUOM"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineUOM"] = li.GroupLineUOM[rowGroupLine];
                              }
                              if (li.GroupLineCost[rowGroupLine] == null)
                              {
                                  dr["GroupLineCost"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineCost"] = li.GroupLineCost[rowGroupLine];
                              }
                              if (li.GroupLineAmount[rowGroupLine] == null)
                              {
                                  dr["GroupLineAmount"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineAmount"] = li.GroupLineAmount[rowGroupLine];
                              }
                              if (li.GroupLineCustomerFullName[rowGroupLine] == null)
                              {
                                  dr["GroupLineCustomerFullName"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineCustomerFullName"] = li.GroupLineCustomerFullName[rowGroupLine];
                              }
                              if (li.GroupLineClassFullName[rowGroupLine] == null)
                              {
                                  dr["GroupLineClassFullName"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineClassFullName"] = li.GroupLineClassFullName[rowGroupLine];
                              }
                              if (li.GroupLineSalesTaxCodeFullName[rowGroupLine] == null)
                              {
                                  dr["GroupLineSalesTaxFullName"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineSalesTaxFullName"] = li.GroupLineSalesTaxCodeFullName[rowGroupLine];
                              }
                              if (li.GroupLineBillableStatus[rowGroupLine] == null)
                              {
                                  dr["GroupLineBillableStatus"] = string.Empty;
                              }
                              else
                              {
                                  dr["GroupLineBillableStatus"] = li.GroupLineBillableStatus[rowGroupLine];
                              }
                              
                              tbl.Rows.Add(dr);
                          }
                          // Stepped on every scanned slot so rowGroupLine stays equal to l.
                          rowGroupLine++;
                      }
                  }
                  // Stays equal to k; it is the group index the line filter compares against.
                  rowGroup++;
              }
          }
          // Name set once all charges are processed.
          tbl.TableName = "CreditCardCharge";
          return tbl;
      }

      /// <summary>
      /// This function Creates the Data Table for Bill Payments Check Record
      /// </summary>
      /// <param name="QbBillPaymentsListColl"></param>
      /// <returns></returns>
      public DataTable CreateBillPaymentsCheckDataTable(QBBillPaymentCheckListCollection QbBillPaymentsListColl)
      {
          // Bill payment columns use their own naming, for example TxnId rather than TxnID and
          // Addr1 rather than Address1, so they do not line up with the check table's columns.
          // Each row is one applied-to transaction of a payment, with the payment header repeated.
          DataTable tbl = new DataTable();
          tbl.Columns.Add("TxnId");
          tbl.Columns.Add("TxnNumber");
          tbl.Columns.Add("PayEntRefFullName");
          tbl.Columns.Add("AccountRefFullName");
          tbl.Columns.Add("TxnDate");
          tbl.Columns.Add("BankAccountRefNumber");
          tbl.Columns.Add("Amount");
          tbl.Columns.Add("CurrencyRefFullName");
          tbl.Columns.Add("ExchangeRate");
          tbl.Columns.Add("AmountHomeCurrency");
          tbl.Columns.Add("RefNumber");
          tbl.Columns.Add("Memo");
          tbl.Columns.Add("Addr1");
          tbl.Columns.Add("Addr2");
          tbl.Columns.Add("City");
          tbl.Columns.Add("State");
          tbl.Columns.Add("PostalCode");
          tbl.Columns.Add("Country");
          tbl.Columns.Add("IsToBePrinted");
          tbl.Columns.Add("ATRTxnID");
          tbl.Columns.Add("ATRTxnRef");
          // A payment whose ATRTxnID array has no non-null entry adds no row.
          foreach (BillPaymentsCheckList li in QbBillPaymentsListColl)
          {
              // Reset per payment and incremented on every pass, so it equals i and indexes both
              // ATRTxnID and ATRRefNumber.
              int rowRedCheck = 0;              
              // ATRRefNumber is read at the same index, so it must be at least as long as
              // ATRTxnID.
              for (int i = 0; i < li.ATRTxnID.Length; i++)
              {
                  // Example: ATRTxnID = [x, null, y] with ATRRefNumber = [r1, r2, null] gives two
                  // rows, one with ATRTxnID x and ATRTxnRef r1, one with y and "".
                  if (li.ATRTxnID[rowRedCheck] != null)
                  {
                      DataRow dr = tbl.NewRow();
                      dr["TxnId"] = li.TxnId;
                      dr["TxnNumber"] = li.TxnNumber;
                      dr["PayEntRefFullName"] = li.PayEntRefFullName;
                      dr["AccountRefFullName"] = li.AccountRefFullName;
                      dr["TxnDate"] = li.TxnDate;
                      dr["BankAccountRefNumber"] = li.BankAccountRefNumber;
                      dr["Amount"] = li.Amount;
                      dr["CurrencyRefFullName"] = li.CurrencyRefFullName;
                      dr["ExchangeRate"] = li.ExchangeRate;
                      dr["AmountHomeCurrency"] = li.AmountHomeCurrency;
                      dr["RefNumber"] = li.RefNumber;
                      dr["Memo"] = li.Memo;
                      dr["Addr1"] = li.Addr1;
                      dr["Addr2"] = li.Addr2;
                      dr["City"] = li.City;
                      dr["State"] = li.State;
                      dr["PostalCode"] = li.PostalCode;
                      dr["Country"] = li.Country;
                      dr["IsToBePrinted"] = li.IsToBePrinted;

                      // Inside the non-null guard above, ATRTxnID at this index is never null, so
                      // the else branch writes the ID itself.
                      if (li.ATRTxnID[rowRedCheck] == null)
                      {
                          dr["ATRTxnID"] = string.Empty;
                      }
                      else
                      {
                          dr["ATRTxnID"] = li.ATRTxnID[rowRedCheck];
                      }

                      // The reference number is checked on its own and can be null even when the
                      // ID is not; then the cell holds "".
                      if (li.ATRRefNumber[rowRedCheck] == null)
                      {
                          dr["ATRTxnRef"] = string.Empty;
                      }
                      else
                      {
                          dr["ATRTxnRef"] = li.ATRRefNumber[rowRedCheck];
                      }

                      tbl.Rows.Add(dr);
                  }
                  // Advanced outside the guard so skipped slots keep the two arrays aligned.
                  rowRedCheck++;
              }
          }
          // Name callers use to find this table.
          tbl.TableName = "Bill Payment Cheque";
          return tbl;
      }

     /// <summary>
     /// This function Creates the Data Table for Bill Payments Credit Card Record
     /// </summary>
     /// <param name="QbBillPaymentsCreditCardListColl"></param>
     /// <returns></returns>
      public DataTable CreateBillPaymentsCheckDataTable(QBBillPaymentCreditCardCollection QbBillPaymentsCreditCardListColl)
      {
          // Overload of the method above, chosen by the collection type passed in. It has the same
          // row scheme but a shorter header: no bank account, address or printing columns, plus a
          // CreditCardAccount column.
          DataTable tbl = new DataTable();
          tbl.Columns.Add("TxnId");
          tbl.Columns.Add("TxnNumber");
          tbl.Columns.Add("PayEntRefFullName");
          tbl.Columns.Add("AccountRefFullName");
          tbl.Columns.Add("TxnDate");
          tbl.Columns.Add("CreditCardAccount");
          tbl.Columns.Add("Amount");
          tbl.Columns.Add("CurrencyRefFullName");
          tbl.Columns.Add("ExchangeRate");
          tbl.Columns.Add("AmountHomeCurrency");
          tbl.Columns.Add("RefNumber");
          tbl.Columns.Add("Memo");
          tbl.Columns.Add("ATRTxnID");
          tbl.Columns.Add("ATRTxnRef");
          // One or more rows per payment, one for each non-null ATRTxnID entry; payments with none
          // add no row.
          foreach (BillPaymentCreditCardList li in QbBillPaymentsCreditCardListColl)
          {
              // Equals i on each pass and indexes both ATRTxnID and ATRRefNumber, which must be at
              // least as long as ATRTxnID.
              int rowRedCheck = 0;
              for (int i = 0; i < li.ATRTxnID.Length; i++)
              {
                  // Null applied-to IDs are skipped without a row.
                  if (li.ATRTxnID[rowRedCheck] != null)
                  {
                      DataRow dr = tbl.NewRow();
                      dr["TxnId"] = li.TxnId;
                      dr["TxnNumber"] = li.TxnNumber;
                      dr["PayEntRefFullName"] = li.PayEntRefFullName;
                      dr["AccountRefFullName"] = li.AccountRefFullName;
                      dr["TxnDate"] = li.TxnDate;
                      // The column name CreditCardAccount differs from the source property
                      // CreditCardAccountRefFullName.
                      dr["CreditCardAccount"] = li.CreditCardAccountRefFullName;
                      dr["Amount"] = li.Amount;
                      dr["CurrencyRefFullName"] = li.CurrencyRefFullName;
                      dr["ExchangeRate"] = li.ExchangeRate;
                      dr["AmountHomeCurrency"] = li.AmountHomeCurrency;
                      dr["RefNumber"] = li.RefNumber;
                      dr["Memo"] = li.Memo;

                      if (li.ATRTxnID[rowRedCheck] == null)
                      {
                          dr["ATRTxnID"] = string.Empty;
                      }
                      else
                      {
                          dr["ATRTxnID"] = li.ATRTxnID[rowRedCheck];
                      }

                      // A null reference number for a present ID is stored as an empty string.
                      if (li.ATRRefNumber[rowRedCheck] == null)
                      {
                          dr["ATRTxnRef"] = string.Empty;
                      }
                      else
                      {
                          dr["ATRTxnRef"] = li.ATRRefNumber[rowRedCheck];
                      }

                      tbl.Rows.Add(dr);
                  }
                  // Incremented on every pass so the next slot reads the right position in both
                  // arrays.
                  rowRedCheck++;
              }
          }
          // Callers that look the table up by name must match this string exactly, including its
          // punctuation and trailing space.
          tbl.TableName = "Bill Payment Credit Card. "; 
          return tbl;
      }

      #endregion
    }
}
