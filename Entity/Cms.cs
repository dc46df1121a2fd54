using System;

namespace CRM.Entity
{
    public class AMCBindQuotnForInvoice
    {
        public int intQuotationID { get; set; }
        public string vcrQuotationCode { get; set; }
        public int intEnquiryID { get; set; }
        public string dtQuotationDate { get; set; }
        public int intCustLedgerID { get; set; }
        public string vcrVendorName { get; set; }
    }

    public class AMCFinalizeQuotaionSearch
    {
    }

    public class AMCParameterForBindQuotatnForInvoice
    {
        public int QuotationID { get; set; }
    }

    public class AMCQuotationSearchResult
    {
        public int intQuotationId { get; set; }
        public string vcrQuotationCode { get; set; }
        public string dtQuotationDate { get; set; }
        public int intCustLedgerId { get; set; }
        public string vcrVendorName { get; set; }
        public string vcrCompanyName { get; set; }
        public int bitFinalizeForAMC { get; set; }
    }

    public class AllotedSMToDC
    {
        public int SM_Id { get; set; }
    }

    public class ComplaintDetails
    {
    }

    public class CreateWarranty
    {
    }

    public class Ent_Alloted_ServiceSearch
    {
    }

    public class Ent_IU_ForServiceCustFeedback
    {
    }

    public class Ent_IU_ForServiceOutwardProduct
    {
    }

    public class Ent_IU_ForServicePerson
    {
    }

    public class Ent_IU_ForServiceProduct
    {
    }

    public class Ent_InsertUpdateForService
    {
    }

    public class Ent_Result_AllotedService
    {
        public int intServRec_ID { get; set; }
        public string vcrServiceID { get; set; }
        public int intReason { get; set; }
        public string value { get; set; }
        public int intCallStatus { get; set; }
        public string dtDate { get; set; }
        public int intLedgerID { get; set; }
        public string vcrLedgerName { get; set; }
        public string dtFollowUpDate { get; set; }
        public string vcrAllotedComments { get; set; }
    }

    public class Enty_AMC_Invoice
    {
    }

    public class Enty_AMC_Invoice_Account
    {
    }

    public class Enty_AMC_Invoice_Product
    {
    }

    public class NewEnquiry
    {
        public int EnquiryId { get; set; }
    }

    public class SearchComplaintResult
    {
        public string AMCCode { get; set; }
        public string BillNo { get; set; }
        public int AMCId { get; set; }
        public int InvoiceId { get; set; }
        public string CompanyName { get; set; }
        public string ContactPerson { get; set; }
        public string Mobile1 { get; set; }
        public string Email { get; set; }
        public string Location { get; set; }
        public string AMCType { get; set; }
        public string servicetype { get; set; }
        public string Address { get; set; }
        public string dtAMCStartDate { get; set; }
        public string dtAMCEndDate { get; set; }
        public string vcrNote { get; set; }
        public int CustomerId { get; set; }
        public DateTime WarrantyExpiry { get; set; }
    }

    public class UnAllotSMForDC
    {
    }

    public class newClientEntity
    {
    }
    public class Ent_GetParameterForService
    {
        public int intServRec_ID { get; set; }
    }

    public class ProductAMCWarranty
    {
        public int AMCId { get; set; }
    }
}
