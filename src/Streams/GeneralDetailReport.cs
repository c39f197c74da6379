/*
 * Gives read-write access to a report's two counts and ten string arrays. Each property maps
 * straight onto a field of BaseGeneralDetailreport with no check or conversion, and
 * GeneralSummaryReport inherits all twelve unchanged.
 */
namespace Streams
{
    /// <summary>
    /// One general detail report read from a ReportRet; the column and row arrays are held by BaseGeneralDetailreport.
    /// </summary>
    public class GeneralDetailReport : BaseGeneralDetailreport
    {
        #region Public Properties

        /// <summary>
        /// NumRows and NumColumns stay strings. Nothing here parses them or compares them with the
        /// lengths of the arrays, so a loop over the rows should take the array Length rather than
        /// trust these counts.
        /// </summary>
        public string NumRows
        {
            get { return m_NumRows; }
            set { m_NumRows = value; }
        }

        public string NumColumns
        {
            get { return m_NumColumns; }
            set { m_NumColumns = value; }
        }

        /// <summary>
        /// Each array property hands back the stored array itself, so changing an element through
        /// the getter changes this report. The setter swaps in a new array, and null is accepted.
        /// </summary>
        public string[] ColDescColTitle
        {
            get { return m_ColDescColTitle; }
            set { m_ColDescColTitle = value; }
        }

        public string[] DataRowRowData
        {
            get { return m_DataRowRowData; }
            set { m_DataRowRowData = value; }
        }

        public string[] DataRowColData
        {
            get { return m_DataRowColData; }
            set { m_DataRowColData = value; }
        }

        public string[] DataRowColID
        {
            get { return m_DataRowColID; }
            set { m_DataRowColID = value; }
        }

        public string[] TextRow
        {
            get { return m_TextRow; }
            set { m_TextRow = value; }
        }

        public string[] SubtotalRowRowData
        {
            get { return m_SubtotalRowRowData; }
            set { m_SubtotalRowRowData = value; }
        }

        public string[] SubtotalRowColData
        {
            get { return m_SubtotalRowColData; }
            set { m_SubtotalRowColData = value; }
        }

        public string[] SubtotalRowColID
        {
            get { return m_subtotalRowColID; }
            set { m_subtotalRowColID = value; }
        }

        public string[] TotalRowColData
        {
            get { return m_TotalRowColData; }
            set { m_TotalRowColData = value; }
        }

        public string[] TotalRowColID
        {
            get { return m_TotalRowColID; }
            set { m_TotalRowColID = value; }
        }
        #endregion
    }
}
