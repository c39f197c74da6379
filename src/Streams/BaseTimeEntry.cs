/*
 * A base type holding time-entry values as protected fields for subclasses. The identifiers, date,
 * entity, customer, service item, duration, class, wage item, notes and billable status are
 * strings, and the price is an optional decimal that starts as null.
 */
using System.Xml.Serialization;

namespace Streams
{
    public class BaseTimeEntry
    {
        protected string m_TxnID;
        protected string m_TxnNumber;
        protected string m_TxnDate;
        protected string m_EntityFullName;
        protected string m_CustomerFullName;
        protected string m_ItemServiceFullName;
        protected string m_Duration;
        protected string m_ClassFullName;
        protected string m_PayrollItemWageFullName;
        protected string m_Notes;
        protected string m_BillableStatus;
        protected decimal? m_ServiceItemPrice = null;
        public BaseTimeEntry()
        {
        }

    }
}
