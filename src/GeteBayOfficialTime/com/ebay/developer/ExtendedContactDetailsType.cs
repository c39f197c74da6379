using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.CodeDom.Compiler;

namespace GeteBayOfficialTime.com.ebay.developer
{
    [Serializable()]
    [XmlType(Namespace = "urn:ebay:apis:eBLBaseComponents")]
    [DesignerCategory("code")]
    [DebuggerStepThrough()]
    [GeneratedCode("System.Xml", "2.0.50727.4927")]
    public class ExtendedContactDetailsType
    {

        private ContactHoursDetailsType contactHoursDetailsField;

        private bool classifiedAdContactByEmailEnabledField;

        private bool classifiedAdContactByEmailEnabledFieldSpecified;

        private string payPerLeadPhoneNumberField;

        private System.Xml.XmlElement[] anyField;

        public ContactHoursDetailsType ContactHoursDetails
        {
            get
            {
                return this.contactHoursDetailsField;
            }
            set
            {
                this.contactHoursDetailsField = value;
            }
        }

        public bool ClassifiedAdContactByEmailEnabled
        {
            get
            {
                return this.classifiedAdContactByEmailEnabledField;
            }
            set
            {
                this.classifiedAdContactByEmailEnabledField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool ClassifiedAdContactByEmailEnabledSpecified
        {
            get
            {
                return this.classifiedAdContactByEmailEnabledFieldSpecified;
            }
            set
            {
                this.classifiedAdContactByEmailEnabledFieldSpecified = value;
            }
        }

        public string PayPerLeadPhoneNumber
        {
            get
            {
                return this.payPerLeadPhoneNumberField;
            }
            set
            {
                this.payPerLeadPhoneNumberField = value;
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
