/*
 * Saves the MYOB order field mapping edited in the form's grid, either into the mapping already
 * held in CommonUtilities.SelectedMapping or into a new UserMappings object. Each grid row carries
 * a field name in cell 0, a sheet column choice in cell 1, a constant in cell 2 and a function
 * choice in cell 3. A per-field switch tidies the column choice, checks constant lengths and date
 * constants, and may ask the user through CommonUtilities.ShowMappingMessage. Each row is then
 * written into the mapping's Mappings, ConstantMappings and FunctionMappings, and a '0' or '1' is
 * added to a tally string that decides whether Save runs. Any early return leaves the form open,
 * while a completed save closes it with DialogResult.OK; m_CustomerNameIndex keeps the user's
 * Ignore answer for a blank ItemNumber between calls.
 */
#region Namespaces

using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Forms;
using BriveVel;

#endregion

namespace TransactionImporter
{
    public partial class Mappings : Form
    {
        #region "Methods"

        /// <summary>
        /// Both branches walk the grid rows in order and give up at the first Cancel answer, so
        /// rows before the cancelled one have already been passed to the mapping object's Set calls
        /// in memory while Save is never called. The grid cells themselves are edited in place as
        /// the walk goes, so a cancelled run leaves the grid partly tidied for the user to correct
        /// and retry.
        /// </summary>
        protected void SaveMYOBOrderMapping()
        {
            // Check any pre existing mapping selected or not.

            string mappingValidation = string.Empty;
            // Any mode other than New edits the mapping already held in CommonUtilities, so a real
            // entry must be chosen in the combo box before anything else happens.
            if (m_Mode != MappingMode.New)
            {
                // Index 0 is refused: with it selected the method shows TIMSG006 and returns
                // before any grid cell or mapping object is touched, and the form stays open.
                if (comboBoxMappingNames.SelectedIndex == 0)
                {
                    // The caption is passed as literal text here while the save messages further
                    // down take their caption from MessageCodes.
                    MessageBox.Show(MessageCodes.GetValue("Zed Axis TIMSG006"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Same mode test as above; reaching the body means a combo entry other than index 0 is
            // selected.
            if (m_Mode != MappingMode.New)
            {
                // The grid is written straight into this shared object. If it is null the whole
                // edit branch is skipped, nothing is saved, and control still falls through to set
                // DialogResult.OK and close the form.
                UserMappings selectedMappingObject = CommonUtilities.GetInstance().SelectedMapping;

                if (selectedMappingObject != null)
                {
                    // Its return value is discarded; the call is made before the sheet's column
                    // names are read below.
                    GetInstance();
                    // Column names come from the sheet named by TestSheetName. They are compared
                    // with the columns chosen in the grid.
                    Collection<string> listofcolumns = ExcellUtility.GetInstance().GetColumnNames(TestSheetName);

                    // Check Mapping which are not in excell sheet.

                    if (listofcolumns != null && selectedMappingObject != null)
                    {
                        // Starts false, so an empty grid leaves it false: with zero rows the loop
                        // body never runs, and the method shows MSG028 and returns without saving
                        // anything.
                        Boolean flagResult = false;
                        // Every non-empty column name chosen in the grid must appear in
                        // the sheet's column list. Empty entries count as present. The loop stops
                        // at the first missing name.
                        for (int i = 0; i < dataGridViewMapping.Rows.Count; i++)
                        {
                            // GridColumn(i) supplies the column name chosen for row i; an empty
                            // result means the row picks no sheet column and so cannot be missing
                            // from the sheet.
                            if (GridColumn(i) != string.Empty)
                            {
                                // Collection<string>.Contains uses the default string equality, an
                                // exact case-sensitive match, so a chosen name that differs from
                                // the sheet's header only in letter case counts as missing.
                                flagResult = listofcolumns.Contains(GridColumn(i));
                            }
                            else
                            {
                                flagResult = true;
                            }
                            if (flagResult == false)
                            {
                                // Leaving at once keeps flagResult false; without the break a
                                // later present or empty row would overwrite it with true and the
                                // missing name would go unreported.
                                break;
                            }
                        }
                        // False here means either the loop broke on a missing name or the grid had
                        // no rows; the mapping object has not been changed in either case.
                        if (flagResult == false)
                        {
                            // MSG028 is shown as a warning and the method returns, so the user can
                            // fix the column choices and press save again.
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG028"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // Rows are handled in grid order. A Cancel answer in any prompt returns from
                    // inside this loop, after earlier rows have already been Set on
                    // selectedMappingObject, and skips both the tally test and Save.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // Cell 0 holds the field name that picks the case and later becomes the
                        // key in all three mapping collections. A row whose name matches no case
                        // passes through the switch with cell 1 as it was and only gets the common
                        // handling after the switch.
                        switch (row.Cells[0].Value.ToString())
                        {
                            // Plain text field: a dropdown choice of "<None>" or empty text
                            // becomes null, so the row is stored with an empty column mapping and
                            // counts as '0' unless a constant is present.
                            case "CoLastName":
                                // The null test guards the ToString calls just below; a row whose
                                // column cell was never filled stays null and needs no change.
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Same tidy-up as CoLastName; any text other than "<None>" or "" is
                            // kept as the column name, including text made only of spaces.
                            case "FirstName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // AddressLine1 to AddressLine4 share the plain handling; none of them
                            // has a length check on its constant, unlike the phone and fax fields
                            // below.
                            case "AddressLine1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Second address line, handled like the first: only cell 1 is tidied,
                            // and a constant in cell 2 is taken as typed.
                            case "AddressLine2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Third address line; a constant here still wins over the column
                            // through the common step after the switch.
                            case "AddressLine3":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Fourth address line, last of the address group, with the same
                            // blank-to-null tidy-up.
                            case "AddressLine4":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Phone fields tidy cell 1 and then check the constant in cell 2
                            // against a 21-character limit before the row is stored.
                            case "Phone1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // Fires only for a non-empty constant longer than 21 characters: a
                                // 22-character value prompts, a 21-character value passes
                                // silently, and a null constant is never measured because the null
                                // test comes first.
                                if (((row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty) && ((row.Cells[2].Value.ToString().Length > 21)) && row.Cells[2].Value.ToString() != string.Empty))
                                {
                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                    // The message quotes the constant itself so the user can see
                                    // which value is too long.
                                    string msg = "This Phone1 constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                    // ShowMappingMessage returns the user's DialogResult. Only the
                                    // names "Cancel" and "Ignore", obtained through
                                    // Convert.ToString on the enum value, are acted on; any other
                                    // result leaves both cells as they were and the row goes on to
                                    // the common step.
                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                    // Cancel clears both the column choice and the constant in the
                                    // grid and leaves the method, so nothing is saved and the form
                                    // stays open with this row emptied.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    // Ignore keeps the long constant and drops the column choice;
                                    // the common step after the switch would drop the column
                                    // anyway because cell 2 is non-empty.
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Phone2 uses the same 21-character limit and the same Cancel and
                            // Ignore handling as Phone1.
                            case "Phone2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // Same length test as for Phone1: more than 21 characters in the
                                // constant triggers the prompt.
                                if (((row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty) && ((row.Cells[2].Value.ToString().Length > 21)) && row.Cells[2].Value.ToString() != string.Empty))
                                {
                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                    string msg = "This Phone2 constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                    // Cancel blanks this row's cells and ends the save attempt
                                    // with nothing written to storage.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Phone3, the last phone field, again with the 21-character constant
                            // limit.
                            case "Phone3":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // A 30-character constant here, for example, prompts; a
                                // 10-character one goes straight through to the common step.
                                if (((row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty) && ((row.Cells[2].Value.ToString().Length > 21)) && row.Cells[2].Value.ToString() != string.Empty))
                                {
                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                    string msg = "This Phone3 constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                    // Cancel on Phone3 returns after earlier rows such as Phone1
                                    // and Phone2 have already been set on the mapping object.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Fax is checked like the phone fields, with the same 21-character
                            // constant limit.
                            case "Fax":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // Length is counted on the constant's ToString text, so any spaces
                                // or punctuation typed into it count toward the 21 characters.
                                if (((row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty) && ((row.Cells[2].Value.ToString().Length > 21)) && row.Cells[2].Value.ToString() != string.Empty))
                                {
                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                    string msg = "This Fax constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                    // As with the phones, Cancel clears both cells and stops the
                                    // whole save.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Email tidies cell 1 like the other text fields but allows a much
                            // longer constant than the phone fields.
                            case "Email":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }

                                // Email allows constants up to 255 characters; a constant of 256
                                // or more characters brings up the prompt.
                                if (((row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty) && ((row.Cells[2].Value.ToString().Length > 255)) && row.Cells[2].Value.ToString() != string.Empty))
                                {
                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                    string msg = "This Email constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                    // Cancel on an over-long Email constant clears both cells and
                                    // returns without saving.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    // Ignore keeps the long Email constant and stores it as it is,
                                    // with the column choice removed.
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // Inclusive only gets the blank-to-null tidy-up; any constant is
                            // stored unchecked.
                            case "Inclusive":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // InvoiceNumber gets the plain handling; its constant is not checked
                            // for length or format.
                            case "InvoiceNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Date fields check a non-empty constant in cell 2 as a date, first
                            // with culture-aware DateTime.TryParse and then with the exact
                            // "dd/MM/yyyy" pattern in the invariant culture; text that passes
                            // either test is accepted.
                            case "SaleDate":
                                // This branch runs when both a column choice and a constant are
                                // present. Cell 1 is not tidied here, and the common step after
                                // the switch clears it only if the constant is non-empty.
                                if (row.Cells[1].Value != null && row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        // An empty constant skips the date check altogether, so no
                                        // prompt is shown for it.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime datestring = new DateTime();
                                            // TryParse uses the current culture, so a value it
                                            // accepts is kept without prompting; only text it
                                            // rejects goes on to the exact-format attempt.
                                            if (!DateTime.TryParse(Convert.ToString(row.Cells[2].Value), out datestring))
                                            {
                                                bool result1 = false;
                                                try
                                                {
                                                    // ParseExact throws on any mismatch, which the catch
                                                    // below turns into result1 = false. The parsed value
                                                    // itself is discarded; only whether parsing
                                                    // succeeded matters.
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                        CultureInfo.InvariantCulture);
                                                    result1 = true;
                                                }
                                                catch
                                                {
                                                    // Any exception from ParseExact lands here; text
                                                    // such as "soon" fails both parses and leads to the
                                                    // prompt.
                                                    result1 = false;
                                                }
                                                // Reached only when neither parse accepted the
                                                // constant.
                                                if (!result1)
                                                {
                                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                    // The message names SaleDate and quotes the rejected
                                                    // constant.
                                                    string msg = "This SaleDate constant value (" + row.Cells[2].Value +
                                                                 ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                                    // Same Cancel and Ignore contract as the length
                                                    // prompts; other results leave both cells as they
                                                    // were.
                                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                    // Cancel clears both cells and returns, so no part
                                                    // of the mapping is saved.
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    // Ignore keeps the unparsed constant and removes the
                                                    // column choice; the constant is stored as typed.
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Else branch: at least one of the two cells is null. With
                                    // both null there is nothing to check, the switch is left, and
                                    // the row is later tallied as '0'.
                                    if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                    {
                                        break;
                                    }
                                    // Only the column is set: "<None>" or empty text becomes null,
                                    // as for the plain fields.
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // Only the constant is set: the same two-step date check
                                        // as above runs, but only when the constant is non-empty.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime datestring = new DateTime();
                                            // A value the current culture accepts passes here and
                                            // is stored unchanged.
                                            if (!DateTime.TryParse(Convert.ToString(row.Cells[2].Value), out datestring))
                                            {
                                                bool result1 = false;
                                                try
                                                {
                                                    // Exact fallback pattern: two-digit day, two-digit
                                                    // month and four-digit year separated by slashes,
                                                    // read with the invariant culture.
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                        CultureInfo.InvariantCulture);
                                                    result1 = true;
                                                }
                                                catch
                                                {
                                                    result1 = false;
                                                }
                                                // Both parses failed, so the user is asked whether
                                                // to cancel the save or keep the value.
                                                if (!result1)
                                                {
                                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                    string msg = "This SaleDate constant value (" + row.Cells[2].Value +
                                                                 ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                    // Cancel clears the row and returns before any later
                                                    // rows are seen.
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // CustomersNumber gets only the blank-to-null tidy-up.
                            case "CustomersNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ShipVia gets only the blank-to-null tidy-up; a constant is taken as
                            // typed.
                            case "ShipVia":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ItemNumber is the one field that prompts when left unmapped.
                            // m_CustomerNameIndex 0 means the user has not yet chosen Ignore;
                            // after Ignore it becomes 1 and later blank ItemNumber rows, in this
                            // call or in later calls, are cleared without asking.
                            case "ItemNumber":
                                // Entered when either cell holds something; the inner tests decide
                                // between a constant, a real column choice and a blank one.
                                if (((row.Cells[1].Value != null) || (row.Cells[2].Value != null)))
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        // A non-empty constant wins: the column choice is cleared
                                        // at once and no prompt is shown.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // No constant: a "<None>" or empty column counts as a
                                        // blank ItemNumber.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            // The prompt appears only while the flag is 0, so a
                                            // user who has already pressed Ignore is not asked
                                            // again.
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                // Unlike the other prompts, this message is not
                                                // built from a cell value.
                                                string msg = "This ItemNumber mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                                MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    // Cancel leaves the flag at 0 so the next save asks
                                                    // again, clears the column choice and returns
                                                    // without saving.
                                                    m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore sets the flag to 1, so the question is not
                                                    // repeated, and lets the save go on with an empty
                                                    // ItemNumber mapping.
                                                    m_CustomerNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }

                                            // Runs whether or not the prompt was shown, so a blank
                                            // ItemNumber column always ends as null here and the
                                            // row tallies '0' unless a constant is present.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Both cells null: the same prompt as for a blank column is
                                    // shown when the flag is 0.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string msg = "This ItemNumber mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                        MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                        DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            // Cancel in the both-null case also keeps the flag at
                                            // 0 and leaves the method.
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            // Ignore records that the user accepted a blank
                                            // ItemNumber for this and later saves.
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }

                                    // The column stays null, so this row is tallied '0'.
                                    row.Cells[1].Value = null;
                                }

                                break;
                            // DeliveryStatus gets the plain handling; its constant is stored
                            // unchecked.
                            case "DeliveryStatus":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Quantity tidies only cell 1; no numeric check is made on a constant
                            // typed for it.
                            case "Quantity":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Description gets the plain handling, with no length limit on its
                            // constant.
                            case "Description":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ExTaxPrice is one of the price and total fields that get only the
                            // blank-to-null tidy-up; no numeric check is made on their constants
                            // here.
                            case "ExTaxPrice":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // IncTaxPrice is handled the same as ExTaxPrice.
                            case "IncTaxPrice":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Discount: column choice tidied, constant taken as typed.
                            case "Discount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ExTaxTotal: plain handling; totals are not cross-checked against
                            // prices here.
                            case "ExTaxTotal":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // IncTaxTotal: plain handling, the last of the price and total fields.
                            case "IncTaxTotal":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Comment gets the plain handling.
                            case "Comment":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Memo gets the plain handling.
                            case "Memo":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // SalespersonLastName gets the plain handling.
                            case "SalespersonLastName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // SalespersonFirstName gets the plain handling.
                            case "SalespersonFirstName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ShippingDate uses the same two-branch date handling as SaleDate,
                            // with the field name in its messages.
                            case "ShippingDate":
                                // Both cells present: only the constant is date-checked, and cell
                                // 1 is left as it is.
                                if (row.Cells[1].Value != null && row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime datestring = new DateTime();
                                            // Accepted by the current culture means no prompt and
                                            // no change to the row.
                                            if (!DateTime.TryParse(Convert.ToString(row.Cells[2].Value), out datestring))
                                            {
                                                bool result1 = false;
                                                try
                                                {
                                                    // Fallback exact pattern, read with the invariant
                                                    // culture whatever the machine's settings.
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                        CultureInfo.InvariantCulture);
                                                    result1 = true;
                                                }
                                                catch
                                                {
                                                    result1 = false;
                                                }
                                                // Neither parse succeeded, so the user is prompted.
                                                if (!result1)
                                                {
                                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                    string msg = "This ShippingDate constant value (" + row.Cells[2].Value +
                                                                 ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                    // Cancel clears both cells and ends the save
                                                    // attempt.
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    // Ignore keeps the constant and drops the column
                                                    // choice.
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Both cells null: nothing to validate; the row is stored
                                    // empty and tallied '0'.
                                    if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                    {
                                        break;
                                    }
                                    // Only a column choice: tidy "<None>" or empty text to null.
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // Only a constant: the date check runs when the text is
                                        // non-empty.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime datestring = new DateTime();
                                            if (!DateTime.TryParse(Convert.ToString(row.Cells[2].Value), out datestring))
                                            {
                                                bool result1 = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                        CultureInfo.InvariantCulture);
                                                    result1 = true;
                                                }
                                                catch
                                                {
                                                    result1 = false;
                                                }
                                                if (!result1)
                                                {
                                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                    string msg = "This ShippingDate constant value (" + row.Cells[2].Value +
                                                                 ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                    // Cancel here, as in every prompt, returns before
                                                    // the tally test, so nothing is saved.
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // TaxCode gets the plain handling; a constant tax code is stored
                            // unchecked.
                            case "TaxCode":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // NonGSTLCTAmount gets the plain handling, like the other tax amount
                            // fields.
                            case "NonGSTLCTAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // GSTAmount gets the plain handling.
                            case "GSTAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // LCTAmount gets the plain handling.
                            case "LCTAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // The freight fields that follow mirror the line tax fields and get
                            // only the blank-to-null tidy-up.
                            case "FreightExTaxAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FreightIncTaxAmount gets the plain handling.
                            case "FreightIncTaxAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FreightTaxCode gets the plain handling.
                            case "FreightTaxCode":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FreightNonGSTLCTAmount gets the plain handling.
                            case "FreightNonGSTLCTAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FreightGSTAmount gets the plain handling.
                            case "FreightGSTAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FreightLCTAmount gets the plain handling, last of the freight group.
                            case "FreightLCTAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // PaymentIsDue and the terms fields below accept any constant text;
                            // only cell 1 is tidied.
                            case "PaymentIsDue":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // DiscountDays: no numeric or range check is made on a constant.
                            case "DiscountDays":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // BalanceDueDays: plain handling.
                            case "BalanceDueDays":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // PercentDiscount: plain handling; a constant is not checked as a
                            // percentage.
                            case "PercentDiscount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // PercentMonthlyCharge: plain handling.
                            case "PercentMonthlyCharge":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // AmountPaid: plain handling.
                            case "AmountPaid":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // PaymentMethod: plain handling.
                            case "PaymentMethod":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // PaymentNotes: plain handling.
                            case "PaymentNotes":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // CardNumber: plain handling, with no length or digit check on a
                            // constant.
                            case "CardNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ExpiryDate uses the same date handling as SaleDate and ShippingDate,
                            // so a constant must parse in the current culture or as "dd/MM/yyyy".
                            case "ExpiryDate":
                                // Both cells present: date-check the constant and leave the column
                                // choice to the common step.
                                if (row.Cells[1].Value != null && row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime datestring = new DateTime();
                                            // TryParse first; success skips the prompt.
                                            if (!DateTime.TryParse(Convert.ToString(row.Cells[2].Value), out datestring))
                                            {
                                                bool result1 = false;
                                                try
                                                {
                                                    // The exact "dd/MM/yyyy" pattern needs a full
                                                    // four-digit year, so a month-and-year value in that
                                                    // form is not accepted by this fallback.
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                        CultureInfo.InvariantCulture);
                                                    result1 = true;
                                                }
                                                catch
                                                {
                                                    result1 = false;
                                                }
                                                if (!result1)
                                                {
                                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                    string msg = "This ExpiryDate constant value (" + row.Cells[2].Value +
                                                                 ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                    // Cancel clears both cells and returns.
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    // Ignore keeps the constant and drops the column
                                                    // choice.
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Both null: nothing to check.
                                    if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                    {
                                        break;
                                    }
                                    // Column only: tidy to null when blank.
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // Constant only: date-check when non-empty.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime datestring = new DateTime();
                                            if (!DateTime.TryParse(Convert.ToString(row.Cells[2].Value), out datestring))
                                            {
                                                bool result1 = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                        CultureInfo.InvariantCulture);
                                                    result1 = true;
                                                }
                                                catch
                                                {
                                                    result1 = false;
                                                }
                                                if (!result1)
                                                {
                                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                    string msg = "This ExpiryDate constant value (" + row.Cells[2].Value +
                                                                 ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                    // Cancel on the constant-only path also clears both
                                                    // cells and ends the save.
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // AuthorisationCode gets the plain handling.
                            case "AuthorisationCode":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // DrawerBSB and the other Drawer fields get only the blank-to-null
                            // tidy-up.
                            case "DrawerBSB":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // DrawerAccountNumber: plain handling.
                            case "DrawerAccountNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // DrawerAccountName: plain handling.
                            case "DrawerAccountName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // DrawerChequeNumber: plain handling.
                            case "DrawerChequeNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Category: plain handling.
                            case "Category":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // CardID: plain handling.
                            case "CardID":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // RecordID: last named field, plain handling.
                            case "RecordID":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }

                        // Runs for every row after the switch, including rows whose field has no
                        // case, so the rule that a non-empty constant overrides the column choice
                        // holds for all fields.
                        if (row.Cells[2].Value != null)
                        {
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                //This will avoid when both the dropdown box and constant value has value.
                                //In that case the dropdown value will not be considered.
                                row.Cells[1].Value = null;
                            }
                        }

                        // A null column cell is passed as an empty string, so the stored mapping
                        // never holds null for a field that has a row in the grid.
                        selectedMappingObject.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                        // The constant is passed as typed, and a null constant becomes an empty
                        // string.
                        selectedMappingObject.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());
                        // A function choice of "<None>" is stored as empty, just as the dropdown's
                        // "<None>" is cleared in cell 1.
                        selectedMappingObject.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());

                        // Only null counts as unmapped: a constant of "" is not null, so such a
                        // row is tallied '1'.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            mappingValidation += "0";
                        }
                        else
                        {
                            mappingValidation += "1";
                        }
                    }

                    // At least one mapped row is needed to save; for example "0010" saves and
                    // "0000" does not.
                    if (mappingValidation.Contains("1"))
                    {
                        // Save stores the edited existing mapping; the duplicate-name check used
                        // for new mappings is not applied on this path.
                        selectedMappingObject.Save();
                        // flag is set only on the two successful-save paths.
                        flag = true;
                        // The trimmed text of textBoxMappingName is added to the combo list after
                        // the save.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        // MSG007 is a format string into which the saved mapping's Name is
                        // inserted.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), selectedMappingObject.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Nothing mapped: report MSG035, reset the ItemNumber flag so its prompt
                        // appears on the next attempt, and keep the form open.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_CustomerNameIndex = 0;
                        return;
                    }
                }
            }
            else
            {
                // New mode builds a fresh mapping object; the non-null test that follows always
                // holds for an object just created with new.
                UserMappings newOrderMapping = new UserMappings();

                if (newOrderMapping != null)
                {
                    // The name is taken here, but an empty name is only rejected after the whole
                    // grid has been walked, so constant and date prompts can appear before the
                    // name warning.
                    newOrderMapping.Name = textBoxMappingName.Text.Trim();
                    // ImType stores the string form of the import type currently selected in
                    // CommonUtilities.
                    newOrderMapping.ImType = (CommonUtilities.GetInstance().SelectedMYOBImportType).ToString();
                    // MappingType is copied from the form's ConnectedSoft member.
                    newOrderMapping.MappingType = ConnectedSoft;

                    // Same per-row handling as the edit branch, writing into newOrderMapping; a
                    // Cancel here leaves the new object unsaved and unregistered in
                    // CommonUtilities.
                    foreach (DataGridViewRow row in dataGridViewMapping.Rows)
                    {
                        // As in the edit branch, the field name in cell 0 picks the case and keys
                        // the stored values.
                        switch (row.Cells[0].Value.ToString())
                        {
                            // CoLastName: "<None>" or "" in the column cell becomes null.
                            case "CoLastName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FirstName: same tidy-up.
                            case "FirstName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // AddressLine1: plain handling.
                            case "AddressLine1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // AddressLine2: plain handling.
                            case "AddressLine2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // AddressLine3: plain handling.
                            case "AddressLine3":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // AddressLine4: plain handling.
                            case "AddressLine4":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Phone1 in a new mapping: column tidied, then a constant longer than
                            // 21 characters triggers the prompt.
                            case "Phone1":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                // A 25-character constant, for example, prompts here; a
                                // 21-character one does not.
                                if (((row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty) && ((row.Cells[2].Value.ToString().Length > 21)) && row.Cells[2].Value.ToString() != string.Empty))
                                {
                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                    string msg = "This Phone1 constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                    // Cancel clears the row and returns; the new mapping is
                                    // neither saved nor made the selected mapping.
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    // Ignore keeps the constant and removes the column choice.
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Phone2: same 21-character limit.
                            case "Phone2":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                if (((row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty) && ((row.Cells[2].Value.ToString().Length > 21)) && row.Cells[2].Value.ToString() != string.Empty))
                                {
                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                    string msg = "This Phone2 constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Phone3: same 21-character limit.
                            case "Phone3":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                if (((row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty) && ((row.Cells[2].Value.ToString().Length > 21)) && row.Cells[2].Value.ToString() != string.Empty))
                                {
                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                    string msg = "This Phone3 constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Fax: same 21-character limit.
                            case "Fax":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                if (((row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty) && ((row.Cells[2].Value.ToString().Length > 21)) && row.Cells[2].Value.ToString() != string.Empty))
                                {
                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                    string msg = "This Fax constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Email: 255-character limit on the constant.
                            case "Email":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }

                                // Only constants of 256 characters or more reach the prompt.
                                if (((row.Cells[2].Value != null && row.Cells[2].Value.ToString() != string.Empty) && ((row.Cells[2].Value.ToString().Length > 255)) && row.Cells[2].Value.ToString() != string.Empty))
                                {
                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                    string msg = "This Email constant value (" + row.Cells[2].Value + ") exceeds the maximum length.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                    if (Convert.ToString(result) == "Cancel")
                                    {
                                        row.Cells[1].Value = null;
                                        row.Cells[2].Value = null;
                                        return;
                                    }
                                    if (Convert.ToString(result) == "Ignore")
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }

                                break;

                            // Inclusive: plain handling.
                            case "Inclusive":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // InvoiceNumber: plain handling.
                            case "InvoiceNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // SaleDate in a new mapping: the same TryParse then ParseExact
                            // "dd/MM/yyyy" check on a non-empty constant.
                            case "SaleDate":
                                // Both cells present: only the constant is checked and cell 1 is
                                // left for the common step.
                                if (row.Cells[1].Value != null && row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime datestring = new DateTime();
                                            // Accepted by the current culture means no prompt.
                                            if (!DateTime.TryParse(Convert.ToString(row.Cells[2].Value), out datestring))
                                            {
                                                bool result1 = false;
                                                try
                                                {
                                                    // A failed exact parse throws and is caught below.
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                        CultureInfo.InvariantCulture);
                                                    result1 = true;
                                                }
                                                catch
                                                {
                                                    result1 = false;
                                                }
                                                if (!result1)
                                                {
                                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                    string msg = "This SaleDate constant value (" + row.Cells[2].Value +
                                                                 ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                    // Cancel clears both cells and ends the save.
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Both null: nothing to validate, row tallied '0'.
                                    if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                    {
                                        break;
                                    }
                                    // Column only: tidy to null when blank.
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // Constant only: date-check when non-empty.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime datestring = new DateTime();
                                            if (!DateTime.TryParse(Convert.ToString(row.Cells[2].Value), out datestring))
                                            {
                                                bool result1 = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                        CultureInfo.InvariantCulture);
                                                    result1 = true;
                                                }
                                                catch
                                                {
                                                    result1 = false;
                                                }
                                                if (!result1)
                                                {
                                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                    string msg = "This SaleDate constant value (" + row.Cells[2].Value +
                                                                 ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // CustomersNumber: plain handling.
                            case "CustomersNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ShipVia: plain handling.
                            case "ShipVia":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ItemNumber in a new mapping shares m_CustomerNameIndex with the edit
                            // branch, so an Ignore given while editing also silences this prompt.
                            case "ItemNumber":
                                if (((row.Cells[1].Value != null) || (row.Cells[2].Value != null)))
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        // A non-empty constant makes the column choice irrelevant,
                                        // so it is cleared at once.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // No constant and a "<None>" or empty column: treated as
                                        // blank.
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            // Prompt only while the flag is still 0.
                                            if (m_CustomerNameIndex == 0)
                                            {
                                                string msg = "This ItemNumber mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                                MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                if (Convert.ToString(result) == "Cancel")
                                                {
                                                    // Cancel keeps the flag at 0 and returns without
                                                    // saving.
                                                    m_CustomerNameIndex = 0;
                                                    row.Cells[1].Value = null;
                                                    return;
                                                }
                                                if (Convert.ToString(result) == "Ignore")
                                                {
                                                    // Ignore sets the flag to 1 and continues.
                                                    m_CustomerNameIndex = 1;
                                                    row.Cells[1].Value = null;
                                                }
                                            }

                                            // The blank column always ends as null.
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // Both cells null: prompt while the flag is 0.
                                    if (m_CustomerNameIndex == 0)
                                    {
                                        string msg = "This ItemNumber mapping can not left blank or None." + "If you click Ignore it will proceed without adding this field in mapping.";
                                        MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                        DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                        if (Convert.ToString(result) == "Cancel")
                                        {
                                            m_CustomerNameIndex = 0;
                                            row.Cells[1].Value = null;
                                            return;
                                        }
                                        if (Convert.ToString(result) == "Ignore")
                                        {
                                            m_CustomerNameIndex = 1;
                                            row.Cells[1].Value = null;
                                        }
                                    }

                                    // Column left null, so the row is tallied '0'.
                                    row.Cells[1].Value = null;
                                }

                                break;
                            // DeliveryStatus: plain handling.
                            case "DeliveryStatus":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Quantity: plain handling.
                            case "Quantity":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Description: plain handling.
                            case "Description":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ExTaxPrice: plain handling.
                            case "ExTaxPrice":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // IncTaxPrice: plain handling.
                            case "IncTaxPrice":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Discount: plain handling.
                            case "Discount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ExTaxTotal: plain handling.
                            case "ExTaxTotal":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // IncTaxTotal: plain handling.
                            case "IncTaxTotal":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Comment: plain handling.
                            case "Comment":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Memo: plain handling.
                            case "Memo":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // SalespersonLastName: plain handling.
                            case "SalespersonLastName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // SalespersonFirstName: plain handling.
                            case "SalespersonFirstName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ShippingDate: same date check as SaleDate.
                            case "ShippingDate":
                                if (row.Cells[1].Value != null && row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime datestring = new DateTime();
                                            // TryParse first, with the current culture.
                                            if (!DateTime.TryParse(Convert.ToString(row.Cells[2].Value), out datestring))
                                            {
                                                bool result1 = false;
                                                try
                                                {
                                                    // Exact "dd/MM/yyyy" fallback in the invariant
                                                    // culture.
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                        CultureInfo.InvariantCulture);
                                                    result1 = true;
                                                }
                                                catch
                                                {
                                                    result1 = false;
                                                }
                                                if (!result1)
                                                {
                                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                    string msg = "This ShippingDate constant value (" + row.Cells[2].Value +
                                                                 ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                    // Cancel clears both cells and returns.
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Both null: nothing to check.
                                    if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                    {
                                        break;
                                    }
                                    // Column only: tidy to null.
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // Constant only: date-check when non-empty.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime datestring = new DateTime();
                                            if (!DateTime.TryParse(Convert.ToString(row.Cells[2].Value), out datestring))
                                            {
                                                bool result1 = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                        CultureInfo.InvariantCulture);
                                                    result1 = true;
                                                }
                                                catch
                                                {
                                                    result1 = false;
                                                }
                                                if (!result1)
                                                {
                                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                    string msg = "This ShippingDate constant value (" + row.Cells[2].Value +
                                                                 ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // TaxCode: plain handling.
                            case "TaxCode":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // NonGSTLCTAmount: plain handling.
                            case "NonGSTLCTAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // GSTAmount: plain handling.
                            case "GSTAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // LCTAmount: plain handling.
                            case "LCTAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FreightExTaxAmount: plain handling.
                            case "FreightExTaxAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FreightIncTaxAmount: plain handling.
                            case "FreightIncTaxAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FreightTaxCode: plain handling.
                            case "FreightTaxCode":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FreightNonGSTLCTAmount: plain handling.
                            case "FreightNonGSTLCTAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FreightGSTAmount: plain handling.
                            case "FreightGSTAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // FreightLCTAmount: plain handling.
                            case "FreightLCTAmount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // PaymentIsDue: plain handling.
                            case "PaymentIsDue":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // DiscountDays: plain handling.
                            case "DiscountDays":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // BalanceDueDays: plain handling.
                            case "BalanceDueDays":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // PercentDiscount: plain handling.
                            case "PercentDiscount":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // PercentMonthlyCharge: plain handling.
                            case "PercentMonthlyCharge":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // AmountPaid: plain handling.
                            case "AmountPaid":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // PaymentMethod: plain handling.
                            case "PaymentMethod":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // PaymentNotes: plain handling.
                            case "PaymentNotes":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // CardNumber: plain handling.
                            case "CardNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // ExpiryDate: same date check as the other date fields.
                            case "ExpiryDate":
                                if (row.Cells[1].Value != null && row.Cells[2].Value != null)
                                {
                                    if (row.Cells[2].Value != null)
                                    {
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime datestring = new DateTime();
                                            // Accepted by the current culture means no prompt.
                                            if (!DateTime.TryParse(Convert.ToString(row.Cells[2].Value), out datestring))
                                            {
                                                bool result1 = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                        CultureInfo.InvariantCulture);
                                                    result1 = true;
                                                }
                                                catch
                                                {
                                                    result1 = false;
                                                }
                                                if (!result1)
                                                {
                                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                    string msg = "This ExpiryDate constant value (" + row.Cells[2].Value +
                                                                 ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                    // Cancel clears both cells and returns.
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Both null: nothing to check.
                                    if ((row.Cells[1].Value == null) && (row.Cells[2].Value == null))
                                    {
                                        break;
                                    }
                                    // Column only: tidy to null.
                                    if (row.Cells[2].Value == null)
                                    {
                                        if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                        {
                                            row.Cells[1].Value = null;
                                        }
                                    }
                                    else
                                    {
                                        // Constant only: date-check when non-empty.
                                        if (row.Cells[2].Value.ToString() != string.Empty)
                                        {
                                            DateTime datestring = new DateTime();
                                            if (!DateTime.TryParse(Convert.ToString(row.Cells[2].Value), out datestring))
                                            {
                                                bool result1 = false;
                                                try
                                                {
                                                    DateTime.ParseExact(row.Cells[2].Value.ToString(), "dd/MM/yyyy",
                                                                        CultureInfo.InvariantCulture);
                                                    result1 = true;
                                                }
                                                catch
                                                {
                                                    result1 = false;
                                                }
                                                if (!result1)
                                                {
                                                    MessageBoxIcon msgboxIcon = MessageBoxIcon.Warning;
                                                    string msg = "This ExpiryDate constant value (" + row.Cells[2].Value +
                                                                 ") is not valid for this mapping.If you press cancel this record will not be added to MYOB.If Ignore it will proceed.";

                                                    DialogResult result = CommonUtilities.ShowMappingMessage(msg, msgboxIcon);
                                                    if (Convert.ToString(result) == "Cancel")
                                                    {
                                                        row.Cells[1].Value = null;
                                                        row.Cells[2].Value = null;
                                                        return;
                                                    }
                                                    if (Convert.ToString(result) == "Ignore")
                                                    {
                                                        row.Cells[1].Value = null;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            // AuthorisationCode: plain handling.
                            case "AuthorisationCode":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // DrawerBSB: plain handling.
                            case "DrawerBSB":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // DrawerAccountNumber: plain handling.
                            case "DrawerAccountNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // DrawerAccountName: plain handling.
                            case "DrawerAccountName":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // DrawerChequeNumber: plain handling.
                            case "DrawerChequeNumber":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // Category: plain handling.
                            case "Category":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // CardID: plain handling.
                            case "CardID":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                            // RecordID: plain handling.
                            case "RecordID":
                                if (row.Cells[1].Value != null)
                                {
                                    if (row.Cells[1].Value.ToString() == "<None>" || row.Cells[1].Value.ToString() == string.Empty)
                                    {
                                        row.Cells[1].Value = null;
                                    }
                                }
                                break;
                        }

                        // A non-empty constant overrides the column choice for every row of the
                        // new mapping, as in the edit branch.
                        if (row.Cells[2].Value != null)
                        {
                            if (row.Cells[2].Value.ToString() != string.Empty)
                            {
                                //This will avoid when both the dropdown box and constant value has value.
                                //In that case the dropdown value will not be considered.
                                row.Cells[1].Value = null;
                            }
                        }

                        // A null column is stored as an empty string under the field name.
                        newOrderMapping.Mappings.Set(row.Cells[0].Value.ToString(), (row.Cells[1].Value == null) ? string.Empty : row.Cells[1].Value.ToString());
                        // A null constant is stored as an empty string.
                        newOrderMapping.ConstantMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[2].Value == null) ? string.Empty : row.Cells[2].Value.ToString());
                        // A function choice of "<None>" is stored as empty.
                        newOrderMapping.FunctionMappings.Set(row.Cells[0].Value.ToString(), (row.Cells[3].Value == null || row.Cells[3].Value.ToString().Equals("<None>")) ? string.Empty : row.Cells[3].Value.ToString());

                        // A row counts as unmapped only when both cells are null; an empty-string
                        // constant still tallies '1'.
                        if (row.Cells[1].Value == null && row.Cells[2].Value == null)
                        {
                            mappingValidation += "0";
                        }
                        else
                        {
                            mappingValidation += "1";
                        }
                    }

                    // At least one '1' is needed before the name checks and Save run.
                    if (mappingValidation.Contains("1"))
                    {
                        // SelectedMapping is replaced before the name checks, so it points at this
                        // unsaved object even when the method returns below for an empty or
                        // duplicate name.
                        CommonUtilities.GetInstance().SelectedMapping = newOrderMapping;
                        // An empty or all-space name is refused here, after the grid has already
                        // been walked and possibly prompted on.
                        if (textBoxMappingName.Text.Trim() == string.Empty)
                        {
                            MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG017"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // Focus moves to the name box so the user can type a name and save
                            // again.
                            textBoxMappingName.Focus();
                            return;
                        }

                        //Validation to avoid multiple mappings with the same name
                        if (MappingsList != null)
                            for (int i = 0; i < MappingsList.Length; i++)
                            {
                                // A null entry ends the scan, so names stored after it in
                                // MappingsList are not compared.
                                if (MappingsList[i] == null)
                                {
                                    break;
                                }
                                // Both sides are lowercased and trimmed, so " Orders " and
                                // "orders" count as the same name.
                                if (MappingsList[i].ToString().ToLower().Trim() == textBoxMappingName.Text.ToLower().Trim())
                                {
                                    MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG026"), "Zed Axis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    // Duplicate name: warn with MSG026 and return without saving;
                                    // the grid edits and the SelectedMapping change stay in place.
                                    return;
                                }
                            }

                        // Reached only with a non-empty name that matches no entry before the
                        // first null in MappingsList.
                        newOrderMapping.Save();
                        // flag is set only after a successful save.
                        flag = true;
                        // The new name is added to the combo so it can be chosen later.
                        comboBoxMappingNames.Items.Add(textBoxMappingName.Text.Trim());
                        // MSG007 receives the new mapping's Name.
                        MessageBox.Show(string.Format(MessageCodes.GetValue("Zed Axis MSG007"), newOrderMapping.Name), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Nothing mapped: report MSG035, reset the ItemNumber flag and keep the
                        // form open without saving.
                        MessageBox.Show(MessageCodes.GetValue("Zed Axis MSG035"), MessageCodes.GetValue("ProductName"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_CustomerNameIndex = 0;
                        return;
                    }
                }
            }
            
            // Reached only when no path returned early: after a successful save in either mode, or
            // in edit mode when SelectedMapping was null and nothing was saved. The caller then
            // sees DialogResult.OK.
            DialogResult = DialogResult.OK;
            // Close follows setting DialogResult, so the form shuts with that result.
            Close();
        }

        #endregion
    }
}
