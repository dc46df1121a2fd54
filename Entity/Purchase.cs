/*
 * Declares data holders made only of public auto-properties, with no logic. Many classes hold
 * nothing but intPurchaseOrderId, intEnquiryId or intRateMasterId. An instance of one of these
 * differs from an instance of another only by its class name, which XmlSerializer uses as the root
 * element in CommonMethod.GetXML output.
 */
using System;

namespace CRM.Entity
{
    /// <summary>
    /// Has only input-like values (document type, prefix and company) and no property for a
    /// generated result or logic to build one.
    /// </summary>
    public class AutoGenerateID
    {
        public string vcrDocumentType { get; set; }
        public string vcrPrefix { get; set; }
        public int intCompany_Id { get; set; }
    }

    public class BestRateSelectionMaster
    {
        public int intRateSelectionId { get; set; }
    }

    public class BestRate_VendorProductAlloted
    {
        public int intRateSelectionId { get; set; }
    }

    public class EnquiryRateMaster
    {
        public int intEnquiryId { get; set; }
        public string vcrEnquiryCode { get; set; }
        public DateTime dtEnquiryDate { get; set; }
        public int intCompany_Id { get; set; }
        public int intCompany_Accounting_Year_ID { get; set; }
    }

    public class EnquiryRateNewVendor
    {
        public int intEnquiryId { get; set; }
        public string vcrVendorName { get; set; }
    }

    public class EnquiryRatePersonsEntity
    {
        public int intEnquiryId { get; set; }
    }

    public class EnquiryRateProduct
    {
        public int intEnquiryId { get; set; }
        public int intItemId { get; set; }
    }

    public class EnquiryRateVendor
    {
        public int intEnquiryId { get; set; }
        public int intVendorId { get; set; }
    }

    public class EnquiryVendorMail
    {
        public int intEnquiryId { get; set; }
        public int intVendorId { get; set; }
    }

    /// <summary>
    /// Has the same fifteen properties, with the same names and types, as Item_Entity, except that
    /// intCompany_Id is declared before intItem_Master_Id. Because the class names differ, XML
    /// written for one carries a root element that the other's XmlSerializer rejects on Deserialize
    /// with an InvalidOperationException.
    /// </summary>
    public class getItem
    {
        public int intCompany_Id { get; set; }
        public int intItem_Master_Id { get; set; }
        public string vcrItem_Name { get; set; }
        public int intBrandID { get; set; }
        public int intMain_Group_Id { get; set; }
        public int intSub_Group_Id { get; set; }
        public int intManufactured { get; set; }
        public int intSuspended { get; set; }
        public int intPurchase { get; set; }
        public int intMaterial { get; set; }
        public int intSold { get; set; }
        public int intintermidiateProduct { get; set; }
        public int intTradingAndNonTrading { get; set; }
        public int intPackaging { get; set; }
        public int intScrap { get; set; }
    }

    public class Item_Entity
    {
        public int intItem_Master_Id { get; set; }
        public int intCompany_Id { get; set; }
        public string vcrItem_Name { get; set; }
        public int intBrandID { get; set; }
        public int intMain_Group_Id { get; set; }
        public int intSub_Group_Id { get; set; }
        public int intManufactured { get; set; }
        public int intSuspended { get; set; }
        public int intPurchase { get; set; }
        public int intMaterial { get; set; }
        public int intSold { get; set; }
        public int intintermidiateProduct { get; set; }
        public int intTradingAndNonTrading { get; set; }
        public int intPackaging { get; set; }
        public int intScrap { get; set; }
    }

    public class PurchaseOrder
    {
        public int intPurchaseOrderId { get; set; }
    }

    public class PurchaseOrderAccountNew
    {
        public int intPurchaseOrderId { get; set; }
    }

    public class PurchaseOrderDrec
    {
        public int intPurchaseOrderId { get; set; }
    }

    public class PurchaseOrderExpenses_Tax
    {
        public int intPurchaseOrderId { get; set; }
    }

    public class PurchaseOrderPackagingMaterial
    {
        public int intPurchaseOrderId { get; set; }
    }

    public class PurchaseOrderRawMaterial
    {
        public int intPurchaseOrderId { get; set; }
    }

    public class PurchaseOrderScrap
    {
        public int intPurchaseOrderId { get; set; }
    }

    public class PurchaseRequistion
    {
        public int intRequistionId { get; set; }
    }

    public class PurchaseRequistionProduct
    {
        public int intRequistionId { get; set; }
    }

    public class QuotationVendor
    {
        public int intQuotationId { get; set; }
        public int intVendorId { get; set; }
    }

    public class RateFitting_Expenses
    {
        public int intRateMasterId { get; set; }
    }

    /// <summary>
    /// Carries intRateMasterId, intItemId, intBrandId and intSizeId. RateProduct has the same names
    /// except for intBrandId.
    /// </summary>
    public class RateFitting_Tax
    {
        public int intRateMasterId { get; set; }
        public int intItemId { get; set; }
        public int intBrandId { get; set; }
        public int intSizeId { get; set; }
    }

    public class RateMaster
    {
        public int intRateMasterId { get; set; }
        public int intQuotationID { get; set; }
        public int intVendorId { get; set; }
        public string vcrRateType { get; set; }
        public string vcrVendorCode { get; set; }
    }

    public class RateProduct
    {
        public int intRateMasterId { get; set; }
        public int intItemId { get; set; }
        public int intSizeId { get; set; }
    }

    public class Used_ScrapDetails_Drec
    {
        public int intPurchaseOrderId { get; set; }
    }

    public class Used_ScrapDetails_Main
    {
        public int intPurchaseOrderId { get; set; }
    }

    /// <summary>
    /// dtCreatedDate has no initial value, so a new instance holds DateTime.MinValue until it is
    /// assigned.
    /// </summary>
    public class Vendor_Demo
    {
        public int intVendorId { get; set; }
        public int intCompany_Id { get; set; }
        public int intItemId { get; set; }
        public DateTime dtCreatedDate { get; set; }
    }
    /// <summary>
    /// Spells the company id intCompany_ID, while getItem and Item_Entity use intCompany_Id.
    /// XmlSerializer matches element names case-sensitively, so these are different elements.
    /// </summary>
    public class Ent_GetItemDetailsByID
    {
        public int intItem_Master_Id { get; set; }
        public int intCompany_ID { get; set; }
    }

    /// <summary>
    /// Declares no members, so GetXML writes an instance as an Item_Master element with no child
    /// elements.
    /// </summary>
    public class Item_Master
    {
    }
}
