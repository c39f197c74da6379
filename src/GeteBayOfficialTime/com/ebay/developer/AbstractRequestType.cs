/*
 * Empty abstract base for request types, in the eBLBaseComponents XML namespace.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    public abstract class AbstractRequestType
    {
    }
}
