/*
 * Holds one check transaction as settable properties. The header values are payee, account,
 * reference, date, amounts, memo and five address lines. Sets of arrays hold the expense lines,
 * item lines, item groups and the lines inside those groups. Each property passes straight through
 * to an m_ field that is not declared in this class, so it must come from BaseCheckList. No getter
 * or setter checks, converts or copies anything. Callers fill the object by assigning properties
 * in any order and read the same values back, so the code that sets the arrays must keep them
 * consistent with one another, for example with matching lengths.
 */
namespace Streams
{
    /// <summary>
    /// CheckList adds only properties. Each m_ name used below must be reachable from BaseCheckList
    /// for this to compile, so renaming one of those fields means changing the matching accessor
    /// pair here.
    /// </summary>
    public class CheckList:BaseCheckList
    {
        #region properties
        public string TxnID
        {
          set
          {
              m_TxnId = value;
          }
          get
          {
            return m_TxnId;
          }
        }
        /// <summary>
        /// AccountFullName reads and writes m_AccountRefFullName. The property name and the field
        /// name differ, so search for the field name when tracing where the account value goes.
        /// </summary>
        public string AccountFullName
        {
          set
          {
              m_AccountRefFullName = value;
          }
          get
          {
            return m_AccountRefFullName;
          }
        }
        public string PayeeEntityFullName
        {
          set
          {
              m_PayeeEntityFullName = value;
          }
          get
          {
            return m_PayeeEntityFullName;
          }
        }
        public string RefNumber
        {
          set
          {
              m_RefNumber = value;
          }
          get
          {
            return m_RefNumber;
          }
        }
        /// <summary>
        /// TxnDate is kept as a string, not a DateTime. Nothing here parses or checks its format,
        /// so any text assigned comes back unchanged.
        /// </summary>
        public string TxnDate
        {
          set
          {
              m_TxnDate = value;
          }
          get
          {
            return m_TxnDate;
          }
        }
        /// <summary>
        /// Amount is nullable, so null stays distinct from 0m. Amount, ExchangeRate and
        /// AmountInHomeCurrency are stored independently and none is computed from the others. For
        /// example, setting Amount to 100 and ExchangeRate to 1.5 leaves AmountInHomeCurrency at
        /// whatever was last assigned, not 150.
        /// </summary>
        public decimal? Amount
        {
          set
          {
              m_Amount= value;
          }
          get
          {
            return m_Amount;
          }
        }
        public string CurrencyFullName
        {
          set
          {
              m_CurrencyFullName = value;
          }
          get
          {
            return m_CurrencyFullName;
          }
        }
        public decimal? ExchangeRate
        {
          set
          {
              m_ExchangeRate = value;
          }
          get
          {
            return m_ExchangeRate;
          }
        }
        public decimal? AmountInHomeCurrency
        {
          set
          {
              m_AmountInHomeCurrency = value;
          }
          get
          {
            return m_AmountInHomeCurrency;
          }
        }
        public string Memo
        {
          set
          {
              m_Memo = value;
          }
          get
          {
            return m_Memo;
          }
        }
        /// <summary>
        /// Address1 through Address5 are five separate string fields rather than an array, and each
        /// one is set and read on its own.
        /// </summary>
        public string Address1
        {
          set
          {
              m_Address1 = value;
          }
          get
          {
            return m_Address1;
          }
        }
        public string Address2
        {
          set
          {
              m_Address2 = value;
          }
          get
          {
            return m_Address2;
          }
        }
        public string Address3
        {
          set
          {
              m_Address3 = value;
          }
          get
          {
            return m_Address3;
          }
        }
        public string Address4
        {
          set
          {
              m_Address4 = value;
          }
          get
          {
            return m_Address4;
          }
        }
        public string Address5
        {
          set
          {
              m_Address5 = value;
          }
          get
          {
            return m_Address5;
          }
        }
        /// <summary>
        /// IsToBePrinted and IsTaxIncluded are strings, not booleans. Whatever text is assigned is
        /// returned as is, with no conversion to true or false.
        /// </summary>
        public string IsToBePrinted
        {
          set
          {
              m_IsToBePrinted = value;
          }
          get
          {
            return m_IsToBePrinted;
          }
        }
        public string IsTaxIncluded
        {
          set
          {
              m_IsTaxIncluded = value;
          }
          get
          {
            return m_IsTaxIncluded;
          }
        }
        /// <summary>
        /// LinkedTxnID and LinkedRefNumber are single strings, so this object carries at most one
        /// value for each.
        /// </summary>
        public string LinkedTxnID
        {
          set
          {
              m_LinkedTxnID = value;
          }
          get
          {
            return m_LinkedTxnID;
          }
        }
        public string LinkedRefNumber
        {
          set
          {
              m_LinkedRefNumber = value;
          }
          get
          {
            return m_LinkedRefNumber;
          }
        }
        /// <summary>
        /// Each Exp* setter stores the array reference itself. Later changes to the caller's array
        /// show through the getter, and no setter compares lengths across the Exp* arrays. If
        /// callers read them position by position, they must keep the lengths in step.
        /// </summary>
        public string[] ExpTxnLineID
        {
          set
          {
              m_ExpTxnLineID = value;
          }
          get
          {
            return m_ExpTxnLineID;
          }
        }
        public string[] ExpAccountfullName
        {
          set
          {
              m_ExpAccountFullName = value;
          }
          get
          {
            return m_ExpAccountFullName;
          }
        }
        /// <summary>
        /// ExpAmount is decimal?[], so one expense entry can hold null while others hold values.
        /// </summary>
        public decimal?[] ExpAmount
        {
          set
          {
              m_ExpAmount = value;
          }
          get
          {
            return m_ExpAmount;
          }
        }
        public string[] ExpMemo
        {
          set
          {
              m_ExpMemo = value;
          }
          get
          {
            return m_ExpMemo;
          }
        }
        /// <summary>
        /// ExpCustomerFullName is backed by m_ExpCustomerFullname, which is cased differently from
        /// the property name.
        /// </summary>
        public string[] ExpCustomerFullName
        {
          set
          {
              m_ExpCustomerFullname = value;
          }
          get
          {
            return m_ExpCustomerFullname;
          }
        }
        /// <summary>
        /// ExpClassName is backed by m_ExpClassFullName. The field name carries "Full" but the
        /// property name does not.
        /// </summary>
        public string[] ExpClassName
        {
          set
          {
              m_ExpClassFullName= value;
          }
          get
          {
            return m_ExpClassFullName;
          }
        }
        public string[] ExpSalesTaxCodefullName
        {
          set
          {
              m_ExpSalesTaxCodeFullName = value;
          }
          get
          {
            return m_ExpSalesTaxCodeFullName;
          }
        }
        public string[] ExpBillableStatus
        {
          set
          {
              m_ExpBillableStatus = value;
          }
          get
          {
            return m_ExpBillableStatus;
          }
        }
        /// <summary>
        /// ItemTxnLineID is backed by m_TxnLineID, which has no Item prefix. Like the Exp* arrays,
        /// the Item* arrays are stored by reference with no length check.
        /// </summary>
        public string[] ItemTxnLineID
        {
          set
          {
              m_TxnLineID = value;
          }
          get
          {
            return m_TxnLineID;
          }
        }
        public string[] ItemFullName
        {
          set
          {
              m_ItemFullName = value;
          }
          get
          {
            return m_ItemFullName;
          }
        }
        public string[] Desc
        {
          set
          {
              m_Desc = value;
          }
          get
          {
            return m_Desc;
          }
        }
        /// <summary>
        /// Quantity, Cost and ItemAmount are independent arrays, and ItemAmount is not computed
        /// here as Quantity times Cost. With Quantity 2 and Cost 5 at the same position, ItemAmount
        /// keeps whatever was assigned rather than becoming 10.
        /// </summary>
        public decimal?[] Quantity
        {
          set
          {
              m_Quantity = value;
          }
          get
          {
            return m_Quantity;
          }
        }
        public string[] UOM
        {
          set
          {
              m_UOM = value;
          }
          get
          {
            return m_UOM;
          }
        }
        public decimal?[] Cost
        {
          set
          {
              m_Cost = value;
          }
          get
          {
            return m_Cost;
          }
        }
        public decimal?[] ItemAmount
        {
          set
          {
              m_ItemAmount = value;
          }
          get
          {
            return m_ItemAmount;
          }
        }
        public string[] ItemCustomerFullName
        {
          set
          {
              m_ItemCustomerFullName = value;
          }
          get
          {
            return m_ItemCustomerFullName;
          }
        }
        /// <summary>
        /// ItemClassFullName reads and writes m_ItemClassName, whose name does not end in FullName.
        /// </summary>
        public string[] ItemClassFullName
        {
          set
          {
              m_ItemClassName = value;
          }
          get
          {
            return m_ItemClassName;
          }
        }
        public string[] ItemSalesTaxCodeFullName
        {
          set
          {
              m_ItemSalesTaxCodeFullName = value;
          }
          get
          {
            return m_ItemSalesTaxCodeFullName;
          }
        }
        public string[] ItemBillableStatus
        {
          set
          {
              m_ItemBillableStatus = value;
          }
          get
          {
            return m_ItemBillableStatus;
          }
        }
        /// <summary>
        /// GroupTxnLineID and ItemGroupFullName are backed by m_GroupTxnLineId and
        /// m_ItemgroupFullName, both cased differently from their property names.
        /// </summary>
        public string[] GroupTxnLineID
        {
          set
          {
              m_GroupTxnLineId = value;
          }
          get
          {
            return m_GroupTxnLineId;
          }
        }
        public string[] ItemGroupFullName
        {
          set
          {
              m_ItemgroupFullName = value;
          }
          get
          {
            return m_ItemgroupFullName;
          }
        }
        /// <summary>
        /// The GroupLine* arrays are set independently of the GroupTxnLineID and ItemGroupFullName
        /// arrays. GroupLineGroupIndex holds the group index of each group line.
        /// </summary>
        public string[] GroupLineTxnLineID
        {
          set
          {
              m_GroupLineTxnLineID = value;
          }
          get
          {
            return m_GroupLineTxnLineID;
          }
        }
        public string[] GroupLineItemFullName
        {
          set
          {
              m_GroupLineItemFullName = value;
          }
          get
          {
            return m_GroupLineItemFullName;
          }
        }
        public string[] GroupLineDesc
        {
          set
          {
              m_GroupLineDesc = value;
          }
          get
          {
            return m_GroupLineDesc;
          }
        }
        /// <summary>
        /// GroupLineQuantity, GroupLineCost and GroupLineAmount are stored independently. None is
        /// derived from the others, which matches the Item* arrays above.
        /// </summary>
        public decimal?[] GroupLineQuantity
        {
          set
          {
              m_GroupLineQuantity = value;
          }
          get
          {
            return m_GroupLineQuantity;
          }
        }
        public string[] GroupLineUOM
        {
          set
          {
              m_GroupLineUOM = value;
          }
          get
          {
            return m_GroupLineUOM;
          }
        }
        public decimal?[] GroupLineCost
        {
          set
          {
              m_GroupLineCost = value;
          }
          get
          {
            return m_GroupLineCost;
          }
        }
        public decimal?[] GroupLineAmount
        {
          set
          {
              m_GroupLineAmount = value;
          }
          get
          {
            return m_GroupLineAmount;
          }
        }
        public string[] GroupLineCustomerFullName
        {
          set
          {
              m_GroupLineCustomerFullName = value;
          }
          get
          {
            return m_GroupLineCustomerFullName;
          }
        }
        /// <summary>
        /// GroupLineClassFullName reads and writes m_GroupLineClassName, whose name does not end in
        /// FullName.
        /// </summary>
        public string[] GroupLineClassFullName
        {
          set
          {
              m_GroupLineClassName = value;
          }
          get
          {
            return m_GroupLineClassName;
          }
        }
        public string[] GroupLineSalesTaxCodeFullName
        {
          set
          {
              m_GroupLineSalesTaxCodeFullName = value;
          }
          get
          {
            return m_GroupLineSalesTaxCodeFullName;
          }
        }
        public string[] GroupLineBillableStatus
        {
          set
          {
              m_GroupLineBillableStatus = value;
          }
          get
          {
            return m_GroupLineBillableStatus;
          }
        }
        /// <summary>
        /// Each entry is int?, so a null leaves that group line with no group index. Values are
        /// stored as given, so a negative index or one past the end of the group arrays is not
        /// caught here. For example, {0, 0, 1} tags the first two group lines with index 0 and the
        /// third with index 1.
        /// </summary>
        public int?[] GroupLineGroupIndex
        {
          set
          {
              m_GroupLineGroupIndex = value;
          }
          get
          {
            return m_GroupLineGroupIndex;
          }
        }
        #endregion

    }

}
