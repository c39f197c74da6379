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
    public class ExpressDetailsType
    {
        private string expressLargeImageField;

        private string expressSmallImageField;

        private string conditionField;

        private System.Xml.XmlElement[] anyField;

        [XmlElementAttribute(DataType="anyURI")]
        public string ExpressLargeImage
        {
            get
            {
                return this.expressLargeImageField;
            }
            set
            {
                this.expressLargeImageField = value;
            }
        }

        [XmlElementAttribute(DataType="anyURI")]
        public string ExpressSmallImage
        {
            get
            {
                return this.expressSmallImageField;
            }
            set
            {
                this.expressSmallImageField = value;
            }
        }

        public string Condition
        {
            get
            {
                return this.conditionField;
            }
            set
            {
                this.conditionField = value;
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
