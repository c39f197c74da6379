using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml;
using System.CodeDom.Compiler;

namespace GeteBayOfficialTime.com.ebay.developer
{
    [Serializable()]
    [DesignerCategory("code")]
    [DebuggerStepThrough()]
    [GeneratedCode("System.Xml", "2.0.50727.4927")]
    [XmlType(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public class ProductFamilyType
    {

        private ProductType parentProductField;

        private ProductType[] familyMembersField;

        private System.Xml.XmlElement[] anyField;

        private bool hasMoreChildrenField;

        private bool hasMoreChildrenFieldSpecified;

        public ProductType ParentProduct
        {
            get
            {
                return this.parentProductField;
            }
            set
            {
                this.parentProductField = value;
            }
        }

        [XmlElementAttribute("FamilyMembers")]
        public ProductType[] FamilyMembers
        {
            get
            {
                return this.familyMembersField;
            }
            set
            {
                this.familyMembersField = value;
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
        public bool hasMoreChildren
        {
            get
            {
                return this.hasMoreChildrenField;
            }
            set
            {
                this.hasMoreChildrenField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool hasMoreChildrenSpecified
        {
            get
            {
                return this.hasMoreChildrenFieldSpecified;
            }
            set
            {
                this.hasMoreChildrenFieldSpecified = value;
            }
        }
    }
}
