/*
 * Pairs a numeric email id with its string Uid as one value.
 */
namespace EDI.Message
{
    public struct EmailUid
    {
        public int EmailId;
        public string Uid;

        public EmailUid(int EmailId, string Uid)
        {
            this.EmailId = EmailId;
            this.Uid = Uid;
        }
    }
}
