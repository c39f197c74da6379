/*
 * Defines a nested enum of short codes with no explicit values, so each code's integer is its
 * position in the list.
 */
using System.Data.SqlClient;

namespace BriveVel
{
    public partial class BaseDictionary
    {
        /// <summary>
        /// Members take implicit values from 0 upward in declaration order: DAR is 0, NTC is 1, and
        /// so on. Inserting, removing or reordering a member shifts every later value, so a stored
        /// or cast integer would then name a different code.
        /// </summary>
        public enum keyValues
        {
            DAR,
            NTC,
            ASP,
            SYD,
            KAT,
            NEW,
            TAR,
            NSW,
            TMW,
            PMQ,
            CFS,
            GFN,
            LIS,
            WOL,
            NOW,
            BTB,
            MIT,
            CBR,
            WGA,
            ALB,
            SHE,
            SWA,
            LTG,
            BHS,
            ORG,
            DUB,
            MDG,
            MEL,
            AUS,
            WRG,
            WET,
            CAL,
            BAL,
            BEN,
            MILD,
            KER,
            ANON,
            BNE,
            GLD,
            QLD,
            TWB,
            ROMA,
            SUN,
            MAR,
            GLA,
            MBH,
            BDB,
            ROK,
            MKY,
            TSV,
            CNS,
            ADL,
            SAC,
            PER,
            WAC,
            KAL,
            GER,
            HOB,
            LST,
            DPT,
            /// <summary>
            /// VIC, the 61st member, is 60; a code appended after it would take 61 and leave
            /// existing values unchanged.
            /// </summary>
            VIC,
        }
    }
}
