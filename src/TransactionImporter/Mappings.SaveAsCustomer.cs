/*
 * Saves the customer field mapping shown in the grid as a new named mapping. After a guard on the
 * mapping selection, a MessageMapping dialog asks for the name, and the mapped columns are checked
 * against the test sheet's column names. The selected mapping's column entries and type are copied
 * into a new UserMappings, and each grid row is cleaned in place: "<None>" or empty column cells
 * become null, a constant wins over a column, and date constants are checked. The Customer Name
 * prompt reads and sets the form field m_CustomerNameIndex, and a successful save sets flag and
 * adds the name to comboBoxMappingNames.
 */
#pragma warning disable 1591

namespace TransactionImporter
{
	using System;
	using System.Data;
	using System.Windows.Forms;
	using MySql.Data.MySqlClient;
	using Microsoft.Win32;
	using System.Collections.ObjectModel;
	using BriveVel;
	using System.Globalization;

	/// <summary>
	/// This Class is used to map the header columns along with constant and functions
	/// </summary>
	public partial class Mappings : System.Windows.Forms.Form
	{
		/// <summary>
		/// Grid rows hold the field name in cell 0, the mapped sheet column in cell 1, a constant
		/// in cell 2 and a function in cell 3. Every early return leaves the new mapping unsaved,
		/// but grid cells already changed by the row loop stay changed.
		/// </summary>
		protected void SaveAsCustomerMapping()
		{
			// Gets one character per grid row, '1' when the row keeps a column or constant and '0'
			// when it keeps neither. It decides later whether there is anything worth saving.
			string strFlag = string.Empty;
			// With the first combo entry selected and the name box hidden, the method shows error
			// TIMSG006 and stops before the name dialog opens.
			if (comboBoxMappingNames.SelectedIndex == 0 && textBoxMappingName.Visible == false)
			{
				System.Windows.Forms.MessageBox.Show(MessageCodes.GetValue("Weltevia Axis TIMSG006"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// The name dialog is modal. Any result other than OK ends the method with no change to
			// the grid or to the saved mappings.
			MessageMapping test = new MessageMapping();
			DialogResult result = test.ShowDialog();
			if (result == DialogResult.OK)
			{
				// The name typed in the dialog is used twice: for the case-insensitive duplicate
				// check and as the new mapping's Name.
				string mappingName=test.mapName;
				// The currently selected mapping comes from the CommonUtilities instance. Its
				// column entries and MappingType seed the new mapping, so fields missing from the
				// grid keep that mapping's values.
				UserMappings map = CommonUtilities.GetInstance().SelectedMapping;
				UserMappings newMap = new UserMappings();
				#region Checking for Excel sheet columns
				GetInstance();
				// The column check below runs only when both the sheet's column list and the
				// selected mapping exist. If either is null, the save goes on unchecked.
				Collection<string> excelColumnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
				if (excelColumnNames != null && map != null)
				{
					// breakFlag ends true only when every non-empty mapped column is found in the
					// sheet. If the grid has no rows, it stays false and the warning below
					// is shown.
					bool breakFlag = false;
					// For each row, the mapped column text is compared against the sheet columns.
					// The loop stops at the first mapped column that is not among them.
					for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
					{
						if (GridColumn(i) != System.String.Empty)
						{
							// The match uses Collection.Contains, so it is exact and
							// case-sensitive. A mapped "email" does not match a sheet header
							// "Email".
							breakFlag = excelColumnNames.Contains(GridColumn(i));
						}
						else
						{
							breakFlag = true;
						}
						if (!breakFlag)
						{
							break;
						}
					}
					if (!breakFlag)
					{
						// Warning MSG028 ends the save before any grid cell is changed.
						MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG028"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
				}
				#endregion
				newMap.Name = test.mapName;		
				if (map != null)
				{
					// The NameValueCollection copy constructor fills a new collection with the
					// selected mapping's entries. The Set calls further down therefore change only
					// the new mapping, not the selected one.
					newMap.Mappings = new System.Collections.Specialized.NameValueCollection(map.Mappings);
					newMap.MappingType=map.MappingType;
				}
				foreach (DataGridViewRow cRow in dataGridViewMapping.Rows)
				{
					// Each case below cleans the row's cells for one known field. A field name
					// that no case lists skips straight to the shared constant and column handling
					// after the switch.
					switch (cRow.Cells[0].Value.ToString())
					{
						case "Name":
							// The Name row has extra rules. When it has neither a column nor a
							// constant, or its column is "<None>" or empty with no constant, the
							// user is warned that Customer Name cannot be blank.
							if (cRow.Cells[1].Value != null || cRow.Cells[2].Value != null)
							{
								if (cRow.Cells[1].Value != null)
								{
									if (cRow.Cells[2].Value == null)
									{
										// For example, a row with column "<None>" and constant
										// null reaches the warning. A row with column "CustName"
										// and constant null passes through unchanged.
										if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
										{
											// The prompt appears only while m_CustomerNameIndex is
											// 0. Once Ignore has set it to 1, later saves on the
											// same form clear the cell without asking again.
											if (m_CustomerNameIndex == 0)
											{
												string warningMsg = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
												DialogResult dr2 = CommonUtilities.ShowMappingMessage(warningMsg, MessageBoxIcon.Warning);
												// The dialog result is compared by its enum name.
												// Cancel resets the index and stops the whole save.
												// Rows handled earlier have already been cleaned,
												// and later rows are left untouched.
												if (Convert.ToString(dr2) == "Cancel")
												{
													m_CustomerNameIndex = 0;
													cRow.Cells[1].Value = null;
													return;
												}
												// Ignore records the choice in m_CustomerNameIndex
												// and lets the save continue without a Name column.
												if (Convert.ToString(dr2) == "Ignore")
												{
													m_CustomerNameIndex = 1;
													cRow.Cells[1].Value = null;
												}
											}
											// Whatever the prompt result, a "<None>" or empty Name
											// column is stored as null. It then ends up as an
											// empty string in the saved mapping.
											cRow.Cells[1].Value = null;
										}
									}
									else
									{
										// A non-empty Name constant takes precedence, so the
										// column cell is dropped. An empty-string constant leaves
										// the column as it was.
										if (cRow.Cells[2].Value.ToString() != string.Empty)
										{
											cRow.Cells[1].Value = null;
										}
									}
								}
							}
							else
							{
								// Both Name cells are null here, which gets the same blank-name
								// prompt as a "<None>" column.
								if (m_CustomerNameIndex == 0)
								{
									string warningMsg = "This Customer Name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
									DialogResult dr2 = CommonUtilities.ShowMappingMessage(warningMsg, MessageBoxIcon.Warning);
									if (Convert.ToString(dr2) == "Cancel")
									{
										m_CustomerNameIndex = 0;
										cRow.Cells[1].Value = null;
										return;
									}
									if (Convert.ToString(dr2) == "Ignore")
									{
										m_CustomerNameIndex = 1;
										cRow.Cells[1].Value = null;
									}
								}
								// The column cell is already null at this point. This assignment
								// only restates that before the row is stored.
								cRow.Cells[1].Value = null;
							}
							break;
						// Plain fields like this one share a single rule: the placeholder "<None>"
						// or an empty string means the field is unmapped, so the cell is set to
						// null. A null cell is left as it is.
						case "IsActive":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ParentFullName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "CompanyName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "Salutation":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "FirstName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "MiddleName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "LastName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "BillAddr1":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "BillAddr2":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "BillAddr3":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "BillAddr4":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "BillAddr5":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "BillCity":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "BillState":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "BillPostalCode":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "BillCountry":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "BillNote":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ShipAddr1":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ShipAddr2":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ShipAddr3":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ShipAddr4":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ShipAddr5":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ShipCity":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ShipState":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ShipPostalCode":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ShipCountry":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ShipNote":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "Phone":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "AltPhone":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "Fax":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "Email":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "Contact":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "AltContact":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "CustomerTypeFullName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "TermFullName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "SalesRepFullName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						// OpenBalance gets only the placeholder cleanup. Its value is not checked
						// as a number when the mapping is saved.
						case "OpenBalance":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "OpenBalanceDate":
							// The date fields check their constant before saving. When the
							// constant is null, the column gets the usual "<None>" cleanup. The
							// outer test guarantees the column is non-null on that path.
							if (cRow.Cells[1].Value != null || cRow.Cells[2].Value != null)
							{
								if (cRow.Cells[2].Value == null)
								{
									if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
									{
										cRow.Cells[1].Value = null;
									}
								}
								else
								{
									if (cRow.Cells[2].Value.ToString() != string.Empty)
									{
										DateTime closingDateNewVal;
										// The first attempt parses with the current culture's
										// rules. A constant that parses here is kept as typed,
										// with no reformatting.
										if (DateTime.TryParse(cRow.Cells[2].Value.ToString(), out closingDateNewVal))
										{
										}
										else
										{
											bool dateCheck = false;
											try
											{
												// If the culture parse fails, the text is tried as
												// day/month/year with the invariant culture. For
												// example, a value whose first part is a day above
												// 12 can fail a month-first culture but pass here.
												DateTime dt = DateTime.ParseExact(cRow.Cells[2].Value.ToString(), "dd/MM/yyyy",
																  CultureInfo.InvariantCulture);
												dateCheck = true;
											}
											catch
											{
												dateCheck = false;
											}
											if (dateCheck)
											{
											}
											else
											{
												// The constant matches neither format. The user
												// chooses between dropping the save (Cancel) and
												// keeping the value (Ignore).
												string strmsg = "This OpenBalanceDate constant value (" + cRow.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
												DialogResult dr1 = CommonUtilities.ShowMappingMessage(strmsg, MessageBoxIcon.Warning);
												// Cancel clears both cells of this row in the grid
												// and ends the method, so nothing is saved.
												if (Convert.ToString(dr1) == "Cancel")
												{
													cRow.Cells[1].Value = null;
													cRow.Cells[2].Value = null;
													return;
												}
												// Ignore clears only the column. The unparsed
												// constant stays in cell 2 and is written to
												// ConstantMappings below.
												if (Convert.ToString(dr1) == "Ignore")
												{
													cRow.Cells[1].Value = null;
												}
											}
										}
									}
								}
							}
							break;
						case "SalesTaxCodeFullName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ItemSalesTaxFullName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "SalesTaxCountry":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ReSaleNumber":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "AccountNumber":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						// CreditLimit, like the other numeric and text fields here, is only
						// cleaned of the "<None>" placeholder. The value itself is not checked.
						case "CreditLimit":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "PreferredPaymentMethodFullName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						// The card fields follow the same placeholder rule. Only the column name
						// is stored here, never card data from the sheet.
						case "CreditCardInfoCreditCardNumber":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "CreditCardInfoExpirationMonth":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "CreditCardInfoExpirationYear":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "CreditCardInfoNameOnCard":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "CreditCardInfoCreditCardAddress":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "CreditCardInfoCreditCardPostalCode":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "JobStatus":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						// JobStartDate uses the same two-format date check as OpenBalanceDate.
						// Only the field name in the warning text differs.
						case "JobStartDate":
							if (cRow.Cells[1].Value != null || cRow.Cells[2].Value != null)
							{
								if (cRow.Cells[2].Value == null)
								{
									if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
									{
										cRow.Cells[1].Value = null;
									}
								}
								else
								{
									if (cRow.Cells[2].Value.ToString() != string.Empty)
									{
										DateTime closingDateNewVal;

										// The parsed value is discarded. The parse serves only to
										// decide whether the constant is acceptable.
										if (DateTime.TryParse(cRow.Cells[2].Value.ToString(), out closingDateNewVal))
										{
										}
										else
										{
											bool dateCheck = false;
											try
											{
												DateTime dt = DateTime.ParseExact(cRow.Cells[2].Value.ToString(), "dd/MM/yyyy",
																  CultureInfo.InvariantCulture);
												dateCheck = true;
											}
											catch
											{
												dateCheck = false;
											}
											if (dateCheck)
											{
											}
											else
											{
												string strmsg = "This JobStartDate constant value (" + cRow.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
												DialogResult dr2 = CommonUtilities.ShowMappingMessage(strmsg, MessageBoxIcon.Warning);
												if (Convert.ToString(dr2) == "Cancel")
												{
													cRow.Cells[1].Value = null;
													cRow.Cells[2].Value = null;
													// A Cancel here also ends the save after earlier
													// rows, including the Name row, have been cleaned in
													// the grid.
													return;
												}
												if (Convert.ToString(dr2) == "Ignore")
												{
													cRow.Cells[1].Value = null;
												}
											}
										}
									}
								}
							}
							break;
						// JobProjectedEndDate repeats the date-constant check with its own prompt
						// text.
						case "JobProjectedEndDate":
							if (cRow.Cells[1].Value != null || cRow.Cells[2].Value != null)
							{
								if (cRow.Cells[2].Value == null)
								{
									if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
									{
										cRow.Cells[1].Value = null;
									}
								}
								else
								{
									if (cRow.Cells[2].Value.ToString() != string.Empty)
									{
										DateTime closingDateNewVal;

										if (DateTime.TryParse(cRow.Cells[2].Value.ToString(), out closingDateNewVal))
										{
										}
										else
										{
											bool dateCheck = false;
											try
											{
												DateTime dt = DateTime.ParseExact(cRow.Cells[2].Value.ToString(), "dd/MM/yyyy",
																  CultureInfo.InvariantCulture);
												dateCheck = true;
											}
											catch
											{
												dateCheck = false;
											}
											if (dateCheck)
											{
											}
											else
											{
												string strmsg = "This JobProjectedEndDate constant value (" + cRow.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
												DialogResult dr3 = CommonUtilities.ShowMappingMessage(strmsg, MessageBoxIcon.Warning);
												if (Convert.ToString(dr3) == "Cancel")
												{
													cRow.Cells[1].Value = null;
													cRow.Cells[2].Value = null;
													return;
												}
												if (Convert.ToString(dr3) == "Ignore")
												{
													cRow.Cells[1].Value = null;
												}
											}
										}

									}
								}
							}
							break;
						// JobEndDate is the last of the four fields with date constants. Its
						// Cancel and Ignore behave like the others.
						case "JobEndDate":
							if (cRow.Cells[1].Value != null || cRow.Cells[2].Value != null)
							{
								if (cRow.Cells[2].Value == null)
								{
									if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
									{
										cRow.Cells[1].Value = null;
									}
								}
								else
								{
									if (cRow.Cells[2].Value.ToString() != string.Empty)
									{
										DateTime closingDateNewVal;

										if (DateTime.TryParse(cRow.Cells[2].Value.ToString(), out closingDateNewVal))
										{
										}
										else
										{
											bool dateCheck = false;
											try
											{
												DateTime dt = DateTime.ParseExact(cRow.Cells[2].Value.ToString(), "dd/MM/yyyy",
																  CultureInfo.InvariantCulture);
												dateCheck = true;
											}
											catch
											{
												dateCheck = false;
											}
											if (dateCheck)
											{
											}
											else
											{
												string strmsg = "This JobEndDate constant value (" + cRow.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
												DialogResult dr4 = CommonUtilities.ShowMappingMessage(strmsg, MessageBoxIcon.Warning);
												if (Convert.ToString(dr4) == "Cancel")
												{
													cRow.Cells[1].Value = null;
													cRow.Cells[2].Value = null;
													return;
												}
												if (Convert.ToString(dr4) == "Ignore")
												{
													cRow.Cells[1].Value = null;
												}
											}
										}
									}
								}
							}
							break;
						case "JobDesc":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "JobTypeFullName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "Notes":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "PriceLevelFullName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						case "ExternalGUID":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
						// CurrencyFullName is the last listed field and gets the plain placeholder
						// cleanup.
						case "CurrencyFullName":
							if (cRow.Cells[1].Value != null)
							{
								if (cRow.Cells[1].Value.ToString() == "<None>" || cRow.Cells[1].Value.ToString() == string.Empty)
								{
									cRow.Cells[1].Value = null;
								}
							}
							break;
					}
					// This rule applies to every row, listed in the switch or not: a non-empty
					// constant always wins over a column. A row with both "Amount" and "0" keeps
					// only the constant "0".
					if (cRow.Cells[2].Value != null)
					{
						if (cRow.Cells[2].Value.ToString() != string.Empty)
						{
							cRow.Cells[1].Value = null;
						}
					}
					// NameValueCollection.Set replaces any value copied from the selected mapping
					// for this field. A null column is stored as an empty string, so the key is
					// still present.
					newMap.Mappings.Set(cRow.Cells[0].Value.ToString(), (cRow.Cells[1].Value == null) ? string.Empty : cRow.Cells[1].Value.ToString());
					// Constants are stored unparsed. Date constants accepted above are kept in the
					// text form the user typed.
					newMap.ConstantMappings.Set(cRow.Cells[0].Value.ToString(), (cRow.Cells[2].Value == null) ? string.Empty : cRow.Cells[2].Value.ToString());
					// A function cell holding "<None>" counts as no function and is stored as an
					// empty string.
					newMap.FunctionMappings.Set(cRow.Cells[0].Value.ToString(), (cRow.Cells[3].Value == null || cRow.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : cRow.Cells[3].Value.ToString());
					// Only null cells count as empty here. A constant cell holding an empty string
					// still adds a '1'. The function cell never affects the flag.
					if (cRow.Cells[1].Value == null && cRow.Cells[2].Value == null)
					{
						strFlag = strFlag + "0";
					}
					else
					{
						strFlag = strFlag + "1";
					}
				}

				// At least one row must keep a column or a constant. If every row adds '0',
				// information MSG035 is shown and nothing is saved.
				if (strFlag.Contains("1"))
				{
					// In New mode, the name box must not be blank.
					if (m_Mode == MappingMode.New && textBoxMappingName.Text.Trim() == string.Empty)
					{
						MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG017"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					else
					{
						// The new name is compared against the existing names after trimming and
						// lowercasing. "Cust Map " and "cust map" count as the same name.
						if (MappingsList != null)
						{
							for (int i = 0; i < MappingsList.Length; i++)
							{
								// A null entry marks the end of the filled part of MappingsList.
								// Names after it are never compared.
								if (MappingsList[i] == null)
								{
									break;
								}
								else
								{
									if (MappingsList[i].ToString().ToLower().Trim() == mappingName.ToLower().Trim())
									{
										// Warning MSG026 rejects the duplicate name. The grid
										// stays cleaned, but no mapping is written.
										MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG026"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
										return;
									}
								}
							}
						}
					}

					// The import type is taken from the current selection at save time, not copied
					// from the source mapping.
					newMap.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
					newMap.Save();
					// The flag field is set only after Save has been called. The new name is then
					// added to the combo so it can be selected without reloading.
					flag = true;
					comboBoxMappingNames.Items.Add(newMap.Name);
					// MSG007 is a format string, and the new mapping's name is inserted into it.
					MessageBox.Show(string.Format(MessageCodes.GetValue("Weltevia Axis MSG007"), newMap.Name), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					// Information MSG035 is the only outcome when every row ended up with neither
					// a column nor a constant.
					MessageBox.Show(MessageCodes.GetValue("Weltevia Axis MSG035"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}
	}
}

#pragma warning restore 1591
