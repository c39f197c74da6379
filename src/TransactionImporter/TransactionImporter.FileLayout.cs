/*
 * Reacts to a change of the file-layout radio buttons on the import form. It records the chosen
 * layout as a format string on the ExcellUtility instance, drops any selected mapping and, when
 * the file import tab is showing, rebuilds the preview grid. To build the preview, it stores the
 * worksheet name on the TransactionImporter and Mappings instances and sets TestCount from whether
 * a mapping is selected, then calls PopulateDataToPreview, which must run after those values are
 * set. A TIException from that path becomes a message box; other exception types are not caught
 * here.
 */
using System;
using System.Windows.Forms;
namespace TransactionImporter
{
    public partial class TransactionImporter : System.Windows.Forms.Form
    {
        /// <summary>
        /// State written here (FMT, FilePath, SelectedMapping, SheetName, NewCount, TestCount,
        /// TestSheetName) is set on objects obtained through GetInstance, so code that later reads
        /// those instances sees these values.
        /// </summary>
        private void radioButtoncomma_CheckedChanged(object sender, EventArgs e)
        {
            // The handler does nothing when none of the four buttons is checked, so an event
            // raised while all are cleared leaves FMT and the mapping as they were.
            if ((radioButtoncomma.Checked || radioButtonTab.Checked || radioButtonPipe.Checked || radioButtonFixed.Checked))
            {

                // Only the first checked button, in the order tab, comma, pipe, fixed, decides
                // FMT; these strings are compared elsewhere, for example against "TabDelimited"
                // below, so they must match exactly.
                if (radioButtonTab.Checked == true)
                {
                    BriveVel.ExcellUtility.GetInstance().FMT = "TabDelimited";
                }
                else if (radioButtoncomma.Checked == true)
                {
                    BriveVel.ExcellUtility.GetInstance().FMT = "CSVDelimited";
                }

                else if (radioButtonPipe.Checked == true)
                {
                    BriveVel.ExcellUtility.GetInstance().FMT = "Delimited(|)";
                }
                else if (radioButtonFixed.Checked == true)
                {
                    BriveVel.ExcellUtility.GetInstance().FMT = "Fixed";
                    // Fixed-width returns before loading mappings or building a preview; the grid
                    // is emptied so rows from the previous layout are not left on screen.
                    dataGridViewDataPreview.DataSource = null;
                    BriveVel.CommonUtilities.GetInstance().SelectedMapping = null;
                    comboBoxMappings.SelectedIndex = -1;
                    return;
                   
                }
                // Any layout change invalidates the current mapping, so both the shared
                // SelectedMapping and the combo selection are cleared before the preview is
                // rebuilt.
                BriveVel.CommonUtilities.GetInstance().SelectedMapping = null;
                comboBoxMappings.SelectedIndex = -1;

               
                    // The preview is only rebuilt while the file import tab is the selected page;
                    // on other tabs the handler stops after clearing the mapping.
                    if (tabControltabHolder.SelectedTab == tabControltabHolder.TabPages["tabPageFileImport"])
                    {
                        // Saved user mappings are loaded afresh on each change; only their count
                        // is used here, to choose between the preview branches.
                        BriveVel.UserMappingsCollection UMC = new BriveVel.UserMappingsCollection().Load();

                        if (UMC.Count > 0)
                        {
                            // This branch covers comma and pipe layouts when neither of the first
                            // two mapping entries is selected; tab-delimited input, or entry 0 or
                            // 1, takes the else branch below. With SelectedIndex set to -1 above,
                            // the -1 check just below normally fails and flow goes on to the
                            // preview.
                            if
                                (BriveVel.ExcellUtility.GetInstance().FMT !=
                        "TabDelimited" && comboBoxMappings.SelectedIndex != 0 && comboBoxMappings.SelectedIndex != 1)
                            {                              

                                // A mapping selection still present at this point is cleared again
                                // along with the grid, and no preview is built.
                                if (comboBoxMappings.SelectedIndex != -1)
                                {                                   

                                    dataGridViewDataPreview.DataSource = null;                                   
                                    BriveVel.CommonUtilities.GetInstance().SelectedMapping = null;
                                    comboBoxMappings.SelectedIndex = -1;
                                    return;
                                }                                
                                

                                // Only this branch passes the text box path to ExcellUtility as
                                // FilePath; the other two preview branches leave FilePath as it
                                // was.
                                BriveVel.ExcellUtility.GetInstance().FilePath = textBoxFileName.Text;

                                if (tabControltabHolder.SelectedTab == tabControltabHolder.TabPages["tabPageFileImport"])
                                {
                                    try
                                    {
                                        // An empty file name shows the looked-up warning and stops
                                        // before the importer or Mappings values are changed.
                                        if (textBoxFileName.Text == string.Empty)
                                        {
                                            System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis TIMSG004"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                            return;
                                        }

                                        // The worksheet name is stored on both the importer and
                                        // the Mappings instance, and NewCount is reset to 0,
                                        // before PopulateDataToPreview runs.
                                        TransactionImporter transactionimporter = TransactionImporter.GetInstance();
                                        transactionimporter.SheetName = comboBoxWorkSheet.Text;
                                        transactionimporter.NewCount = 0;
                                        BriveVel.CommonUtilities.GetInstance().SelectedMapping = null;
                                        Mappings mappngs = Mappings.GetInstance();
                                        mappngs.TestSheetName = comboBoxWorkSheet.Text;
                                        // TestCount is 1 when no mapping is selected and 0
                                        // otherwise; for example, with SelectedIndex still -1
                                        // after the reset above, TestCount becomes 1.
                                        if (comboBoxMappings.SelectedIndex == -1)
                                        {
                                            transactionimporter.TestCount = 1;
                                        }
                                        else
                                        {
                                            transactionimporter.TestCount = 0;
                                        }

                                        // Builds the preview from the values set above; a
                                        // TIException thrown from it is handled by the catch
                                        // below.
                                        PopulateDataToPreview();

                                    }

                                    catch (BriveVel.TIException exc) // Except from Data Logic Blocks
                                    {

                                        // Every error code except ER003 shows the exception's own
                                        // text; ER003 instead shows the looked-up text for ER001.
                                        if (exc.ErrorCode != "Weltevia Axis ER003")
                                        {
                                            // When ExcellUtility.ERR is non-empty, the exception
                                            // message is used as a format string and the file name
                                            // fills its {0} placeholder; otherwise the message is
                                            // shown unchanged.
                                            if (BriveVel.ExcellUtility.GetInstance().ERR != string.Empty)
                                            {
                                                System.Windows.Forms.MessageBox.Show(string.Format(exc.Message.ToString(), textBoxFileName.Text));
                                            }
                                            else
                                            {
                                                System.Windows.Forms.MessageBox.Show(exc.Message.ToString());
                                            }
                                        }
                                        else                                        
                                        {
                                            System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis ER001"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Runs the same preview steps as the branch above, but neither
                                // sets FilePath nor clears SelectedMapping again.
                                try
                                {
                                    if (textBoxFileName.Text == string.Empty)
                                    {
                                        System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis TIMSG004"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        return;
                                    }

                                    TransactionImporter transactionimporter = TransactionImporter.GetInstance();
                                    transactionimporter.SheetName = comboBoxWorkSheet.Text;
                                    transactionimporter.NewCount = 0;
                                    Mappings mappngs = Mappings.GetInstance();
                                    mappngs.TestSheetName = comboBoxWorkSheet.Text;
                                    if (comboBoxMappings.SelectedIndex == -1)
                                    {
                                        transactionimporter.TestCount = 1;
                                    }
                                    else
                                    {
                                        transactionimporter.TestCount = 0;
                                    }

                                    PopulateDataToPreview();

                                }

                                catch (BriveVel.TIException exc) // Except from Data Logic Blocks
                                {

                                    if (exc.ErrorCode != "Weltevia Axis ER003")
                                    {
                                        if (BriveVel.ExcellUtility.GetInstance().ERR != string.Empty)
                                        {
                                            System.Windows.Forms.MessageBox.Show(string.Format(exc.Message.ToString(), textBoxFileName.Text));
                                        }
                                        else
                                        {
                                            System.Windows.Forms.MessageBox.Show(exc.Message.ToString());
                                        }
                                    }
                                    else                                    
                                    {
                                        System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis ER001"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                                    }
                                }
                            }
                        }
                        else
                        {
                            // Reached when no saved user mappings exist; the layout and selection
                            // checks are skipped and the preview is built directly, with the same
                            // steps and error handling as the branch above.
                            try
                            {
                                if (textBoxFileName.Text == string.Empty)
                                {
                                    System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis TIMSG004"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    return;
                                }

                                TransactionImporter transactionimporter = TransactionImporter.GetInstance();
                                transactionimporter.SheetName = comboBoxWorkSheet.Text;
                                transactionimporter.NewCount = 0;
                                Mappings mappngs = Mappings.GetInstance();
                                mappngs.TestSheetName = comboBoxWorkSheet.Text;
                                if (comboBoxMappings.SelectedIndex == -1)
                                {
                                    transactionimporter.TestCount = 1;
                                }
                                else
                                {
                                    transactionimporter.TestCount = 0;
                                }

                                PopulateDataToPreview();

                            }

                            catch (BriveVel.TIException exc) // Except from Data Logic Blocks
                            {

                                if (exc.ErrorCode != "Weltevia Axis ER003")
                                {
                                    if (BriveVel.ExcellUtility.GetInstance().ERR != string.Empty)
                                    {
                                        // The file name is put into the message only when ERR is
                                        // set, as in the other two catch blocks.
                                        System.Windows.Forms.MessageBox.Show(string.Format(exc.Message.ToString(), textBoxFileName.Text));
                                    }
                                    else
                                    {
                                        System.Windows.Forms.MessageBox.Show(exc.Message.ToString());
                                    }
                                }
                                else
                                {
                                    // ER003 maps to the ER001 message with a title and an
                                    // exclamation icon, unlike the plain boxes shown for other
                                    // codes.
                                    System.Windows.Forms.MessageBox.Show(BriveVel.MessageCodes.GetValue("Weltevia Axis ER001"), "Weltevia Axis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                                }
                            }


                        }

                    }
                    
                
            }
        }
    }
}
