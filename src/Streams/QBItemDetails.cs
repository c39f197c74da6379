/*
 * Keeps transaction line values in fixed-size arrays, one array per field, read and written by
 * index. Item-line arrays have 300 slots and group-line arrays have 200, so writing past those
 * bounds throws IndexOutOfRangeException. Each property returns the array itself, so writing an
 * element through a getter changes this object's data. Each setter swaps in a whole new array,
 * whose length then sets the usable range; after a null is assigned, any element access throws.
 */
using System;

namespace Streams
{
    public class QBItemDetails
    {
        /// <summary>
        /// This array is private, unlike the others, so derived classes reach it only through
        /// GroupLineCustomerRef. It has 200 slots like the other group-line arrays.
        /// </summary>
        private string[] m_GroupCustomerFullName=new string[200];
        /// <summary>
        /// Read and written through ItemFullName. Every element starts null.
        /// </summary>
        protected string[] m_QBitemFullName = new string[300];
        protected string[] m_Desc = new string[300];
        protected string[] m_UOM = new string[300];
        protected string[] m_OverrideUOMFullName = new string[300];
        /// <summary>
        /// Rate and Amount hold nullable decimals, so a slot that was never set stays null and is
        /// not mistaken for zero.
        /// </summary>
        protected decimal?[] m_Rate = new decimal?[300];
        protected decimal?[] m_Amount = new decimal?[300];
        /// <summary>
        /// Sales tax code, part number, service date, class, closed flag and received quantity are
        /// item-line values, and they hold 300 slots like the other item arrays.
        /// </summary>
        protected string[] m_SalesTaxCodeFullName = new string[300];
        protected string[] m_ManufacturerPartNumber = new string[300];
        protected string[] m_ServiceDate = new string[300];
        protected string[] m_LineClass = new string[300];
        /// <summary>
        /// Closed flags are kept as text, not as bool, so any string can be stored here.
        /// </summary>
        protected string[] m_LineIsManuallyClosed =new string[300];
        /// <summary>
        /// Received quantity is kept as a string, while Quantity uses decimal?.
        /// </summary>
        protected string[] m_ReceivedQuantity = new string[300];
        /// <summary>
        /// LineOther1 and LineOther2 are item-line arrays with 300 slots each.
        /// </summary>
        protected string[] m_LineOther1 = new string[300];
        protected string[] m_LineOther2 = new string[300];
        /// <summary>
        /// Group arrays hold 200 slots, so group indexes run from 0 to 199.
        /// </summary>
        protected string[] m_GroupTxnLineID = new string[200];
        protected string[] m_ItemGroupFullName = new string[200];
        protected string[] m_GroupDesc = new string[200];
        protected decimal?[] m_GroupQuantity = new decimal?[200];
        protected string[] m_IsPrintItemsInGroup = new string[200];
        /// <summary>
        /// Customer names per item line, with 300 slots, exposed as CustomerRefFullName.
        /// </summary>
        protected string[] m_CustomerRefFullName = new string[300];
        /// <summary>
        /// Exposed as GroupLineTxnLineID, yet it has 300 slots while the other group-line arrays
        /// have 200.
        /// </summary>
        protected string[] m_GroupQBTxnLineNumber = new string[300];
        protected string[] m_GroupLineItemFullName = new string[200];
        protected string[] m_GroupLineDesc = new string[200];
        protected decimal?[] m_GroupLineQuantity = new decimal?[200];
        protected string[] m_GroupLineUOM = new string[200];
        protected string[] m_GroupLineOverrideUOM =new string[200];
        protected decimal?[] m_GroupLineRate = new decimal?[200];
        protected decimal?[] m_GroupLineAmount = new decimal?[200];
        protected string[] m_GroupLineServiceDate = new string[200];
        protected string[] m_GroupLineSalesTaxCodeFullName = new string[200];
        /// <summary>
        /// Exposed as TxnLineID, not under its own name.
        /// </summary>
        protected string[] m_QBTxnLineNumber = new string[300];
        /// <summary>
        /// Exposed as Quantity; every element starts null.
        /// </summary>
        protected decimal?[] m_QBquantity = new decimal?[300];
        private string m_ItemRefFullName;
        private string m_Quantity;

        /// <summary>
        /// Like every array property here, the getter returns the live array, so LineOther1[0] =
        /// "x" writes straight into this object.
        /// </summary>
        public string[] LineOther1
        {
            get { return m_LineOther1; }
            set { m_LineOther1 = value; }
        }


        public string[] LineOther2
        {
            get { return m_LineOther2; }
            set { m_LineOther2 = value; }
        }

        /// <summary>
        /// Maps to m_QBTxnLineNumber.
        /// </summary>
        public string[] TxnLineID
        {
            get { return m_QBTxnLineNumber; }
            set { m_QBTxnLineNumber = value; }
        }

        public string[] ItemFullName
        {
            get { return m_QBitemFullName; }
            set { m_QBitemFullName = value; }
        }

        public string[] Desc
        {
            get { return m_Desc; }
            set { m_Desc = value; }
        }

        /// <summary>
        /// Nullable&lt;decimal&gt;[] is the same type as decimal?[], so this maps straight onto
        /// m_QBquantity.
        /// </summary>
        public Nullable<decimal>[] Quantity
        {
            get { return m_QBquantity; }
            set { m_QBquantity = value; }
        }

        /// <summary>
        /// If a shorter array is assigned, for example one of 10 elements, UOM[10] then throws even
        /// though the original array held 300 slots.
        /// </summary>
        public string[] UOM
        {
            get { return m_UOM; }
            set { m_UOM = value; }
        }

        public string[] OverrideUOMFullName
        {
            get { return m_OverrideUOMFullName; }
            set { m_OverrideUOMFullName = value; }
        }

        public Nullable<decimal>[] Rate
        {
            get { return m_Rate; }
            set { m_Rate = value; }
        }

        public Nullable<decimal>[] Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }

        public string[] ServiceDate
        {
            get { return m_ServiceDate; }
            set { m_ServiceDate = value; }
        }

        /// <summary>
        /// Strings rather than numbers, so callers must parse the values themselves.
        /// </summary>
        public string[] ReceivedQuantity
        {
            get { return m_ReceivedQuantity; }
            set { m_ReceivedQuantity = value; }
        }

        public string[] LineIsManuallyClosed
        {
            get { return m_LineIsManuallyClosed; }
            set { m_LineIsManuallyClosed = value; }
        }

        /// <summary>
        /// Group-line arrays from here on are indexed per group, within 200 slots unless a setter
        /// replaces the array.
        /// </summary>
        public string[] GroupTxnLineID
        {
            get { return m_GroupTxnLineID; }
            set { m_GroupTxnLineID = value; }
        }

        public string[] ItemGroupFullName
        {
            get { return m_ItemGroupFullName; }
            set { m_ItemGroupFullName = value; }
        }

        public string[] GroupDesc
        {
            get { return m_GroupDesc; }
            set { m_GroupDesc = value; }
        }

        /// <summary>
        /// Group quantities start null in all 200 slots.
        /// </summary>
        public Nullable<decimal>[] GroupQuantity
        {
            get { return m_GroupQuantity; }
            set { m_GroupQuantity = value; }
        }

        public string[] IsPrintItemsInGroup
        {
            get { return m_IsPrintItemsInGroup; }
            set { m_IsPrintItemsInGroup = value; }
        }

        /// <summary>
        /// Maps to m_GroupQBTxnLineNumber, which has 300 slots, so indexes 200 to 299 work here but
        /// fail in the other group-line arrays.
        /// </summary>
        public string[] GroupLineTxnLineID
        {
            get { return m_GroupQBTxnLineNumber; }
            set { m_GroupQBTxnLineNumber = value; }
        }

        public string[] GroupLineItemFullName
        {
            get { return m_GroupLineItemFullName; }
            set { m_GroupLineItemFullName = value; }
        }

        public string[] GroupLineDesc
        {
            get { return m_GroupLineDesc; }
            set { m_GroupLineDesc = value; }
        }

        public Nullable<decimal>[] GroupLineQuantity
        {
            get { return m_GroupLineQuantity; }
            set { m_GroupLineQuantity = value; }
        }

        public string[] GroupLineUOM
        {
            get { return m_GroupLineUOM; }
            set { m_GroupLineUOM = value; }
        }

        public string[] GroupLineOverrideUOM
        {
            get { return m_GroupLineOverrideUOM; }
            set { m_GroupLineOverrideUOM = value; }
        }

        /// <summary>
        /// The only access to the private m_GroupCustomerFullName, with 200 slots.
        /// </summary>
        public string[] GroupLineCustomerRef
        {
            get { return m_GroupCustomerFullName; }
            set { m_GroupCustomerFullName = value; }
        }
        /// <summary>
        /// Group-line rates and amounts start null, so an unset slot stays distinct from zero.
        /// </summary>
        public Nullable<decimal>[] GroupLineRate
        {
            get { return m_GroupLineRate; }
            set { m_GroupLineRate = value; }
        }

        public Nullable<decimal>[] GroupLineAmount
        {
            get { return m_GroupLineAmount; }
            set { m_GroupLineAmount = value; }
        }
        public string[] GroupLineServiceDate
        {
            get { return m_GroupLineServiceDate; }
            set { m_GroupLineServiceDate = value; }
        }

        /// <summary>
        /// Backed by m_CustomerRefFullName, with 300 slots.
        /// </summary>
        public string[] CustomerRefFullName
        {
            get { return m_CustomerRefFullName; }
            set { m_CustomerRefFullName = value; }
        }

        /// <summary>
        /// Part numbers per item line, 300 slots, stored as text.
        /// </summary>
        public string[] ManufacturerPartNumber
        {
            get { return m_ManufacturerPartNumber; }
            set { m_ManufacturerPartNumber = value; }
        }

        /// <summary>
        /// Class names per item line, 300 slots, stored as text.
        /// </summary>
        public string[] LineClass
        {
            get { return m_LineClass; }
            set { m_LineClass = value; }
        }

    }
}
