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
    public class PromotionRuleType
    {

        private long promotedStoreCategoryIDField;

        private bool promotedStoreCategoryIDFieldSpecified;

        private string promotedeBayCategoryIDField;

        private string promotedKeywordsField;

        private string referringItemIDField;

        private long referringStoreCategoryIDField;

        private bool referringStoreCategoryIDFieldSpecified;

        private string referringeBayCategoryIDField;

        private string referringKeywordsField;

        private PromotionSchemeCodeType promotionSchemeField;

        private bool promotionSchemeFieldSpecified;

        private PromotionMethodCodeType promotionMethodField;

        private bool promotionMethodFieldSpecified;

        private System.Xml.XmlElement[] anyField;

        public long PromotedStoreCategoryID
        {
            get
            {
                return this.promotedStoreCategoryIDField;
            }
            set
            {
                this.promotedStoreCategoryIDField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool PromotedStoreCategoryIDSpecified
        {
            get
            {
                return this.promotedStoreCategoryIDFieldSpecified;
            }
            set
            {
                this.promotedStoreCategoryIDFieldSpecified = value;
            }
        }

        public string PromotedeBayCategoryID
        {
            get
            {
                return this.promotedeBayCategoryIDField;
            }
            set
            {
                this.promotedeBayCategoryIDField = value;
            }
        }

        public string PromotedKeywords
        {
            get
            {
                return this.promotedKeywordsField;
            }
            set
            {
                this.promotedKeywordsField = value;
            }
        }

        public string ReferringItemID
        {
            get
            {
                return this.referringItemIDField;
            }
            set
            {
                this.referringItemIDField = value;
            }
        }

        public long ReferringStoreCategoryID
        {
            get
            {
                return this.referringStoreCategoryIDField;
            }
            set
            {
                this.referringStoreCategoryIDField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool ReferringStoreCategoryIDSpecified
        {
            get
            {
                return this.referringStoreCategoryIDFieldSpecified;
            }
            set
            {
                this.referringStoreCategoryIDFieldSpecified = value;
            }
        }

        public string ReferringeBayCategoryID
        {
            get
            {
                return this.referringeBayCategoryIDField;
            }
            set
            {
                this.referringeBayCategoryIDField = value;
            }
        }

        public string ReferringKeywords
        {
            get
            {
                return this.referringKeywordsField;
            }
            set
            {
                this.referringKeywordsField = value;
            }
        }

        public PromotionSchemeCodeType PromotionScheme
        {
            get
            {
                return this.promotionSchemeField;
            }
            set
            {
                this.promotionSchemeField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool PromotionSchemeSpecified
        {
            get
            {
                return this.promotionSchemeFieldSpecified;
            }
            set
            {
                this.promotionSchemeFieldSpecified = value;
            }
        }

        public PromotionMethodCodeType PromotionMethod
        {
            get
            {
                return this.promotionMethodField;
            }
            set
            {
                this.promotionMethodField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool PromotionMethodSpecified
        {
            get
            {
                return this.promotionMethodFieldSpecified;
            }
            set
            {
                this.promotionMethodFieldSpecified = value;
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
