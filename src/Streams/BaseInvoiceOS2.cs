/*
 * A base type holding protected product, description and shipped-quantity fields for subclasses.
 */
namespace Streams
{
    public class BaseInvoiceOS2
    {
        protected string m_product;
        protected string m_description;
        protected int m_quantityShipped;

        public BaseInvoiceOS2()
        {
        }
    }
}
