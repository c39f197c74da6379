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
    public class DataElementSetType
    {
        private string dataElementField;

        private int dataElementIDField;

        private bool dataElementIDFieldSpecified;

        private System.Xml.XmlElement[] anyField;

        private int attributeSetIDField;

        private bool attributeSetIDFieldSpecified;

        public string DataElement
        {
            get
            {
                return this.dataElementField;
            }
            set
            {
                this.dataElementField = value;
            }
        }

        public int DataElementID
        {
            get
            {
                return this.dataElementIDField;
            }
            set
            {
                this.dataElementIDField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool DataElementIDSpecified
        {
            get
            {
                return this.dataElementIDFieldSpecified;
            }
            set
            {
                this.dataElementIDFieldSpecified = value;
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

        [XmlAttributeAttribute()]
        public int attributeSetID
        {
            get
            {
                return this.attributeSetIDField;
            }
            set
            {
                this.attributeSetIDField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool attributeSetIDSpecified
        {
            get
            {
                return this.attributeSetIDFieldSpecified;
            }
            set
            {
                this.attributeSetIDFieldSpecified = value;
            }
        }
    }
}
