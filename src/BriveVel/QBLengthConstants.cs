namespace BriveVel
{
    /// <summary>
    /// Longest values the imports send for a qbXML field; longer values are offered for cutting to
    /// this length. Each name carries its length.
    /// </summary>
    public static class QBLengthConstants
    {
        public const int TAXCODE3 = 3;
        public const int MAXLENGTH_21 = 21;
        public const int MAXLENGTH_31 = 31;
        public const int TERMSFULLNAME100 = 100;
        public const int ACCOUNTFULLNAME1000 = 1000;
        public const int APACCOUNTFULLNAME1000 = 1000;
        public const int MAXLENGTH_4000 = 4000;
    }
}
