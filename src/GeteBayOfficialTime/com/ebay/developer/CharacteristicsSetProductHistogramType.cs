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
    public class CharacteristicsSetProductHistogramType
    {

        private HistogramEntryType[] histogramEntryField;

        private System.Xml.XmlElement[] anyField;

        [XmlElementAttribute("HistogramEntry")]
        public HistogramEntryType[] HistogramEntry
        {
            get
            {
                return this.histogramEntryField;
            }
            set
            {
                this.histogramEntryField = value;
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
