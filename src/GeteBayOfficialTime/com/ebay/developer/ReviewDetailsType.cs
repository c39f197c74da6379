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
    public class ReviewDetailsType
    {

        private float averageRatingField;

        private bool averageRatingFieldSpecified;

        private ReviewType[] reviewField;

        private System.Xml.XmlElement[] anyField;

        public float AverageRating
        {
            get
            {
                return this.averageRatingField;
            }
            set
            {
                this.averageRatingField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool AverageRatingSpecified
        {
            get
            {
                return this.averageRatingFieldSpecified;
            }
            set
            {
                this.averageRatingFieldSpecified = value;
            }
        }

        [XmlElementAttribute("Review")]
        public ReviewType[] Review
        {
            get
            {
                return this.reviewField;
            }
            set
            {
                this.reviewField = value;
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
