using System;

namespace BriveVel
{
    /// <summary>
    /// Exception class for TI application
    /// </summary>
    public class TIException : Exception
    {
        string m_Message;
        string m_ErrorCode;


        /// <summary>
        /// Default constructor 
        /// </summary>
        /// <param name="errorCode">Error code for the error case</param>
        public TIException(string errorCode)
        {
            this.m_Message = MessageCodes.GetValue(errorCode);
            this.m_ErrorCode = errorCode;
        }


        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="errorCode">Error code for the error case</param>
        /// <param name="Path">Used to replace string in message</param>
        public TIException(string errorCode, string Path)
        {
            this.m_Message = string.Format(MessageCodes.GetValue(errorCode), Path);
            this.m_ErrorCode = errorCode;
        }

        /// <summary>
        /// This property will return the current message
        /// </summary>
        public override string Message
        {
            get
            {
                return this.m_Message;
            }
        }


        /// <summary>
        /// This property will return the current error code
        /// </summary>
        public string ErrorCode
        {
            get
            {
                return this.m_ErrorCode;
            }
        }
    }
}
