using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace GeteBayOfficialTime.com.ebay.developer
{
    [Serializable()]
    [DesignerCategory("code")]
    [DebuggerStepThrough()]
    [GeneratedCode("System.Xml", "2.0.50727.4927")]
    [XmlType(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public class BuyerProtectionDetailsType
    {

        private BuyerProtectionSourceCodeType buyerProtectionSourceField;

        private bool buyerProtectionSourceFieldSpecified;

        private BuyerProtectionCodeType buyerProtectionStatusField;

        private bool buyerProtectionStatusFieldSpecified;

        private System.Xml.XmlElement[] anyField;

        public BuyerProtectionSourceCodeType BuyerProtectionSource
        {
            get
            {
                return this.buyerProtectionSourceField;
            }
            set
            {
                this.buyerProtectionSourceField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool BuyerProtectionSourceSpecified
        {
            get
            {
                return this.buyerProtectionSourceFieldSpecified;
            }
            set
            {
                this.buyerProtectionSourceFieldSpecified = value;
            }
        }

        public BuyerProtectionCodeType BuyerProtectionStatus
        {
            get
            {
                return this.buyerProtectionStatusField;
            }
            set
            {
                this.buyerProtectionStatusField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool BuyerProtectionStatusSpecified
        {
            get
            {
                return this.buyerProtectionStatusFieldSpecified;
            }
            set
            {
                this.buyerProtectionStatusFieldSpecified = value;
            }
        }

        [XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
            }
        }
    }
}
