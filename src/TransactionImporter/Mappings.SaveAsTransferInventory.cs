/*
 * Saves the column, constant and function choices in the mapping grid for an inventory-transfer
 * import, either into the mapping already selected (edit mode) or into a new named mapping (new
 * mode). Both branches walk every grid row, tidy each field's cells through a per-field switch,
 * and write the row into the mapping's three tables keyed by the field name in cell 0. Some
 * required fields raise a Cancel/Ignore prompt, and the m_…Index fields remember an Ignore answer
 * so later saves skip that prompt. The mapping is saved only when at least one row keeps a column
 * or constant. The dialog then closes with OK.
 */
using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using BriveVel;


namespace TransactionImporter
{
   public partial class  Mappings : Form
    {

		/// <summary>
		/// Returns early, leaving the dialog open, on the first selection error, column mismatch,
		/// Cancel answer, empty or duplicate name, or fully empty mapping. The grid is read by
		/// position: cell 0 is the field name, cell 1 the source column, cell 2 a constant and cell
		/// 3 a function.
		/// </summary>
		protected void SaveAsTransferInventory()
		{
			// Gets one character per grid row: "1" if the row still holds a column or constant
			// after tidying, "0" if not. With three rows where only the second is mapped it
			// becomes "010". Only the presence of a "1" is tested later.
			string text = string.Empty;
			// Outside new mode, the first entry of the mapping-name combo is rejected with a
			// warning instead of being edited.
			if (m_Mode != MappingMode.New && comboBoxMappingNames.SelectedIndex == 0)
			{
				MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex TIMSG006"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			else
			{
				if (m_Mode != MappingMode.New)
				{
					// When no mapping is selected, the whole save block is skipped and the dialog
					// still closes with OK without saving anything.
					BriveVel.UserMappings selectedMapping = CommonUtilities.GetInstance().SelectedMapping;
					if (selectedMapping != null)
					{
						GetInstance();
						// Every non-empty column name chosen in the grid must exist on the test
						// sheet. Empty entries count as matching, so unmapped fields never block
						// the check. When columnNames is null the check is skipped.
						Collection<string> columnNames = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);
						bool columnsMatch = false;
						if (columnNames != null && selectedMapping != null)
						{
							for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
							{
								// Evaluates GridColumn(i) for row i. An empty result counts as a
								// match, and any other value must be one of the sheet's column
								// names. The loop breaks on the first miss, so columnsMatch
								// reports that row.
								columnsMatch = ((!(GridColumn(i) != string.Empty)) ? true : columnNames.Contains(GridColumn(i)));
								if (!columnsMatch)
								{
									break;
								}
							}
							if (!columnsMatch)
							{
								MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG028"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								return;
							}
						}
						// Each row must have a field name in cell 0, because it is converted with
						// ToString before the switch and again as the key of every Set call.
						foreach (DataGridViewRow row in dataGridViewMapping.Rows)
						{
							switch (row.Cells[0].Value.ToString())
							{
							case "TxnDate":
							{
								// A TxnDate row with neither a column nor a constant is left
								// unmapped without any prompt.
								if (row.Cells[1].Value == null && row.Cells[2].Value == null)
								{
									break;
								}
								if (row.Cells[2].Value == null)
								{
									// A "<None>" or blank column choice is turned into null, so it
									// is saved as an empty mapping and counts as "0" in text.
									if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
									{
										row.Cells[1].Value = null;
									}
									break;
								}
								if (!(row.Cells[2].Value.ToString() != string.Empty))
								{
									break;
								}
								DateTime txnDate;
								// The constant is accepted first with the current culture's date
								// parsing. If that fails, it is tried as exact dd/MM/yyyy in the
								// invariant culture, so a day-first value is accepted even where
								// the current culture would reject it.
								if (DateTime.TryParse(row.Cells[2].Value.ToString(), out txnDate))
								{
									break;
								}
								if (DateTime.TryParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out txnDate))
								{
									break;
								}
								string dateMessage = "This TxnDate constant value (" + row.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
								// Only the returned answer's string form is compared. Cancel
								// aborts the whole save, Ignore drops the column but keeps the
								// constant, and any other answer leaves both cells as they are.
								object dateAnswer = CommonUtilities.ShowMappingMessage(dateMessage, MessageBoxIcon.Exclamation);
								if (Convert.ToString(dateAnswer) == "Cancel")
								{
									// Both cells are cleared before returning, so the bad constant
									// is gone from the grid when the dialog reopens for
									// correction. In edit mode, rows handled before this point are
									// already written into selectedMapping in memory, but Save is
									// not called.
									row.Cells[1].Value = null;
									row.Cells[2].Value = null;
									return;
								}
								if (Convert.ToString(dateAnswer) == "Ignore")
								{
									row.Cells[1].Value = null;
								}
								break;
							}
							case "RefNumber":
								// The optional text fields only turn a "<None>" or blank column
								// into null. A null column is simply left null.
								if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
								{
									row.Cells[1].Value = null;
								}
								break;
							case "FromInventorySiteRefFullName":
							{
								// Neither a column nor a constant is chosen. The prompt appears
								// only while m_FromInventorySiteRefNameIndex is 0. Once it is 1,
								// from an earlier Ignore, the row is cleared silently.
								if (row.Cells[1].Value == null && row.Cells[2].Value == null)
								{
									if (m_FromInventorySiteRefNameIndex == 0)
									{
										string message = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
										object obj = CommonUtilities.ShowMappingMessage(message, MessageBoxIcon.Exclamation);
										// Cancel keeps the index at 0 so the prompt returns on the
										// next save. It then aborts this save.
										if (Convert.ToString(obj) == "Cancel")
										{
											m_FromInventorySiteRefNameIndex = 0;
											row.Cells[1].Value = null;
											return;
										}
										else
										{
											if (Convert.ToString(obj) == "Ignore")
											{
												// Ignore sets the index to 1, which suppresses this
												// prompt on every later save of the form. An answer
												// that is neither Cancel nor Ignore only clears the
												// column and leaves the index unchanged.
												m_FromInventorySiteRefNameIndex = 1;
												row.Cells[1].Value = null;
												break;
											}
											row.Cells[1].Value = null;
											break;
										}
									}
									else
									{
										row.Cells[1].Value = null;
									}
								}
								else if (row.Cells[2].Value == null)
								{
									// Cell 2 is null and cell 1 is not, so ToString is safe here.
									// The column is cleared for "<None>" or blank whatever the
									// prompt answer is, unless the answer is Cancel.
									if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
									{
										if (m_FromInventorySiteRefNameIndex == 0)
										{
											string noneMessage = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
											object noneAnswer = CommonUtilities.ShowMappingMessage(noneMessage, MessageBoxIcon.Exclamation);
											if (Convert.ToString(noneAnswer) == "Cancel")
											{
												m_FromInventorySiteRefNameIndex = 0;
												row.Cells[1].Value = null;
												return;
											}
											if (Convert.ToString(noneAnswer) == "Ignore")
											{
												m_FromInventorySiteRefNameIndex = 1;
											}
										}
										row.Cells[1].Value = null;
									}
								}
								else
								{
									// A non-empty constant overrides the column. With column
									// "Site" and constant "Main", cell 1 is cleared and only
									// "Main" is stored as a constant.
									if (row.Cells[2].Value == null || !(row.Cells[2].Value.ToString() != string.Empty))
									{
										break;
									}
									row.Cells[1].Value = null;
								}
								break;
							}
							case "ToInventorySiteRefFullName":
							{
								// Same checks as the from-site row, tracked by
								// m_ToInventorySiteRefNameIndex. Ignoring one site prompt does not
								// silence the other.
								if (row.Cells[1].Value == null && row.Cells[2].Value == null)
								{
									if (m_ToInventorySiteRefNameIndex == 0)
									{
										string message2 = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
										object obj2 = CommonUtilities.ShowMappingMessage(message2, MessageBoxIcon.Exclamation);
										if (Convert.ToString(obj2) == "Cancel")
										{
											m_ToInventorySiteRefNameIndex = 0;
											row.Cells[1].Value = null;
											return;
										}
										else
										{
											if (Convert.ToString(obj2) == "Ignore")
											{
												m_ToInventorySiteRefNameIndex = 1;
												row.Cells[1].Value = null;
												break;
											}
											row.Cells[1].Value = null;
											break;
										}
									}
									else
									{
										row.Cells[1].Value = null;
									}
								}
								else if (row.Cells[2].Value == null)
								{
									if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
									{
										if (m_ToInventorySiteRefNameIndex == 0)
										{
											string noneMessage2 = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
											object noneAnswer2 = CommonUtilities.ShowMappingMessage(noneMessage2, MessageBoxIcon.Exclamation);
											if (Convert.ToString(noneAnswer2) == "Cancel")
											{
												m_ToInventorySiteRefNameIndex = 0;
												row.Cells[1].Value = null;
												return;
											}
											if (Convert.ToString(noneAnswer2) == "Ignore")
											{
												m_ToInventorySiteRefNameIndex = 1;
											}
										}
										row.Cells[1].Value = null;
									}
								}
								else
								{
									if (row.Cells[2].Value == null || !(row.Cells[2].Value.ToString() != string.Empty))
									{
										break;
									}
									row.Cells[1].Value = null;
								}
								break;
							}
							case "Memo":
								if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
								{
									row.Cells[1].Value = null;
								}
								break;
							case "ExternalGUID":
								if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
								{
									row.Cells[1].Value = null;
								}
								break;
							case "ItemRefFullName":
							{
								// The item field follows the same prompt rules, with
								// m_ItemNameIndex. That index is also used by the item row in new
								// mode, so Ignore in either mode silences both.
								if (row.Cells[1].Value == null && row.Cells[2].Value == null)
								{
									if (m_ItemNameIndex == 0)
									{
										string message3 = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
										object obj3 = CommonUtilities.ShowMappingMessage(message3, MessageBoxIcon.Exclamation);
										if (Convert.ToString(obj3) == "Cancel")
										{
											m_ItemNameIndex = 0;
											row.Cells[1].Value = null;
											return;
										}
										else
										{
											if (Convert.ToString(obj3) == "Ignore")
											{
												m_ItemNameIndex = 1;
												row.Cells[1].Value = null;
												break;
											}
											row.Cells[1].Value = null;
											break;
										}
									}
									else
									{
										row.Cells[1].Value = null;
									}
								}
								else if (row.Cells[2].Value == null)
								{
									if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
									{
										if (m_ItemNameIndex == 0)
										{
											string noneMessage3 = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
											object noneAnswer3 = CommonUtilities.ShowMappingMessage(noneMessage3, MessageBoxIcon.Exclamation);
											if (Convert.ToString(noneAnswer3) == "Cancel")
											{
												m_ItemNameIndex = 0;
												row.Cells[1].Value = null;
												return;
											}
											if (Convert.ToString(noneAnswer3) == "Ignore")
											{
												m_ItemNameIndex = 1;
											}
										}
										row.Cells[1].Value = null;
									}
								}
								else
								{
									if (row.Cells[2].Value == null || !(row.Cells[2].Value.ToString() != string.Empty))
									{
										break;
									}
									row.Cells[1].Value = null;
								}
								break;
							}
							case "QuantityToTransfer":
								if (row.Cells[1].Value != null && (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty))
								{
									row.Cells[1].Value = null;
								}
								break;
							}
							// Applies to every field, including those outside the switch. Any
							// non-empty constant makes the row constant-only before it is stored.
							if (row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty)
							{
								row.Cells[1].Value = null;
							}
							// A null column is stored as an empty string, so the mapping always
							// gets an entry for every grid row, including unmapped ones.
							selectedMapping.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
							selectedMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());
							// The "<None>" function choice is stored as an empty string, just like
							// a missing one.
							selectedMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());
							// Tests the cells for null only. A constant cell holding an empty
							// string is non-null and so still counts as "1".
							if (row.Cells[1].Value != null || row.Cells[2].Value != null)
							{
								text += "1";
							}
							else
							{
								text += "0";
							}
						}
						// If every row ended as "0", the save is refused with MSG035 and the
						// dialog stays open.
						if (text.Contains("1"))
						{
							selectedMapping.Save();
							// Records that a save happened in the form's flag field before the
							// name is added to the combo list.
							flag = true;
							// Adds the trimmed name from the text box to the combo list. In edit
							// mode this happens even though the mapping already existed under its
							// selected name.
							comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimStart().TrimEnd());
							MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("ZaldaBex MSG007"), selectedMapping.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						else
						{
							MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG035"), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}
					}
					base.DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					// New mode builds a fresh mapping named from the trimmed text box, tagged with
					// the current import type. Unlike edit mode, it skips the sheet column check.
					UserMappings userMappings = new UserMappings();
					if (userMappings != null)
					{
						userMappings.Name = textBoxMappingName.Text.Trim().TrimStart().TrimEnd();
						userMappings.ImType = CommonUtilities.GetInstance().SelectedImportType.ToString();
						// The mapping type is taken from the form's ConnectedSoft member.
						userMappings.MappingType = ConnectedSoft;
						foreach (DataGridViewRow row2 in dataGridViewMapping.Rows)
						{
							switch (row2.Cells[0].Value.ToString())
							{
							case "TxnDate":
							{
								if (row2.Cells[1].Value == null && row2.Cells[2].Value == null)
								{
									break;
								}
								if (row2.Cells[2].Value == null)
								{
									if (row2.Cells[1].Value.ToString() == "<None>" || row2.Cells[1].Value.ToString() == string.Empty)
									{
										row2.Cells[1].Value = null;
									}
									break;
								}
								if (!(row2.Cells[2].Value.ToString() != string.Empty))
								{
									break;
								}
								DateTime txnDate2;
								if (DateTime.TryParse(row2.Cells[2].Value.ToString(), out txnDate2))
								{
									break;
								}
								if (DateTime.TryParseExact(row2.Cells[2].Value.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out txnDate2))
								{
									break;
								}
								string dateMessage2 = "This TxnDate constant value (" + row2.Cells[2].Value + ") is not valid for this mapping.If you press cancel this record will not be added to QuickBooks.If Ignore it will proceed.";
								object dateAnswer2 = CommonUtilities.ShowMappingMessage(dateMessage2, MessageBoxIcon.Exclamation);
								if (Convert.ToString(dateAnswer2) == "Cancel")
								{
									row2.Cells[1].Value = null;
									row2.Cells[2].Value = null;
									return;
								}
								if (Convert.ToString(dateAnswer2) == "Ignore")
								{
									row2.Cells[1].Value = null;
								}
								break;
							}
							// In new mode RefNumber is a prompted field, using m_RefNumIndex with
							// the same Cancel/Ignore rules as the item field. In edit mode it is
							// only tidied.
							case "RefNumber":
							{
								if (row2.Cells[1].Value == null && row2.Cells[2].Value == null)
								{
									if (m_RefNumIndex == 0)
									{
										string message4 = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
										object obj4 = CommonUtilities.ShowMappingMessage(message4, MessageBoxIcon.Exclamation);
										if (Convert.ToString(obj4) == "Cancel")
										{
											m_RefNumIndex = 0;
											row2.Cells[1].Value = null;
											return;
										}
										else
										{
											if (Convert.ToString(obj4) == "Ignore")
											{
												m_RefNumIndex = 1;
												row2.Cells[1].Value = null;
												break;
											}
											row2.Cells[1].Value = null;
											break;
										}
									}
									else
									{
										row2.Cells[1].Value = null;
									}
								}
								else if (row2.Cells[2].Value == null)
								{
									if (row2.Cells[1].Value.ToString() == "<None>" || row2.Cells[1].Value.ToString() == string.Empty)
									{
										if (m_RefNumIndex == 0)
										{
											string noneMessage4 = "This ref number mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
											object noneAnswer4 = CommonUtilities.ShowMappingMessage(noneMessage4, MessageBoxIcon.Exclamation);
											if (Convert.ToString(noneAnswer4) == "Cancel")
											{
												m_RefNumIndex = 0;
												row2.Cells[1].Value = null;
												return;
											}
											if (Convert.ToString(noneAnswer4) == "Ignore")
											{
												m_RefNumIndex = 1;
											}
										}
										row2.Cells[1].Value = null;
									}
								}
								else
								{
									if (row2.Cells[2].Value == null || !(row2.Cells[2].Value.ToString() != string.Empty))
									{
										break;
									}
									row2.Cells[1].Value = null;
								}
								break;
							}
							// In new mode the two site fields are only tidied and never prompted,
							// the reverse of edit mode.
							case "FromInventorySiteRefFullName":
								if (row2.Cells[1].Value != null && (row2.Cells[1].Value.ToString() == "<None>" || row2.Cells[1].Value.ToString() == string.Empty))
								{
									row2.Cells[1].Value = null;
								}
								break;
							case "ToInventorySiteRefFullName":
								if (row2.Cells[1].Value != null && (row2.Cells[1].Value.ToString() == "<None>" || row2.Cells[1].Value.ToString() == string.Empty))
								{
									row2.Cells[1].Value = null;
								}
								break;
							case "Memo":
								if (row2.Cells[1].Value != null && (row2.Cells[1].Value.ToString() == "<None>" || row2.Cells[1].Value.ToString() == string.Empty))
								{
									row2.Cells[1].Value = null;
								}
								break;
							case "ExternalGUID":
								if (row2.Cells[1].Value != null && (row2.Cells[1].Value.ToString() == "<None>" || row2.Cells[1].Value.ToString() == string.Empty))
								{
									row2.Cells[1].Value = null;
								}
								break;
							case "ItemRefFullName":
							{
								if (row2.Cells[1].Value == null && row2.Cells[2].Value == null)
								{
									if (m_ItemNameIndex == 0)
									{
										string message5 = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
										object obj5 = CommonUtilities.ShowMappingMessage(message5, MessageBoxIcon.Exclamation);
										if (Convert.ToString(obj5) == "Cancel")
										{
											m_ItemNameIndex = 0;
											row2.Cells[1].Value = null;
											return;
										}
										else
										{
											if (Convert.ToString(obj5) == "Ignore")
											{
												m_ItemNameIndex = 1;
												row2.Cells[1].Value = null;
												break;
											}
											row2.Cells[1].Value = null;
											break;
										}
									}
									else
									{
										row2.Cells[1].Value = null;
									}
								}
								else if (row2.Cells[2].Value == null)
								{
									if (row2.Cells[1].Value.ToString() == "<None>" || row2.Cells[1].Value.ToString() == string.Empty)
									{
										if (m_ItemNameIndex == 0)
										{
											string noneMessage5 = "This item name mapping can not left blank or None.If you click Ignore it will proceed without adding this field in mapping.";
											object noneAnswer5 = CommonUtilities.ShowMappingMessage(noneMessage5, MessageBoxIcon.Exclamation);
											if (Convert.ToString(noneAnswer5) == "Cancel")
											{
												m_ItemNameIndex = 0;
												row2.Cells[1].Value = null;
												return;
											}
											if (Convert.ToString(noneAnswer5) == "Ignore")
											{
												m_ItemNameIndex = 1;
											}
										}
										row2.Cells[1].Value = null;
									}
								}
								else
								{
									if (row2.Cells[2].Value == null || !(row2.Cells[2].Value.ToString() != string.Empty))
									{
										break;
									}
									row2.Cells[1].Value = null;
								}
								break;
							}
							case "QuantityToTransfer":
								if (row2.Cells[1].Value != null && (row2.Cells[1].Value.ToString() == "<None>" || row2.Cells[1].Value.ToString() == string.Empty))
								{
									row2.Cells[1].Value = null;
								}
								break;
							}
							// As in edit mode, a non-empty constant wins and the column is cleared
							// before the row is stored.
							if (row2.Cells[2].Value != null && row2.Cells[2].Value.ToString() != string.Empty)
							{
								row2.Cells[1].Value = null;
							}
							userMappings.Mappings.Set(row2.Cells[0].Value.ToString(), (row2.Cells[1].Value == null) ? string.Empty : row2.Cells[1].Value.ToString());
							userMappings.ConstantMappings.Set(row2.Cells[0].Value.ToString(), (row2.Cells[2].Value == null) ? string.Empty : row2.Cells[2].Value.ToString());
							userMappings.FunctionMappings.Set(row2.Cells[0].Value.ToString(), (row2.Cells[3].Value == null || row2.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row2.Cells[3].Value.ToString());
							if (row2.Cells[1].Value != null || row2.Cells[2].Value != null)
							{
								text += "1";
							}
							else
							{
								text += "0";
							}
						}
						// The empty-mapping check runs before the name checks. A mapping with no
						// columns gets MSG035 even when its name is also blank.
						if (text.Contains("1"))
						{
							// The new mapping becomes the shared selection before the name is
							// validated. It therefore stays selected even when an empty or
							// duplicate name makes this save return.
							CommonUtilities.GetInstance().SelectedMapping = userMappings;
							if (textBoxMappingName.Text.Trim() == string.Empty)
							{
								MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG017"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								textBoxMappingName.Focus();
								return;
							}
							else
							{
								if (MappingsList != null)
								{
									// Scans the existing names until the first null entry. Entries
									// after a null are not compared.
									for (int j = 0; j < MappingsList.Length; j++)
									{
										if (MappingsList[j] == null)
										{
											break;
										}
										// The comparison ignores case and surrounding spaces. An
										// existing " Stock " matches a typed "stock", so the save
										// is refused with MSG026.
										if (MappingsList[j].ToString().ToLower().Trim().TrimEnd()
                                            .TrimStart() == textBoxMappingName.Text.ToLower().Trim()
                                            .TrimEnd()
                                            .TrimStart())
										{
											MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG026"), "ZaldaBex", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
											return;
										}
									}
								}
								// Saving, setting flag and adding the name to the combo happen
								// only after both name checks pass.
								userMappings.Save();
								flag = true;
								comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim().TrimStart().TrimEnd());
								MessageBox.Show(string.Format(BriveVel.MessageCodes.GetValue("ZaldaBex MSG007"), userMappings.Name), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							}
						}
						else
						{
							MessageBox.Show(BriveVel.MessageCodes.GetValue("ZaldaBex MSG035"), BriveVel.MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							return;
						}
					}
					// Reached after a successful save, or when the fresh mapping object is null.
					// Closing with OK tells the caller the dialog finished.
					DialogResult = DialogResult.OK;
					Close();
				}
			}
		}
	}
}
