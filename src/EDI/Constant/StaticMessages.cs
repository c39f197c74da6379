using System.IO;
using System.Windows.Forms;
using BriveVel;

namespace EDI.Constant
{
    /// <summary>
    /// Fixed values shared by the ISM (EDI stream) exports: the folder the stream files are written
    /// to and the warning shown when a mandatory ISM field is empty.
    /// </summary>
    public class StaticMessages
    {
        #region Properties

        /// <summary>
        /// Folder of the generated ISM files: "ISM" beside the program, made when it is missing.
        /// </summary>
        public string ISMFilePath
        {
            get { return Directory.CreateDirectory(Path.Combine(Application.StartupPath, "ISM")).FullName; }
        }

        /// <summary>
        /// Format of the warning for an empty mandatory ISM field: {0} is the field, {1} the record.
        /// </summary>
        public static string ISM_Mandatory_Message
        {
            get { return MessageCodes.GetValue("ISM_Mandatory_Message"); }
        }

        #endregion
    }
}
