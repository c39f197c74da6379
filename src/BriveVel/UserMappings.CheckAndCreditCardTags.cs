/*
 * Seeds four keyed collections on the shared instance with blank entries, one method per
 * transaction type: credit card charge, check, credit card credit, and bill payment by credit
 * card. Each method adds the same field keys to m_Mappings, m_ConstantMappings and
 * m_FunctionMappings. It adds a parallel set of longer names to m_ConstantMappingsXML. Every value
 * starts as an empty string. The methods take no input and return nothing, and they only change
 * those fields, which the class holds elsewhere. Keys such as TxnDate and Memo appear in every
 * method, so running two methods against the same collections adds those keys twice.
 */
using System;

namespace BriveVel
{
	public partial class UserMappings
	{
		/// <summary>
		/// Adds 25 keys to each collection for a credit card charge: seven header fields, seven
		/// expense-line fields and eleven item-line fields. The first three collections get
		/// identical lists. The XML collection gets the same 25 fields under renamed keys, so
		/// AccountFullName becomes AccountRefFullName and ExpenseAmount becomes
		/// ExpenseLineAddAmount. Anything that later fills or reads a value has to use these exact
		/// spellings.
		/// </summary>
		private void addCreditCardChargeTag()
		{
		   //Header Fields
		   m_Mappings.Add("AccountFullName",string.Empty);
		   // Payee and account keys here leave out Ref. The bill payment method at the end uses
		   // PayeeEntityRefFullName instead, so the same field has a different key depending on
		   // the transaction type.
		   m_Mappings.Add("PayeeEntityFullName",string.Empty);
		   m_Mappings.Add("TxnDate",string.Empty);
           // This method adds TxnDate before RefNumber, and the check method adds them the other
           // way round. The keys themselves are the same.
           m_Mappings.Add("RefNumber",string.Empty);
		   m_Mappings.Add("Memo",string.Empty);
		   m_Mappings.Add("IsTaxIncluded",string.Empty);
		   m_Mappings.Add("ExchangeRate",string.Empty);


		   //Expense lines
		   m_Mappings.Add("ExpenseAccountFullName",string.Empty);
		   // ExpenseAmount is separate from ItemAmount below. A row can supply an amount for
		   // either kind of line under its own key.
		   m_Mappings.Add("ExpenseAmount",string.Empty);
		   m_Mappings.Add("ExpenseMemo",string.Empty);
		   m_Mappings.Add("ExpenseCustomerFullName",string.Empty);
		   m_Mappings.Add("ExpenseClassFullName",string.Empty);
		   m_Mappings.Add("ExpenseSalesTaxCodeFullName",string.Empty);
		   m_Mappings.Add("ExpenseBillableStatus",string.Empty);


		   //Item Lines
		   m_Mappings.Add("ItemFullName",string.Empty);
		   // Description, Quantity, UnitOfMeasure and Cost have no Item prefix. No expense key
		   // uses those names, so they do not clash with the lines above.
		   m_Mappings.Add("Description",string.Empty);
		   m_Mappings.Add("Quantity",string.Empty);
		   // String.Empty and string.Empty name the same value. The capital spelling here and on a
		   // few other lines changes nothing about the entry.
		   m_Mappings.Add("UnitOfMeasure",String.Empty);
		   m_Mappings.Add("Cost",string.Empty);
		   m_Mappings.Add("ItemAmount",string.Empty);
		   m_Mappings.Add("ItemCustomerFullName",string.Empty);
		   m_Mappings.Add("ItemClassFullName",string.Empty);
		   m_Mappings.Add("ItemSalesTaxCodeFullName",String.Empty);
		   m_Mappings.Add("ItemBillableStatus",string.Empty);
		   // OverrideItemAccountFullName ends the item list, which gives eleven item keys. The
		   // same eleven appear in the check and credit card credit methods.
		   m_Mappings.Add("OverrideItemAccountFullName",string.Empty);



		   //Header Fields
		   m_ConstantMappings.Add("AccountFullName",string.Empty);
		   m_ConstantMappings.Add("PayeeEntityFullName",string.Empty);
		   m_ConstantMappings.Add("TxnDate",string.Empty);
		   m_ConstantMappings.Add("RefNumber",string.Empty);
		   m_ConstantMappings.Add("Memo",string.Empty);
		   m_ConstantMappings.Add("IsTaxIncluded",string.Empty);
		   m_ConstantMappings.Add("ExchangeRate",string.Empty);


		   //Expense lines
		   m_ConstantMappings.Add("ExpenseAccountFullName",string.Empty);
		   m_ConstantMappings.Add("ExpenseAmount",string.Empty);
		   m_ConstantMappings.Add("ExpenseMemo",string.Empty);
		   m_ConstantMappings.Add("ExpenseCustomerFullName",string.Empty);
		   m_ConstantMappings.Add("ExpenseClassFullName",string.Empty);
		   m_ConstantMappings.Add("ExpenseSalesTaxCodeFullName",string.Empty);
		   m_ConstantMappings.Add("ExpenseBillableStatus",string.Empty);


		   //Item Lines
		   m_ConstantMappings.Add("ItemFullName",string.Empty);
		   m_ConstantMappings.Add("Description",string.Empty);
		   m_ConstantMappings.Add("Quantity",string.Empty);
		   m_ConstantMappings.Add("UnitOfMeasure",String.Empty);
		   m_ConstantMappings.Add("Cost",string.Empty);
		   m_ConstantMappings.Add("ItemAmount",string.Empty);
		   m_ConstantMappings.Add("ItemCustomerFullName",string.Empty);
		   m_ConstantMappings.Add("ItemClassFullName",string.Empty);
		   m_ConstantMappings.Add("ItemSalesTaxCodeFullName",String.Empty);
		   m_ConstantMappings.Add("ItemBillableStatus",string.Empty);
		   m_ConstantMappings.Add("OverrideItemAccountFullName",string.Empty);


		   //Header Fields
		   m_ConstantMappingsXML.Add("AccountRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("PayeeEntityRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("TxnDate",string.Empty);
		   m_ConstantMappingsXML.Add("RefNumber",string.Empty);
		   m_ConstantMappingsXML.Add("Memo",string.Empty);
		   m_ConstantMappingsXML.Add("IsTaxIncluded",string.Empty);
		   m_ConstantMappingsXML.Add("ExchangeRate",string.Empty);


		   //Expense lines
		   m_ConstantMappingsXML.Add("ExpenseLineAddAccountRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddAmount",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddMemo",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddCustomerRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddClassRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddSalesTaxCodeRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddBillableStatus",string.Empty);


		   //Item Lines
		   m_ConstantMappingsXML.Add("ItemLineAddItemRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddDesc",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddQuantity",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddUnitOfMeasure",String.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddCost",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddAmount",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddCustomerRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddClassRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddSalesTaxCodeRefFullName",String.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddBillableStatus",string.Empty);
		   // OverrideItemAccountFullName has no Item prefix to replace. Its XML name is therefore
		   // the prefix plus the name with Ref inserted.
		   m_ConstantMappingsXML.Add("ItemLineAddOverrideItemAccountRefFullName",string.Empty);


			//Header Fields
		   m_FunctionMappings.Add("AccountFullName","");
		   m_FunctionMappings.Add("PayeeEntityFullName","");
		   m_FunctionMappings.Add("TxnDate","");
           m_FunctionMappings.Add("RefNumber","");
		   m_FunctionMappings.Add("Memo","");
		   m_FunctionMappings.Add("IsTaxIncluded","");
		   m_FunctionMappings.Add("ExchangeRate","");


		   //Expense lines
		   m_FunctionMappings.Add("ExpenseAccountFullName","");
		   m_FunctionMappings.Add("ExpenseAmount","");
		   m_FunctionMappings.Add("ExpenseMemo","");
		   m_FunctionMappings.Add("ExpenseCustomerFullName","");
		   m_FunctionMappings.Add("ExpenseClassFullName","");
		   m_FunctionMappings.Add("ExpenseSalesTaxCodeFullName","");
		   m_FunctionMappings.Add("ExpenseBillableStatus","");


		   //Item Lines
		   m_FunctionMappings.Add("ItemFullName","");
		   m_FunctionMappings.Add("Description","");
		   m_FunctionMappings.Add("Quantity","");
		   m_FunctionMappings.Add("UnitOfMeasure","");
		   m_FunctionMappings.Add("Cost","");
		   m_FunctionMappings.Add("ItemAmount","");
		   m_FunctionMappings.Add("ItemCustomerFullName","");
		   m_FunctionMappings.Add("ItemClassFullName","");
		   m_FunctionMappings.Add("ItemSalesTaxCodeFullName","");
		   m_FunctionMappings.Add("ItemBillableStatus","");
		   m_FunctionMappings.Add("OverrideItemAccountFullName","");
		}

		/// <summary>
		/// Adds 41 keys to each collection for a check: 23 header fields, then the seven
		/// expense-line and eleven item-line fields shared with the credit card charge. Beyond the
		/// common header fields, the header adds a five-line payee address with city, state, postal
		/// code, country and note. It also adds phone, fax and email, a print flag, and two keys
		/// that link the check to another transaction by ID and amount. As elsewhere, three
		/// collections get identical lists and the XML collection gets renamed keys.
		/// </summary>
		private void addCheckTag()
		{
		   //Header Fields
		   m_Mappings.Add("AccountFullName",string.Empty);
		   m_Mappings.Add("PayeeEntityFullName",string.Empty);
		   // RefNumber comes before TxnDate here, the reverse of the credit card methods. Only the
		   // insertion order differs.
		   m_Mappings.Add("RefNumber",string.Empty);
		   m_Mappings.Add("TxnDate",string.Empty);
		   m_Mappings.Add("Memo",string.Empty);
		   // The address keys Addr1 to Addr5, City, State, PostalCode, Country and Note have no
		   // prefix in these three collections. Only the XML set prefixes them with Address.
		   m_Mappings.Add("Addr1",string.Empty);
		   m_Mappings.Add("Addr2",string.Empty);
		   m_Mappings.Add("Addr3",string.Empty);
		   m_Mappings.Add("Addr4",string.Empty);
		   m_Mappings.Add("Addr5",string.Empty);
		   m_Mappings.Add("City",string.Empty);
		   m_Mappings.Add("State",string.Empty);
		   m_Mappings.Add("PostalCode",string.Empty);
		   m_Mappings.Add("Country",string.Empty);
		   m_Mappings.Add("Note",string.Empty);
		   m_Mappings.Add("Phone",string.Empty);
		   m_Mappings.Add("Fax",string.Empty);
		   m_Mappings.Add("Email",string.Empty);
		   m_Mappings.Add("IsToBePrinted",string.Empty);
		   m_Mappings.Add("IsTaxIncluded",string.Empty);

		   m_Mappings.Add("ExchangeRate",string.Empty);
		   // ApplyCheckToTxnID and ApplyCheckToTxnAmount are added as a pair, and both are renamed
		   // together in the XML set.
		   m_Mappings.Add("ApplyCheckToTxnID",string.Empty);
		   m_Mappings.Add("ApplyCheckToTxnAmount",string.Empty);


		   //Expense lines
		   m_Mappings.Add("ExpenseAccountFullName",string.Empty);
		   m_Mappings.Add("ExpenseAmount",string.Empty);
		   m_Mappings.Add("ExpenseMemo",string.Empty);
		   m_Mappings.Add("ExpenseCustomerFullName",string.Empty);
		   m_Mappings.Add("ExpenseClassFullName",string.Empty);
		   m_Mappings.Add("ExpenseSalesTaxCodeFullName",string.Empty);
		   m_Mappings.Add("ExpenseBillableStatus",string.Empty);


		   //Item Lines
		   m_Mappings.Add("ItemFullName",string.Empty);
		   m_Mappings.Add("Description",string.Empty);
		   m_Mappings.Add("Quantity",string.Empty);
		   m_Mappings.Add("UnitOfMeasure",String.Empty);
		   m_Mappings.Add("Cost",string.Empty);
		   m_Mappings.Add("ItemAmount",string.Empty);
		   m_Mappings.Add("ItemCustomerFullName",string.Empty);
		   m_Mappings.Add("ItemClassFullName",string.Empty);
		   m_Mappings.Add("ItemSalesTaxCodeFullName",String.Empty);
		   m_Mappings.Add("ItemBillableStatus",string.Empty);
		   m_Mappings.Add("OverrideItemAccountFullName",string.Empty);

		   //Header Fields
		   m_ConstantMappings.Add("AccountFullName",string.Empty);
		   m_ConstantMappings.Add("PayeeEntityFullName",string.Empty);
		   m_ConstantMappings.Add("RefNumber",string.Empty);
		   m_ConstantMappings.Add("TxnDate",string.Empty);
		   m_ConstantMappings.Add("Memo",string.Empty);
		   m_ConstantMappings.Add("Addr1",string.Empty);
		   m_ConstantMappings.Add("Addr2",string.Empty);
		   m_ConstantMappings.Add("Addr3",string.Empty);
		   m_ConstantMappings.Add("Addr4",string.Empty);
		   m_ConstantMappings.Add("Addr5",string.Empty);
		   m_ConstantMappings.Add("City",string.Empty);
		   m_ConstantMappings.Add("State",string.Empty);
		   m_ConstantMappings.Add("PostalCode",string.Empty);
		   m_ConstantMappings.Add("Country",string.Empty);
		   m_ConstantMappings.Add("Note",string.Empty);
		   m_ConstantMappings.Add("Phone",string.Empty);
		   m_ConstantMappings.Add("Fax",string.Empty);
		   m_ConstantMappings.Add("Email",string.Empty);
		   m_ConstantMappings.Add("IsToBePrinted",string.Empty);
		   m_ConstantMappings.Add("IsTaxIncluded",string.Empty);

		   // The constant list ends its header with the same three keys as m_Mappings, so header
		   // counts stay at 23 in both.
		   m_ConstantMappings.Add("ExchangeRate",string.Empty);
		   m_ConstantMappings.Add("ApplyCheckToTxnID",string.Empty);
		   m_ConstantMappings.Add("ApplyCheckToTxnAmount",string.Empty);


		   //Expense lines
		   m_ConstantMappings.Add("ExpenseAccountFullName",string.Empty);
		   m_ConstantMappings.Add("ExpenseAmount",string.Empty);
		   m_ConstantMappings.Add("ExpenseMemo",string.Empty);
		   m_ConstantMappings.Add("ExpenseCustomerFullName",string.Empty);
		   m_ConstantMappings.Add("ExpenseClassFullName",string.Empty);
		   m_ConstantMappings.Add("ExpenseSalesTaxCodeFullName",string.Empty);
		   m_ConstantMappings.Add("ExpenseBillableStatus",string.Empty);


		   //Item Lines
		   m_ConstantMappings.Add("ItemFullName",string.Empty);
		   m_ConstantMappings.Add("Description",string.Empty);
		   m_ConstantMappings.Add("Quantity",string.Empty);
		   m_ConstantMappings.Add("UnitOfMeasure",String.Empty);
		   m_ConstantMappings.Add("Cost",string.Empty);
		   m_ConstantMappings.Add("ItemAmount",string.Empty);
		   m_ConstantMappings.Add("ItemCustomerFullName",string.Empty);
		   m_ConstantMappings.Add("ItemClassFullName",string.Empty);
		   m_ConstantMappings.Add("ItemSalesTaxCodeFullName",String.Empty);
		   m_ConstantMappings.Add("ItemBillableStatus",string.Empty);
		   m_ConstantMappings.Add("OverrideItemAccountFullName",string.Empty);



		   //Header Fields
		   m_ConstantMappingsXML.Add("AccountRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("PayeeEntityRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("RefNumber",string.Empty);
		   m_ConstantMappingsXML.Add("TxnDate",string.Empty);
		   m_ConstantMappingsXML.Add("Memo",string.Empty);
		   // Each address key gains an Address prefix in the XML set, so Addr1 becomes
		   // AddressAddr1 and Note becomes AddressNote. Phone, Fax and Email below keep the names
		   // used in the other collections.
		   m_ConstantMappingsXML.Add("AddressAddr1",string.Empty);
		   m_ConstantMappingsXML.Add("AddressAddr2",string.Empty);
		   m_ConstantMappingsXML.Add("AddressAddr3",string.Empty);
		   m_ConstantMappingsXML.Add("AddressAddr4",string.Empty);
		   m_ConstantMappingsXML.Add("AddressAddr5",string.Empty);
		   m_ConstantMappingsXML.Add("AddressCity",string.Empty);
		   m_ConstantMappingsXML.Add("AddressState",string.Empty);
		   m_ConstantMappingsXML.Add("AddressPostalCode",string.Empty);
		   m_ConstantMappingsXML.Add("AddressCountry",string.Empty);
		   m_ConstantMappingsXML.Add("AddressNote",string.Empty);

		   m_ConstantMappingsXML.Add("Phone",string.Empty);
		   m_ConstantMappingsXML.Add("Fax",string.Empty);
		   m_ConstantMappingsXML.Add("Email",string.Empty);
		   m_ConstantMappingsXML.Add("IsToBePrinted",string.Empty);
		   m_ConstantMappingsXML.Add("IsTaxIncluded",string.Empty);

		   m_ConstantMappingsXML.Add("ExchangeRate",string.Empty);
		   // ApplyCheckToTxnID maps to ApplyCheckToTxnAddTxnID, and ApplyCheckToTxnAmount maps to
		   // ApplyCheckToTxnAddAmount. This keeps the 23 XML header keys one for one with the
		   // header keys in m_Mappings.
		   m_ConstantMappingsXML.Add("ApplyCheckToTxnAddTxnID",string.Empty);
		   m_ConstantMappingsXML.Add("ApplyCheckToTxnAddAmount",string.Empty);

		   //Expense lines
		   m_ConstantMappingsXML.Add("ExpenseLineAddAccountRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddAmount",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddMemo",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddCustomerRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddClassRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddSalesTaxCodeRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddBillableStatus",string.Empty);


		   //Item Lines
		   m_ConstantMappingsXML.Add("ItemLineAddItemRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddDesc",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddQuantity",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddUnitOfMeasure",String.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddCost",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddAmount",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddCustomerRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddClassRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddSalesTaxCodeRefFullName",String.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddBillableStatus",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddOverrideItemAccountRefFullName",string.Empty);


			//Header Fields
		   m_FunctionMappings.Add("AccountFullName","");
		   m_FunctionMappings.Add("PayeeEntityFullName","");
		   m_FunctionMappings.Add("RefNumber","");
		   m_FunctionMappings.Add("TxnDate","");
		   m_FunctionMappings.Add("Memo","");
		   m_FunctionMappings.Add("Addr1","");
		   m_FunctionMappings.Add("Addr2","");
		   m_FunctionMappings.Add("Addr3","");
		   m_FunctionMappings.Add("Addr4","");
		   m_FunctionMappings.Add("Addr5","");
		   m_FunctionMappings.Add("City","");
		   m_FunctionMappings.Add("State","");
		   m_FunctionMappings.Add("PostalCode","");
		   m_FunctionMappings.Add("Country","");
		   m_FunctionMappings.Add("Note","");
		   m_FunctionMappings.Add("Phone","");
		   m_FunctionMappings.Add("Fax","");
		   m_FunctionMappings.Add("Email","");
		   m_FunctionMappings.Add("IsToBePrinted","");

		   m_FunctionMappings.Add("IsTaxIncluded","");

		   m_FunctionMappings.Add("ExchangeRate","");
		   m_FunctionMappings.Add("ApplyCheckToTxnID","");
		   m_FunctionMappings.Add("ApplyCheckToTxnAmount","");

		   //Expense lines
		   m_FunctionMappings.Add("ExpenseAccountFullName","");
		   m_FunctionMappings.Add("ExpenseAmount","");
		   m_FunctionMappings.Add("ExpenseMemo","");
		   m_FunctionMappings.Add("ExpenseCustomerFullName","");
		   m_FunctionMappings.Add("ExpenseClassFullName","");
		   m_FunctionMappings.Add("ExpenseSalesTaxCodeFullName","");
		   m_FunctionMappings.Add("ExpenseBillableStatus","");


		   //Item Lines
		   m_FunctionMappings.Add("ItemFullName","");
		   m_FunctionMappings.Add("Description","");
		   m_FunctionMappings.Add("Quantity","");
		   m_FunctionMappings.Add("UnitOfMeasure","");
		   m_FunctionMappings.Add("Cost","");
		   m_FunctionMappings.Add("ItemAmount","");
		   m_FunctionMappings.Add("ItemCustomerFullName","");
		   m_FunctionMappings.Add("ItemClassFullName","");
		   m_FunctionMappings.Add("ItemSalesTaxCodeFullName","");
		   m_FunctionMappings.Add("ItemBillableStatus","");
		   m_FunctionMappings.Add("OverrideItemAccountFullName","");

		}

		/// <summary>
		/// Adds 26 keys to each collection for a credit card credit. The layout is the credit card
		/// charge list with one extra header key, SalesTaxCodeRefFullName, placed after
		/// IsTaxIncluded. That gives eight header, seven expense-line and eleven item-line keys.
		/// </summary>
		private void addCreditCardCreditTag()
		{
		   //Header Fields
		   m_Mappings.Add("AccountFullName",string.Empty);
		   m_Mappings.Add("PayeeEntityFullName",string.Empty);
		   m_Mappings.Add("TxnDate",string.Empty);
           m_Mappings.Add("RefNumber",string.Empty);
		   m_Mappings.Add("Memo",string.Empty);
		   m_Mappings.Add("IsTaxIncluded",string.Empty);
		   // SalesTaxCodeRefFullName already contains Ref, so it keeps the same name in all four
		   // collections, unlike AccountFullName. This header key is separate from
		   // ExpenseSalesTaxCodeFullName and ItemSalesTaxCodeFullName, which belong to the lines.
		   m_Mappings.Add("SalesTaxCodeRefFullName",string.Empty);
		   m_Mappings.Add("ExchangeRate",string.Empty);


		   //Expense lines
		   m_Mappings.Add("ExpenseAccountFullName",string.Empty);
		   m_Mappings.Add("ExpenseAmount",string.Empty);
		   m_Mappings.Add("ExpenseMemo",string.Empty);
		   m_Mappings.Add("ExpenseCustomerFullName",string.Empty);
		   m_Mappings.Add("ExpenseClassFullName",string.Empty);
		   m_Mappings.Add("ExpenseSalesTaxCodeFullName",string.Empty);
		   m_Mappings.Add("ExpenseBillableStatus",string.Empty);


		   //Item Lines
		   m_Mappings.Add("ItemFullName",string.Empty);
		   m_Mappings.Add("Description",string.Empty);
		   m_Mappings.Add("Quantity",string.Empty);
		   m_Mappings.Add("UnitOfMeasure",String.Empty);
		   m_Mappings.Add("Cost",string.Empty);
		   m_Mappings.Add("ItemAmount",string.Empty);
		   m_Mappings.Add("ItemCustomerFullName",string.Empty);
		   m_Mappings.Add("ItemClassFullName",string.Empty);
		   m_Mappings.Add("ItemSalesTaxCodeFullName",String.Empty);
		   m_Mappings.Add("ItemBillableStatus",string.Empty);
		   m_Mappings.Add("OverrideItemAccountFullName",string.Empty);


		   //Header Fields
		   m_ConstantMappings.Add("AccountFullName",string.Empty);
		   m_ConstantMappings.Add("PayeeEntityFullName",string.Empty);
		   m_ConstantMappings.Add("TxnDate",string.Empty);
		   m_ConstantMappings.Add("RefNumber",string.Empty);
		   m_ConstantMappings.Add("Memo",string.Empty);
		   m_ConstantMappings.Add("IsTaxIncluded",string.Empty);
		   // The extra sales tax header key is added to constants as well, keeping the key sets
		   // equal.
		   m_ConstantMappings.Add("SalesTaxCodeRefFullName",string.Empty);
		   m_ConstantMappings.Add("ExchangeRate",string.Empty);


		   //Expense lines
		   m_ConstantMappings.Add("ExpenseAccountFullName",string.Empty);
		   m_ConstantMappings.Add("ExpenseAmount",string.Empty);
		   m_ConstantMappings.Add("ExpenseMemo",string.Empty);
		   m_ConstantMappings.Add("ExpenseCustomerFullName",string.Empty);
		   m_ConstantMappings.Add("ExpenseClassFullName",string.Empty);
		   m_ConstantMappings.Add("ExpenseSalesTaxCodeFullName",string.Empty);
		   m_ConstantMappings.Add("ExpenseBillableStatus",string.Empty);


		   //Item Lines
		   m_ConstantMappings.Add("ItemFullName",string.Empty);
		   m_ConstantMappings.Add("Description",string.Empty);
		   m_ConstantMappings.Add("Quantity",string.Empty);
		   m_ConstantMappings.Add("UnitOfMeasure",String.Empty);
		   m_ConstantMappings.Add("Cost",string.Empty);
		   m_ConstantMappings.Add("ItemAmount",string.Empty);
		   m_ConstantMappings.Add("ItemCustomerFullName",string.Empty);
		   m_ConstantMappings.Add("ItemClassFullName",string.Empty);
		   m_ConstantMappings.Add("ItemSalesTaxCodeFullName",String.Empty);
		   m_ConstantMappings.Add("ItemBillableStatus",string.Empty);
		   m_ConstantMappings.Add("OverrideItemAccountFullName",string.Empty);


		   //Header Fields
		   m_ConstantMappingsXML.Add("AccountRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("PayeeEntityRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("TxnDate",string.Empty);
		   m_ConstantMappingsXML.Add("RefNumber",string.Empty);
		   m_ConstantMappingsXML.Add("Memo",string.Empty);
		   m_ConstantMappingsXML.Add("IsTaxIncluded",string.Empty);
		   // This XML key has the same name as the non-XML key, because the Ref spelling is
		   // already used there.
		   m_ConstantMappingsXML.Add("SalesTaxCodeRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExchangeRate",string.Empty);


		   //Expense lines
		   m_ConstantMappingsXML.Add("ExpenseLineAddAccountRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddAmount",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddMemo",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddCustomerRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddClassRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddSalesTaxCodeRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ExpenseLineAddBillableStatus",string.Empty);


		   //Item Lines
		   m_ConstantMappingsXML.Add("ItemLineAddItemRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddDesc",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddQuantity",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddUnitOfMeasure",String.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddCost",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddAmount",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddCustomerRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddClassRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddSalesTaxCodeRefFullName",String.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddBillableStatus",string.Empty);
		   m_ConstantMappingsXML.Add("ItemLineAddOverrideItemAccountRefFullName",string.Empty);


			//Header Fields
		   m_FunctionMappings.Add("AccountFullName","");
		   m_FunctionMappings.Add("PayeeEntityFullName","");
		   m_FunctionMappings.Add("TxnDate","");
		   m_FunctionMappings.Add("RefNumber","");
		   m_FunctionMappings.Add("Memo","");
		   m_FunctionMappings.Add("IsTaxIncluded","");
		   m_FunctionMappings.Add("SalesTaxCodeRefFullName","");
		   m_FunctionMappings.Add("ExchangeRate","");


		   //Expense lines
		   m_FunctionMappings.Add("ExpenseAccountFullName","");
		   m_FunctionMappings.Add("ExpenseAmount","");
		   m_FunctionMappings.Add("ExpenseMemo","");
		   m_FunctionMappings.Add("ExpenseCustomerFullName","");
		   m_FunctionMappings.Add("ExpenseClassFullName","");
		   m_FunctionMappings.Add("ExpenseSalesTaxCodeFullName","");
		   m_FunctionMappings.Add("ExpenseBillableStatus","");


		   //Item Lines
		   m_FunctionMappings.Add("ItemFullName","");
		   m_FunctionMappings.Add("Description","");
		   m_FunctionMappings.Add("Quantity","");
		   m_FunctionMappings.Add("UnitOfMeasure","");
		   m_FunctionMappings.Add("Cost","");
		   m_FunctionMappings.Add("ItemAmount","");
		   m_FunctionMappings.Add("ItemCustomerFullName","");
		   m_FunctionMappings.Add("ItemClassFullName","");
		   m_FunctionMappings.Add("ItemSalesTaxCodeFullName","");
		   m_FunctionMappings.Add("ItemBillableStatus","");
		   m_FunctionMappings.Add("OverrideItemAccountFullName","");

		}

		/// <summary>
		/// Adds 11 header keys to each collection for a bill payment by credit card, with no
		/// expense or item lines. Its payee and account keys already use the RefFullName form, for
		/// example PayeeEntityRefFullName and APAccountRefFullName. So for the first seven keys,
		/// all four collections use the same names, and only the four applied-transaction keys are
		/// renamed in the XML set.
		/// </summary>
		private void addBillPaymentCreditCardTag()
		{
		   //Header Fields
		   m_Mappings.Add("PayeeEntityRefFullName",string.Empty);
		   m_Mappings.Add("APAccountRefFullName",string.Empty);
		   m_Mappings.Add("TxnDate",string.Empty);
		   m_Mappings.Add("RefNumber",string.Empty);
		   m_Mappings.Add("CreditCardAccountRefFullName",string.Empty);
		   m_Mappings.Add("Memo",string.Empty);
		   m_Mappings.Add("ExchangeRate",string.Empty);
		   // AppliedToTxnID, PaymentAmount, DiscountAmount and DiscountAccountRefFullName appear
		   // once each. This method adds no repeating line group as the others do.
		   m_Mappings.Add("AppliedToTxnID",string.Empty);
		   m_Mappings.Add("PaymentAmount",string.Empty);
		   m_Mappings.Add("DiscountAmount",string.Empty);
		   m_Mappings.Add("DiscountAccountRefFullName",string.Empty);


		   //Header Fields
		   m_ConstantMappings.Add("PayeeEntityRefFullName",string.Empty);
		   m_ConstantMappings.Add("APAccountRefFullName",string.Empty);
		   m_ConstantMappings.Add("TxnDate",string.Empty);
		   m_ConstantMappings.Add("RefNumber",string.Empty);
		   m_ConstantMappings.Add("CreditCardAccountRefFullName",string.Empty);
		   m_ConstantMappings.Add("Memo",string.Empty);
		   m_ConstantMappings.Add("ExchangeRate",string.Empty);
		   m_ConstantMappings.Add("AppliedToTxnID",string.Empty);
		   m_ConstantMappings.Add("PaymentAmount",string.Empty);
		   m_ConstantMappings.Add("DiscountAmount",string.Empty);
		   m_ConstantMappings.Add("DiscountAccountRefFullName",string.Empty);



		   //Header Fields
		   m_ConstantMappingsXML.Add("PayeeEntityRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("APAccountRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("TxnDate",string.Empty);
		   m_ConstantMappingsXML.Add("RefNumber",string.Empty);
		   m_ConstantMappingsXML.Add("CreditCardAccountRefFullName",string.Empty);
		   m_ConstantMappingsXML.Add("Memo",string.Empty);
		   m_ConstantMappingsXML.Add("ExchangeRate",string.Empty);
		   // The XML set places the four applied-transaction keys under AppliedToTxnAdd.
		   // AppliedToTxnID becomes AppliedToTxnAddTxnID, PaymentAmount becomes
		   // AppliedToTxnAddPaymentAmount, and DiscountAccountRefFullName becomes
		   // AppliedToTxnAddDiscountAccountRefFullName.
		   m_ConstantMappingsXML.Add("AppliedToTxnAddTxnID",string.Empty);
		   m_ConstantMappingsXML.Add("AppliedToTxnAddPaymentAmount",string.Empty);
		   m_ConstantMappingsXML.Add("AppliedToTxnAddDiscountAmount",string.Empty);
		   m_ConstantMappingsXML.Add("AppliedToTxnAddDiscountAccountRefFullName",string.Empty);


			//Header Fields
		   m_FunctionMappings.Add("PayeeEntityRefFullName","");
		   m_FunctionMappings.Add("APAccountRefFullName","");
		   m_FunctionMappings.Add("TxnDate","");
		   m_FunctionMappings.Add("RefNumber","");
		   m_FunctionMappings.Add("CreditCardAccountRefFullName","");
		   m_FunctionMappings.Add("Memo","");
		   m_FunctionMappings.Add("ExchangeRate","");
		   // The applied-transaction keys use their short names here, as in m_Mappings.
		   m_FunctionMappings.Add("AppliedToTxnID","");
		   m_FunctionMappings.Add("PaymentAmount","");
		   m_FunctionMappings.Add("DiscountAmount","");
		   m_FunctionMappings.Add("DiscountAccountRefFullName","");
		}


    }
}
