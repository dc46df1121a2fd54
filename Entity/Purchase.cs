using System;

namespace CRM.Entity
{
    public class AutoGenerateID
    {
    }

    public class BestRateSelectionMaster
    {
    }

    public class BestRate_VendorProductAlloted
    {
    }

    public class EnquiryRateMaster
    {
    }

    public class EnquiryRateNewVendor
    {
    }

    public class EnquiryRatePersonsEntity
    {
    }

    public class EnquiryRateProduct
    {
    }

    public class EnquiryRateVendor
    {
    }

    public class EnquiryVendorMail
    {
    }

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
    }

    public class PurchaseOrder
    {
    }

    public class PurchaseOrderAccountNew
    {
    }

    public class PurchaseOrderDrec
    {
    }

    public class PurchaseOrderExpenses_Tax
    {
    }

    public class PurchaseOrderPackagingMaterial
    {
    }

    public class PurchaseOrderRawMaterial
    {
    }

    public class PurchaseOrderScrap
    {
    }

    public class PurchaseRequistion
    {
    }

    public class PurchaseRequistionProduct
    {
    }

    public class QuotationVendor
    {
    }

    public class RateFitting_Expenses
    {
    }

    public class RateFitting_Tax
    {
    }

    public class RateMaster
    {
        public int intQuotationID { get; set; }
    }

    public class RateProduct
    {
    }

    public class Used_ScrapDetails_Drec
    {
    }

    public class Used_ScrapDetails_Main
    {
    }

    public class Vendor_Demo
    {
    }
    public class Ent_GetItemDetailsByID
    {
        public int intItem_Master_Id { get; set; }
        public int intCompany_ID { get; set; }
    }

    public class Item_Master
    {
    }
}
