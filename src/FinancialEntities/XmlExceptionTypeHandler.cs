namespace FinancialEntities
{
    /// <summary>
    /// Outcome codes of an order import, stored as the message's status. They take the values of
    /// the message statuses the other order imports set: imported, or error.
    /// </summary>
    public class XmlExceptionTypeHandler
    {
        public enum ExceptionCode
        {
            JOB_COMPLETED_SUCCESSFULLY = (int)EDI.Constant.Constants.MessageStatus.Imported,
            JOB_COMPLETED_WITH_FAILURES = (int)EDI.Constant.Constants.MessageStatus.Error
        }
    }
}
