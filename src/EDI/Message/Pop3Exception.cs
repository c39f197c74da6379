/*
 * ApplicationException subclass, constructed empty or with an error message passed to the base.
 */
using System;

namespace EDI.Message
{
    public class Pop3Exception : ApplicationException
    {
        public Pop3Exception()
        {
        }

        public Pop3Exception(string ErrorMessage)
            : base(ErrorMessage)
        {

        }
    }
}
