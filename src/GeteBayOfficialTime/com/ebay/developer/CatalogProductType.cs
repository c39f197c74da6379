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
    public class CatalogProductType
    {

        private string titleField;

        private string detailsURLField;

        private string stockPhotoURLField;

        private bool displayStockPhotosField;

        private bool displayStockPhotosFieldSpecified;

        private int itemCountField;

        private bool itemCountFieldSpecified;

        private ExternalProductIDType externalProductIDField;

        private long productReferenceIDField;

        private bool productReferenceIDFieldSpecified;

        private int attributeSetIDField;

        private bool attributeSetIDFieldSpecified;

        private NameValueListType[] itemSpecificsField;

        private int reviewCountField;

        private bool reviewCountFieldSpecified;

        private ReviewDetailsType reviewDetailsField;

        private System.Xml.XmlElement[] anyField;

        public string Title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
            }
        }

        [XmlElementAttribute(DataType="anyURI")]
        public string DetailsURL
        {
            get
            {
                return this.detailsURLField;
            }
            set
            {
                this.detailsURLField = value;
            }
        }

        [XmlElementAttribute(DataType="anyURI")]
        public string StockPhotoURL
        {
            get
            {
                return this.stockPhotoURLField;
            }
            set
            {
                this.stockPhotoURLField = value;
            }
        }

        public bool DisplayStockPhotos
        {
            get
            {
                return this.displayStockPhotosField;
            }
            set
            {
                this.displayStockPhotosField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool DisplayStockPhotosSpecified
        {
            get
            {
                return this.displayStockPhotosFieldSpecified;
            }
            set
            {
                this.displayStockPhotosFieldSpecified = value;
            }
        }

        public int ItemCount
        {
            get
            {
                return this.itemCountField;
            }
            set
            {
                this.itemCountField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool ItemCountSpecified
        {
            get
            {
                return this.itemCountFieldSpecified;
            }
            set
            {
                this.itemCountFieldSpecified = value;
            }
        }

        public ExternalProductIDType ExternalProductID
        {
            get
            {
                return this.externalProductIDField;
            }
            set
            {
                this.externalProductIDField = value;
            }
        }

        public long ProductReferenceID
        {
            get
            {
                return this.productReferenceIDField;
            }
            set
            {
                this.productReferenceIDField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool ProductReferenceIDSpecified
        {
            get
            {
                return this.productReferenceIDFieldSpecified;
            }
            set
            {
                this.productReferenceIDFieldSpecified = value;
            }
        }

        public int AttributeSetID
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
        public bool AttributeSetIDSpecified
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

        [XmlArrayItemAttribute("NameValueList", IsNullable=false)]
        public NameValueListType[] ItemSpecifics
        {
            get
            {
                return this.itemSpecificsField;
            }
            set
            {
                this.itemSpecificsField = value;
            }
        }

        public int ReviewCount
        {
            get
            {
                return this.reviewCountField;
            }
            set
            {
                this.reviewCountField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool ReviewCountSpecified
        {
            get
            {
                return this.reviewCountFieldSpecified;
            }
            set
            {
                this.reviewCountFieldSpecified = value;
            }
        }

        public ReviewDetailsType ReviewDetails
        {
            get
            {
                return this.reviewDetailsField;
            }
            set
            {
                this.reviewDetailsField = value;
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
