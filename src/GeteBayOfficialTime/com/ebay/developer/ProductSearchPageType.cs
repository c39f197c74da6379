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
    public class ProductSearchPageType
    {

        private CharacteristicsSetType searchCharacteristicsSetField;

        private CharacteristicsSearchCodeType searchTypeField;

        private bool searchTypeFieldSpecified;

        private CharacteristicType[] sortCharacteristicsField;

        private DataElementSetType[] dataElementSetField;

        private System.Xml.XmlElement[] anyField;

        public CharacteristicsSetType SearchCharacteristicsSet
        {
            get
            {
                return this.searchCharacteristicsSetField;
            }
            set
            {
                this.searchCharacteristicsSetField = value;
            }
        }

        public CharacteristicsSearchCodeType SearchType
        {
            get
            {
                return this.searchTypeField;
            }
            set
            {
                this.searchTypeField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool SearchTypeSpecified
        {
            get
            {
                return this.searchTypeFieldSpecified;
            }
            set
            {
                this.searchTypeFieldSpecified = value;
            }
        }

        [XmlElementAttribute("SortCharacteristics")]
        public CharacteristicType[] SortCharacteristics
        {
            get
            {
                return this.sortCharacteristicsField;
            }
            set
            {
                this.sortCharacteristicsField = value;
            }
        }

        [XmlElementAttribute("DataElementSet")]
        public DataElementSetType[] DataElementSet
        {
            get
            {
                return this.dataElementSetField;
            }
            set
            {
                this.dataElementSetField = value;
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
