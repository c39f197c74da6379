namespace BriveVel
{
    /// <summary>
    /// The state the mapping form is opened in (Mappings.Mode). New is 0, the value the save
    /// methods test as "m_Mode == 0" when they build a new mapping from the name text box.
    /// </summary>
    public enum MappingMode
    {
        /// <summary>
        /// A new mapping is built from the grid and saved under the name typed in the text box.
        /// </summary>
        New,
        /// <summary>
        /// A saved mapping is picked from the mapping-name combo and rewritten.
        /// </summary>
        Edit,
        /// <summary>
        /// The mapping selected on the main window (CommonUtilities.SelectedMapping) is shown and
        /// rewritten.
        /// </summary>
        Select
    }
}
