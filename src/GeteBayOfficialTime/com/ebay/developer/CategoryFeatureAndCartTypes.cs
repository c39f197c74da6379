using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Windows;
using TransactionImporter;
namespace GeteBayOfficialTime.com.ebay.developer {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public class CategoryFeatureType {
        
        private string categoryIDField;
        
        private ListingDurationReferenceType[] listingDurationField;
        
        private bool shippingTermsRequiredField;
        
        private bool shippingTermsRequiredFieldSpecified;
        
        private bool bestOfferEnabledField;
        
        private bool bestOfferEnabledFieldSpecified;
        
        private bool dutchBINEnabledField;
        
        private bool dutchBINEnabledFieldSpecified;
        
        private bool userConsentRequiredField;
        
        private bool userConsentRequiredFieldSpecified;
        
        private bool homePageFeaturedEnabledField;
        
        private bool homePageFeaturedEnabledFieldSpecified;
        
        private bool proPackEnabledField;
        
        private bool proPackEnabledFieldSpecified;
        
        private bool basicUpgradePackEnabledField;
        
        private bool basicUpgradePackEnabledFieldSpecified;
        
        private bool valuePackEnabledField;
        
        private bool valuePackEnabledFieldSpecified;
        
        private bool proPackPlusEnabledField;
        
        private bool proPackPlusEnabledFieldSpecified;
        
        private AdFormatEnabledCodeType adFormatEnabledField;
        
        private bool adFormatEnabledFieldSpecified;
        
        private DigitalDeliveryEnabledCodeType digitalDeliveryEnabledField;
        
        private bool digitalDeliveryEnabledFieldSpecified;
        
        private bool bestOfferCounterEnabledField;
        
        private bool bestOfferCounterEnabledFieldSpecified;
        
        private bool bestOfferAutoDeclineEnabledField;
        
        private bool bestOfferAutoDeclineEnabledFieldSpecified;
        
        private bool localMarketSpecialitySubscriptionField;
        
        private bool localMarketSpecialitySubscriptionFieldSpecified;
        
        private bool localMarketRegularSubscriptionField;
        
        private bool localMarketRegularSubscriptionFieldSpecified;
        
        private bool localMarketPremiumSubscriptionField;
        
        private bool localMarketPremiumSubscriptionFieldSpecified;
        
        private bool localMarketNonSubscriptionField;
        
        private bool localMarketNonSubscriptionFieldSpecified;
        
        private bool expressEnabledField;
        
        private bool expressEnabledFieldSpecified;
        
        private bool expressPicturesRequiredField;
        
        private bool expressPicturesRequiredFieldSpecified;
        
        private bool expressConditionRequiredField;
        
        private bool expressConditionRequiredFieldSpecified;
        
        private double minimumReservePriceField;
        
        private bool minimumReservePriceFieldSpecified;
        
        private bool sellerContactDetailsEnabledField;
        
        private bool sellerContactDetailsEnabledFieldSpecified;
        
        private bool transactionConfirmationRequestEnabledField;
        
        private bool transactionConfirmationRequestEnabledFieldSpecified;
        
        private bool storeInventoryEnabledField;
        
        private bool storeInventoryEnabledFieldSpecified;
        
        private bool skypeMeTransactionalEnabledField;
        
        private bool skypeMeTransactionalEnabledFieldSpecified;
        
        private bool skypeMeNonTransactionalEnabledField;
        
        private bool skypeMeNonTransactionalEnabledFieldSpecified;
        
        private ClassifiedAdPaymentMethodEnabledCodeType classifiedAdPaymentMethodEnabledField;
        
        private bool classifiedAdPaymentMethodEnabledFieldSpecified;
        
        private bool classifiedAdShippingMethodEnabledField;
        
        private bool classifiedAdShippingMethodEnabledFieldSpecified;
        
        private ClassifiedAdBestOfferEnabledCodeType classifiedAdBestOfferEnabledField;
        
        private bool classifiedAdBestOfferEnabledFieldSpecified;
        
        private bool classifiedAdCounterOfferEnabledField;
        
        private bool classifiedAdCounterOfferEnabledFieldSpecified;
        
        private bool classifiedAdAutoDeclineEnabledField;
        
        private bool classifiedAdAutoDeclineEnabledFieldSpecified;
        
        private bool classifiedAdContactByPhoneEnabledField;
        
        private bool classifiedAdContactByPhoneEnabledFieldSpecified;
        
        private bool classifiedAdContactByEmailEnabledField;
        
        private bool classifiedAdContactByEmailEnabledFieldSpecified;
        
        private bool safePaymentRequiredField;
        
        private bool safePaymentRequiredFieldSpecified;
        
        private bool classifiedAdPayPerLeadEnabledField;
        
        private bool classifiedAdPayPerLeadEnabledFieldSpecified;
        
        private ItemSpecificsEnabledCodeType itemSpecificsEnabledField;
        
        private bool itemSpecificsEnabledFieldSpecified;
        
        private bool paisaPayFullEscrowEnabledField;
        
        private bool paisaPayFullEscrowEnabledFieldSpecified;
        
        private bool classifiedAdAutoAcceptEnabledField;
        
        private bool classifiedAdAutoAcceptEnabledFieldSpecified;
        
        private bool bestOfferAutoAcceptEnabledField;
        
        private bool bestOfferAutoAcceptEnabledFieldSpecified;
        
        private System.Xml.XmlElement[] anyField;

        public string CategoryID {
            get {
                return this.categoryIDField;
            }
            set {
                this.categoryIDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ListingDuration")]
        public ListingDurationReferenceType[] ListingDuration {
            get {
                return this.listingDurationField;
            }
            set {
                this.listingDurationField = value;
            }
        }

        public bool ShippingTermsRequired {
            get {
                return this.shippingTermsRequiredField;
            }
            set {
                this.shippingTermsRequiredField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShippingTermsRequiredSpecified {
            get {
                return this.shippingTermsRequiredFieldSpecified;
            }
            set {
                this.shippingTermsRequiredFieldSpecified = value;
            }
        }

        public bool BestOfferEnabled {
            get {
                return this.bestOfferEnabledField;
            }
            set {
                this.bestOfferEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BestOfferEnabledSpecified {
            get {
                return this.bestOfferEnabledFieldSpecified;
            }
            set {
                this.bestOfferEnabledFieldSpecified = value;
            }
        }

        public bool DutchBINEnabled {
            get {
                return this.dutchBINEnabledField;
            }
            set {
                this.dutchBINEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DutchBINEnabledSpecified {
            get {
                return this.dutchBINEnabledFieldSpecified;
            }
            set {
                this.dutchBINEnabledFieldSpecified = value;
            }
        }

        public bool UserConsentRequired {
            get {
                return this.userConsentRequiredField;
            }
            set {
                this.userConsentRequiredField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UserConsentRequiredSpecified {
            get {
                return this.userConsentRequiredFieldSpecified;
            }
            set {
                this.userConsentRequiredFieldSpecified = value;
            }
        }

        public bool HomePageFeaturedEnabled {
            get {
                return this.homePageFeaturedEnabledField;
            }
            set {
                this.homePageFeaturedEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HomePageFeaturedEnabledSpecified {
            get {
                return this.homePageFeaturedEnabledFieldSpecified;
            }
            set {
                this.homePageFeaturedEnabledFieldSpecified = value;
            }
        }

        public bool ProPackEnabled {
            get {
                return this.proPackEnabledField;
            }
            set {
                this.proPackEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProPackEnabledSpecified {
            get {
                return this.proPackEnabledFieldSpecified;
            }
            set {
                this.proPackEnabledFieldSpecified = value;
            }
        }

        public bool BasicUpgradePackEnabled {
            get {
                return this.basicUpgradePackEnabledField;
            }
            set {
                this.basicUpgradePackEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BasicUpgradePackEnabledSpecified {
            get {
                return this.basicUpgradePackEnabledFieldSpecified;
            }
            set {
                this.basicUpgradePackEnabledFieldSpecified = value;
            }
        }

        public bool ValuePackEnabled {
            get {
                return this.valuePackEnabledField;
            }
            set {
                this.valuePackEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValuePackEnabledSpecified {
            get {
                return this.valuePackEnabledFieldSpecified;
            }
            set {
                this.valuePackEnabledFieldSpecified = value;
            }
        }

        public bool ProPackPlusEnabled {
            get {
                return this.proPackPlusEnabledField;
            }
            set {
                this.proPackPlusEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProPackPlusEnabledSpecified {
            get {
                return this.proPackPlusEnabledFieldSpecified;
            }
            set {
                this.proPackPlusEnabledFieldSpecified = value;
            }
        }

        public AdFormatEnabledCodeType AdFormatEnabled {
            get {
                return this.adFormatEnabledField;
            }
            set {
                this.adFormatEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AdFormatEnabledSpecified {
            get {
                return this.adFormatEnabledFieldSpecified;
            }
            set {
                this.adFormatEnabledFieldSpecified = value;
            }
        }

        public DigitalDeliveryEnabledCodeType DigitalDeliveryEnabled {
            get {
                return this.digitalDeliveryEnabledField;
            }
            set {
                this.digitalDeliveryEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DigitalDeliveryEnabledSpecified {
            get {
                return this.digitalDeliveryEnabledFieldSpecified;
            }
            set {
                this.digitalDeliveryEnabledFieldSpecified = value;
            }
        }

        public bool BestOfferCounterEnabled {
            get {
                return this.bestOfferCounterEnabledField;
            }
            set {
                this.bestOfferCounterEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BestOfferCounterEnabledSpecified {
            get {
                return this.bestOfferCounterEnabledFieldSpecified;
            }
            set {
                this.bestOfferCounterEnabledFieldSpecified = value;
            }
        }

        public bool BestOfferAutoDeclineEnabled {
            get {
                return this.bestOfferAutoDeclineEnabledField;
            }
            set {
                this.bestOfferAutoDeclineEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BestOfferAutoDeclineEnabledSpecified {
            get {
                return this.bestOfferAutoDeclineEnabledFieldSpecified;
            }
            set {
                this.bestOfferAutoDeclineEnabledFieldSpecified = value;
            }
        }

        public bool LocalMarketSpecialitySubscription {
            get {
                return this.localMarketSpecialitySubscriptionField;
            }
            set {
                this.localMarketSpecialitySubscriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LocalMarketSpecialitySubscriptionSpecified {
            get {
                return this.localMarketSpecialitySubscriptionFieldSpecified;
            }
            set {
                this.localMarketSpecialitySubscriptionFieldSpecified = value;
            }
        }

        public bool LocalMarketRegularSubscription {
            get {
                return this.localMarketRegularSubscriptionField;
            }
            set {
                this.localMarketRegularSubscriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LocalMarketRegularSubscriptionSpecified {
            get {
                return this.localMarketRegularSubscriptionFieldSpecified;
            }
            set {
                this.localMarketRegularSubscriptionFieldSpecified = value;
            }
        }

        public bool LocalMarketPremiumSubscription {
            get {
                return this.localMarketPremiumSubscriptionField;
            }
            set {
                this.localMarketPremiumSubscriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LocalMarketPremiumSubscriptionSpecified {
            get {
                return this.localMarketPremiumSubscriptionFieldSpecified;
            }
            set {
                this.localMarketPremiumSubscriptionFieldSpecified = value;
            }
        }

        public bool LocalMarketNonSubscription {
            get {
                return this.localMarketNonSubscriptionField;
            }
            set {
                this.localMarketNonSubscriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LocalMarketNonSubscriptionSpecified {
            get {
                return this.localMarketNonSubscriptionFieldSpecified;
            }
            set {
                this.localMarketNonSubscriptionFieldSpecified = value;
            }
        }

        public bool ExpressEnabled {
            get {
                return this.expressEnabledField;
            }
            set {
                this.expressEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExpressEnabledSpecified {
            get {
                return this.expressEnabledFieldSpecified;
            }
            set {
                this.expressEnabledFieldSpecified = value;
            }
        }

        public bool ExpressPicturesRequired {
            get {
                return this.expressPicturesRequiredField;
            }
            set {
                this.expressPicturesRequiredField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExpressPicturesRequiredSpecified {
            get {
                return this.expressPicturesRequiredFieldSpecified;
            }
            set {
                this.expressPicturesRequiredFieldSpecified = value;
            }
        }

        public bool ExpressConditionRequired {
            get {
                return this.expressConditionRequiredField;
            }
            set {
                this.expressConditionRequiredField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExpressConditionRequiredSpecified {
            get {
                return this.expressConditionRequiredFieldSpecified;
            }
            set {
                this.expressConditionRequiredFieldSpecified = value;
            }
        }

        public double MinimumReservePrice {
            get {
                return this.minimumReservePriceField;
            }
            set {
                this.minimumReservePriceField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinimumReservePriceSpecified {
            get {
                return this.minimumReservePriceFieldSpecified;
            }
            set {
                this.minimumReservePriceFieldSpecified = value;
            }
        }

        public bool SellerContactDetailsEnabled {
            get {
                return this.sellerContactDetailsEnabledField;
            }
            set {
                this.sellerContactDetailsEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SellerContactDetailsEnabledSpecified {
            get {
                return this.sellerContactDetailsEnabledFieldSpecified;
            }
            set {
                this.sellerContactDetailsEnabledFieldSpecified = value;
            }
        }

        public bool TransactionConfirmationRequestEnabled {
            get {
                return this.transactionConfirmationRequestEnabledField;
            }
            set {
                this.transactionConfirmationRequestEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransactionConfirmationRequestEnabledSpecified {
            get {
                return this.transactionConfirmationRequestEnabledFieldSpecified;
            }
            set {
                this.transactionConfirmationRequestEnabledFieldSpecified = value;
            }
        }

        public bool StoreInventoryEnabled {
            get {
                return this.storeInventoryEnabledField;
            }
            set {
                this.storeInventoryEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StoreInventoryEnabledSpecified {
            get {
                return this.storeInventoryEnabledFieldSpecified;
            }
            set {
                this.storeInventoryEnabledFieldSpecified = value;
            }
        }

        public bool SkypeMeTransactionalEnabled {
            get {
                return this.skypeMeTransactionalEnabledField;
            }
            set {
                this.skypeMeTransactionalEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SkypeMeTransactionalEnabledSpecified {
            get {
                return this.skypeMeTransactionalEnabledFieldSpecified;
            }
            set {
                this.skypeMeTransactionalEnabledFieldSpecified = value;
            }
        }

        public bool SkypeMeNonTransactionalEnabled {
            get {
                return this.skypeMeNonTransactionalEnabledField;
            }
            set {
                this.skypeMeNonTransactionalEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SkypeMeNonTransactionalEnabledSpecified {
            get {
                return this.skypeMeNonTransactionalEnabledFieldSpecified;
            }
            set {
                this.skypeMeNonTransactionalEnabledFieldSpecified = value;
            }
        }

        public ClassifiedAdPaymentMethodEnabledCodeType ClassifiedAdPaymentMethodEnabled {
            get {
                return this.classifiedAdPaymentMethodEnabledField;
            }
            set {
                this.classifiedAdPaymentMethodEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClassifiedAdPaymentMethodEnabledSpecified {
            get {
                return this.classifiedAdPaymentMethodEnabledFieldSpecified;
            }
            set {
                this.classifiedAdPaymentMethodEnabledFieldSpecified = value;
            }
        }

        public bool ClassifiedAdShippingMethodEnabled {
            get {
                return this.classifiedAdShippingMethodEnabledField;
            }
            set {
                this.classifiedAdShippingMethodEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClassifiedAdShippingMethodEnabledSpecified {
            get {
                return this.classifiedAdShippingMethodEnabledFieldSpecified;
            }
            set {
                this.classifiedAdShippingMethodEnabledFieldSpecified = value;
            }
        }

        public ClassifiedAdBestOfferEnabledCodeType ClassifiedAdBestOfferEnabled {
            get {
                return this.classifiedAdBestOfferEnabledField;
            }
            set {
                this.classifiedAdBestOfferEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClassifiedAdBestOfferEnabledSpecified {
            get {
                return this.classifiedAdBestOfferEnabledFieldSpecified;
            }
            set {
                this.classifiedAdBestOfferEnabledFieldSpecified = value;
            }
        }

        public bool ClassifiedAdCounterOfferEnabled {
            get {
                return this.classifiedAdCounterOfferEnabledField;
            }
            set {
                this.classifiedAdCounterOfferEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClassifiedAdCounterOfferEnabledSpecified {
            get {
                return this.classifiedAdCounterOfferEnabledFieldSpecified;
            }
            set {
                this.classifiedAdCounterOfferEnabledFieldSpecified = value;
            }
        }

        public bool ClassifiedAdAutoDeclineEnabled {
            get {
                return this.classifiedAdAutoDeclineEnabledField;
            }
            set {
                this.classifiedAdAutoDeclineEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClassifiedAdAutoDeclineEnabledSpecified {
            get {
                return this.classifiedAdAutoDeclineEnabledFieldSpecified;
            }
            set {
                this.classifiedAdAutoDeclineEnabledFieldSpecified = value;
            }
        }

        public bool ClassifiedAdContactByPhoneEnabled {
            get {
                return this.classifiedAdContactByPhoneEnabledField;
            }
            set {
                this.classifiedAdContactByPhoneEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClassifiedAdContactByPhoneEnabledSpecified {
            get {
                return this.classifiedAdContactByPhoneEnabledFieldSpecified;
            }
            set {
                this.classifiedAdContactByPhoneEnabledFieldSpecified = value;
            }
        }

        public bool ClassifiedAdContactByEmailEnabled {
            get {
                return this.classifiedAdContactByEmailEnabledField;
            }
            set {
                this.classifiedAdContactByEmailEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClassifiedAdContactByEmailEnabledSpecified {
            get {
                return this.classifiedAdContactByEmailEnabledFieldSpecified;
            }
            set {
                this.classifiedAdContactByEmailEnabledFieldSpecified = value;
            }
        }

        public bool SafePaymentRequired {
            get {
                return this.safePaymentRequiredField;
            }
            set {
                this.safePaymentRequiredField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SafePaymentRequiredSpecified {
            get {
                return this.safePaymentRequiredFieldSpecified;
            }
            set {
                this.safePaymentRequiredFieldSpecified = value;
            }
        }

        public bool ClassifiedAdPayPerLeadEnabled {
            get {
                return this.classifiedAdPayPerLeadEnabledField;
            }
            set {
                this.classifiedAdPayPerLeadEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClassifiedAdPayPerLeadEnabledSpecified {
            get {
                return this.classifiedAdPayPerLeadEnabledFieldSpecified;
            }
            set {
                this.classifiedAdPayPerLeadEnabledFieldSpecified = value;
            }
        }

        public ItemSpecificsEnabledCodeType ItemSpecificsEnabled {
            get {
                return this.itemSpecificsEnabledField;
            }
            set {
                this.itemSpecificsEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ItemSpecificsEnabledSpecified {
            get {
                return this.itemSpecificsEnabledFieldSpecified;
            }
            set {
                this.itemSpecificsEnabledFieldSpecified = value;
            }
        }

        public bool PaisaPayFullEscrowEnabled {
            get {
                return this.paisaPayFullEscrowEnabledField;
            }
            set {
                this.paisaPayFullEscrowEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PaisaPayFullEscrowEnabledSpecified {
            get {
                return this.paisaPayFullEscrowEnabledFieldSpecified;
            }
            set {
                this.paisaPayFullEscrowEnabledFieldSpecified = value;
            }
        }

        public bool ClassifiedAdAutoAcceptEnabled {
            get {
                return this.classifiedAdAutoAcceptEnabledField;
            }
            set {
                this.classifiedAdAutoAcceptEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClassifiedAdAutoAcceptEnabledSpecified {
            get {
                return this.classifiedAdAutoAcceptEnabledFieldSpecified;
            }
            set {
                this.classifiedAdAutoAcceptEnabledFieldSpecified = value;
            }
        }

        public bool BestOfferAutoAcceptEnabled {
            get {
                return this.bestOfferAutoAcceptEnabledField;
            }
            set {
                this.bestOfferAutoAcceptEnabledField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BestOfferAutoAcceptEnabledSpecified {
            get {
                return this.bestOfferAutoAcceptEnabledFieldSpecified;
            }
            set {
                this.bestOfferAutoAcceptEnabledFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public class SiteWideCharacteristicsType {
        
        private CharacteristicsSetType characteristicsSetField;
        
        private string[] excludeCategoryIDField;
        
        private System.Xml.XmlElement[] anyField;

        public CharacteristicsSetType CharacteristicsSet {
            get {
                return this.characteristicsSetField;
            }
            set {
                this.characteristicsSetField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ExcludeCategoryID")]
        public string[] ExcludeCategoryID {
            get {
                return this.excludeCategoryIDField;
            }
            set {
                this.excludeCategoryIDField = value;
            }
        }

        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
     
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public class CheckoutOrderDetailType {
        
        private AmountType totalCartMerchandiseCostField;
        
        private AmountType totalCartShippingCostField;
        
        private AmountType totalTaxAmountField;
        
        private AmountType totalAmountField;
        
        private System.Xml.XmlElement[] anyField;

        public AmountType TotalCartMerchandiseCost {
            get {
                return this.totalCartMerchandiseCostField;
            }
            set {
                this.totalCartMerchandiseCostField = value;
            }
        }

        public AmountType TotalCartShippingCost {
            get {
                return this.totalCartShippingCostField;
            }
            set {
                this.totalCartShippingCostField = value;
            }
        }

        public AmountType TotalTaxAmount {
            get {
                return this.totalTaxAmountField;
            }
            set {
                this.totalTaxAmountField = value;
            }
        }

        public AmountType TotalAmount {
            get {
                return this.totalAmountField;
            }
            set {
                this.totalAmountField = value;
            }
        }

        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
     
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public class CartType {
        
        private long cartIDField;
        
        private bool cartIDFieldSpecified;
        
        private AddressType shippingAddressField;
        
        private OrderStatusCodeType cartStatusField;
        
        private bool cartStatusFieldSpecified;
        
        private System.DateTime creationTimeField;
        
        private bool creationTimeFieldSpecified;
        
        private System.DateTime expirationTimeField;
        
        private bool expirationTimeFieldSpecified;
        
        private string checkoutURLField;
        
        private CheckoutCompleteRedirectType checkoutCompleteRedirectField;
        
        private CartItemType[] cartItemArrayField;
        
        private CheckoutOrderDetailType orderDetailField;
        
        private System.Xml.XmlElement[] anyField;

        public long CartID {
            get {
                return this.cartIDField;
            }
            set {
                this.cartIDField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CartIDSpecified {
            get {
                return this.cartIDFieldSpecified;
            }
            set {
                this.cartIDFieldSpecified = value;
            }
        }

        public AddressType ShippingAddress {
            get {
                return this.shippingAddressField;
            }
            set {
                this.shippingAddressField = value;
            }
        }

        public OrderStatusCodeType CartStatus {
            get {
                return this.cartStatusField;
            }
            set {
                this.cartStatusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CartStatusSpecified {
            get {
                return this.cartStatusFieldSpecified;
            }
            set {
                this.cartStatusFieldSpecified = value;
            }
        }

        public System.DateTime CreationTime {
            get {
                return this.creationTimeField;
            }
            set {
                this.creationTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreationTimeSpecified {
            get {
                return this.creationTimeFieldSpecified;
            }
            set {
                this.creationTimeFieldSpecified = value;
            }
        }

        public System.DateTime ExpirationTime {
            get {
                return this.expirationTimeField;
            }
            set {
                this.expirationTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExpirationTimeSpecified {
            get {
                return this.expirationTimeFieldSpecified;
            }
            set {
                this.expirationTimeFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string CheckoutURL {
            get {
                return this.checkoutURLField;
            }
            set {
                this.checkoutURLField = value;
            }
        }

        public CheckoutCompleteRedirectType CheckoutCompleteRedirect {
            get {
                return this.checkoutCompleteRedirectField;
            }
            set {
                this.checkoutCompleteRedirectField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("CartItem", IsNullable=false)]
        public CartItemType[] CartItemArray {
            get {
                return this.cartItemArrayField;
            }
            set {
                this.cartItemArrayField = value;
            }
        }

        public CheckoutOrderDetailType OrderDetail {
            get {
                return this.orderDetailField;
            }
            set {
                this.orderDetailField = value;
            }
        }

        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public class CheckoutCompleteRedirectType {
        
        private string uRLField;
        
        private string nameField;
        
        private System.Xml.XmlElement[] anyField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string URL {
            get {
                return this.uRLField;
            }
            set {
                this.uRLField = value;
            }
        }

        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:ebay:apis:eBLBaseComponents")]
    public class CartItemType {
        
        private ItemType itemField;
        
        private long referenceIDField;
        
        private bool referenceIDFieldSpecified;
        
        private ModifyActionCodeType actionField;
        
        private bool actionFieldSpecified;
        
        private System.Xml.XmlElement[] anyField;

        public ItemType Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }

        public long ReferenceID {
            get {
                return this.referenceIDField;
            }
            set {
                this.referenceIDField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReferenceIDSpecified {
            get {
                return this.referenceIDFieldSpecified;
            }
            set {
                this.referenceIDFieldSpecified = value;
            }
        }

        public ModifyActionCodeType Action {
            get {
                return this.actionField;
            }
            set {
                this.actionField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActionSpecified {
            get {
                return this.actionFieldSpecified;
            }
            set {
                this.actionFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
    }
}
