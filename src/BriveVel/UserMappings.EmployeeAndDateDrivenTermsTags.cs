/*
 * Fills four keyed collections of the UserMappings class (m_Mappings, m_ConstantMappings,
 * m_ConstantMappingsXML and m_FunctionMappings) with field-name keys, each paired with an empty
 * string value. addEmployeeTag adds 49 employee keys to every collection, and
 * addDateDrivenTermsTag adds 6 terms keys to every collection. m_Mappings, m_ConstantMappings and
 * m_FunctionMappings always get the same key text in the same order. For the employee set,
 * m_ConstantMappingsXML gets longer spellings of the address, billing-rate and payroll keys.
 * Neither method creates, reads or clears the collections, so the fields must already exist before
 * either call, and earlier entries stay in place.
 */
using System.Windows.Forms;
using BriveVel;

namespace BriveVel
{
    public partial class UserMappings
    {
        /// <summary>
        /// Adds the employee key set to all four collections in four blocks, one per collection,
        /// with 49 keys in each block. Every block except the m_ConstantMappingsXML one uses
        /// identical spelling and order. Adding, renaming or removing a key therefore means editing
        /// the same line in each of the three matching blocks and the matching line in the XML
        /// block; otherwise the collections differ in key count.
        /// </summary>
        private void addEmployeeTag()
        {
            // Every key starts with string.Empty as its value, and nothing in this method changes
            // that, so after it runs each employee key is present but blank in every collection.
            m_Mappings.Add("IsActive", string.Empty);
            m_Mappings.Add("Salutation", string.Empty);
            m_Mappings.Add("FirstName", string.Empty);
            m_Mappings.Add("MiddleName", string.Empty);
            m_Mappings.Add("LastName", string.Empty);
            // The five address keys here use the Employee prefix (EmployeeAddr1 through
            // EmployeePostalCode), while the m_ConstantMappingsXML block spells the same slots
            // EmployeeAddressAddr1 through EmployeeAddressPostalCode.
            m_Mappings.Add("EmployeeAddr1", string.Empty);
            m_Mappings.Add("EmployeeAddr2", string.Empty);
            m_Mappings.Add("EmployeeCity", string.Empty);
            m_Mappings.Add("EmployeeState", string.Empty);
            m_Mappings.Add("EmployeePostalCode", string.Empty);
            m_Mappings.Add("PrintAs", string.Empty);
            m_Mappings.Add("Phone", string.Empty);
            m_Mappings.Add("Mobile", string.Empty);
            m_Mappings.Add("Pager", string.Empty);
            m_Mappings.Add("PagerPIN", string.Empty);
            m_Mappings.Add("AltPhone", string.Empty);
            m_Mappings.Add("Fax", string.Empty);
            m_Mappings.Add("SSN", string.Empty);
            m_Mappings.Add("Email", string.Empty);
            m_Mappings.Add("EmployeeType", string.Empty);
            m_Mappings.Add("Gender", string.Empty);
            // HiredDate, ReleasedDate and BirthDate are added like every other key, with an empty
            // string; nothing here marks them as dates or sets a format for them.
            m_Mappings.Add("HiredDate", string.Empty);
            m_Mappings.Add("ReleasedDate", string.Empty);
            m_Mappings.Add("BirthDate", string.Empty);
            m_Mappings.Add("AccountNumber", string.Empty);
            m_Mappings.Add("Notes", string.Empty);
            // BillingRateFullName matches BillingRateRefFullName in the XML block, which inserts
            // Ref before FullName.
            m_Mappings.Add("BillingRateFullName", string.Empty);
            // From here on every key starts with EmployeePayroll, and the XML block inserts Info
            // after that prefix, so EmployeePayrollPayPeriod here becomes
            // EmployeePayrollInfoPayPeriod there.
            m_Mappings.Add("EmployeePayrollPayPeriod", string.Empty);
            m_Mappings.Add("EmployeePayrollClassFullName", string.Empty);
            m_Mappings.Add("EmployeePayrollClearEarnings", string.Empty);
            m_Mappings.Add("EmployeePayrollEarningsPayrollItemWageFullName", string.Empty);
            m_Mappings.Add("EmployeePayrollEarningsRate", string.Empty);
            m_Mappings.Add("EmployeePayrollEarningsRatePercent", string.Empty);
            // EmployeePayrollIsUsingTimeDataToCreatePaychecks and
            // EmployeePayrollUseTimeDataToCreatePaychecks are two distinct keys stored side by
            // side; a change to either one has to be made in all four blocks separately.
            m_Mappings.Add("EmployeePayrollIsUsingTimeDataToCreatePaychecks", string.Empty);
            m_Mappings.Add("EmployeePayrollUseTimeDataToCreatePaychecks", string.Empty);
            // The sick-hours group has seven keys in a fixed suffix order: HoursAvailable,
            // AccrualPeriod, HoursAccrued, MaximumHours, IsResettingHoursEachNewYear, HoursUsed,
            // AccrualStartDate.
            m_Mappings.Add("EmployeePayrollSickHoursHoursAvailable", string.Empty);
            m_Mappings.Add("EmployeePayrollSickHoursAccrualPeriod", string.Empty);
            m_Mappings.Add("EmployeePayrollSickHoursHoursAccrued", string.Empty);
            m_Mappings.Add("EmployeePayrollSickHoursMaximumHours", string.Empty);
            m_Mappings.Add("EmployeePayrollSickHoursIsResettingHoursEachNewYear", string.Empty);
            m_Mappings.Add("EmployeePayrollSickHoursHoursUsed", string.Empty);
            m_Mappings.Add("EmployeePayrollSickHoursAccrualStartDate", string.Empty);
            // The vacation-hours group repeats the seven sick-hours suffixes in the same order, so
            // the two groups stay parallel only if a suffix added to one is also added to the
            // other.
            m_Mappings.Add("EmployeePayrollVacationHoursHoursAvailable", string.Empty);
            m_Mappings.Add("EmployeePayrollVacationHoursAccrualPeriod", string.Empty);
            m_Mappings.Add("EmployeePayrollVacationHoursHoursAccrued", string.Empty);
            m_Mappings.Add("EmployeePayrollVacationHoursMaximumHours", string.Empty);
            m_Mappings.Add("EmployeePayrollVacationHoursIsResettingHoursEachNewYear", string.Empty);
            m_Mappings.Add("EmployeePayrollVacationHoursHoursUsed", string.Empty);
            m_Mappings.Add("EmployeePayrollVacationHoursAccrualStartDate", string.Empty);

            // The second block adds the same 49 keys as the m_Mappings block, with identical
            // spelling and order and an empty value for each.
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("Salutation", string.Empty);
            m_ConstantMappings.Add("FirstName", string.Empty);
            m_ConstantMappings.Add("MiddleName", string.Empty);
            m_ConstantMappings.Add("LastName", string.Empty);
            m_ConstantMappings.Add("EmployeeAddr1", string.Empty);
            m_ConstantMappings.Add("EmployeeAddr2", string.Empty);
            m_ConstantMappings.Add("EmployeeCity", string.Empty);
            m_ConstantMappings.Add("EmployeeState", string.Empty);
            m_ConstantMappings.Add("EmployeePostalCode", string.Empty);
            m_ConstantMappings.Add("PrintAs", string.Empty);
            m_ConstantMappings.Add("Phone", string.Empty);
            m_ConstantMappings.Add("Mobile", string.Empty);
            m_ConstantMappings.Add("Pager", string.Empty);
            m_ConstantMappings.Add("PagerPIN", string.Empty);
            m_ConstantMappings.Add("AltPhone", string.Empty);
            m_ConstantMappings.Add("Fax", string.Empty);
            m_ConstantMappings.Add("SSN", string.Empty);
            m_ConstantMappings.Add("Email", string.Empty);
            m_ConstantMappings.Add("EmployeeType", string.Empty);
            m_ConstantMappings.Add("Gender", string.Empty);
            m_ConstantMappings.Add("HiredDate", string.Empty);
            m_ConstantMappings.Add("ReleasedDate", string.Empty);
            m_ConstantMappings.Add("BirthDate", string.Empty);
            m_ConstantMappings.Add("AccountNumber", string.Empty);
            m_ConstantMappings.Add("Notes", string.Empty);
            m_ConstantMappings.Add("BillingRateFullName", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollPayPeriod", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollClassFullName", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollClearEarnings", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollEarningsPayrollItemWageFullName", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollEarningsRate", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollEarningsRatePercent", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollIsUsingTimeDataToCreatePaychecks", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollUseTimeDataToCreatePaychecks", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollSickHoursHoursAvailable", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollSickHoursAccrualPeriod", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollSickHoursHoursAccrued", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollSickHoursMaximumHours", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollSickHoursIsResettingHoursEachNewYear", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollSickHoursHoursUsed", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollSickHoursAccrualStartDate", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollVacationHoursHoursAvailable", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollVacationHoursAccrualPeriod", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollVacationHoursHoursAccrued", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollVacationHoursMaximumHours", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollVacationHoursIsResettingHoursEachNewYear", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollVacationHoursHoursUsed", string.Empty);
            m_ConstantMappings.Add("EmployeePayrollVacationHoursAccrualStartDate", string.Empty);

            // The third block also has 49 keys, one for each line of the blocks above and in the
            // same order, but not all spelled the same. IsActive through LastName and PrintAs
            // through Notes match the other blocks exactly; the address, billing-rate and payroll
            // keys differ.
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("Salutation", string.Empty);
            m_ConstantMappingsXML.Add("FirstName", string.Empty);
            m_ConstantMappingsXML.Add("MiddleName", string.Empty);
            m_ConstantMappingsXML.Add("LastName", string.Empty);
            // Address keys here use the EmployeeAddress prefix, so EmployeeAddr1 in the other
            // blocks lines up position for position with EmployeeAddressAddr1 here.
            m_ConstantMappingsXML.Add("EmployeeAddressAddr1", string.Empty);
            m_ConstantMappingsXML.Add("EmployeeAddressAddr2", string.Empty);
            m_ConstantMappingsXML.Add("EmployeeAddressCity", string.Empty);
            m_ConstantMappingsXML.Add("EmployeeAddressState", string.Empty);
            m_ConstantMappingsXML.Add("EmployeeAddressPostalCode", string.Empty);
            m_ConstantMappingsXML.Add("PrintAs", string.Empty);
            m_ConstantMappingsXML.Add("Phone", string.Empty);
            m_ConstantMappingsXML.Add("Mobile", string.Empty);
            m_ConstantMappingsXML.Add("Pager", string.Empty);
            m_ConstantMappingsXML.Add("PagerPIN", string.Empty);
            m_ConstantMappingsXML.Add("AltPhone", string.Empty);
            m_ConstantMappingsXML.Add("Fax", string.Empty);
            m_ConstantMappingsXML.Add("SSN", string.Empty);
            m_ConstantMappingsXML.Add("Email", string.Empty);
            m_ConstantMappingsXML.Add("EmployeeType", string.Empty);
            m_ConstantMappingsXML.Add("Gender", string.Empty);
            m_ConstantMappingsXML.Add("HiredDate", string.Empty);
            m_ConstantMappingsXML.Add("ReleasedDate", string.Empty);
            m_ConstantMappingsXML.Add("BirthDate", string.Empty);
            m_ConstantMappingsXML.Add("AccountNumber", string.Empty);
            m_ConstantMappingsXML.Add("Notes", string.Empty);
            // Reference keys here insert Ref before FullName: BillingRateRefFullName, and further
            // down EmployeePayrollInfoClassRefFullName and
            // EmployeePayrollInfoEarningsPayrollItemWageRefFullName. The other blocks use
            // BillingRateFullName, EmployeePayrollClassFullName and
            // EmployeePayrollEarningsPayrollItemWageFullName for the same positions.
            m_ConstantMappingsXML.Add("BillingRateRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoPayPeriod", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoClassRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoClearEarnings", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoEarningsPayrollItemWageRefFullName", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoEarningsRate", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoEarningsRatePercent", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoIsUsingTimeDataToCreatePaychecks", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoUseTimeDataToCreatePaychecks", string.Empty);
            // Worked pairing: the sixth sick-hours entry is EmployeePayrollSickHoursHoursUsed in
            // the other blocks and EmployeePayrollInfoSickHoursHoursUsed here. The two strings
            // differ by the inserted Info, so they are separate keys, not one shared key.
            m_ConstantMappingsXML.Add("EmployeePayrollInfoSickHoursHoursAvailable", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoSickHoursAccrualPeriod", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoSickHoursHoursAccrued", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoSickHoursMaximumHours", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoSickHoursIsResettingHoursEachNewYear", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoSickHoursHoursUsed", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoSickHoursAccrualStartDate", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoVacationHoursHoursAvailable", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoVacationHoursAccrualPeriod", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoVacationHoursHoursAccrued", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoVacationHoursMaximumHours", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoVacationHoursIsResettingHoursEachNewYear", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoVacationHoursHoursUsed", string.Empty);
            m_ConstantMappingsXML.Add("EmployeePayrollInfoVacationHoursAccrualStartDate", string.Empty);

            // The fourth block adds the same 49 keys, spelling and order as the m_Mappings and
            // m_ConstantMappings blocks, all with empty values.
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("Salutation", string.Empty);
            m_FunctionMappings.Add("FirstName", string.Empty);
            m_FunctionMappings.Add("MiddleName", string.Empty);
            m_FunctionMappings.Add("LastName", string.Empty);
            m_FunctionMappings.Add("EmployeeAddr1", string.Empty);
            m_FunctionMappings.Add("EmployeeAddr2", string.Empty);
            m_FunctionMappings.Add("EmployeeCity", string.Empty);
            m_FunctionMappings.Add("EmployeeState", string.Empty);
            m_FunctionMappings.Add("EmployeePostalCode", string.Empty);
            m_FunctionMappings.Add("PrintAs", string.Empty);
            m_FunctionMappings.Add("Phone", string.Empty);
            m_FunctionMappings.Add("Mobile", string.Empty);
            m_FunctionMappings.Add("Pager", string.Empty);
            m_FunctionMappings.Add("PagerPIN", string.Empty);
            m_FunctionMappings.Add("AltPhone", string.Empty);
            m_FunctionMappings.Add("Fax", string.Empty);
            m_FunctionMappings.Add("SSN", string.Empty);
            m_FunctionMappings.Add("Email", string.Empty);
            m_FunctionMappings.Add("EmployeeType", string.Empty);
            m_FunctionMappings.Add("Gender", string.Empty);
            m_FunctionMappings.Add("HiredDate", string.Empty);
            m_FunctionMappings.Add("ReleasedDate", string.Empty);
            m_FunctionMappings.Add("BirthDate", string.Empty);
            m_FunctionMappings.Add("AccountNumber", string.Empty);
            m_FunctionMappings.Add("Notes", string.Empty);
            m_FunctionMappings.Add("BillingRateFullName", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollPayPeriod", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollClassFullName", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollClearEarnings", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollEarningsPayrollItemWageFullName", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollEarningsRate", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollEarningsRatePercent", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollIsUsingTimeDataToCreatePaychecks", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollUseTimeDataToCreatePaychecks", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollSickHoursHoursAvailable", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollSickHoursAccrualPeriod", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollSickHoursHoursAccrued", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollSickHoursMaximumHours", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollSickHoursIsResettingHoursEachNewYear", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollSickHoursHoursUsed", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollSickHoursAccrualStartDate", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollVacationHoursHoursAvailable", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollVacationHoursAccrualPeriod", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollVacationHoursHoursAccrued", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollVacationHoursMaximumHours", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollVacationHoursIsResettingHoursEachNewYear", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollVacationHoursHoursUsed", string.Empty);
            m_FunctionMappings.Add("EmployeePayrollVacationHoursAccrualStartDate", string.Empty);
        }

        /// <summary>
        /// Adds the six date-driven terms keys to all four collections. Unlike the employee set,
        /// these keys are spelled the same in all four blocks, m_ConstantMappingsXML included, so a
        /// change here means editing the same line in each of the four blocks.
        /// </summary>
        private void addDateDrivenTermsTag()
        {
            // IsActive is in the employee set as well. If the collections reject a repeated key
            // (Dictionary.Add, for example, throws on one), this method and addEmployeeTag cannot
            // both fill the same collections unless the collections are cleared in between.
            m_Mappings.Add("Name", string.Empty);
            m_Mappings.Add("IsActive", string.Empty);
            // DayOfMonthDue and DueOfMonthDays are separate keys with different text, as are
            // DiscountDayOfMonth and DiscountPct, and each is added once per collection.
            m_Mappings.Add("DayOfMonthDue", string.Empty);
            m_Mappings.Add("DueOfMonthDays", string.Empty);
            m_Mappings.Add("DiscountDayOfMonth", string.Empty);
            m_Mappings.Add("DiscountPct", string.Empty);

            m_ConstantMappings.Add("Name", string.Empty);
            m_ConstantMappings.Add("IsActive", string.Empty);
            m_ConstantMappings.Add("DayOfMonthDue", string.Empty);
            m_ConstantMappings.Add("DueOfMonthDays", string.Empty);
            m_ConstantMappings.Add("DiscountDayOfMonth", string.Empty);
            m_ConstantMappings.Add("DiscountPct", string.Empty);

            // The XML block for this set has no extra prefix and no Ref or Info insertions; its
            // six keys match the other three blocks exactly.
            m_ConstantMappingsXML.Add("Name", string.Empty);
            m_ConstantMappingsXML.Add("IsActive", string.Empty);
            m_ConstantMappingsXML.Add("DayOfMonthDue", string.Empty);
            m_ConstantMappingsXML.Add("DueOfMonthDays", string.Empty);
            m_ConstantMappingsXML.Add("DiscountDayOfMonth", string.Empty);
            m_ConstantMappingsXML.Add("DiscountPct", string.Empty);

            // m_FunctionMappings gets the same six keys last. Once every Add succeeds, each of the
            // four collections has six more entries, each with an empty value.
            m_FunctionMappings.Add("Name", string.Empty);
            m_FunctionMappings.Add("IsActive", string.Empty);
            m_FunctionMappings.Add("DayOfMonthDue", string.Empty);
            m_FunctionMappings.Add("DueOfMonthDays", string.Empty);
            m_FunctionMappings.Add("DiscountDayOfMonth", string.Empty);
            m_FunctionMappings.Add("DiscountPct", string.Empty);
        }
    }
}
