// Stand-in for Microsoft Excel (a host program that cannot run here) as reached through
// Microsoft.Office.Interop.Excel. Its workbooks are real .xls/.xlsx files, read and written by
// handing on to NPOI; there is no Excel process and no window.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// One Excel session, made with new Application() or new ApplicationClass().
    /// </summary>
    public class Application
    {
        private Workbooks m_Workbooks = new Workbooks();

        /// <summary>
        /// Gets the session's open workbooks.
        /// </summary>
        public Workbooks Workbooks
        {
            get { return m_Workbooks; }
        }

        /// <summary>
        /// Gets the handle of Excel's main window: 0, since the stand-in has none.
        /// </summary>
        public int Hwnd
        {
            get { return 0; }
        }

        /// <summary>
        /// Ends the session: open workbooks are closed without saving.
        /// </summary>
        public void Quit()
        {
            m_Workbooks.CloseAll();
        }
    }
}
