/*
 * Declares data holders built only from public auto-properties, with no logic. Several classes
 * repeat another class's fields but type the dates differently. For example,
 * AMCQuotationSearchResult, SearchComplaintResult and Ent_Result_AllotedService hold as strings
 * dates that the related classes hold as DateTime. XmlSerializer takes element names from property
 * names, so these differences in type and spelling change the XML that CommonMethod.GetXML
 * produces.
 */
using System;

namespace CRM.Entity
{
    /// <summary>
    /// Spells intQuotationID, intEnquiryID and intCustLedgerID with a capital D, unlike the Id
    /// spelling in AMCQuotationSearchResult and AMCFinalizeQuotaionSearch. XML from these classes
    /// therefore names those elements differently.
    /// </summary>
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
        public int intCustLedgerId { get; set; }
        public string vcrQuotationCode { get; set; }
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
        public int intAllotId { get; set; }
        public int intDCId { get; set; }
        public int SM_Id { get; set; }
        public string vcrDCStatus { get; set; }
    }

    public class ComplaintDetails
    {
        public int intComplaintId { get; set; }
        public int AMCId { get; set; }
        public int intCompany_Id { get; set; }
        public int intCompany_Accounting_Year_ID { get; set; }
        public int intLocation_ID { get; set; }
        public int intCallStatus { get; set; }
        public DateTime dtComplaintDate { get; set; }
        public string SType { get; set; }
    }

    /// <summary>
    /// Holds the AMC start date, the AMC end date and WarrantyExpiry as DateTime, along with the
    /// company, year, location and project ids. SearchComplaintResult repeats most of the contact
    /// fields but keeps the AMC start and end dates as strings, while leaving WarrantyExpiry as
    /// DateTime.
    /// </summary>
    public class CreateWarranty
    {
        public int AMCId { get; set; }
        public int InvoiceId { get; set; }
        public string AMCCode { get; set; }
        public string BillNo { get; set; }
        public int CustomerId { get; set; }
        public string CompanyName { get; set; }
        public string ContactPerson { get; set; }
        public string Mobile1 { get; set; }
        public string Email { get; set; }
        public string Location { get; set; }
        public string AMCType { get; set; }
        public string servicetype { get; set; }
        public string Address { get; set; }
        public DateTime dtAMCStartDate { get; set; }
        public DateTime dtAMCEndDate { get; set; }
        public string vcrNote { get; set; }
        public DateTime WarrantyExpiry { get; set; }
        public int intCompany_Id { get; set; }
        public int intCompany_Accounting_Year_ID { get; set; }
        public int intLocation_ID { get; set; }
        public int intProjectID { get; set; }
    }

    public class Ent_Alloted_ServiceSearch
    {
        public int SM_Id { get; set; }
    }

    public class Ent_IU_ForServiceCustFeedback
    {
        public int intServRec_ID { get; set; }
    }

    public class Ent_IU_ForServiceOutwardProduct
    {
        public int intServRec_ID { get; set; }
    }

    public class Ent_IU_ForServicePerson
    {
        public int intServRec_ID { get; set; }
        public int SM_Id { get; set; }
    }

    public class Ent_IU_ForServiceProduct
    {
        public int intServRec_ID { get; set; }
    }

    /// <summary>
    /// Ent_Result_AllotedService repeats all eight of these properties, with dtDate as a string,
    /// and adds dtFollowUpDate and vcrAllotedComments, both strings.
    /// </summary>
    public class Ent_InsertUpdateForService
    {
        public int intServRec_ID { get; set; }
        public string vcrServiceID { get; set; }
        public int intReason { get; set; }
        public string value { get; set; }
        public int intCallStatus { get; set; }
        public DateTime dtDate { get; set; }
        public int intLedgerID { get; set; }
        public string vcrLedgerName { get; set; }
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
        public int InvoiceId { get; set; }
    }

    public class Enty_AMC_Invoice_Account
    {
        public int InvoiceId { get; set; }
    }

    public class Enty_AMC_Invoice_Product
    {
        public int InvoiceId { get; set; }
    }

    /// <summary>
    /// Status and vcrStatus are two independent strings. Each one is serialized only when it is not
    /// null, so setting one leaves the other absent from the XML output.
    /// </summary>
    public class NewEnquiry
    {
        public int EnquiryId { get; set; }
        public int EnquiryFor { get; set; }
        public int EnquiryType { get; set; }
        public int UserId { get; set; }
        public string DealStage { get; set; }
        public DateTime dtEnquiryDate { get; set; }
        public string Status { get; set; }
        public string vcrStatus { get; set; }
        public int CustomerId { get; set; }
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
        public int intDCId { get; set; }
    }

    /// <summary>
    /// Differs from NewClientEntity in Sales.cs only by the letter case of its name. C# treats the
    /// two as separate types in the same namespace, and XmlSerializer gives them different root
    /// element names.
    /// </summary>
    public class newClientEntity
    {
        public int EnquiryId { get; set; }
        public string Clienttype { get; set; }
        public int BussinessType { get; set; }
        public string StreetName { get; set; }
        public int City { get; set; }
    }
    /// <summary>
    /// Holds only intServRec_ID, like several other classes in this file. Such types can be told
    /// apart only by their class names, which become the root element in GetXML output.
    /// </summary>
    public class Ent_GetParameterForService
    {
        public int intServRec_ID { get; set; }
    }

    public class ProductAMCWarranty
    {
        public int AMCId { get; set; }
    }
}
